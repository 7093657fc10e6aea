/*
 * On Init, when this item use is saved as 1 and the "Panel3Tramcar" flag is set, restores the
 * moved-cart click targets and shows the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperationUseRoundLog : OperationItem
{
    public Image m_RaycastTargetFlaseImage;

    public Image m_raycastTureImage;
    public Image m_ShowImage;

    public override void Init()
    {
        base.Init();
        if (m_Value == OpenState.Open && GameDataManager.GetOpreationData("Panel3Tramcar"))
        {
            m_RaycastTargetFlaseImage.raycastTarget = false;
            m_raycastTureImage.raycastTarget = true;
            m_ShowImage.Show();
        }
    }
}
