/*
 * Describes one animation step for OperationAnimaion: type, target image or transform, value,
 * duration, start delay, punch vibrato, randomness and an optional callback trigger; Fade reads
 * only m_Value.z.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class AnimationInfo
{
    public AnimType m_AnimType;
    public Image m_Image;
    public RectTransform m_Trans;

    public Vector3 m_Value;

    public float m_Time = 1;
    public float m_Delay;

    public int m_Vibrato = 10;
    public int m_Randomness = 90;

    public EventTrigger m_CallBack;
}
