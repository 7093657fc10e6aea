// Stands in for DOTween: the tween types (Tween, Tweener, Sequence) and their timeline.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBack }

    /// <summary>
    /// DOTween also has LoopType.Incremental; only Restart and Yoyo exist in this stub.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween also has RotateMode.WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    /// <summary>
    /// DOTween has more scramble modes, such as Uppercase, Lowercase, Numerals and Custom; only
    /// None and All exist here.
    /// </summary>
    public enum ScrambleMode { None, All }

    /// <summary>A tween: a timeline of duration x loops, moved by the updater while playing.</summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_AutoKill = true;
        internal bool m_Active = true;
        internal bool m_Playing = true;
        internal bool m_PlayPending = true;
        internal bool m_Backwards;
        internal bool m_Started;
        internal bool m_Complete;
        internal bool m_DelayDone;
        internal float m_DelayElapsed;
        internal float m_Position;
        internal float m_Start;
        internal Sequence m_Parent;
        internal TweenCallback m_OnComplete, m_OnRewind, m_OnPlay, m_OnPause, m_OnStepComplete;

        internal Tween() { DOTween.Add(this); }

        internal float Full { get { return m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops; } }
        internal bool Usable { get { return m_Active && m_Parent == null; } }

        internal abstract void Startup();
        internal abstract void Render(float p, bool backwards, bool callbacks);
        internal virtual bool Alive() { return !(m_Target is UnityEngine.Object o) || o != null; }

        internal void Update(float dt)
        {
            if (!m_DelayDone)
            {
                m_DelayElapsed += dt;
                if (m_DelayElapsed < m_Delay) return;
                dt = m_DelayElapsed - m_Delay;
                m_DelayDone = true;
            }
            if (m_PlayPending)
            {
                m_PlayPending = false;
                Fire(m_OnPlay);
                if (!m_Active || !m_Playing) return;
            }
            MoveTo(m_Position + (m_Backwards ? -dt : dt), m_Backwards, true);
        }

        /// <summary>Goes to position p (loops included), applying values and firing the callbacks passed on the way.</summary>
        internal void MoveTo(float p, bool backwards, bool callbacks)
        {
            float full = Full;
            p = Math.Max(0, Math.Min(p, full));
            float old = m_Position;
            bool wasComplete = m_Complete;
            m_Position = p;
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            Render(p, backwards, callbacks);
            if (!m_Active) return;
            m_Complete = p >= full && !(backwards && full <= 0);
            if (callbacks && m_Duration > 0 && m_Loops != 1)
                for (int i = Math.Abs(LoopsPassed(p) - LoopsPassed(old)); i > 0 && m_Active; i--)
                    Fire(m_OnStepComplete);
            bool top = m_Parent == null;
            if (m_Complete && !wasComplete)
            {
                if (top) m_Playing = false;
                if (callbacks)
                {
                    Fire(m_OnStepComplete);
                    Fire(m_OnComplete);
                }
                if (top && m_AutoKill && m_Complete && !m_Playing) Kill();
            }
            else if (backwards && p <= 0)
            {
                if (top) m_Playing = false;
                if (callbacks && (old > 0 || wasComplete)) Fire(m_OnRewind);
            }
        }

        static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        int LoopsPassed(float p)
        {
            int n = (int)(p / m_Duration);
            return m_Loops > 0 ? Math.Min(n, m_Loops - 1) : n;
        }

        internal void SetPlaying()
        {
            if (m_Playing) return;
            m_Playing = true;
            m_PlayPending = true;
        }

        internal void SetPaused()
        {
            if (!m_Playing) return;
            m_Playing = false;
            m_PlayPending = false;
            Fire(m_OnPause);
        }

        /// <summary>Plays on in the current direction, unless already at that direction's end.</summary>
        internal void Resume()
        {
            if (m_Backwards ? m_Position > 0 || m_Complete : !m_Complete) SetPlaying();
        }

        public void PlayForward()
        {
            if (!Usable) return;
            m_Backwards = false;
            Resume();
        }

        public void PlayBackwards()
        {
            if (!Usable) return;
            m_Backwards = true;
            Resume();
        }

        public void Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (!Usable) return;
            if (changeDelayTo >= 0) m_Delay = changeDelayTo;
            if (m_Started) MoveTo(0, true, false);
            m_Backwards = false;
            m_DelayElapsed = 0;
            m_DelayDone = !includeDelay;
            m_Playing = true;
            m_PlayPending = true;
        }

        public void Rewind()
        {
            if (!Usable) return;
            if (m_Started) MoveTo(0, true, true);
            m_Playing = false;
            m_PlayPending = false;
            m_Backwards = false;
            m_DelayElapsed = 0;
            m_DelayDone = false;
        }

        /// <summary>Jumps to the end (no effect with endless loops); withCallbacks concerns sequence-internal callbacks, which are not used.</summary>
        public void Complete(bool withCallbacks = false)
        {
            if (!Usable || m_Loops < 0) return;
            m_DelayDone = true;
            m_Backwards = false;
            MoveTo(Full, false, true);
        }

        /// <summary>
        /// DOTween's Kill takes a complete flag to jump the tween to its end first; this stub has
        /// none and only removes the tween where it stands.
        /// </summary>
        public void Kill()
        {
            if (!Usable) return;
            Remove();
        }

        internal virtual void Remove()
        {
            m_Active = false;
            DOTween.s_Tweens.Remove(this);
        }
    }

    /// <summary>A tween of one value: its start is taken at startup, then each render applies the eased progress.</summary>
    public class Tweener : Tween
    {
        Func<Action<float>> m_Setup;
        Action<float> m_Apply;

        internal static Tweener Create(object target, float duration, Func<Action<float>> setup)
        {
            return new Tweener { m_Target = target, m_Duration = duration, m_Setup = setup };
        }

        internal override void Startup() { m_Apply = Alive() ? m_Setup() : null; }

        internal override void Render(float p, bool backwards, bool callbacks)
        {
            if (m_Apply == null || !Alive()) return;
            if (m_Duration <= 0)
            {
                m_Apply(backwards ? 0 : 1);
                return;
            }
            int loop = (int)(p / m_Duration);
            float local = p - loop * m_Duration;
            if (m_Loops > 0 && loop >= m_Loops)
            {
                loop = m_Loops - 1;
                local = m_Duration;
            }
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) local = m_Duration - local;
            m_Apply(EaseManager.Evaluate(m_Ease, local, m_Duration));
        }
    }

    /// <summary>A timeline of nested tweens, each placed at a start time.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Children = new List<Tween>();

        internal Sequence() { m_Ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(m_Duration, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || !t.Usable || m_Started) return this;
            DOTween.s_Tweens.Remove(t);
            t.m_Parent = this;
            t.m_Start = atPosition + t.m_Delay;
            int i = m_Children.Count;
            while (i > 0 && m_Children[i - 1].m_Start > t.m_Start) i--;
            m_Children.Insert(i, t);
            m_Duration = Math.Max(m_Duration, t.m_Start + t.Full);
            return this;
        }

        internal override void Startup() { }

        /// <summary>
        /// The sequence's own ease is never applied and child positions are not wrapped per loop.
        /// SetEase on a Sequence therefore has no effect, and with loops of 2 the second loop
        /// leaves completed children where they are, e.g. at p 1.5 with a child of Full 1 the child
        /// is skipped. DOTween instead eases the whole sequence timeline and replays its children
        /// each loop.
        /// </summary>
        internal override void Render(float p, bool backwards, bool callbacks)
        {
            if (!backwards)
            {
                foreach (Tween c in m_Children.ToArray())
                {
                    float cp = p - c.m_Start;
                    if (cp < 0) break;
                    if (c.m_Complete && cp >= c.Full) continue;
                    c.MoveTo(cp, false, callbacks);
                }
                return;
            }
            for (int i = m_Children.Count - 1; i >= 0; i--)
            {
                Tween c = m_Children[i];
                float cp = p - c.m_Start;
                bool staysAtEnd = c.m_Complete && (c.Full > 0 ? cp >= c.Full : cp > 0);
                if (!c.m_Started || staysAtEnd || (cp <= 0 && c.m_Position <= 0 && !c.m_Complete)) continue;
                c.MoveTo(cp, true, callbacks);
            }
        }

        internal override bool Alive()
        {
            if (!base.Alive()) return false;
            foreach (Tween c in m_Children)
                if (!c.Alive()) return false;
            return true;
        }

        internal override void Remove()
        {
            base.Remove();
            foreach (Tween c in m_Children)
                c.m_Active = false;
        }
    }
}
