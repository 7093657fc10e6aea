/*
 * Moves a marker through a grid maze stored row by row, with m_ColDount cells per row, where each
 * cell's MazePointInfo says which of four directions may be taken. The position is saved after
 * every step and restored in CloseInit, which can also require a bag item to be placed first, and
 * reaching m_FinishIndex opens the lock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


[Serializable]
public class MazePointInfo
{
    /// <summary>
    /// Indexed by the trigger index: 0 moves up, 1 down, 2 left, 3 right.
    /// </summary>
    public bool[] m_CanMove = new bool[4];
}

public class LockMazeBase : LockBase
{

    public Image m_ItemImage;

    RectTransform m_ItemTrans;

    public MazePointInfo[] m_MazeInfos;

    public int m_ColDount;

    public int m_FinishIndex;

    int m_NowIndex;

    public Vector2 m_RegionPos;

    public Vector2 m_OffsetDis;

    public bool m_NeedToSet;

    public Image m_SetTrigger;

    public string m_SetItemName;

    public string m_SetFloatingTextId;

    Window_Bag m_Bag;

    protected override void CloseInit()
    {

        if (m_NeedToSet)
        {
            // Once the item is saved as placed it shows straight away; otherwise the set button is
            // wired up and the bag is fetched, which Btn_SetItem relies on.
            if (GameDataManager.GetOpreationData(m_OpreationName + "SetItem"))
            {
                m_SetTrigger.raycastTarget = false;
                m_ItemImage.Visiable();
            }
            else
            {
                m_SetTrigger.GetComponent<Button>().onClick.AddListener(() => { Btn_SetItem(); });
                m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            }
        }

        m_NowIndex = GameDataManager.GetMissionData(m_OpreationName + "Pos");
        m_ItemTrans = m_ItemImage.rectTransform;
        // Index to grid: with 4 columns, index 6 is row 1, col 2, drawn at (2 * m_OffsetDis.x,
        // -m_OffsetDis.y) from m_RegionPos, so rows go downward.
        int row = m_NowIndex / m_ColDount;
        int col = m_NowIndex % m_ColDount;
        m_ItemTrans.anchoredPosition = new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos;

        base.CloseInit();
    }

    protected override void OpenInit()
    {
        if (m_NeedToSet)
            m_SetTrigger.raycastTarget = false;
        int row = m_FinishIndex / m_ColDount;
        int col = m_FinishIndex % m_ColDount;
        m_ItemImage.rectTransform.anchoredPosition = new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos;
        m_ItemImage.Visiable();
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        int row = m_NowIndex / m_ColDount;
        int col = m_NowIndex % m_ColDount;

        // A blocked direction still plays the sound but does not move the marker.
        if (m_MazeInfos[m_NowIndex].m_CanMove[index] == false)
        {
            return;
        }

        if (index == 0)
        {
            row--;
        }
        else if (index == 1)
        {
            row++;
        }
        else if (index == 2)
        {
            col--;
        }
        else if (index == 3)
        {
            col++;
        }

        m_NowIndex = row * m_ColDount + col;
        // Jumping any running tween to its end first keeps quick taps from animating out of a
        // half-finished move.
        m_ItemTrans.DOComplete();
        m_ItemTrans.DOAnchorPos(new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos, 0.1f);

        GameDataManager.SaveMissionData(m_OpreationName + "Pos", m_NowIndex.ToString());

        if (m_NowIndex == m_FinishIndex)
        {
            LockOpen();
        }

    }

    /// <summary>
    /// 设置物品
    /// </summary>
    public void Btn_SetItem()
    {
        if (m_Bag.IsSelect(m_SetItemName))
        {
            // The placement is saved under the same key that CloseInit checks.
            GameDataManager.SaveOperationData(m_OpreationName + "SetItem");
            m_Bag.UseItem(true);
            m_ItemImage.Show();
            m_SetTrigger.raycastTarget = false;
        }
        else if (string.IsNullOrEmpty(m_SetFloatingTextId) == false)
        {
            UIRoot.Instance.ShowTop(m_SetFloatingTextId);
        }
    }

}
