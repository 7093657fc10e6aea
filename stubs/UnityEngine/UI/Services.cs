// Stand-in for Unity services: Analytics (prints events), Advertisements (always ready, ads finish), device Java API (defaults).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Runs callbacks on the next frame, from a hidden object (as a service answers later, not inside the call).</summary>
    internal class StandInDeferred : MonoBehaviour
    {
        static StandInDeferred s_Instance;
        readonly List<Action> m_Pending = new List<Action>();

        public static void NextFrame(Action action)
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("StandInDeferred") { hideFlags = HideFlags.HideAndDontSave };
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<StandInDeferred>();
            }
            s_Instance.m_Pending.Add(action);
        }

        void Update()
        {
            Action[] due = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (Action action in due)
                action();
        }
    }

    public class UnityException : Exception { }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) { }
        /// <summary>
        /// Every call returns the default of T, so null or zero; Unity calls into Java here, which
        /// works only on Android.
        /// </summary>
        public T Call<T>(string methodName) { return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Prints "[analytics] name {k=v,...}".</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(",", eventData.Select(kv => kv.Key + "=" + kv.Value));
            // The event is written to the console only and nothing is sent to Analytics.
            Console.WriteLine("[analytics] " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>Supported; once initialised an ad is ready, and a shown ad ends Finished on the next frame.</summary>
    public static class Advertisement
    {
        static bool s_Initialized;

        /// <summary>
        /// Reports support on every platform, whereas Unity reports false where ads are not
        /// supported.
        /// </summary>
        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode) { s_Initialized = true; }

        public static bool IsReady() { return s_Initialized; }
        public static bool IsReady(string placementId) { return s_Initialized; }

        public static void Show(ShowOptions showOptions) { Show(null, showOptions); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = s_Initialized ? ShowResult.Finished : ShowResult.Failed;
            if (showOptions?.resultCallback != null)
                StandInDeferred.NextFrame(() => showOptions.resultCallback(result));
        }
    }
}
