/*
 * Rotates each trigger in steps of 360 / m_MaxKey degrees, clockwise because the angle is
 * negative; each click advances that trigger's value with wraparound, and all values matching
 * m_Key opens the lock. OpenInit turns the triggers straight to the key.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LockRotateBase : LockBase
{
    RectTransform[] m_Trans;

    public int m_MaxKey;

    /// <summary>
    /// 关联触发点的值
    /// </summary>
    public int[] m_Key;


    int[] m_MyKey;

    int m_Power;

    protected override void OpenInit()
    {

        m_Trans = new RectTransform[m_Triggers.Length];
        // Integer division: m_MaxKey 4 gives -90 degrees a step, so value 3 is -270.
        m_Power = -360 / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
            m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
        }

        base.OpenInit();
    }



    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        m_Trans = new RectTransform[m_Triggers.Length];
        m_Power = -360 / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
        }

        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;

        // LocalAxisAdd turns by one step relative to the current angle, so the angle is never set
        // from the stored value.
        m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);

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
