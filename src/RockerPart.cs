/*
 * A swipe joystick. The first swipe of more than 40 px in a drag picks a direction key: 0 up, 1
 * down, 2 left, 3 right. It tweens the stick 90 units that way and back, and hands the key and
 * tween to the lock.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 摇杆 滑动方向 0上 1下 2左 3右 交给锁记录
/// </summary>
public class RockerPart : DragBase
{
    const float MinSwipe = 40;
    const float MoveDistance = 90;

    public Image m_Trigger;

    public LockRockerBase m_Lock;

    bool m_HasRestPos;
    Vector2 m_RestPos;
    Vector2 m_BeginPos;
    bool m_Moved;

    public override void Init()
    {
        base.Init();
        // The rest position is captured only on the first Init, so a later Init during a tween
        // cannot store an offset position.
        if (!m_HasRestPos)
        {
            m_RestPos = m_trans.anchoredPosition;
            m_HasRestPos = true;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        m_BeginPos = eventData.position;
        m_Moved = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // Only one key is sent per drag; m_Moved is reset in OnBeginDrag.
        if (m_Moved)
            return;
        Vector2 delta = eventData.position - m_BeginPos;
        // The larger axis wins, and a tie counts as vertical. For example, a delta of (50, -30)
        // gives key 3 and offset (90, 0).
        bool horizontal = Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
        if (Mathf.Max(Mathf.Abs(delta.x), Mathf.Abs(delta.y)) <= MinSwipe)
            return;
        m_Moved = true;
        int key;
        Vector2 offset;
        if (horizontal)
        {
            key = delta.x > 0 ? 3 : 2;
            offset = new Vector2(delta.x > 0 ? MoveDistance : -MoveDistance, 0);
        }
        else
        {
            key = delta.y > 0 ? 0 : 1;
            offset = new Vector2(0, delta.y > 0 ? MoveDistance : -MoveDistance);
        }
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The stick moves from its rest position, not from the pointer, and ResetRocker returns it
        // when the tween completes.
        Tweener tweener = m_trans.DOAnchorPos(m_RestPos + offset, 0.3f).OnComplete(ResetRocker);
        m_Lock.AddMyKey(key, tweener);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// 摇杆回到中间
    /// </summary>
    public void ResetRocker()
    {
        m_trans.DOAnchorPos(m_RestPos, 0.3f);
    }
}
