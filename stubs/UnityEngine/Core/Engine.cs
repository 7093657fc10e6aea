// Stand-in for the engine's player loop: life-cycle messages, coroutines, Invoke, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool s_CreatingAssets;

        internal class PendingInvoke
        {
            internal MonoBehaviour m_Owner; internal string m_Method; internal double m_Time;
            internal PendingInvoke(MonoBehaviour owner, string method, double time) { m_Owner = owner; m_Method = method; m_Time = time; }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (s_Methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return s_Methods[(type, name, args)] = m;
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) CallEnable(b);
        }
        internal static void CallEnable(Behaviour b) { if (!b.m_OnEnabled) { b.m_OnEnabled = true; Send(b, "OnEnable"); } }
        internal static void CallDisable(Behaviour b) { if (b.m_OnEnabled) { b.m_OnEnabled = false; Send(b, "OnDisable"); } }

        /// <summary>Runs Awake/OnEnable or OnDisable (and stops coroutines) under an object whose active-in-hierarchy state changed.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (go.m_IsAsset) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (nowActive) Wake(c);
                else if (c is Behaviour b)
                {
                    CallDisable(b);
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.gameObject.m_ActiveSelf && go.activeInHierarchy == nowActive) HierarchyActiveChanged(t.gameObject, nowActive);
        }

        internal static void WakeHierarchy(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.m_Components.ToArray()) Wake(c);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.m_IsAsset)
                    foreach (Transform t in go.transform.SelfAndDescendants())
                        if (t.gameObject.activeInHierarchy)
                            foreach (Component c in t.gameObject.m_Components) if (c is Behaviour b) CallDisable(b);
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToArray()) Kill(t.gameObject);
                Transform p = go.transform.parent;
                if (p != null) p.m_Children.Remove(go.transform); else s_Roots.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) CallDisable(b);
                KillComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) KillComponent(c);
            go.m_Destroyed = true;
        }
        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); s_Invokes.RemoveAll(i => i.m_Owner == mb); }
            if (c is Behaviour b && b.m_Awoken) { b.m_Awoken = false; Send(b, "OnDestroy"); }
            c.m_Destroyed = true;
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_ToDestroy.Clear();
            Time.Reset();
        }

        static bool Runs(Behaviour b) { return !b.m_Destroyed && b.m_Enabled && b.m_OnEnabled; }

        /// <summary>
        /// Unlike Unity, there is no FixedUpdate or LateUpdate pass, OnGUI is sent once per frame
        /// rather than once per GUI event, and Start keeps being sent within the same frame to
        /// behaviours woken by another Start.
        /// </summary>
        internal static void Frame()
        {
            Time.Advance();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            for (bool again = true; again;)
            {
                again = false;
                foreach (Behaviour b in s_Behaviours.ToArray())
                    if (!b.m_Started && Runs(b)) { b.m_Started = true; again = true; Send(b, "Start"); }
            }
            Behaviour[] all = s_Behaviours.ToArray();
            foreach (Behaviour b in all) if (b.m_Started && Runs(b)) Send(b, "Update");
            RunInvokes();
            foreach (Coroutine c in s_Coroutines.ToArray()) if (!c.m_Done && c.Ready()) c.Step();
            UnityStandIn.Gui.Labels.Clear();
            foreach (Behaviour b in all) if (b.m_Started && Runs(b)) Send(b, "OnGUI");
            Object[] doomed = s_ToDestroy.ToArray();
            s_ToDestroy.Clear();
            foreach (Object o in doomed) DestroyNow(o);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in s_Invokes.ToArray())
            {
                if (i.m_Time > Time.timeAsDouble + 1e-6 || !s_Invokes.Contains(i)) continue;
                if (i.m_Owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
                s_Invokes.Remove(i);
                if (FindMethod(i.m_Owner.GetType(), i.m_Method, 0) == null) Debug.LogError("Trying to Invoke method: " + i.m_Owner.GetType().Name + "." + i.m_Method + " couldn't be called.");
                else Send(i.m_Owner, i.m_Method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        object m_Wait;
        Coroutine m_Child;
        int m_ResumeFrame;
        double m_ResumeTime;

        internal void Step()
        {
            bool more;
            try { more = m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (m_Done) return;
            if (!more) { Finish(); return; }
            object y = m_Routine.Current;
            m_Wait = y;
            m_Child = null;
            m_ResumeFrame = Time.frameCount + 1;
            if (y is WaitForSeconds w) m_ResumeTime = Time.timeAsDouble + w.m_Seconds;
            else if (y is IEnumerator e)
            {
                m_Child = Engine.StartCoroutine(m_Owner, e);
                m_Wait = m_Child;
                if (m_Child.m_Done) Step();
            }
        }

        internal bool Ready()
        {
            switch (m_Wait)
            {
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return op.isDone;
                case WaitForSeconds _: return Time.frameCount >= m_ResumeFrame && Time.timeAsDouble + 1e-6 >= m_ResumeTime;
                default: return Time.frameCount >= m_ResumeFrame;
            }
        }

        void Finish()
        {
            m_Done = true;
            Engine.s_Coroutines.Remove(this);
            foreach (Coroutine c in Engine.s_Coroutines.ToArray()) if (!c.m_Done && c.m_Wait == this) c.Step();
        }

        internal void Stop()
        {
            m_Child?.Stop();
            m_Done = true;
            Engine.s_Coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        protected bool m_IsDone;
        public virtual bool isDone { get { return m_IsDone; } }
        public virtual float progress { get { return isDone ? 1 : 0; } }
        internal void SetDone() { m_IsDone = true; }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame advances a fixed 1/30 s scaled by timeScale instead of measured time; e.g.
        /// timeScale 0.5 gives deltaTime ≈ 0.0167, while realtimeSinceStartup still grows by 1/30
        /// per frame.
        /// </summary>
        const double k_Step = 1.0 / 30;
        static double s_Time, s_Unscaled;
        static float s_Delta;
        static float s_TimeScale = 1;

        internal static double timeAsDouble { get { return s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0, value); } }

        internal static void Advance()
        {
            frameCount++;
            s_Delta = (float)(k_Step * s_TimeScale);
            s_Unscaled += k_Step;
            s_Time += k_Step * s_TimeScale;
        }
        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            s_Delta = 0;
            s_TimeScale = 1;
            frameCount = 0;
        }
    }
}
