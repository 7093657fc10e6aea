// Stand-in for the engine's prefab deserialization: builds a prefab asset from the JSON prefab format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        readonly string m_File;
        GameObject m_Root;
        readonly List<KeyValuePair<Component, JObject>> m_Pending = new List<KeyValuePair<Component, JObject>>();

        PrefabLoader(string file) { m_File = file; }

        /// <summary>Loads a prefab file as an asset: kept out of the scene until instantiated.</summary>
        internal static GameObject Load(string file)
        {
            bool was = Engine.s_CreatingAssets;
            Engine.s_CreatingAssets = true;
            try
            {
                var loader = new PrefabLoader(file);
                loader.m_Root = loader.Build(JObject.Parse(File.ReadAllText(file)), null);
                foreach (var p in loader.m_Pending) loader.Assign(p.Key, p.Value);
                return loader.m_Root;
            }
            catch (Exception e)
            {
                Debug.LogError("Prefab " + file + ": " + e.Message);
                return null;
            }
            finally { Engine.s_CreatingAssets = was; }
        }

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type type)) return type;
            try { System.Reflection.Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            // Component types are looked up by class name, Assembly-CSharp first, and the first
            // match is cached; Unity prefabs instead refer to a script by its asset reference.
            type = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
            if (type != null) s_Types[name] = type;
            return type;
        }

        GameObject Build(JObject o, Transform parent)
        {
            // Every object gets a RectTransform, so a prefab here never has a plain Transform,
            // unlike Unity, where non-UI objects usually keep one.
            var go = new GameObject((string)o["name"] ?? "GameObject", typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            if (o["active"] != null) go.m_ActiveSelf = (bool)o["active"];
            foreach (JObject c in (o["components"] as JArray ?? new JArray()).OfType<JObject>())
            {
                string typeName = (string)c["type"];
                Type type = FindType(typeName);
                if (type == null) { Debug.LogError("Prefab " + Path.GetFileName(m_File) + ": unknown component " + typeName); continue; }
                Component comp = go.GetComponent(type);
                if (!typeof(Transform).IsAssignableFrom(type) && (comp == null || comp.GetType() != type || m_Pending.Any(p => p.Key == comp))) comp = go.AddComponent(type);
                m_Pending.Add(new KeyValuePair<Component, JObject>(comp, c));
            }
            foreach (JObject child in (o["children"] as JArray ?? new JArray()).OfType<JObject>()) Build(child, go.transform);
            return go;
        }

        void Assign(object target, JObject values)
        {
            Type type = target.GetType();
            foreach (JProperty p in values.Properties())
            {
                if (p.Name == "type") continue;
                FieldInfo f = Serialization.Fields(type).FirstOrDefault(x => x.Name == p.Name);
                try
                {
                    if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, f.GetValue(target))); continue; }
                    PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(p.Value, prop.PropertyType, prop.CanRead ? prop.GetValue(target) : null));
                    else if (prop != null && prop.CanRead && !prop.PropertyType.IsValueType) Convert(p.Value, prop.PropertyType, prop.GetValue(target));
                    else Debug.LogError("Prefab " + Path.GetFileName(m_File) + ": " + type.Name + " has no field " + p.Name);
                }
                catch (Exception e) { Debug.LogError("Prefab " + Path.GetFileName(m_File) + ": " + type.Name + "." + p.Name + ": " + e.Message); }
            }
        }

        object Convert(JToken v, Type t, object current)
        {
            if (v.Type == JTokenType.Null) return null;
            MethodInfo addCall = t.GetMethod("AddPersistentCall");
            if (addCall != null && v is JArray calls)
            {
                object ev = current ?? Activator.CreateInstance(t, true);
                foreach (JObject c in calls.OfType<JObject>())
                {
                    Object target = Resolve((string)c["target"] ?? "#", c["component"] != null ? FindType((string)c["component"]) : typeof(GameObject));
                    JToken arg = c["arg"];
                    Type param = target == null ? null : Engine.FindMethod(target.GetType(), (string)c["method"], 1)?.GetParameters()[0].ParameterType;
                    object a = arg == null || arg.Type == JTokenType.Null ? null
                        : arg.Type == JTokenType.String && param != null && typeof(Object).IsAssignableFrom(param) ? Resolve((string)arg, param)
                        : ((JValue)arg).Value;
                    addCall.Invoke(ev, new[] { target, (string)c["method"], a });
                }
                return ev;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Resolve((string)v, t);
            if (t == typeof(string)) return (string)v;
            if (t == typeof(bool)) return (bool)v;
            if (t.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(t, (string)v) : Enum.ToObject(t, (long)v);
            if (t.IsPrimitive) return System.Convert.ChangeType((double)v, t);
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion))
            {
                float[] n = v.Select(x => (float)x).ToArray();
                float At(int i, float d) { return i < n.Length ? n[i] : d; }
                if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                // Rotations are read as Euler angles in degrees, while Unity serializes a rotation
                // as the four quaternion components.
                if (t == typeof(Quaternion)) return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
                return new Color(At(0, 1), At(1, 1), At(2, 1), At(3, 1));
            }
            if (t.IsArray)
            {
                JToken[] items = v.ToArray();
                Array a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], t.GetElementType(), null), i);
                return a;
            }
            if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JToken item in v) list.Add(Convert(item, t.GetGenericArguments()[0], null));
                return list;
            }
            object obj = current ?? Activator.CreateInstance(t, true);
            if (current == null) Serialization.SetDefaults(obj);
            Assign(obj, (JObject)v);
            return obj;
        }

        /// <summary>`#path` (in this prefab), `@bundle/Name` (another prefab) or a plain asset name.</summary>
        Object Resolve(string reference, Type t)
        {
            Object found;
            string bundles = Path.GetDirectoryName(Path.GetDirectoryName(m_File));
            if (reference.StartsWith("#"))
            {
                string path = reference.Substring(1).Trim('/');
                Transform tr = path.Length == 0 ? m_Root.transform : m_Root.transform.Find(path);
                found = tr == null ? null : t == typeof(GameObject) ? tr.gameObject : tr.gameObject.GetComponent(t);
            }
            else if (reference.StartsWith("@"))
            {
                string[] parts = reference.Substring(1).Split('/');
                found = AssetBundle.Load(Path.Combine(bundles, parts[0]), parts[1], t == typeof(Object) ? typeof(GameObject) : t);
            }
            else
            {
                string folder = t == typeof(AudioClip) ? "sounds" : "textures";
                found = AssetBundle.Load(Path.Combine(bundles, folder), reference, t);
                if (found == null && t == typeof(Sprite)) found = Sprite.Make(new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = reference });
                else if (found == null && t == typeof(AudioClip)) found = AudioClip.Blank(reference);
                else if (found == null && t == typeof(Texture2D)) found = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = reference };
            }
            if (found == null) Debug.LogError("Prefab " + Path.GetFileName(m_File) + ": cannot resolve " + reference + " as " + t.Name);
            return found;
        }
    }
}
