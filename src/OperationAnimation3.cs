/*
 * Toggles the object's tween on each click. When m_Value is 0 it plays the tween forward with the
 * start sound. When m_Value is 1 it undoes the item swap and plays the tween backwards. A required
 * bag item gates both directions. If that item is not selected, the click is answered with a
 * first-touch chat or a failure tip instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class OperationAnimation3 : OperationAnimaion
{
    public ChatInfo m_FristTouchChatInfo;
    public override void OnPointerClick(PointerEventData eventData)
    {
        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Every path inside this block returns before the tween is touched. If a chat id is set
        // and its WatchChat flag is saved, only the failure tip shows. If that chat has not been
        // watched yet, the chat starts instead. With no chat id, the tip shows.
        if (!string.IsNullOrEmpty(m_NeedSelectItemName))
        {
            if (!bag.IsSelect(m_NeedSelectItemName))
            {
                // m_ChatId is read for its Length, so it must not be null.
                if (m_FristTouchChatInfo.m_ChatId.Length > 0)
                {
                    if (GameDataManager.GetOpreationData("WatchChat" + m_FristTouchChatInfo.m_ChatId))
                    {
                        if (!string.IsNullOrEmpty(m_FailedTopTextId))
                        {
                            UIRoot.Instance.ShowTop(m_FailedTopTextId);

                        }
                        return;
                    }
                    else
                    {
                        Window_Chat.StartChat(m_FristTouchChatInfo.m_ChatId, m_FristTouchChatInfo.m_IsSave);
                    }
                }
                else if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);

                }


                return;
            }
        }

        // In state 1 the swap is reversed. Items listed in m_GetItemNames are deleted and items
        // listed in m_DeleteItemNames are given back. Within this method, m_Value is only ever
        // reset to 0.
        if (m_Value == OpenState.Open)
        {
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.DeleteItem(m_GetItemNames[i]);
            }

            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]), true, true);
            }


            m_Value = 0;

            m_Tweener.PlayBackwards();
        }
        else
        {
            if (m_BeforeAinmationShow)
            {
                m_BeforeAinmationShow.Visiable();
            }

            index = 0;
            m_Tweener.PlayForward();
            SoundManager.Instance.PlayEffect(m_StartSound);

        }
    }
}
