using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel2AltarTable : PanelBase
{
    public Image m_PositionImage;
    public Sprite[] m_PositionSprites;
    public Pop2ControlPosition m_ControlPop;
    public Image[] m_HidenImage;

    internal int[] m_ControlValue = new int[3];

    public override void Init()
    {
        base.Init();
        if (GameDataManager.GetOpreationData("MixM2Position") && GameDataManager.GetOpreationData("MixM2Position2"))
        {
            m_PositionImage.color = Color.white;
            m_PositionImage.sprite = m_PositionSprites[6];
            m_PositionImage.raycastTarget = true;
        }
    }

    public void Btn_OpenControl(int index)
    {
        m_ControlPop.OpenControl(index);
    }

    public void ChargePosition()
    {
        bool[] bools = new bool[3];
        bools[0] = (m_ControlValue[0] == 2);
        bools[1] = (m_ControlValue[1] == 3);
        bools[2] = (m_ControlValue[2] == 1);
        bool flag = bools[0] || bools[1] || bools[2];
        bool flag2 = bools[0] && bools[1] && bools[2];
        if (flag)
        {
            if (flag2)
            {
                GameDataManager.SaveOperationData("MixM2Position");
            }
        }
    }
}
