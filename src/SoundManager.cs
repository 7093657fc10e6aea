/*
 * Plays background music and sound effects through two AudioSources that a lazily added singleton
 * component creates on GameManager's object. Clips are loaded from the sounds bundle by SoundName
 * and cached in one dictionary shared by music and effects, so each clip is loaded once. The
 * IsOpenSound setting blocks effects and keeps music from starting, and Init must run before any
 * play call because it creates the sources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region 变量 Variable
    private static SoundManager m_Instance;
    /// <summary>
    /// 声音管理器单例
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();
    /// <summary>
    /// 场景监听器
    /// </summary>
    public AudioListener m_AudioListener;
    /// <summary>
    /// 背景音效源
    /// </summary>
    public AudioSource m_ASBGM;
    /// <summary>
    /// 音效源
    /// </summary>
    public AudioSource m_ASEffect;

    #endregion
    #region 公用方法 Public Method
    /// <summary>
    /// 声音管理器初始化
    /// </summary>
    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        m_ASBGM.loop = true;
        // Only the music source loops; effects use PlayOneShot, so several can overlap on one
        // source.
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
    }

    /// <summary>
    /// 循环播放背景音
    /// </summary>
    public void PlayBGM(SoundName SoundName)
    {
        AudioClip tempClip;
        if (!m_ACDic.TryGetValue(SoundName, out tempClip))
        {
            tempClip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, tempClip);
        }
        // A playing track is replaced only when the clip differs, so requesting the same music
        // does not restart it. The sound setting is checked only when nothing is playing, and the
        // clip is still assigned so a later PlayBGM() starts it.
        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == tempClip)
                return;
            m_ASBGM.clip = tempClip;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = tempClip;
            if (!GameDataManager.IsOpenSound)
                return;
            m_ASBGM.Play();
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayEffect(SoundName SoundName, int isLoop = 1)
    {
        // Sound off or SoundName.Null returns before anything is loaded.
        if (!GameDataManager.IsOpenSound || SoundName == SoundName.Null)
            return;

        AudioClip tempClip;
        if (!m_ACDic.TryGetValue(SoundName, out tempClip))
        {
            tempClip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, tempClip);
        }
        //播放音效
        m_ASEffect.PlayOneShot(tempClip);
    }

    public void PlayEffect(string soundName)
    {
        // Enum.Parse throws if the string is not a SoundName member name; otherwise this behaves
        // like the enum overload.
        var tempSoundName = (SoundName)Enum.Parse(typeof(SoundName), soundName);
        if (!GameDataManager.IsOpenSound || tempSoundName == SoundName.Null)
            return;

        AudioClip tempClip;
        if (!m_ACDic.TryGetValue(tempSoundName, out tempClip))
        {
            tempClip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, tempSoundName.ToString());
            m_ACDic.Add(tempSoundName, tempClip);
        }
        //播放音效
        m_ASEffect.PlayOneShot(tempClip);
    }

    public void PlayBGM()
    {
        // Plays whatever clip m_ASBGM already holds, with pitch reset to 1.
        if (!GameDataManager.IsOpenSound)
            return;
        Instance.m_ASBGM.pitch = 1f;
        m_ASBGM.Play();
    }

    /// <summary>
    /// 暂停背景音
    /// </summary>
    public void PauseBGM()
    {
        m_ASBGM.Pause();
    }
    #endregion
}
