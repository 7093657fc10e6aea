/*
 * A reversible item swap on click. When the required item is selected, or none is needed, the
 * unused state shows an image, plays the tween forward with a sound and hides the gem; the tween's
 * completion gives the m_GetItemNames items and removes the m_DeleteItemNames items. The used state
 * reverses the swap, sets the value back to 0 and plays the tween backwards.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OperationAnimaion2 : OperationAnimaion
{
    public Image m_BeforeShowAnimImage;
    public Image m_GemImage;

    public override void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag wb = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // Nothing changes if the needed item is not selected; the failure text shows only when one
        // is configured.
        if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !wb.IsSelect(m_NeedSelectItemName))
        {
            if (!string.IsNullOrEmpty(m_FailedTopTextId))
            {
                UIRoot.Instance.ShowTop(m_FailedTopTextId);
            }
            return;
        }

        if (m_Value == OpenState.Open)
        {
            // The lists swap roles here, taking back the items given before and returning the ones
            // removed.
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                wb.DeleteItem(m_GetItemNames[i]);
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                wb.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]), true, true);
            }
            m_Value = 0;
            m_Tweener.PlayBackwards();
        }
        else
        {
            m_BeforeShowAnimImage.Show();
            index = 0;
            m_Tweener.PlayForward();
            SoundManager.Instance.PlayEffect(m_StartSound);
            if (m_GemImage != null)
            {
                // Stops any running tweens on the gem before it is deactivated.
                m_GemImage.DOKill();
                m_GemImage.gameObject.SetActive(false);
            }
        }
    }
}
