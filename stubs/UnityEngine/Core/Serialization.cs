// Stand-in for the engine's serializer: serialized-field defaults, Instantiate's deep copy, and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Fields as the engine serializes them: instance, public or [SerializeField], not [NonSerialized]/readonly, of a serializable type.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }
        static bool IsElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return IsCustom(t);
        }
        static bool IsCustom(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        /// <summary>Fills null serialized fields as a load does: "" strings, empty arrays/lists, new [Serializable] instances.</summary>
        internal static void SetDefaults(object obj, int depth = 0)
        {
            // Filling stops at depth 8. An instance created at depth 7 is still filled, but an
            // instance created one level deeper keeps its own fields null. Unity's serializer
            // allows nesting down to a depth of 10.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                if (v != null) { if (IsCustom(f.FieldType) && !f.FieldType.IsValueType) SetDefaults(v, depth + 1); continue; }
                Type t = f.FieldType;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType) v = Activator.CreateInstance(t);
                else if (!typeof(Object).IsAssignableFrom(t) && IsCustom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = Activator.CreateInstance(t, true);
                    SetDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(obj, v);
            }
        }

        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject, or a Component on one, can be cloned here. Any other Object, such
            // as a ScriptableObject, throws this "null" message, whereas Unity's Instantiate
            // copies it.
            if (!src) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            bool wasAssets = Engine.s_CreatingAssets;
            Engine.s_CreatingAssets = true;
            GameObject root;
            try { root = CloneTree(src, map); }
            finally { Engine.s_CreatingAssets = wasAssets; }
            foreach (var p in map)
                if (p.Key is Component c && !(c is Transform))
                {
                    foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(p.Value, Copy(f.GetValue(c), map));
                    if (c is Behaviour b) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
                }
            root.name = src.name + "(Clone)";
            foreach (Transform t in root.transform.SelfAndDescendants()) t.gameObject.m_IsAsset = false;
            Engine.s_Roots.Add(root);
            if (root.activeInHierarchy) Engine.WakeHierarchy(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.transform.CopyPlacement(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
                if (!(c is Transform) && !c.m_Destroyed) map[c] = go.AddComponentRaw(c.GetType());
            foreach (Transform child in src.transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject copy = CloneTree(child.gameObject, map);
                copy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object c) ? c : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Copy(e, map));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType || !IsCustom(t)) return v;
            object n = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Fields(t)) f.SetValue(n, Copy(f.GetValue(v), map));
            return n;
        }
    }

    public static class JsonUtility
    {
        class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) { return Serialization.Fields(objectType).Cast<MemberInfo>().ToList(); }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T), true);
            try { if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, obj, s_Settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            Serialization.SetDefaults(obj);
            return (T)obj;
        }
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            if (!(obj is Object)) { obj = Serialization.Copy(obj, new Dictionary<Object, Object>()); Serialization.SetDefaults(obj); }
            return JsonConvert.SerializeObject(obj, Formatting.None, s_Settings);
        }
    }
}
