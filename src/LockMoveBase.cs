/*
 * Slides each part by a multiple of m_Distance from where it sits in CloseInit; each click steps
 * that part's value, wrapping at m_MaxKey, and the lock opens when every value equals m_Key.
 * Values restart at zero on each CloseInit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LockMoveBase : LockBase
{
    public RectTransform[] m_MoveTrans;

    public int m_MaxKey;

    /// <summary>
    /// 关联触发点的值
    /// </summary>
    public int[] m_Key;

    public Vector2 m_Distance;

    Vector2[] m_RegionPos;

    int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
            // The solved offset is added to the current position, giving the layout the key
            // describes.
            Vector2 offset = m_Key[i] * m_Distance;
            m_MoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition + offset;

        }

        base.OpenInit();
    }

    protected override void CloseInit()
    {

        m_MyKey = new int[m_Key.Length];
        m_RegionPos = new Vector2[m_Triggers.Length];

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
        }

        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // With m_MaxKey 3 and m_Distance (0, 50), clicks give values 0, 1, 2, 0 and offsets 0, 50,
        // 100, 0.
        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;

        Vector2 offset = m_MyKey[index] * m_Distance;
        m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + offset, 0.1f);


        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();
    }

}
