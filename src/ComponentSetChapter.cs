/*
 * On click, saves m_ChapterIndex as Chapter progress only when it is higher than the stored value,
 * so this click never moves progress backwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ComponentSetChapter : MonoBehaviour,IPointerClickHandler
{
    public int m_ChapterIndex;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameDataManager.GetMissionData("Chapter", 1) < m_ChapterIndex)
        {
            //设置进度
            GameDataManager.SaveMissionData("Chapter", m_ChapterIndex.ToString());
        }
    }
}
