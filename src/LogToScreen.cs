/*
 * Collects every Unity log message while enabled, keeping the last 20 as "Type: message" lines,
 * and draws them with OnGUI only when m_DrawWindow is on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 屏幕日志 记录最近的日志 打开时在屏幕上显示
/// </summary>
public class LogToScreen : MonoBehaviour
{
    const int MaxLines = 20;

    public bool m_DrawWindow;

    Queue<string> m_Lines = new Queue<string>();

    void OnEnable()
    {
        Application.logMessageReceived += OnLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= OnLog;
    }

    void OnLog(string Condition, string StackTrace, LogType Type)
    {
        m_Lines.Enqueue(Type + ": " + Condition);
        // This drops the oldest line once the queue holds more than MaxLines, so at most 20 lines
        // are kept.
        if (m_Lines.Count > MaxLines)
            m_Lines.Dequeue();
    }

    void OnGUI()
    {
        if (!m_DrawWindow)
            return;
        foreach (string line in m_Lines)
            GUILayout.Label(line);
    }
}
