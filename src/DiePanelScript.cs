/*
 * Drives the failure panel's skip and retry buttons. A confirmed skip reports a purchase and
 * completes whichever minigame script is assigned, shooting, blinking or both. It then closes
 * m_Panel if one is set, otherwise the mission's current panel. Retry shows an interstitial ad
 * when one is ready and makes two ClosePanel calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiePanelScript : MonoBehaviour 
{

    public Text m_TextPass;
    public Text m_TextRetry;

    public PanelBase m_Panel;

    public M3ShootScript m_ShootScript;

    public ImageBlinkScript m_ImageBlinkScript;

    public int m_SkipNum = 4;

	// Use this for initialization
	void Start () 
    {
        RefreshLanguage();
    }

    public void RefreshLanguage()
    {
        m_TextPass.SetText(TextID.BtnSkip);
        m_TextRetry.SetText(TextID.BtnRestry);
    }

    public void PassBtnTouch()
    {
        // The delegate is handed to the confirm window. m_SkipNum, 4 by default, is both the
        // number shown there and the amount recorded by each purchase below.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipConfirm(m_SkipNum, delegate ()
        {
            if (m_ShootScript)
            {
                TDGAItem.OnPurchase(string.Format("射击游戏"), 1, m_SkipNum);
                m_ShootScript.SkipComplete();
            }
            if (m_ImageBlinkScript)
            {
                TDGAItem.OnPurchase(string.Format("女巫游戏"), 1, m_SkipNum);
                m_ImageBlinkScript.GameSuc();
            }
            if (m_Panel != null)
            {
                m_Panel.Close();
            }
            else
            {
                MissionManager.Instance.ClosePanel();
            }
        });
    }

    public void RetryBtnToucn()
    {
        if (AdManager.Instance.interstitialOK)
        {
            AdManager.Instance.ShowAd();
        }
        MissionManager.Instance.ClosePanel();
        MissionManager.Instance.ClosePanel();
    }
}
