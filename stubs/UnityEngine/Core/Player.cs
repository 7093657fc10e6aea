// Stand-in for the engine's host: the frame loop driven from outside, touch and screen as typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static class Player
    {
        /// <summary>Points the engine at the assets and the save folder; null keeps the default.</summary>
        public static void SetDataPaths(string dataPath, string persistentPath)
        {
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentPath;
        }

        public static void Frame() { Engine.Frame(); }

        /// <summary>Runs frames for the given seconds of unscaled time; paced as a device runs them when realTime.</summary>
        public static void Wait(float seconds, bool realTime = false)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30 - 1e-3));
            for (int i = 0; i < frames; i++)
            {
                if (realTime) Thread.Sleep(33);
                Frame();
            }
        }

        /// <summary>The app goes to the background and comes back: OnApplicationPause(true), then (false), on the active behaviours.</summary>
        public static void PauseAndResume()
        {
            foreach (bool paused in new[] { true, false })
                foreach (Behaviour b in Engine.s_Behaviours.ToArray())
                    if (!b.m_Destroyed && b.gameObject.activeInHierarchy)
                        Engine.FindMethod(b.GetType(), "OnApplicationPause", 1)?.Invoke(b, new object[] { paused });
        }

        /// <summary>Destroys every object (their OnDisable/OnDestroy run) and restarts time.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            AssetBundle.s_Cache.Clear();
            Gui.Labels.Clear();
        }

        /// <summary>
        /// The first active object whose hierarchy path is the given path or ends with it ("(Clone)" may be left out);
        /// a part "Name[n]" is the n-th active one of that name among its siblings.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            int[] nth = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                int open = parts[i].LastIndexOf('[');
                if (open > 0 && parts[i].EndsWith("]") && int.TryParse(parts[i].Substring(open + 1, parts[i].Length - open - 2), out nth[i]))
                    parts[i] = parts[i].Substring(0, open);
            }
            foreach (GameObject root in Engine.s_Roots.ToArray())
                foreach (Transform t in root.transform.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy && Matches(t, parts, nth)) return t.gameObject;
            return null;
        }
        static bool Matches(Transform t, string[] parts, int[] nth)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || (t.name != parts[i] && t.name != parts[i] + "(Clone)")) return false;
                if (nth[i] > 0 && t.parent != null
                    && t.parent.m_Children.Where(c => c.gameObject.activeInHierarchy && c.name == t.name).ElementAtOrDefault(nth[i] - 1) != t) return false;
            }
            return true;
        }

        public static bool Click(string path)
        {
            GameObject go = Find(path);
            return go != null && Pointer.Click(go);
        }

        public static bool Drag(string path, float dx, float dy)
        {
            GameObject go = Find(path);
            return go != null && Pointer.Drag(go, new Vector2(dx, dy));
        }

        /// <summary>The active objects (all, or under path), indented by depth, with texts and images, then the GUI labels.</summary>
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path == null)
                foreach (GameObject root in Engine.s_Roots.ToArray()) ShowTree(sb, root.transform, 0);
            else
            {
                GameObject go = Find(path);
                if (go == null) return "no object: " + path + "\n";
                ShowTree(sb, go.transform, 0);
            }
            foreach (string label in Gui.Labels) sb.Append("GUI: ").Append(label).Append('\n');
            return sb.ToString();
        }

        static void ShowTree(StringBuilder sb, Transform t, int depth)
        {
            if (!t.gameObject.activeSelf || t.gameObject.m_Destroyed || (t.gameObject.hideFlags & HideFlags.HideInHierarchy) != 0) return;
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (Component c in t.gameObject.m_Components)
            {
                if (c is Text text) sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
                else if (c is Image image)
                    sb.Append(" [sprite=").Append(image.sprite ? image.sprite.name : "none")
                      .Append(" a=").Append(image.color.a.ToString("0.##", CultureInfo.InvariantCulture))
                      .Append(image.raycastTarget ? " ray]" : "]");
                else continue;
                if (!((Behaviour)c).enabled) sb.Append(" (off)");
            }
            sb.Append('\n');
            foreach (Transform child in t.m_Children.ToArray()) ShowTree(sb, child, depth + 1);
        }

        /// <summary>Reads typed commands (click, drag, wait, pause, show, quit) until quit or the end of input.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                if (w[0].ToLowerInvariant() == "quit") return;
                try { Command(line.Trim(), w, output); }
                catch (Exception e) { Debug.LogException(e); }
                output.Flush();
            }
        }

        static void Command(string line, string[] w, TextWriter output)
        {
            string cmd = w[0].ToLowerInvariant();
            string path = cmd == "drag" ? string.Join(" ", w.Skip(1).Take(w.Length - 3)) : string.Join(" ", w.Skip(1));
            if (cmd == "show") output.Write(Show(w.Length > 1 ? path : null));
            else if (cmd == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Wait(s, true);
            else if (cmd == "pause" && w.Length == 1) { PauseAndResume(); Settle(); }
            else if (cmd == "click" && w.Length > 1) Touch(output, path, "not clickable: ", Pointer.Click);
            else if (cmd == "drag" && w.Length > 3 && float.TryParse(w[w.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                && float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                Touch(output, path, "not draggable: ", go => Pointer.Drag(go, new Vector2(dx, dy)));
            else output.WriteLine("unknown command: " + line);
        }

        /// <summary>Finds the object once, touches it, reports a missing or refusing object, and lets the frames settle.</summary>
        static void Touch(TextWriter output, string path, string refused, Func<GameObject, bool> touch)
        {
            GameObject go = Find(path);
            if (go == null) output.WriteLine("no object: " + path);
            else if (!touch(go)) output.WriteLine(refused + path);
            Settle();
        }

        static void Settle() { for (int i = 0; i < 3; i++) Frame(); }
    }
}
