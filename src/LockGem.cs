/*
 * Applies the unlocked state once all four gem flags are set: one set of images stops taking
 * clicks, another starts, and a third is shown. CallM4UseGem also closes the popup, sets the back
 * button and hands off to ImageBlinkScript.ShowChat; initM4UseGem only reapplies the image state.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockGem : MonoBehaviour
{
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image m_BtnBackImage;

    public PopBase m_PopBase;

    public ImageBlinkScript script;

    public void CallM4UseGem()
    {
        if (GameDataManager.GetOpreationData("UseM4Gem4") && GameDataManager.GetOpreationData("UseM4Gem1") && GameDataManager.GetOpreationData("UseM4Gem2") && GameDataManager.GetOpreationData("UseM4Gem3"))
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Show();
            }

            m_PopBase.Btn_Close();
            // The back button is active only when the operation flag "ImageBlinkScript" is already
            // set.
            if (!GameDataManager.GetOpreationData("ImageBlinkScript"))
            {
                m_BtnBackImage.gameObject.SetActive(false);
            }
            else
            {
                m_BtnBackImage.gameObject.SetActive(true);
            }

            script.ShowChat();
        }

    }


    /// <summary>
    /// Same flag check and image changes as CallM4UseGem, without closing the popup or starting the
    /// chat, so the state can be restored on its own.
    /// </summary>
    public void initM4UseGem()
    {
        if (GameDataManager.GetOpreationData("UseM4Gem4") && GameDataManager.GetOpreationData("UseM4Gem1") && GameDataManager.GetOpreationData("UseM4Gem2") && GameDataManager.GetOpreationData("UseM4Gem3"))
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Show();
            }
        }
    }
}
