/*
 * A popup pipe puzzle whose solved state is saved as a mission value under m_OperationName. Init
 * restores either the solved layout at once or the unsolved one. Each pipe tap turns one PipeInfo,
 * and once every pipe matches its target the value is saved as 1, the animated reveal plays and
 * the popup closes. While the puzzle is unsolved, opening it offers a skip button that runs the
 * same completion path. Btn_Open and Close swap the two open-state indicator images.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopHandSinkGame : PopBase
{
    /// <summary>
    /// Reads 0 when nothing has been saved. Only 1 is treated as solved, and the value is stored as
    /// a string and read back as an int.
    /// </summary>
    public int m_Value
    {
        get
        {
            return GameDataManager.GetMissionData(m_OperationName, 0);
        }
        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    public string m_OperationName;

    public Image[] m_ActiveTrue;
    public Image[] m_ActiveFlase;

    public Image m_OpenPopActiveTrue;
    public Image m_OpenPopActiveFlase;

    public PipeInfo[] m_PipeInfo;

    public Image[] m_HideImages;

    public Image[] m_RayCastFalseImages;

    public Image[] m_ShowImages;

    public Image[] m_RayCastTrueImages;

    public override void Init(params string[] paramters)
    {
        if (m_Value == 1)
        {
            Complete();
        }
        else
        {
            closeOpen();
        }
    }

    /// <summary>
    /// Restores the solved state without animation. It uses Visiable and InVisiable rather than
    /// Show and Hide, lets the solved-state images take clicks and stops the puzzle images from
    /// taking them. It also snaps every pipe to its target, which turns off taps on the pipes.
    /// </summary>
    public void Complete()
    {
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].gameObject.SetActive(true);
            m_ShowImages[i].Visiable();
        }

        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].gameObject.SetActive(false);
            m_HideImages[i].InVisiable();
        }

        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }

        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }

        for (int i = 0; i < m_PipeInfo.Length; i++)
        {
            m_PipeInfo[i].setRotationSelf();
        }
    }

    /// <summary>
    /// Only changes which objects are active; raycast flags and pipe angles keep whatever the scene
    /// set.
    /// </summary>
    public void closeOpen()
    {
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The animated form of Complete. Hidden images are faded with Hide but stay active, and the
    /// pipes are not snapped because they already match their targets.
    /// </summary>
    public void CompleteTween()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }

        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].gameObject.SetActive(true);
            m_ShowImages[i].Show();
        }

        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }

        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        SoundManager.Instance.PlayEffect(SoundName.shengshui);
    }

    public override void Btn_Open()
    {
        base.Btn_Open();
        if (!gameObject.activeSelf)
            return;
        m_OpenPopActiveTrue.gameObject.SetActive(true);
        m_OpenPopActiveFlase.gameObject.SetActive(false);
        if (m_Value != 1)
        {
            // The skip callback marks the puzzle solved and repeats the same steps a real solve
            // takes, so both paths leave the same saved value and layout.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(2, delegate
            {
                TDGAItem.OnPurchase("Skip1_1", 1, 2);
                m_Value = 1;
                CompleteTween();
                m_OpenPopActiveTrue.gameObject.SetActive(false);
                m_OpenPopActiveFlase.gameObject.SetActive(true);
                Btn_Close();
            });
        }
    }

    public override void Close()
    {
        base.Close();
        m_OpenPopActiveTrue.gameObject.SetActive(false);
        m_OpenPopActiveFlase.gameObject.SetActive(true);
        // The skip button is hidden on every close, including the close that follows solving.
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
    }

    public void onPipeBtnTouch(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_PipeInfo[index].onTouchRotation();
        // All pipes are checked after each tap, not only the one touched, so a tap completes the
        // puzzle only when every pipe matches.
        bool check = true;
        for (int i = 0; i < m_PipeInfo.Length; i++)
        {
            if (!m_PipeInfo[i].isRotationOk())
            {
                check = false;
            }
        }

        if (check)
        {
            m_Value = 1;
            CompleteTween();
            m_OpenPopActiveTrue.gameObject.SetActive(false);
            m_OpenPopActiveFlase.gameObject.SetActive(true);
            Btn_Close();
        }
    }

    /// <summary>
    /// A decorative pipe that turns 90 degrees per tap; it is neither saved nor part of the solve
    /// check. The local angle is read, rounded to a whole degree, and written back, so 270 becomes
    /// 360, which resets to 0.
    /// </summary>
    public void onOtherPipeTouch(Image image)
    {
        int eular = Mathf.RoundToInt(image.gameObject.transform.localEulerAngles.z) % 360;
        eular += 90;
        if (eular >= 360)
        {
            eular = 0;
        }
        image.gameObject.transform.localEulerAngles = new Vector3(0, 0, eular);
    }
}
