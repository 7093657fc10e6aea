/*
 * One drag piece of a Hanoi tower puzzle. At Init it finds its column by searching each lock
 * column's key list for itself. When a drag ends, the lock's ChargeMove decides the move. The
 * piece returns to where the drag began if its column index did not change.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 汉诺塔的一块 拖到其它柱子上由锁判断移动 没换柱子则回到原处
/// </summary>
public class HanoiTowerPart : DragBase
{
    public Image m_Trigger;

    public int m_Key;

    public LockHanoiTowerBase m_Lock;

    /// <summary>
    /// 所在柱子
    /// </summary>
    internal int m_ColIndex;

    Vector2 m_BeginPos;

    public override void Init()
    {
        base.Init();
        for (int i = 0; i < m_Lock.m_Infos.Length; i++)
        {
            if (m_Lock.m_Infos[i].m_MyKey.Contains(this))
                m_ColIndex = i;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        m_BeginPos = m_trans.anchoredPosition;
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        int colIndex = m_ColIndex;
        m_Lock.ChargeMove(this);
        // ChargeMove is expected to update m_ColIndex on a legal move; if it did not, the piece
        // snaps back.
        if (m_ColIndex == colIndex)
            m_trans.anchoredPosition = m_BeginPos;
    }
}
