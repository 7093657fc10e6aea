/*
 * Sequence lock: each trigger click appends its index to a string, and once the string is as long
 * as m_Key the lock either opens or resets and shakes every trigger.
 */
using UnityEngine;
using DG.Tweening;

public class LockClickBase : LockBase
{
    public string m_Key;
    string m_MyKey;

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.lingdang, 1);
        m_MyKey += index;
        if (m_MyKey.Length >= m_Key.Length)
        {
            if (m_Key == m_MyKey)
            {
                LockOpen();
            }
            else
            {
                m_MyKey = string.Empty;
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    m_Triggers[i].raycastTarget = false;
                    int currentIndex = i;
                    // Twenty 0.05 s yoyo loops of a -2 degree tilt, about one second in all, with
                    // clicks on each trigger blocked until its shake finishes.
                    m_Triggers[i].transform.DOLocalRotate(new Vector3(0, 0, -2), 0.05f).SetLoops(20, LoopType.Yoyo).OnComplete(() =>
                    {
                        m_Triggers[currentIndex].raycastTarget = true;
                    });
                }
            }
        }
    }
}
