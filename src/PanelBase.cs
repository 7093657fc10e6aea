/*
 * Defines serialized data for chapter triggers, chats and completion, plus the base panel. Open
 * activates the panel, starts its opening chat if any, fires m_OpenEnvent and plays a sound; Close
 * deactivates it, fires m_CloseEvent and plays the same sound, each sound behind its own flag.
 */
using UnityEngine;
using System;

[Serializable]
public class ChapterLocks
{
    public ChapterLock[] m_Locks;
}

[Serializable]
public class ChapterLock
{
    public UnityEngine.UI.Image m_Trigger;

    public bool m_RayCast;

    /// <summary>
    /// The default is fully transparent white, so a trigger can take clicks while drawing nothing.
    /// </summary>
    public Color m_Color = new Color(1,1,1,0);

    public void Init()
    {
        m_Trigger.raycastTarget = m_RayCast;
        m_Trigger.color = m_Color;


    }
}

public class PanelBase : MonoBehaviour
{

    [Tooltip("完成后显示的对话")]
    public ChatInfo m_CompleteChatInfo;

    [Tooltip("进入显示的对话")]
    public ChatInfo m_OpenChatInfo;

    public EventTrigger m_OpenEnvent;

    public EventTrigger m_CloseEvent;

    public bool[] m_IsDrakOpenClose = new bool[2];

    public bool m_OpenPlaySound = true;

    public bool m_ClosePlaySound = true;

    /// <summary>
    /// Opening goes through MissionManager rather than calling Open directly.
    /// </summary>
    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPanel(this);

    }

    public virtual void Init()
    {


    }

    protected void OpenShowChat()
    {
        // An empty chat id means no opening chat; the finish callback is registered before the
        // chat starts.
        if (m_OpenChatInfo.m_ChatId.Length > 0)
        {
            Window_Chat.SetFinishCallBack(()=> 
            {
                // The chat's own completion event runs only when one is assigned.
                if (m_OpenChatInfo.m_CompleteCallBack != null)
                {
                    m_OpenChatInfo.m_CompleteCallBack.m_CallBackEvent.Invoke();
                }
                  
            });

            Window_Chat.StartChat(m_OpenChatInfo.m_ChatId, m_OpenChatInfo.m_IsSave);
        }
    }

    protected void CompleteShowChat()
    {
        // Same flow as OpenShowChat, but for the completion chat.
        if (m_CompleteChatInfo.m_ChatId.Length > 0)
        {
            Window_Chat.SetFinishCallBack(()=> 
            {
                if (m_CompleteChatInfo.m_CompleteCallBack!=null)
                {
                    m_CompleteChatInfo.m_CompleteCallBack.m_CallBackEvent.Invoke();
                }
             
            });
            Window_Chat.StartChat(m_CompleteChatInfo.m_ChatId, m_CompleteChatInfo.m_IsSave);
        }

    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        OpenShowChat();
        if (m_OpenEnvent!=null)
        {
            m_OpenEnvent.m_CallBackEvent.Invoke();
        }
        if (m_OpenPlaySound)
        {
            SoundManager.Instance.PlayEffect(SoundName.jiaobu);
        }
        

    }


    public virtual void Close()
    {
        gameObject.SetActive(false);
        if (m_CloseEvent != null)
        {
            m_CloseEvent.m_CallBackEvent.Invoke();
        }
        if (m_ClosePlaySound)
        {
            SoundManager.Instance.PlayEffect(SoundName.jiaobu);
        }
      
    }

}


[Serializable]
public class ChatInfo
{
    [Tooltip("对话ID")]
    public string m_ChatId;

    [Tooltip("对话完成回调")]
    public EventTrigger m_CompleteCallBack;

    /// <summary>
    /// Passed to StartChat as its second argument; defaults to true.
    /// </summary>
    [Tooltip("是否标记对话已经使用")]
    public bool m_IsSave = true;
}


[Serializable]
public class OperationCompleteInfo
{
    public string[] m_CompleteKey;

    public string m_TipId;
}
