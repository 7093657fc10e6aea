/*
 * Provides the settings popup, which controls language and sound. The sound switch is one paused,
 * reusable tween: playing it forward slides to the off position, and playing it backward slides to
 * on. RefreshLanguage redraws this window's labels and then pushes the change to the start, common
 * and store windows. It only does this when the language differs from the one last applied.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Setting : WindowBase
{
    public Image m_SoundTrigger;

    public Text m_TitleText;

    public Text m_LanguageTitleText;

    public Text m_LanguageText;

    public Text m_SoundTitleText;

    public Text m_SoundText;

    public RectTransform m_MaskTrans;

    public RectTransform m_LanguageBgTrans;

    public RectTransform m_SoundBtnTrans;

    public GameObject m_HorizontalGo;

    public GameObject m_MoreGameGo;

    /// <summary>
    /// Starts at 0, so the first RefreshLanguage runs whenever the stored language is nonzero.
    /// </summary>
    private int m_NowLanguage;

    private Tweener m_SoundTweener;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;

        // The knob slides to x = 23 over 0.25 s. Both the rewind and the completion callback
        // re-enable clicks, which Btn_SoundClick turns off while the knob moves.
        m_SoundTweener = m_SoundBtnTrans.DOAnchorPosX(23, 0.25f, false).OnRewind(() =>
        {
            m_SoundTrigger.raycastTarget = true;
        }).OnComplete(() =>
        {
            m_SoundTrigger.raycastTarget = true;
        }).SetAutoKill(false).Pause();
        if(GameDataManager.IsOpenSound)
        {
            m_SoundText.text = "ON";
        }
        else
        {
            m_SoundText.text = "OFF";
            // When sound starts out off, the knob jumps straight to the end (off) position without
            // animating.
            m_SoundTweener.Complete();
        }
    }

    public override void Open()
    {
        base.Open();

        RefreshLanguage();
    }

    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }
        m_TitleText.SetText(TextID.SettingTitle);
        m_LanguageTitleText.SetText(TextID.LanguageTitle);
        m_SoundTitleText.SetText(TextID.SoundTitle);

        m_LanguageText.SetText(TextID.Language);
        // The background is fitted to the translated text, 50 units wider than its preferred
        // width. A 120-wide label gives 170.
        m_LanguageBgTrans.sizeDelta = new Vector2(m_LanguageText.preferredWidth + 50, m_LanguageBgTrans.sizeDelta.y);

        m_NowLanguage = GameDataManager.Language;

        // The start window is used without a null check. The common and store windows are
        // refreshed only if they exist.
        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).RefreshLanguage();
        Window_Common comWindow = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (comWindow != null)
        {
            comWindow.RefreshLanguageText();
        }

        Window_Store storeWindow = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
        if (storeWindow != null)
        {          
            storeWindow.RefreshLanguage();
        }
    }

    public void Btn_LanguageClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Cycles through languages 1 to 7: 3 becomes 4 and 7 becomes 1. The language data is
        // reloaded before RefreshLanguage so that the labels pick up the new strings.
        GameDataManager.Language = (GameDataManager.Language % 7) + 1;
        
        LanguageManager.Instance.GetLanguageInfo();
        RefreshLanguage();
    }

    public void Btn_SoundClick()
    {
        // Clicks stay blocked until the slide ends in either direction, so a quick second tap
        // cannot reverse the tween midway.
        m_SoundTrigger.raycastTarget = false;
        if (GameDataManager.IsOpenSound)
        {
            GameDataManager.IsOpenSound = false;
            m_SoundTweener.PlayForward();
            SoundManager.Instance.PauseBGM();

            m_SoundText.text = "OFF";
        }
        else
        {
            GameDataManager.IsOpenSound = true;
            m_SoundTweener.PlayBackwards();
            SoundManager.Instance.PlayBGM();

            m_SoundText.text = "ON";
        }
        SoundManager.Instance.PlayEffect(SoundName.button);
    }

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeUrl);
    }

    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.MoreGameUrl);
    }

    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameManager.Instance.BackToStart();
        Close();
    }

}
