/*
 * A lock solved by cycling each trigger's sprite until every trigger shows its m_Key index.
 * CloseInit fills the player's entries with -1. Each click advances one entry, compares all
 * entries with the key, and calls LockOpen on a full match. OpenInit shows the solution. The skip
 * button, offered only while the operation isn't recorded, does the same and then opens the lock.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数独锁。
/// </summary>
public class SudokuLock : LockBase
{
    public Sprite[] m_Sprites;

    public int[] m_Key;

    private int[] m_MyKey;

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
        m_MyKey = new int[m_Key.Length];
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            m_MyKey[i] = -1;
        }
        base.CloseInit();
    }

    public void Btn_Panel_Open()
    {
        if (!GameDataManager.GetOpreationData(m_OpreationName))
        {
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(4,
                ()=> 
                {
                    TDGAItem.OnPurchase("Skip2_1", 1, 4);
                    OpenInit();
                    LockOpen();
                });
        }
    }

    public void CloseSkipBtn()
    {
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Starting from -1, the first click gives 0; with 3 sprites the entry then runs 1, 2, 0.
        m_MyKey[index] = ++m_MyKey[index] % m_Sprites.Length;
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
