/*
 * Base for popups. Btn_Open shows m_OCInfo's tip when all its completion keys are set. Otherwise
 * it asks MissionManager to open the popup, plays the optional opening chat and fires
 * m_OpenCallBack. Open brings the popup to the front with a bottom banner. Close hides it, along
 * with the skip button and the banners, and shows an interstitial ad when one is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopBase : MonoBehaviour
{
    public bool m_ShowFg;
    public ChatInfo m_CompleteChatInfo;
    public ChatInfo m_OpenChatInfo;
    [Tooltip("pop 里面的内容完成后不用再次打开")]
    public OperationCompleteInfo m_OCInfo;
    [Tooltip("pop 打开调用")]
    public EventTrigger m_OpenCallBack;

    public virtual void Init(params string[] paramters) { }

    public virtual void Btn_Open()
    {
        // A null m_OCInfo or an empty key list leaves isComplete false, so the popup always opens.
        bool isComplete = false;
        if (m_OCInfo != null)
        {
            if (m_OCInfo.m_CompleteKey.Length > 0)
            {
                isComplete = true;
                for (int i = 0; i < m_OCInfo.m_CompleteKey.Length; ++i)
                {
                    // Every key must read exactly 1, with missing keys read as 0. A single other
                    // value keeps the popup openable.
                    if (GameDataManager.GetMissionData(m_OCInfo.m_CompleteKey[i], 0) != 1)
                    {
                        isComplete = false;
                    }
                }
            }
        }
        if (isComplete)
        {
            UIRoot.Instance.ShowTop(m_OCInfo.m_TipId);
        }
        else
        {
            MissionManager.Instance.OpenPop(this);
            OpenShowChat();
            if (m_OpenCallBack != null)
                m_OpenCallBack.m_CallBackEvent.Invoke();
        }
    }

    protected void OpenShowChat()
    {
        // An empty chat id means no chat and no completion callback.
        if (m_OpenChatInfo.m_ChatId.Length > 0)
        {
            Window_Chat.StartChat(m_OpenChatInfo.m_ChatId, m_OpenChatInfo.m_IsSave);
            Window_Chat.SetFinishCallBack(delegate ()
            {
                if (m_OpenChatInfo.m_CompleteCallBack != null)
                    m_OpenChatInfo.m_CompleteCallBack.m_CallBackEvent.Invoke();
            });
        }
    }

    protected void CompleteShowChat()
    {
        if (m_CompleteChatInfo.m_ChatId.Length > 0)
        {
            Window_Chat.StartChat(m_CompleteChatInfo.m_ChatId, m_CompleteChatInfo.m_IsSave);
            Window_Chat.SetFinishCallBack(delegate ()
            {
                if (m_CompleteChatInfo.m_CompleteCallBack != null)
                    m_CompleteChatInfo.m_CompleteCallBack.m_CallBackEvent.Invoke();
            });
        }
    }

    public virtual void Btn_Close()
    {
        MissionManager.Instance.ClosePop();
    }

    public virtual void Open()
    {
        // As the last sibling, the popup draws above the other children of its parent.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);

        // Falls back to BottomBanner when the ad banner is not ready.
        if (AdManager.Instance.IsBannerAdReady())
        {
            AdManager.Instance.ShowBottomBanner();
        }
        else
        {
            BottomBanner.getInstance.ShowBanner();
        }
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
        BottomBanner.getInstance.HiddenBanner();
        // The interstitial shows only when AdManager reports it ready; the bottom banner is hidden
        // either way.
        if (AdManager.Instance.interstitialOK)
        {
            AdManager.Instance.ShowAd();
        }
        AdManager.Instance.HiddenBottomBanner();
    }
}
