/*
 * While the panel is open, the common window's help button is hidden through HiddeHelpBtn. Close
 * shows it again with ShowmHelpBtn and also calls Close on the blink script.
 */
using UnityEngine;
using UnityEngine.UI;


public class M4LastPanel : PanelBase
{

    public Image m_BtnBackImage;
    public ImageBlinkScript blinkScript;

    public override void Open()
    {
        base.Open();

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HiddeHelpBtn();

        // Only when all four UseM4Gem flags are saved does the back-button image's active state
        // follow the ImageBlinkScript flag. Otherwise the image is left in whatever state it
        // already had.
        if (GameDataManager.GetOpreationData("UseM4Gem4") && GameDataManager.GetOpreationData("UseM4Gem1") && GameDataManager.GetOpreationData("UseM4Gem2") && GameDataManager.GetOpreationData("UseM4Gem3"))
        {
            if (!GameDataManager.GetOpreationData("ImageBlinkScript"))
            {
                m_BtnBackImage.gameObject.SetActive(false);
            }
            else
            {
                m_BtnBackImage.gameObject.SetActive(true);
            }

        }

    }

    public override void Close()
    {
        base.Close();

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowmHelpBtn();

        blinkScript.Close();

    }
}
