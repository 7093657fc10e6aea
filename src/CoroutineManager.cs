/*
 * Runs coroutines on the GameManager object for classes that aren't MonoBehaviours. Named
 * coroutines replace any running one with the same name, and DelayStart runs an action after a
 * number of frames or seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Finished coroutines stay here until their name is removed or reused.
    /// </summary>
    Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();
    /// <summary>
    /// 添加一个协程，同名的旧协程会先被停止
    /// </summary>
    /// <param name="name">协程名</param>
    /// <param name="action">要执行的协程</param>
    public void AddCoroutine(string name, IEnumerator action)
    {
        // Removing first frees the name, since Dictionary.Add throws on a duplicate key.
        RemoveCoroutine(name);
        Coroutine coroutine = StartCoroutine(action);
        m_Coroutines.Add(name, coroutine);
    }
    /// <summary>
    /// 停止一个协程
    /// </summary>
    /// <param name="name">协程名</param>
    public void RemoveCoroutine(string name)
    {
        Coroutine coroutine = null;
        if (m_Coroutines.TryGetValue(name, out coroutine))
        {
            StopCoroutine(coroutine);
            m_Coroutines.Remove(name);
        }
    }
    /// <summary>
    /// 延迟执行一个方法
    /// </summary>
    /// <param name="Frame">延迟的帧数</param>
    /// <param name="Action">事件</param>
    public void DelayStart(int Frame, Action Action)
    {
        StartCoroutine(Delay(Frame, Action));
    }
    /// <summary>
    /// 延迟执行一个方法
    /// </summary>
    /// <param name="Time">延迟的时间（秒）</param>
    /// <param name="Action">事件</param>
    public void DelayStart(float Time, Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    IEnumerator Delay(int Frame, Action Action)
    {
        // With Frame 0 the action runs inside DelayStart, before any yield; with Frame 2 it waits
        // two frames.
        for (int i = 0; i < Frame; i++)
            yield return null;
        Action();
    }

    IEnumerator Delay(float Time, Action Action)
    {
        // WaitForSeconds counts scaled time, so a time scale of 0 holds the action back.
        yield return new WaitForSeconds(Time);
        Action();
    }
}
