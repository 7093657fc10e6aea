/*
 * Root of the UI, reached through the static Instance once Init has run. Init caches child
 * components, chooses how the canvas scaler fits the screen and records the resulting full-screen
 * scale and size, then builds reusable paused tweens that later calls restart, pause or rewind
 * instead of creating new ones. One background image serves both as the loading screen and as the
 * black fade screen, and its raycastTarget blocks input while it is shown. The pop-up mask,
 * floating message and top message each have their own show and hide calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// UI总控制类
/// </summary>
public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// UI根节点画布组件
    /// </summary>
    public Canvas m_Canvas { get; private set; }

    /// <summary>
    /// Loading背景图片
    /// </summary>
    public Image m_LoadingBg;

    /// <summary>
    /// Loading图标
    /// </summary>
    public Image m_LoadingSign;
    
    /// <summary>
    /// 场景中间飘字背景
    /// </summary>
    public Image m_FloatingBg;
    
    /// <summary>
    /// 顶部文字背景
    /// </summary>
    public Image m_TopMaskBg;

    public Image m_FadeInImage;

    /// <summary>
    /// 场景中间飘字文字
    /// </summary>
    public Text m_FloatingText;

    /// <summary>
    /// 顶部提示文本
    /// </summary>
    public Text m_TopText;

    public RectTransform m_MissionPanel;

    /// <summary>
    /// 窗体面板队列
    /// </summary>
    public RectTransform[] m_WindowPanels;
    /// <summary>
    /// UI射线遮挡
    /// </summary>
    public GraphicRaycaster m_GraphicRaycast;

    /// <summary>
    /// 弹出窗口关闭遮挡
    /// </summary>
    public Image m_PopCloseMask;

    /// <summary>
    /// 弹出窗口底部背景
    /// </summary>
    public Image m_PopFg;

    /// <summary>
    /// 弹出窗口面板
    /// </summary>
    public RectTransform m_PopPanel;

    /// <summary>
    /// 弹出窗口缩放节点
    /// </summary>
    public RectTransform m_PopScaleTrans;

    RectTransform m_PopFgTrans;

    RectMask2D m_PopCutOutMask;

    RectTransform m_FloatingTrans;

    static public UIRoot Instance { get; private set; }

    Tweener m_LoadingSignTweener;
    Tweener m_CloseLoadingTweener;
    Tweener m_CloseBlackTweener;
    Tweener m_PopScaleTweener;
    Sequence m_FloatingTweener;

    internal Vector3 m_FullScreenScale;
    internal Vector2 m_FullScreenSize;

    public Guide m_Guide;

    public void Start()
    {
        m_FadeInImage.gameObject.SetActive(false);

        #region 进入关卡后淡入界面
        // Only on iPhone does the fade-in image block input and fade out over 0.3 s before
        // switching itself off; on other platforms it simply stays inactive.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_FadeInImage.Visiable();
            m_FadeInImage.gameObject.SetActive(true);
            m_FadeInImage.raycastTarget = true;
            m_FadeInImage.DOFade(0, 0.3f).OnComplete(() =>
            {
                m_FadeInImage.raycastTarget = false;
                m_FadeInImage.InVisiable();
                m_FadeInImage.gameObject.SetActive(false);
            });
        }
        #endregion
    }

    /// <summary>
    /// UI根节点类初始化
    /// </summary>
    public void Init()
    {
        // Assigned first because the sizing at the end of Init reads UIRoot.Instance.
        Instance = this;
        m_Canvas = GetComponent<Canvas>();

        m_FloatingTrans = m_FloatingBg.rectTransform;

        m_PopFgTrans = m_PopFg.rectTransform;

        m_PopCutOutMask = m_PopPanel.GetComponent<RectMask2D>();

        ///屏幕适配
        CanvasScaler m_RootCanvasScaler = GetComponent<CanvasScaler>();
        float referenceRatio = m_RootCanvasScaler.referenceResolution.x / m_RootCanvasScaler.referenceResolution.y;
        float realRatio = (float)Screen.width / Screen.height;

        Debug.Log("屏幕宽度:" + Screen.width);
        Debug.Log("屏幕高度:" + Screen.height);
        Debug.Log("屏幕宽高比:" + realRatio);

        //实际屏幕宽高比<设置的宽高比,即偏左右
        if (referenceRatio > realRatio)
        {
            m_RootCanvasScaler.matchWidthOrHeight = 0;
            m_FullScreenScale = new Vector3(1, 1, 1);
            m_FullScreenSize = m_RootCanvasScaler.referenceResolution;
        }
        else
        {
            m_RootCanvasScaler.matchWidthOrHeight = 1;
            // Scale is the real aspect ratio divided by 1136:640; for example, 2436 x 1125 gives
            // 1125 / 640 = 1.758, then 2436 / (1136 * 1.758) ≈ 1.22, so the full-screen size is
            // about 1386 x 781.
            float height = Screen.height / 640f;
            float scale = Screen.width / (1136 * height);
            m_FullScreenScale = new Vector3(scale, scale, 1);
            m_FullScreenSize = new Vector2(1136 * scale, 640 * scale);
        }

        m_Guide.Init();
        m_Guide.gameObject.SetActive(false);



        // Auto-kill is off so the tween survives and can be restarted; its play and pause
        // callbacks show and hide the spinner image.
        m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear).SetAutoKill(false).
                OnPlay(() => { m_LoadingSign.enabled = true; }).
                    OnPause(() => { m_LoadingSign.enabled = false; }).Pause();

        // The text rises to local Y 200 while the background and text fade out over the same 3
        // seconds; ShowFloatingText restarts this sequence.
        m_FloatingTweener = DOTween.Sequence().
            Append(m_FloatingTrans.DOLocalMoveY(200, 3)).
                Insert(0, m_FloatingBg.DOFade(0, 3)).
                    Insert(0, m_FloatingText.DOFade(0, 3)).
                        SetAutoKill(false).Pause();

        m_CloseLoadingTweener = m_LoadingBg.DOFade(0, 2).
            SetAutoKill(false).Pause();
        // Completing it at once fixes its start alpha and leaves the background transparent;
        // ShowBlack later plays it backwards to fade in, and HideBlack plays it forwards to fade
        // out.
        m_CloseBlackTweener = m_LoadingBg.DOFade(0, 0.5f).
            SetAutoKill(false);
        m_CloseBlackTweener.Complete();

        m_LoadingBg.enabled = true;

        // Plays the pop from its current scale up to 1 with an overshoot; HidePops rewinds it to
        // that starting scale.
        m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f).
            SetEase(Ease.OutBack).SetAutoKill(false).Pause();

        RectTransform popBottom = m_PopCloseMask.rectTransform;
        Vector2 fullScreenSize = UIRoot.Instance.m_FullScreenSize;
        m_LoadingBg.rectTransform.sizeDelta = fullScreenSize;
        popBottom.sizeDelta = fullScreenSize;
    }

    /// <summary>
    /// 展示浮动语句文本
    /// </summary>
    /// <param name="textId">字符ID</param>
    public void ShowFloatingText(TextID textId, bool restart = true)
    {
        m_FloatingText.SetText(textId);
        // The background fits the text's preferred size plus 50 units each way; with restart
        // false, the text changes while any running animation carries on.
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
        if (restart)
            m_FloatingTweener.Restart();
    }

    public void ShowFloatingText(string text, bool restart = true)
    {
        m_FloatingText.text = text;
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
        if (restart)
            m_FloatingTweener.Restart();
    }

    /// <summary>
    /// 顶部挤边展示文字
    /// </summary>
    public void ShowTop(string ID)
    {
        m_TopText.text = LanguageManager.Instance.GetText(ID);
        m_TopMaskBg.enabled = m_TopText.enabled = true;
        // The top message hides itself after 3 seconds through DelayHideText.
        CoroutineManager.Instance.AddCoroutine("FloatingText", DelayHideText());
    }

    IEnumerator DelayHideText()
    {
        yield return new WaitForSeconds(3);
        m_TopText.enabled = m_TopMaskBg.enabled = false;
    }

    /// <summary>
    /// 显示半透黑屏
    /// </summary>
    public void ShowTransLoading()
    {
        // Uses the same background as the black loading screen but at 40% alpha, so the scene
        // stays visible while input is blocked.
        m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
        m_LoadingBg.raycastTarget = true;

        m_LoadingSignTweener.Restart();
    }

    /// <summary>
    /// 展示Loading界面
    /// </summary>
    public void ShowLoading(bool ShowLoadIcon = true)
    {
        m_LoadingBg.color = Color.black;
        m_LoadingBg.raycastTarget = true;

        if (ShowLoadIcon)
            m_LoadingSignTweener.Restart();
    }

    /// <summary>
    /// 关闭Loading界面 和 Black背景
    /// </summary>
    public void CloseLoading(bool Fade = false)
    {
        // Pausing fires the spinner's OnPause, which disables its image.
        m_LoadingSignTweener.Pause();

        m_LoadingBg.raycastTarget = false;
        if (Fade)
            m_CloseLoadingTweener.Restart();
        else
            m_LoadingBg.color = Color.clear;
    }

    /// <summary>
    /// 展示黑屏
    /// </summary>
    /// <param name="RightNow">是否立即</param>
    public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        // Setting clear first makes the colour black with zero alpha, since DOFade only changes
        // alpha; finishing the 2 s fade keeps it from racing this one.
        m_LoadingBg.color = Color.clear;
        m_CloseLoadingTweener.Complete();
        m_LoadingBg.raycastTarget = true;
        if (RightNow)
        {
            m_LoadingBg.color = Color.black;
            if (FinishCallBack != null)
                FinishCallBack();
        }
        else
        {
            // OnRewind replaces any callback set by an earlier call, so passing a null
            // FinishCallBack clears it.
            m_CloseBlackTweener.OnRewind(FinishCallBack);
            m_CloseBlackTweener.PlayBackwards();
        }
    }

    /// <summary>
    /// 隐藏通用黑屏
    /// </summary>
    public void HideBlack(bool RightNow = false, TweenCallback FinishCallBack = null)
    {
        m_CloseLoadingTweener.Complete();
        m_LoadingBg.raycastTarget = false;
        if (RightNow)
        {
            m_LoadingBg.color = Color.clear;
            if (FinishCallBack != null)
                FinishCallBack();
        }
        else
        {
            // OnComplete likewise replaces the previous callback.
            m_CloseBlackTweener.OnComplete(FinishCallBack);
            m_CloseBlackTweener.PlayForward();
        }
    }

    /// <summary>
    /// 显示Pop窗体遮罩
    /// </summary>
    /// <param name="MaskEnable">true 底部全黑 false 透明</param>
    public void ShowPops(bool MaskEnable, Vector2 Size)
    {
        // The pop-in animation only replays when the mask was off, so calling this again while a
        // pop is open just updates its size and mask.
        if (!m_PopCloseMask.enabled)
            m_PopScaleTweener.Restart();
        m_PopCloseMask.enabled = true;
        m_PopFg.enabled = m_PopCutOutMask.enabled = MaskEnable;
        if (MaskEnable)
        {
            m_PopPanel.sizeDelta = Size;
            // The frame is the panel size plus a fixed margin, so a 600 x 400 panel gives a 695 x
            // 499 frame.
            m_PopFgTrans.sizeDelta = Size + new Vector2(95, 99);
        }
    }

    /// <summary>
    /// 关闭Pop窗体遮罩
    /// </summary>
    public void HidePops()
    {
        m_PopCloseMask.enabled = false;
        m_PopScaleTweener.Rewind();
    }

    public void Btn_ClosePop()
    {
        SoundManager.Instance.PlayEffect(SoundName.button, 1);
        MissionManager.Instance.ClosePop();
    }
}
