/*
 * On click, saves m_TipIndex under TipIndex, overwriting any earlier value, so the last tapped
 * object wins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ComponentSetTipIndex : MonoBehaviour, IPointerClickHandler
{
    public string m_TipIndex;

    public void OnPointerClick(PointerEventData eventData)
    {
        GameDataManager.SaveMissionData("TipIndex", m_TipIndex);
    }
}
