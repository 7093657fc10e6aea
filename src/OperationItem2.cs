/*
 * Handles a click that needs a selected bag item. On success it gives the listed items, removes
 * others, sets m_Value to 1 and completes the tween in one step. On failure it starts a
 * first-touch chat if one is unwatched. Otherwise it flashes the tip image and shows the failure
 * tip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class OperationItem2 : OperationBase, IPointerClickHandler
{
    public Image m_TipImage;
    public ChatInfo m_FristTouchChatInfo;
    public virtual void OnPointerClick(PointerEventData eventData)
    {

        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        if (!string.IsNullOrEmpty(m_NeedSelectItemName))
        {
            if (!bag.IsSelect(m_NeedSelectItemName))
            {
                // m_ChatId must not be null, because its Length is read. A watched chat leads to
                // the tip, an unwatched one starts the chat, and both paths return.
                if (m_FristTouchChatInfo.m_ChatId.Length > 0)
                {
                    if (GameDataManager.GetOpreationData("WatchChat" + m_FristTouchChatInfo.m_ChatId))
                    {
                        if (!string.IsNullOrEmpty(m_FailedTopTextId))
                        {
                            // A fade to 1 over 0.2 s with 8 yoyo loops gives four up-and-down
                            // flashes in 1.6 s and ends at the starting alpha.
                            this.m_TipImage.DOFade(1, 0.2f).SetLoops(8, LoopType.Yoyo);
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
                    this.m_TipImage.DOFade(1, 0.2f).SetLoops(8, LoopType.Yoyo);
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

        this.CompleteTween();
    }
}
