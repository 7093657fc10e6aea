/*
 * A click, once the required item check passes, gives the listed items, removes others, sets
 * m_Value to 1, plays the start sound and fires the linked trigger's callback. OtherActionCallBack
 * completes the tween and starts the gem pulsing. Init skips straight to Complete when m_Value is
 * already 1, and hides the gem otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class OperationCallBack : OperationBase, IPointerClickHandler
{
    public EventTrigger m_EventOtherAction;
    public Image m_GemImage;

    public override void Init()
    {
        if (m_Value == OpenState.Open)
        {
            Complete();
        }
        else
        {
            m_GemImage.gameObject.SetActive(false);
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {

        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // An unselected required item shows the failure tip, if one is set, and stops before any
        // item changes.
        if (!string.IsNullOrEmpty(m_NeedSelectItemName))
        {
            if (!bag.IsSelect(m_NeedSelectItemName))
            {
                if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }
                return;
            }
        }

        for (int i = 0; i < m_GetItemNames.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
        }

        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            bag.DeleteItem(m_DeleteItemNames[i]);
        }

        m_Value = OpenState.Open;

        SoundManager.Instance.PlayEffect(m_StartSound);

        // The callback fires only if both the trigger and its delegate are set.
        if (m_EventOtherAction != null)
        {
            if (m_EventOtherAction.m_CallBackEvent != null)
            {
                m_EventOtherAction.m_CallBackEvent.Invoke();
            }
        }
    }

    public void OtherActionCallBack()
    {
        this.CompleteTween();

        m_GemImage.gameObject.SetActive(true);
        // DOFade to 1 over 1 s with infinite yoyo loops pulses the gem's alpha between its current
        // value and full opacity for as long as the tween lives.
        m_GemImage.DOFade(1, 1).SetLoops(-1, LoopType.Yoyo);
    }

    public override void Complete()
    {
        // Once UseM3Gun is saved, the gem stays hidden on completion. Otherwise it pulses the same
        // way as in OtherActionCallBack.
        if (GameDataManager.GetOpreationData("UseM3Gun"))
        {
            m_GemImage.gameObject.SetActive(false);
        }
        else
        {
            m_GemImage.gameObject.SetActive(true);
            m_GemImage.DOFade(1, 1).SetLoops(-1, LoopType.Yoyo);
        }

        base.Complete();
    }
}
