/*
 * Shows one round highlight at a given anchored position. Clicking it plays the button sound,
 * saves the key as a mission operation flag, hides the guide and runs the stored callback. Init
 * must run once first to wire the click listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导 高亮一处 点击后记录操作并回调
/// </summary>
public class Guide : MonoBehaviour
{
    public RectTransform m_Highlight;

    string m_Key;

    Action m_CallBack;

    public void Init()
    {
        m_Highlight.GetComponent<Button>().onClick.AddListener(Btn_HighlightClick);
        m_Highlight.gameObject.SetActive(false);
    }

    /// <summary>
    /// 在Pos处显示半径为Radius的高亮 点击后保存Key
    /// </summary>
    public void InitClick(Vector2 Pos, float Radius, string Key, Action CallBack, int Index)
    {
        m_Key = Key;
        m_CallBack = CallBack;
        m_Highlight.anchoredPosition = Pos;
        // The radius becomes a square size: a Radius of 50 gives a 100 by 100 highlight.
        m_Highlight.sizeDelta = new Vector2(Radius * 2, Radius * 2);
        m_Highlight.gameObject.SetActive(true);
    }

    public void Btn_HighlightClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameDataManager.SaveOperationData(m_Key);
        m_Highlight.gameObject.SetActive(false);
        gameObject.SetActive(false);
        // The callback is cleared before it runs, so a callback that calls InitClick again keeps
        // its new callback.
        Action callBack = m_CallBack;
        m_CallBack = null;
        if (callBack != null)
            callBack();
    }
}
