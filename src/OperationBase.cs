/*
 * Base for puzzle steps whose done state is saved as mission data under m_OperationName. Init
 * reads the saved value and jumps straight to the finished look through Complete. Subclasses call
 * CompleteTween when a player finishes the step live, and FlipTween to undo it. All three change
 * the same six image lists, and callbacks, sounds and a chat run from the EventTrigger and
 * ChatInfo fields set in the Inspector.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class OperationBase : MonoBehaviour
{

    [Tooltip("参数名称")]
    public string m_OperationName;//参数名称
    public SoundName m_CompleteSound;//完成音效
    public SoundName m_StartSound;//开始音效
    public string m_NeedSelectItemName;//需要选中物品的name，模式0，1
    public string m_FailedTopTextId;//选中物品后点击物体需要提示的话语
    public string[] m_GetItemNames;//获得的物品
    public string[] m_DeleteItemNames;//获得物品后删除的物品
    /// <summary>
    /// Read and written through GameDataManager on every access, not cached; the setter stores the
    /// number as text.
    /// </summary>
    public int m_Value
    {
        get
        {
            return GameDataManager.GetMissionData(m_OperationName, 0);
        }
        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;
    [Tooltip("已经完成的回调")]
    public EventTrigger m_EventTriggerComplete;//完成事件

    [Tooltip("动画完成后回调")]
    public EventTrigger m_EventTriggerCompleteTween;//点击后事件

    [Tooltip("完成后出现的聊天信息")]
    public ChatInfo m_CompleteChatInfo;//聊天信息

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        if (m_Value == OpenState.Open)
        {
            Complete();
        }
    }

    /// <summary>
    /// 完成Tween回调
    /// </summary>
    public virtual void CompleteTween()
    {
        // Hide and Show fade over one second, while the Visiable lists change alpha at once. Show
        // images are activated first, because an inactive object is not drawn.
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].gameObject.SetActive(true);
            m_ShowImages[i].Show();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        // The callback, chat and sound run only while the saved value is 0 or below, so where a
        // caller sets m_Value relative to this call decides whether they fire. They run 0.1 second
        // later.
        if (m_Value <= 0)
        {
            CoroutineManager.Instance.DelayStart(0.1f, delegate () {
                if (m_EventTriggerCompleteTween != null && m_EventTriggerCompleteTween.m_CallBackEvent != null)
                {
                    m_EventTriggerCompleteTween.m_CallBackEvent.Invoke();
                }
                CompleteShowChat();
            });
            SoundManager.Instance.PlayEffect(m_CompleteSound);
        }
    }

    /// <summary>
    /// 完成
    /// </summary>
    public virtual void Complete()
    {
        // Reaches the same end state as CompleteTween without fades: hidden images get alpha 0 at
        // once. Init uses this to restore a saved step.
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].InVisiable();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].gameObject.SetActive(true);
            m_ShowImages[i].Visiable();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        // Unlike CompleteTween, this invokes m_EventTriggerComplete, so it fires every time the
        // finished state is applied, including on load.
        if (m_EventTriggerComplete != null && m_EventTriggerComplete.m_CallBackEvent != null)
        {
            m_EventTriggerComplete.m_CallBackEvent.Invoke();
        }

    }

    /// <summary>
    /// 翻转Tween回调
    /// </summary>
    public virtual void FlipTween()
    {
        // Undoes CompleteTween: each list gets the opposite fade, alpha or raycast setting, and no
        // callbacks or sounds run.
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Show();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Hide();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = true;
        }


    }

    protected void CompleteShowChat()
    {
        // An empty chat id means no chat. The finish callback is registered right after StartChat,
        // and it invokes m_CallBackEvent only when an m_CompleteCallBack is set.
        if (m_CompleteChatInfo.m_ChatId.Length > 0)
        {
            Window_Chat.StartChat(m_CompleteChatInfo.m_ChatId, m_CompleteChatInfo.m_IsSave);
            Window_Chat.SetFinishCallBack(delegate () {

                if (m_CompleteChatInfo.m_CompleteCallBack != null)
                {
                    m_CompleteChatInfo.m_CompleteCallBack.m_CallBackEvent.Invoke();
                }
            });
        }
    }
}

/// <summary>
/// Wraps an array of steps in a serializable class so the array can be stored as one field.
/// </summary>
[Serializable]
public class ChapterOperationDatas
{
    [SerializeField]
    public OperationBase[] m_ChapterOperationDatas;
}

/// <summary>
/// 改变方向组件
/// </summary>
[Serializable]
public class TransformRotate
{
    public Image m_RotateImages;
    public Vector3 m_Rotate;
}

/// <summary>
/// Holds a UnityEvent that is created non-null, so a callback can be set in the Inspector; callers
/// still check both the trigger and the event for null.
/// </summary>
[Serializable]
public class EventTrigger
{
    [SerializeField]
    public CallBackEvent m_CallBackEvent = new CallBackEvent();
    [Serializable]
    public class CallBackEvent : UnityEngine.Events.UnityEvent { }
}
