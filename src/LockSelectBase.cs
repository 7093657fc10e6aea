/*
 * Toggles triggers in and out of a selection, grey for selected and white otherwise, and opens the
 * lock when the selection holds the same indices as m_Key in any order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockSelectBase : LockBase
{

    public List<int> m_Key;

    List<int> m_MyKey = new List<int>();


    protected override void OpenInit()
    {

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].color = Color.grey;
        }
        base.OpenInit();
    }


    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        if (m_MyKey.Contains(index))
        {
            m_MyKey.Remove(index);
            m_Triggers[index].color = Color.white;
        }
        else
        {
            m_MyKey.Add(index);
            m_Triggers[index].color = Color.grey;
        }

        // Counts must match and each selected index must be in m_Key; e.g. m_Key {1, 3} opens
        // after selecting 3 then 1, since the Contains check keeps m_MyKey free of duplicates.
        if (m_MyKey.Count == m_Key.Count)
        {
            for (int i = 0; i < m_MyKey.Count; i++)
            {
                if (m_Key.Contains(m_MyKey[i]) == false)
                {
                    return;
                }
            }
            SoundManager.Instance.PlayEffect(SoundName.handShow);
            LockOpen();

        }

    }

}
