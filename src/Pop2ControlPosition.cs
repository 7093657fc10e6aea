/*
 * Popup for one altar control. OpenControl shows the chosen control's sprite at its stored angle.
 * Each Btn_Rotate turns the control a further quarter, advances the panel's shared value and asks
 * the panel to check the solution.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pop2ControlPosition : PopBase
{
    public Image m_ControlImage;
    public Sprite[] m_ControlSprites;
    public Panel2AltarTable m_Panel;

    int m_NowControlIndex;

    public void OpenControl(int index)
    {
        m_ControlImage.sprite = m_ControlSprites[index];
        // Example: a value of 3 gives -270 degrees, matching three quarter turns.
        m_ControlImage.rectTransform.rotation = Quaternion.Euler(0, 0, -90 * m_Panel.m_ControlValue[index]);
        m_NowControlIndex = index;
        Btn_Open();
    }



    public void Btn_Rotate()
    {
        // Once the solution is saved, the controls no longer turn.
        if (GameDataManager.GetOpreationData("MixM2Position"))
        {
            return;
        }

        // Finishing any running turn first makes the relative -90 land on an exact quarter.
        m_ControlImage.rectTransform.DOComplete();
        m_ControlImage.rectTransform.DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd);
         
        // The value wraps around; for example, 3 becomes 4 % 4, which is 0.
        m_Panel.m_ControlValue[m_NowControlIndex] = (++m_Panel.m_ControlValue[m_NowControlIndex]) % 4;

        m_Panel.ChargePosition();
    }
}
