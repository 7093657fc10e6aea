/*
 * Cycles each trigger through its own sprite list; m_MyKey holds the starting choices and the lock
 * opens when every choice equals m_Key. OpenInit shows the key's sprites, CloseInit the current
 * ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class SelfSprite
{
    public Sprite[] m_Sprites;

}


public class LockSelfSpriteBase : LockBase
{


    public SelfSprite[] m_SelfSprites;

    public int[] m_Key;

    public int[] m_MyKey;

    protected override void OpenInit()
    {

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_SelfSprites[i].m_Sprites[m_Key[i]];

        }

        base.OpenInit();
    }


    protected override void CloseInit()
    {

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_SelfSprites[i].m_Sprites[m_MyKey[i]];
        }

        base.CloseInit();
    }


    public override void Btn_Open()
    {


        base.Btn_Open();

    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Wraps by this trigger's own list length, so lists may differ in size: with three sprites
        // the choices run 0, 1, 2, 0.
        m_MyKey[index] = (m_MyKey[index] + 1) % m_SelfSprites[index].m_Sprites.Length;
        m_Triggers[index].sprite = m_SelfSprites[index].m_Sprites[m_MyKey[index]];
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
