/*
 * Waits, polling once per frame, for m_Lock to open, then starts m_ParagraphId once with saving
 * on. If the lock is already open when enabled, the component disables itself and never fires.
 */
using UnityEngine;
using System.Collections;

public class ComponentLockChat : MonoBehaviour {
    public LockBase m_Lock;
    public string m_ParagraphId;

    void OnEnable()
    {
        //打开即出现，检测到锁开启则不会显示
        if (!m_Lock.m_LockOpend)
        {
            StartCoroutine(ChargeCondition());
        }
        else
        {
            this.enabled = false;
        }
    }

    //出现一次
    IEnumerator ChargeCondition()
    {
        while (!m_Lock.m_LockOpend)
        {
            yield return 0;
        }
        Window_Chat.ChargeStartChat(m_ParagraphId, true);
        this.enabled = false;
    }
}
