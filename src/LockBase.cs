/*
 * Shared base for puzzle locks shown in a bag pop. Init checks whether the operation named
 * m_OpreationName is already saved: if so, OpenInit applies the solved layout at once; otherwise
 * CloseInit routes each trigger button to Btn_TriggerClick, which subclasses override with their
 * puzzle check and which ends in LockOpen. LockOpen saves the result, updates the tip index,
 * removes consumed bag items, switches the image groups to their opened state and runs the
 * completion callback, sound and pop closing.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class LockBase : BagPopBase
{
    public string m_OpreationName;

    public bool m_CompleteClose;
    public SoundName m_CompleteSound;
    public string[] m_DeleteItemNames;
    public int m_TipIndex;

    public Image[] m_Triggers;

    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;

    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;

    internal bool m_LockOpend;

    public EventTrigger m_EventTrigger;

    public override void Init(params string[] itemName)
    {
        // A saved record restores only the visuals; LockOpen's saving, item deletion and callbacks
        // are not repeated.
        if (GameDataManager.GetOpreationData(m_OpreationName))
        {
            OpenInit();
        }
        else
        {
            CloseInit();
        }
        base.Init(itemName);
    }
    /// <summary>
    /// Sets the same end state as LockOpen, but uses Visiable/InVisiable on the show and hide
    /// groups instead of Show/Hide, and adds no click listeners.
    /// </summary>
    protected virtual void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].InVisiable();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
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
        m_LockOpend = true;
    }
    protected virtual void CloseInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // A copy is made for each iteration because capturing i directly would give every
            // listener the loop's final value, for example 3 with three triggers.
            int index = i;
            m_Triggers[i].GetComponent<Button>().onClick.AddListener(() =>
                Btn_TriggerClick(index));
        }
    }

    public virtual void LockOpen()
    {
        GameDataManager.SaveOperationData(m_OpreationName);
        // TipIndex only rises: a stored 4 stays 4 when m_TipIndex is 2 but becomes 6 when
        // m_TipIndex is 6, and 1 is read when nothing is stored.
        if (m_TipIndex > GameDataManager.GetMissionData("TipIndex", 1))
            GameDataManager.SaveMissionData("TipIndex", m_TipIndex.ToString());

        Window_Bag bagWindow = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            bagWindow.DeleteItem(m_DeleteItemNames[i]);
        }

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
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
        m_LockOpend = true;

        // With m_CompleteClose set, the pop closing, the callback and the completion sound all
        // wait for DelayStart; otherwise only the callback runs, at once, and no sound plays.
        if (m_CompleteClose)
        {
            CoroutineManager.Instance.DelayStart(1, () => 
            {
                MissionManager.Instance.ClosePop();
                if (m_EventTrigger != null && m_EventTrigger.m_CallBackEvent != null)
                    m_EventTrigger.m_CallBackEvent.Invoke();
                SoundManager.Instance.PlayEffect(m_CompleteSound, 1);
            });
        }
        else
        {
            if (m_EventTrigger != null && m_EventTrigger.m_CallBackEvent != null)
                m_EventTrigger.m_CallBackEvent.Invoke();
        }

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
        CompleteShowChat();
    }

    public virtual void Btn_TriggerClick(int index)
    {
    }
}
