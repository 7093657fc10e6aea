// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { HideInHierarchy = 1, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId;
        string m_Name = "";
        int m_InstanceId = ++s_NextId;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && m_Destroyed; }
        public override int GetHashCode() { return m_InstanceId; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Serialization.Instantiate(original); }
        public static void Destroy(Object obj) { if (obj && !Engine.s_ToDestroy.Contains(obj)) Engine.s_ToDestroy.Add(obj); }
        /// <summary>Scene loads unload nothing here, so every object already survives them.</summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        Transform m_Transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Engine.s_CreatingAssets;
            m_Transform = new Transform();
            m_Transform.Attach(this);
            m_Components.Add(m_Transform);
            if (!m_IsAsset) Engine.s_Roots.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (wasActive != activeInHierarchy) Engine.HierarchyActiveChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return AddComponentRaw(type);
            // Only the first type named by each RequireComponent is added here. Unity's attribute
            // also carries m_Type1 and m_Type2 and adds those components too.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = AddComponentRaw(type);
            Serialization.SetDefaults(c);
            if (!m_IsAsset && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            if (type == typeof(RectTransform)) { if (!(m_Transform is RectTransform)) ReplaceTransform(new RectTransform()); return m_Transform; }
            if (type == typeof(Transform)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            m_Components.Add(c);
            return c;
        }

        void ReplaceTransform(Transform t)
        {
            Transform old = m_Transform;
            t.Attach(this);
            t.CopyFrom(old);
            m_Components[m_Components.IndexOf(old)] = t;
            m_Transform = t;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>()
        {
            return m_Transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            foreach (GameObject root in Engine.s_Roots.ToArray())
            {
                if (!root.activeSelf || root.m_Destroyed) continue;
                if (path.Contains('/'))
                {
                    int i = path.IndexOf('/');
                    if (path.Substring(0, i) != root.name) continue;
                    Transform t = root.transform.Find(path.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else if (!name.StartsWith("/") || root.name == path)
                {
                    foreach (Transform t in root.transform.SelfAndDescendants())
                        if (t.name == path && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        GameObject m_GameObject;
        internal void Attach(GameObject go) { m_GameObject = go; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken, m_OnEnabled, m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && !m_Destroyed && gameObject.activeInHierarchy)
                {
                    if (value) Engine.CallEnable(this); else Engine.CallDisable(this);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_OnEnabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_Coroutines.ToArray()) if (c.m_Owner == this) c.Stop();
        }

        public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.PendingInvoke(this, methodName, Time.timeAsDouble + time)); }
    }
}
