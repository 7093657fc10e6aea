/*
 * Offers a skip button for m_Lock through Window_Common, and the button's action opens the lock.
 * When m_NeedPreOperation is empty or already saved, the button appears on enable; otherwise a
 * coroutine polls every frame until that flag is set. Disabling hides the button while the lock is
 * still closed, and an already-open lock disables the component instead.
 */
using System.Collections;
using UnityEngine;

public class ComponentSkip : MonoBehaviour {
    public LockBase m_Lock;
    public string m_NeedPreOperation;
    /// <summary>
    /// Passed through to ShowSkipBtn; defaults to 1.
    /// </summary>
    public int m_Num = 1;
    void OnEnable()
    {
        if (string.IsNullOrEmpty(m_NeedPreOperation)||GameDataManager.GetOpreationData(m_NeedPreOperation))
        {
            if (!m_Lock.m_LockOpend)
            {
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_Num, () =>
                {
                    m_Lock.LockOpen();
                });
            }
            else
            {
                this.enabled = false;
            }

        }
        else
        {
            StartCoroutine(ChargeCondition());
        }
    }
    void OnDisable()
    {
        if (!m_Lock.m_LockOpend)
        {
            // Uses the same condition as OnEnable, so hiding happens only when showing could have
            // happened.
            if (string.IsNullOrEmpty(m_NeedPreOperation) || GameDataManager.GetOpreationData(m_NeedPreOperation))
            {
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
            }
        }
    }

    //出现一次
    IEnumerator ChargeCondition()
    {
        while (!GameDataManager.GetOpreationData(m_NeedPreOperation))
        {
            yield return 0;
        }
        if (!m_Lock.m_LockOpend)
        {
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_Num, () =>
            {
                m_Lock.LockOpen();
            });
        }

    }
}
