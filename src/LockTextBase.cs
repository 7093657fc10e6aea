/*
 * Steps each Text through the numbers 0 to m_MaxKey - 1, one per click, and opens the lock when
 * every number equals m_Key; OpenInit writes the key itself.
 */
using UnityEngine;
using UnityEngine.UI;


public class LockTextBase : LockBase
{
    public Text[] m_Texts;

    public int[] m_Key;

    int[] m_MyKey;

    public int m_MaxKey = 10;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Texts.Length; i++)
        {
            m_Texts[i].text = m_Key[i].ToString();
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
        // With the default m_MaxKey of 10, 9 wraps back to 0.
        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;

        m_Texts[index].text = m_MyKey[index].ToString();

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
