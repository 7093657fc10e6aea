/*
 * A one-way step: a click with the required item selected swaps items, plays the completion and
 * marks the step open.
 */
using UnityEngine.EventSystems;

public class OperationItem : OperationBase,IPointerClickHandler
{
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !bag.IsSelect(m_NeedSelectItemName))
        {
            if (!string.IsNullOrEmpty(m_FailedTopTextId))
            {
                UIRoot.Instance.ShowTop(m_FailedTopTextId);
            }
            return;
        }

        for (int i = 0; i < m_GetItemNames.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]));
        }
        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            bag.DeleteItem(m_DeleteItemNames[i]);
        }
        // CompleteTween runs before the value is saved, so its m_Value <= 0 test sees the earlier
        // stored value.
        CompleteTween();
        m_Value = OpenState.Open;
    }
}
