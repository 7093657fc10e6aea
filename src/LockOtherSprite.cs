/*
 * Lock that opens when trigger indices are tapped in the order given by m_Key. Each tap flips that
 * image between two sprites, and a wrong full-length entry resets the input and all sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LockOtherSprite : LockBase
{

    //点击时图存档片的颜色
    public Image[] m_OhterImage;

    public Sprite[] m_Sprites;


    private int[] m_TouchCount;


    //检测时机关阵列
    public string m_Key;//需求值
    private string m_MyKey;//目前值

    private int index = 0;


    protected override void OpenInit()
    {
        base.OpenInit();
    }

    /// <summary>
    /// m_TouchCount is created only here, so this must run before the first Btn_TriggerClick.
    /// </summary>
    protected override void CloseInit()
    {
        m_MyKey = string.Empty;
        m_TouchCount = new int[m_OhterImage.Length];
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int touchIndex)
    {
        SoundManager.Instance.PlayEffect(SoundName.button, 1);

        m_MyKey += touchIndex;

        // An even count shows m_Sprites[1] and an odd count shows m_Sprites[0], so each tap
        // toggles the image.
        if (m_TouchCount[touchIndex] % 2 == 0)
        {
            m_OhterImage[touchIndex].sprite = m_Sprites[1];
        }
        else
        {
            m_OhterImage[touchIndex].sprite = m_Sprites[0];
        }
        m_TouchCount[touchIndex] += 1;

        // Checked once as many characters as m_Key have been entered. For key "021", taps 0, 2, 1
        // open the lock; any other three taps reset everything.
        if (m_MyKey.Length >= m_Key.Length)
        {
            if (m_Key == m_MyKey)
            {
                LockOpen();
            }
            else
            {
                m_MyKey = string.Empty;
                for (int i = 0; i < m_OhterImage.Length; i++)
                {
                    m_OhterImage[i].sprite = m_Sprites[0];
                }
                m_TouchCount = new int[m_OhterImage.Length];
            }
        }
    }

}
