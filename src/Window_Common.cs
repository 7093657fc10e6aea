/*
 * Provides the in-mission overlay with the mission title, the skip, info and help buttons, and a
 * click effect played where the screen is tapped. Init builds the click animation once and parks
 * it at its finished, hidden state. Each left click outside any UI graphic moves the effect to the
 * pointer and restarts it. Open shows the info button only when the current mission has at least
 * one unlocked tip. Skipping is forwarded to Window_CW with the cost and action stored by
 * ShowSkipBtn.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Window_Common : WindowBase
{
    public Image m_SkipImage;

    public Image m_RotaeImage;

    public Image m_InfoImage;

    public Image m_HelpImage;

    public Text m_MissionNameText;

    public Text m_SkipText;

    public RectTransform m_ClickEffectTrans;

    /// <summary>
    /// Kept alive with SetAutoKill(false) so that every click can restart the same sequence.
    /// </summary>
    private Sequence m_ClickTweener;

    private string m_MissionNameID;

    private System.Action m_SkipCallBack;

    private int m_SkipNum;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // The spin takes 0.5 s. From 0.1 s, scale-to-zero and fade-out each run 0.4 s, so all
        // three end together at 0.5 s.
        m_ClickTweener = DOTween.Sequence().Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear)).Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f))
            .Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f))
            .SetAutoKill(false);
        // Jumping to the end leaves the effect scaled to zero and transparent, so nothing shows
        // until the first click.
        m_ClickTweener.Complete();

        m_SkipText.text = string.Empty;
    }

    public override void Open()
    {
        base.Open();

        // 任务当前关卡是否有提示
        int missionNow = MissionManager.Instance.m_MissionNowInt;
        TipsInfo[] infos = null;
        TipData tData = GameDataManager.tipData;
        // Without tip data the info button is hidden. Missions other than 1 to 3 leave infos null
        // and also hide it.
        if (tData == null)
        {
            hiddeInfoBnt();
            return;
        }
        switch (missionNow)
        {
            case 1:
                infos = tData.M1.info;
                break;
            case 2:
                infos = tData.M2.info;
                break;
            case 3:
                infos = tData.M3.info;
                break;
            default:
                break;
        }
        bool isShow = false;
        if (infos != null)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                if (infos[i].unlock)
                {
                    isShow = true;
                    break;
                }
            }
        }
        if (isShow)
        {
            showInfoBnt();
        }
        else
        {
            hiddeInfoBnt();
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }
    }

    public void showInfoBnt()
    {
        m_InfoImage.gameObject.SetActive(true);
    }
    public void hiddeInfoBnt()
    {
        m_InfoImage.gameObject.SetActive(false);
    }
    public void ShowmHelpBtn()
    {
        m_HelpImage.gameObject.SetActive(true);
    }
    public void HiddeHelpBtn()
    {
        m_HelpImage.gameObject.SetActive(false);
    }

    public void ShowClickEffect()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();

        // Any UI graphic under the pointer blocks the effect, so pressing a button does not play
        // it. The raycast is skipped when the UIRoot or its raycaster is absent.
        if (UIRoot.Instance && UIRoot.Instance.m_GraphicRaycast)
        {
            UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, raycastResults);
        }
        if (raycastResults.Count > 0)
        {
            return;
        }

        m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_ClickTweener.Restart(true, -1);
    }

    public void RefreshName(MissionBase Mission)
    {
        // The mission enum value is offset by 121 to form a text key; a value of 2 gives "123".
        // The key is stored so that RefreshLanguageText can look it up again after the language
        // changes.
        m_MissionNameID = ((int)Mission.m_MissionName + 121).ToString();
        RefreshLanguageText();
    }

    public void RefreshLanguageText()
    {
        m_MissionNameText.SetText(m_MissionNameID);
    }

    public void ShowSkipBtn(int SkipNum, System.Action SkipCallBack)
    {
        m_SkipImage.gameObject.SetActive(true);
        m_SkipCallBack = SkipCallBack;
        m_SkipNum = SkipNum;
    }

    /// <summary>
    /// Clearing the callback makes Btn_Skip do nothing until ShowSkipBtn is called again.
    /// </summary>
    public void HideSkipBtn()
    {
        m_SkipImage.gameObject.SetActive(false);
        m_SkipCallBack = null;
    }

    public void Btn_Help()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
    }

    public void Btn_AlreadyBuy()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }

    public void Btn_Skip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (m_SkipCallBack != null)
        {
            // The gold check and deduction happen in Window_CW, both at display time and when the
            // player clicks.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipConfirm(m_SkipNum, m_SkipCallBack);
        }
    }

    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The same settings window is opened with its horizontal group visible here, while the
        // start screen opens it with that group hidden.
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
    }

    public void Btn_PanelClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }
    public void Btn_PopClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePop();
    }

}
