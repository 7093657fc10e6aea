/*
 * On click, shows the text with ID m_TextId through UIRoot's top display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ComponentFloatingText : MonoBehaviour, IPointerClickHandler
{
    public string m_TextId;

    public void OnPointerClick(PointerEventData eventData)
    {
        UIRoot.Instance.ShowTop(m_TextId);
    }
}
