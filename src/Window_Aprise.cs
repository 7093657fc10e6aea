/*
 * A rating prompt. Init fills the texts, sizes the mask to the full screen and hides the black
 * overlay. Btn_Aprise opens AppConst.LikeUrl and then closes. Every close also closes the chat
 * window and returns to the start screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Aprise : WindowBase
{

    public Text m_ContentText;
    public Text m_ApriseText;
    public Text m_CancelText;

    public RectTransform m_MaskTrans;
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        m_ApriseText.SetText(TextID.BtnAppraise);
        m_CancelText.SetText(TextID.BtnCancel);
        m_ContentText.text = LanguageManager.Instance.GetText("2049");
        UIRoot.Instance.HideBlack();
    }

    public override void Close()
    {
        base.Close();
        WindowManager.Instance.CloseWindow(WindowName.Window_Chat);
        GameManager.Instance.BackToStart();
    }

    public void Btn_Aprise()
    {
        Application.OpenURL(AppConst.LikeUrl);
        Close();
    }
}
