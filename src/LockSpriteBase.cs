/*
 * Cycles every trigger through one shared sprite list; each click advances that trigger's index,
 * wrapping at the list length, and the lock opens when all indices equal m_Key. OpenInit shows the
 * key's sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockSpriteBase : LockBase
{

    public Sprite[] m_Sprites;

    public int[] m_Key;
    int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        // Choices restart at index 0 each time.
        m_MyKey = new int[m_Key.Length];

        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {

        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MyKey[index] = (m_MyKey[index] + 1) % m_Sprites.Length;
        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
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
