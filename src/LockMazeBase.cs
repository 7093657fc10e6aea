using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


[Serializable]
public class MazePointInfo
{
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
        int temp1 = m_NowIndex / m_ColDount;
        int temp2 = m_NowIndex % m_ColDount;
        m_ItemTrans.anchoredPosition = new Vector2(temp2 * m_OffsetDis.x, -temp1 * m_OffsetDis.y) + m_RegionPos;

        base.CloseInit();
    }

    protected override void OpenInit()
    {
        if (m_NeedToSet)
            m_SetTrigger.raycastTarget = false;
        int temp1 = m_FinishIndex / m_ColDount;
        int temp2 = m_FinishIndex % m_ColDount;
        m_ItemImage.rectTransform.anchoredPosition = new Vector2(temp2 * m_OffsetDis.x, -temp1 * m_OffsetDis.y) + m_RegionPos;
        m_ItemImage.Visiable();
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        int temp1 = m_NowIndex / m_ColDount;
        int temp2 = m_NowIndex % m_ColDount;

        if (m_MazeInfos[m_NowIndex].m_CanMove[index] == false)
        {
            return;
        }

        if (index == 0)
        {
            temp1--;
        }
        else if (index == 1)
        {
            temp1++;
        }
        else if (index == 2)
        {
            temp2--;
        }
        else if (index == 3)
        {
            temp2++;
        }

        m_NowIndex = temp1 * m_ColDount + temp2;
        m_ItemTrans.DOComplete();
        m_ItemTrans.DOAnchorPos(new Vector2(temp2 * m_OffsetDis.x, -temp1 * m_OffsetDis.y) + m_RegionPos, 0.1f);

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
