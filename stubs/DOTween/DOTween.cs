// Stands in for DOTween: the DOTween entry class, the hidden updater, eases and the chained settings.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Updater;

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween t)
        {
            if (s_Updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Updater = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(t);
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active || !t.m_Playing) continue;
                if (t.Alive()) t.Update(dt);
                else t.Remove();
            }
        }

        internal static void KillAll(DOTweenComponent updater)
        {
            if (!ReferenceEquals(updater, s_Updater)) return;
            s_Updater = null;
            foreach (Tween t in s_Tweens.ToArray())
                t.Remove();
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active || !ReferenceEquals(t.m_Target, target)) continue;
                action(t);
                n++;
            }
            return n;
        }
    }

    /// <summary>Settings chained on a new tween (TweenSettingsExtensions).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t.m_Started) return t;
            t.m_Loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.m_LoopType = loopType;
            return t;
        }
        /// <summary>
        /// DOTween's SetEase also has overloads taking an overshoot or amplitude and a period; this
        /// stub takes only the ease, so OutBack always uses the fixed 1.70158 in EaseManager.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.m_OnRewind = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.m_OnPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { t.m_OnPause = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnStepComplete = action; return t; }
    }

    /// <summary>Play and Pause return the tween itself (TweenExtensions).</summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.Usable) t.Resume();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.Usable) t.SetPaused();
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden updater: advances every playing tween each frame; its destruction kills them all.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Tweens advance only by the scaled Time.deltaTime in Update; DOTween can also update them
        /// ignoring time scale or in LateUpdate or FixedUpdate, which this stub cannot.
        /// </summary>
        void Update() { DOTween.Update(Time.deltaTime); }

        void OnDestroy() { DOTween.KillAll(this); }
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        public static float Evaluate(Ease easeType, float time, float duration)
        {
            float t = time / duration;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default: return -t * (t - 2);
            }
        }
    }
}
