/*
 * Collects the digits a rocker reports into a string and opens the lock when it equals m_Key; a
 * wrong sequence of full length is cleared and the rocker is reset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class LockRockerBase : LockBase
{
    public RockerPart m_Rocker;

    public string m_Key;

    string m_MyKey;

    protected override void OpenInit()
    {
        base.OpenInit();
        m_Rocker.Init();
        m_Rocker.m_Trigger.raycastTarget = false;
    }


    protected override void CloseInit()
    {
        base.CloseInit();
        m_Rocker.Init();
    }


    public void AddMyKey(int Key, Tweener Tweener)
    {
        m_MyKey += Key;

        if (m_MyKey.Length >= m_Key.Length)
        {
            if (m_MyKey == m_Key)
            {
                LockOpen();
                Tweener.OnComplete(null);
            }
            else
            {
                m_MyKey = string.Empty;
                // The reset waits for the tween in progress to finish.
                Tweener.OnComplete(() =>
                {
                    m_Rocker.ResetRocker();
                });
            }
        }


    }




}
