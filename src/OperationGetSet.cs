/*
 * A step that toggles on each click. A click on a closed step, with the required item selected,
 * gives and removes items and plays the completion. A click on an open step reverses the swap,
 * resets the saved value to 0 and runs FlipTween.
 */
using UnityEngine.EventSystems;

public class OperationGetSet : OperationBase, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (m_Value == OpenState.Open)
        {
            // This is the inverse of the grant below: items this step gave are removed, and items
            // it took are given back.
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.DeleteItem(m_GetItemNames[i]);
            }
            for (int j = 0; j < m_DeleteItemNames.Length; j++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[j]));
            }
            m_Value = 0;
            FlipTween();
        }
        else
        {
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
            for (int j = 0; j < m_DeleteItemNames.Length; j++)
            {
                bag.DeleteItem(m_DeleteItemNames[j]);
            }

            // The value is saved before CompleteTween runs, so its m_Value <= 0 test sees the new
            // value.
            m_Value = OpenState.Open;
            CompleteTween();


        }

    }
}
