/*
 * Handles an operation that, when clicked with its required bag item selected, gives and removes
 * items and reveals m_showButton. It unlocks m_ButtonInteractableTrue only if the bag no longer
 * holds m_CheckItemName, then marks the operation Open and calls CompleteTween. Complete sets the
 * end state directly: it enables the buttons and then disables them again when GetM2Key2 is saved.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OperationGemUse : OperationBase, IPointerClickHandler
{
    public Button[] m_showButton;
    public Button[] m_ButtonInteractableTrue;
    public string m_CheckItemName;


    public override void Complete()
    {
        base.Complete();
        for (int i = 0; i < m_showButton.Length; ++i)
        {
            m_showButton[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < m_ButtonInteractableTrue.Length; ++i)
        {
            m_ButtonInteractableTrue[i].interactable = true;
        }

        // This runs after the enabling loop, so a saved GetM2Key2 wins and the buttons end up not
        // interactable.
        if (GameDataManager.GetOpreationData("GetM2Key2"))
        {
            for (int i = 0; i < m_ButtonInteractableTrue.Length; ++i)
            {
                m_ButtonInteractableTrue[i].interactable = false;
            }
        }


    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // With no required item the click always proceeds. With one, a click without it selected
        // shows only the optional failure tip and changes nothing.
        if (!String.IsNullOrEmpty(m_NeedSelectItemName))
        {
            if (!window.IsSelect(m_NeedSelectItemName))
            {
                if (!String.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }
                return;
            }
        }

        for (int i = 0; i < m_GetItemNames.Length; ++i)
        {
            window.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
        }

        for (int i = 0; i < m_DeleteItemNames.Length; ++i)
        {
            window.DeleteItem(m_DeleteItemNames[i]);
        }

        for (int i = 0; i < m_showButton.Length; ++i)
        {
            m_showButton[i].gameObject.SetActive(true);
        }

        // Checked after the gives and deletes. Example: if m_CheckItemName is still in the bag,
        // the buttons keep their current interactable state.
        if (!window.hasItemByName(m_CheckItemName))
        {
            for (int i = 0; i < m_ButtonInteractableTrue.Length; ++i)
            {
                m_ButtonInteractableTrue[i].interactable = true;
            }
        }

        m_Value = OpenState.Open;

        CompleteTween();
    }

}
