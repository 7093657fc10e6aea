/*
 * Plays an Image through a sprite array at FPS frames per second, with an optional start delay.
 * After LoopTime full passes it stops on the last frame. It then fires the EventTrigger event and
 * a one-shot Action set by setEndCallBack, in that order. Play restarts the count from frame 0,
 * and Stop freezes on the current frame. An FPS of 0 makes the frame time infinite, so no frame
 * ever advances.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI序列帧动画 LoopTime为播放次数 小于等于0时循环播放
/// </summary>
[RequireComponent(typeof(Image))]
public class UGUISpriteAnimation : MonoBehaviour
{
    public Sprite[] SpriteFrames;

    public float FPS = 10;

    public int LoopTime = 1;

    public bool AutoPlay;

    /// <summary>
    /// 播放次数结束时触发
    /// </summary>
    public EventTrigger m_EventTrigger;

    Image m_Image;
    Action m_EndCallBack;
    bool m_IsPlaying;
    int m_Frame;
    int m_Loops;
    float m_Timer;
    float m_Delay;

    void Start()
    {
        if (AutoPlay)
            Play();
    }

    void Update()
    {
        if (!m_IsPlaying || SpriteFrames.Length == 0)
            return;
        if (m_Delay > 0)
        {
            m_Delay -= Time.deltaTime;
            if (m_Delay > 0)
                return;
            // When the delay runs out, frame 0 is shown again, and the whole deltaTime counts
            // toward the first frame step.
            SetFrame(0);
        }
        m_Timer += Time.deltaTime;
        // The loop catches up several frames in one update. At FPS 10, a deltaTime of 0.25 steps
        // two frames and keeps 0.05 s.
        while (m_IsPlaying && m_Timer >= 1 / FPS)
        {
            m_Timer -= 1 / FPS;
            // At the last frame, a finite LoopTime counts one pass. LoopTime 2 with three frames
            // shows 0,1,2,0,1,2 and ends on frame 2.
            if (m_Frame + 1 < SpriteFrames.Length)
            {
                SetFrame(m_Frame + 1);
            }
            else if (LoopTime > 0 && ++m_Loops >= LoopTime)
            {
                End();
            }
            else
            {
                SetFrame(0);
            }
        }
    }

    void SetFrame(int Frame)
    {
        m_Frame = Frame;
        if (m_Image == null)
            m_Image = GetComponent<Image>();
        m_Image.sprite = SpriteFrames[Frame];
    }

    void End()
    {
        m_IsPlaying = false;
        if (m_EventTrigger != null && m_EventTrigger.m_CallBackEvent != null)
            m_EventTrigger.m_CallBackEvent.Invoke();
        Action callBack = m_EndCallBack;
        // The callback is cleared before it runs, so each setEndCallBack fires at most once, and
        // the callback can set a new one.
        m_EndCallBack = null;
        if (callBack != null)
            callBack();
    }

    public void Play()
    {
        m_IsPlaying = true;
        m_Loops = 0;
        m_Timer = 0;
        m_Delay = 0;
        if (SpriteFrames.Length > 0)
            SetFrame(0);
    }

    public void play()
    {
        Play();
    }

    /// <summary>
    /// 延迟Time秒后播放
    /// </summary>
    public void playByDelayTime(float Time)
    {
        Play();
        // Play already shows frame 0 and sets the delay to 0, so the delay is set after it. Frame
        // 0 stays on screen while waiting.
        m_Delay = Time;
    }

    public void Stop()
    {
        m_IsPlaying = false;
    }

    /// <summary>
    /// 设置一次性的结束回调
    /// </summary>
    public void setEndCallBack(Action CallBack)
    {
        m_EndCallBack = CallBack;
    }
}
