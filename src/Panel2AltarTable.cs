/*
 * Altar panel that holds the three control settings Pop2ControlPosition rotates. ChargePosition
 * compares them with the target 2, 3, 1 and saves MixM2Position once all three match. Init shows
 * the final position sprite and makes it clickable when both MixM2Position and MixM2Position2 are
 * saved.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel2AltarTable : PanelBase
{
    public Image m_PositionImage;
    public Sprite[] m_PositionSprites;
    public Pop2ControlPosition m_ControlPop;
    public Image[] m_HidenImage;

    /// <summary>
    /// Each entry counts quarter turns from 0 to 3. The array starts at zero whenever the panel is
    /// created and is not saved.
    /// </summary>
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
        bool[] isRight = new bool[3];
        // Example: values {2, 3, 1} make all three true and save the flag, while {2, 3, 0} saves
        // nothing.
        isRight[0] = (m_ControlValue[0] == 2);
        isRight[1] = (m_ControlValue[1] == 3);
        isRight[2] = (m_ControlValue[2] == 1);
        bool anyRight = isRight[0] || isRight[1] || isRight[2];
        bool allRight = isRight[0] && isRight[1] && isRight[2];
        if (anyRight)
        {
            if (allRight)
            {
                GameDataManager.SaveOperationData("MixM2Position");
            }
        }
    }
}
