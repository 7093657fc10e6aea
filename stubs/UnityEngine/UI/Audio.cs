// Stand-in for UnityEngine audio (AudioSource, AudioListener): plays are printed as "[audio] ..." on stdout.
using System;

namespace UnityEngine
{
    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_Pitch = 1;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StartTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }

        /// <summary>Playing until a non-looping clip has run its length (in real time, at the pitch).</summary>
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !m_Loop && m_Clip != null && (Time.realtimeSinceStartup - m_StartTime) * Math.Abs(m_Pitch) >= m_Clip.length)
                    m_Playing = false;
                return m_Playing;
            }
        }

        void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null)
                Play();
        }

        void OnDisable() { m_Playing = false; }

        public void Play()
        {
            // Returns silently when the source is inactive or disabled; Unity logs a warning in
            // that case.
            if (m_Clip == null || !isActiveAndEnabled)
                return;
            m_Playing = true;
            m_StartTime = Time.realtimeSinceStartup;
            Console.WriteLine("[audio] play " + m_Clip.name);
        }

        /// <summary>
        /// Only clears the playing flag and keeps no play position, unlike Unity, where UnPause
        /// resumes from the paused point.
        /// </summary>
        public void Pause() { m_Playing = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            else if (isActiveAndEnabled)
                Console.WriteLine("[audio] oneshot " + clip.name);
        }
    }
}
