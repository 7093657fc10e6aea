/*
 * One drag piece of a jigsaw. Its saved state sets its visibility, and it starts snapped if the
 * lock's operation is already saved as done. A drop near its target place snaps it, locks it
 * against raycasts and reports to the lock.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拼图的一块 放到自己的位置附近时吸附并完成
/// </summary>
public class JigsawPart : DragBase
{
    const float SnapDistance = 40;

    public Image m_Trigger;

    /// <summary>
    /// 正确位置
    /// </summary>
    public RectTransform m_Place;

    public LockJigsawBase m_Lock;

    internal bool m_Complete;

    public override void Init()
    {
        base.Init();
        // 与LockJigsawBase.Btn_SetPart保存的键相同
        if (GameDataManager.GetOpreationData("Set" + m_Lock.gameObject.name + this))
            m_Trigger.Visiable(true);
        else
            m_Trigger.InVisiable(false);
        if (GameDataManager.GetOpreationData(m_Lock.m_OpreationName))
            Snap();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // The 40-unit radius is scaled by the UI root's x scale, so at a scale of 0.5 the piece
        // must land within 20 world units.
        if (Vector2.Distance(m_trans.position, m_Place.position) > SnapDistance * UIRoot.Instance.transform.localScale.x)
            return;
        Snap();
        m_Lock.ChargeCorrect();
    }

    void Snap()
    {
        m_trans.position = m_Place.position;
        m_Trigger.raycastTarget = false;
        m_Complete = true;
    }
}
