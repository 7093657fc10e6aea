/*
 * Scrolls each column of digits vertically in steps of m_ItemSpace, cycling a value per column up
 * to m_MaxKey; when every value matches m_Key, the lock opens after the last slide finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LockSliderText : LockBase
{
    public RectTransform[] m_ContentTrans;

    public int[] m_Key;

    public float m_ItemSpace;

    int[] m_MyKey;

    public int m_MaxKey = 10;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Key.Length; i++)
        {
            // With m_ItemSpace 40, key 3 puts the column at y 120.
            m_ContentTrans[i].anchoredPosition = new Vector2(m_ContentTrans[i].anchoredPosition.x, m_Key[i] * m_ItemSpace);
        }
        base.OpenInit();

    }

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];

        base.CloseInit();
    }
    public override void Btn_TriggerClick(int index)
    {

        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;

        Tweener moveTween = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);

        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }

        // Opening waits for the tween so the final digit finishes sliding first.
        moveTween.OnComplete(LockOpen);

    }
}
