/*
 * On click, starts dialogue paragraph m_ParagraphId through Window_Chat.ChargeStartChat, passing
 * m_IsSave, which defaults to true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ComponentChargeChat : MonoBehaviour, IPointerClickHandler
{
    public string m_ParagraphId;
    public bool m_IsSave = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Chat.ChargeStartChat(m_ParagraphId, m_IsSave);
    }
}
