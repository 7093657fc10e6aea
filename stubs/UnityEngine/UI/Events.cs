// Stand-in for UnityEngine.Events: UnityAction, UnityEvent with persistent calls (wired in prefabs) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A call wired in data: a method by name on a target, with an optional argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public enum ArgKind { None, Object, Number, String, Bool }
        [SerializeField] public Object m_Target;
        [SerializeField] public string m_MethodName;
        [SerializeField] public ArgKind m_Kind;
        [SerializeField] public Object m_ObjectArgument;
        [SerializeField] public double m_NumberArgument;
        [SerializeField] public string m_StringArgument;
        [SerializeField] public bool m_BoolArgument;

        public void Invoke()
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
                return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MethodInfo method in m_Target.GetType().GetMethods(flags))
            {
                if (method.Name != m_MethodName)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                if (m_Kind == ArgKind.None && parameters.Length == 0)
                {
                    Call(method, null);
                    return;
                }
                if (m_Kind != ArgKind.None && parameters.Length == 1 && TryConvert(parameters[0].ParameterType, out object value))
                {
                    Call(method, new[] { value });
                    return;
                }
            }
            Debug.LogError("UnityEvent: no method " + m_MethodName + " on " + m_Target.GetType().Name);
        }

        void Call(MethodInfo method, object[] args)
        {
            try { method.Invoke(m_Target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>
        /// Conversion here is looser than Unity's: a number fits an enum, string or any non-bool
        /// primitive parameter and a string fits an enum, while each Unity persistent call uses one
        /// fixed mode, int, float, string, bool or object.
        /// </summary>
        bool TryConvert(Type type, out object value)
        {
            value = null;
            switch (m_Kind)
            {
                case ArgKind.Object:
                    value = m_ObjectArgument;
                    return m_ObjectArgument == null ? !type.IsValueType : type.IsInstanceOfType(m_ObjectArgument);
                case ArgKind.String:
                    if (type == typeof(string)) value = m_StringArgument;
                    else if (type.IsEnum) value = Enum.Parse(type, m_StringArgument);
                    return value != null;
                case ArgKind.Bool:
                    value = m_BoolArgument;
                    return type == typeof(bool);
                case ArgKind.Number:
                    if (type.IsEnum) value = Enum.ToObject(type, (long)m_NumberArgument);
                    else if (type == typeof(string)) value = m_NumberArgument.ToString();
                    else if (type.IsPrimitive && type != typeof(bool)) value = Convert.ChangeType(m_NumberArgument, type);
                    return value != null;
            }
            return false;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Adds a call wired in data; argument is null, a long/double/string/bool or an Object.</summary>
        public void AddPersistentCall(Object target, string methodName, object argument)
        {
            PersistentCall call = new PersistentCall { m_Target = target, m_MethodName = methodName };
            switch (argument)
            {
                case null: break;
                case Object o: call.m_Kind = PersistentCall.ArgKind.Object; call.m_ObjectArgument = o; break;
                case string s: call.m_Kind = PersistentCall.ArgKind.String; call.m_StringArgument = s; break;
                case bool b: call.m_Kind = PersistentCall.ArgKind.Bool; call.m_BoolArgument = b; break;
                default: call.m_Kind = PersistentCall.ArgKind.Number; call.m_NumberArgument = Convert.ToDouble(argument); break;
            }
            if (m_PersistentCalls == null)
                m_PersistentCalls = new List<PersistentCall>();
            m_PersistentCalls.Add(call);
        }

        protected void InvokePersistent()
        {
            if (m_PersistentCalls == null)
                return;
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                call.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> m_Listeners;

        /// <summary>
        /// Listeners can only be added: unlike UnityEvent, this stub has no RemoveListener or
        /// RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            (m_Listeners ??= new List<UnityAction>()).Add(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            if (m_Listeners != null)
                foreach (UnityAction listener in m_Listeners.ToArray())
                    listener();
        }
    }
}
