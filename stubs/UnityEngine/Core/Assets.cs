// Stand-in for the engine's assets: AssetBundle (a folder of files), TextAsset, Sprite, Texture2D, AudioClip, Material.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal string m_Folder;
        Object m_Manifest;
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            // A bundle here is a plain folder; a real file opens as a bundle holding only an
            // AssetBundleManifest, unlike Unity, which reads the archive's contents.
            if (Directory.Exists(path)) return new AssetBundle { m_Folder = Path.GetFullPath(path), name = Path.GetFileName(path.TrimEnd('/', '\\')) };
            if (File.Exists(path))
                return new AssetBundle { m_Manifest = new AssetBundleManifest { name = "AssetBundleManifest" }, name = Path.GetFileName(path) };
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) };
            r.SetDone();
            return r;
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type)
        {
            Object asset = m_Folder == null ? (type.IsInstanceOfType(m_Manifest) && m_Manifest.name == name ? m_Manifest : null) : Load(m_Folder, name, type);
            if (asset == null) Debug.LogError("The AssetBundle '" + this.name + "' can't load asset '" + name + "' of type " + type.Name);
            return asset;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            // Already finished on return, whereas Unity completes such requests over later frames.
            var r = new AssetBundleRequest { m_Asset = LoadAsset(name, type) };
            r.SetDone();
            return r;
        }

        /// <summary>Loads `name.*` from a bundle folder as the asked type; cached so one file gives one asset.</summary>
        internal static Object Load(string folder, string name, Type type)
        {
            string[] exts = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? new[] { ".json" }
                : type == typeof(TextAsset) ? new[] { ".json", ".txt", ".bytes" }
                : typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite) ? new[] { ".png", ".jpg" }
                : type == typeof(AudioClip) ? new[] { ".wav", ".ogg", ".mp3" }
                : new[] { ".png", ".wav", ".json", ".txt" };
            string file = exts.Select(e => Path.Combine(folder, name + e)).FirstOrDefault(File.Exists);
            if (file == null) return null;
            string ext = Path.GetExtension(file);
            bool prefab = ext == ".json" && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type));
            string kind = prefab ? "prefab" : ext == ".png" || ext == ".jpg" ? (typeof(Texture).IsAssignableFrom(type) ? "texture" : "sprite") : ext;
            string key = file + "|" + kind;
            if (!s_Cache.TryGetValue(key, out Object asset) || !asset)
            {
                if (prefab) asset = PrefabLoader.Load(file);
                else if (kind == "texture") asset = Texture2D.FromPng(file, name);
                else if (kind == "sprite") asset = Sprite.Make(Texture2D.FromPng(file, name));
                else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") asset = AudioClip.FromWav(file, name);
                else asset = new TextAsset(File.ReadAllText(file)) { name = name };
                s_Cache[key] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return asset;
        }
    }

    public class AssetBundleManifest : Object { }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class TextAsset : Object
    {
        string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture : Object
    {
        protected int m_Width, m_Height;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>A blank (opaque white) texture of the size in the PNG header.</summary>
        internal static Texture2D FromPng(string file, string name)
        {
            // Files that are not PNG, such as .jpg, keep this 1×1 size; Unity would decode the
            // image.
            int w = 1, h = 1;
            byte[] head = new byte[24];
            using (FileStream f = File.OpenRead(file))
                if (f.Read(head, 0, 24) == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                {
                    w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
                    h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
                }
            var t = new Texture2D(w, h, TextureFormat.ARGB32, false) { name = name };
            Array.Fill(t.m_Pixels, Color.white);
            return t;
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
        }
        /// <summary>
        /// Does nothing here; Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;

        internal static Sprite Make(Texture2D texture)
        {
            return new Sprite { m_Texture = texture, m_Rect = new Rect(0, 0, texture.width, texture.height), name = texture.name };
        }
        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        /// <summary>
        /// Always equal to rect; in Unity textureRect can differ for packed sprites.
        /// </summary>
        public Rect textureRect { get { return m_Rect; } }
    }

    public sealed class AudioClip : Object
    {
        float m_Length;

        /// <summary>Reads the length from a WAV header (byte rate and data size).</summary>
        internal static AudioClip FromWav(string file, string name)
        {
            var clip = new AudioClip { name = name };
            byte[] b = File.ReadAllBytes(file);
            // .ogg and .mp3 files also come here; without a RIFF header they get length 0, where
            // Unity would decode them.
            if (b.Length >= 44 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF")
            {
                int byteRate = BitConverter.ToInt32(b, 28);
                for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
                    if (Encoding.ASCII.GetString(b, i, 4) == "data") { clip.m_Length = byteRate > 0 ? BitConverter.ToInt32(b, i + 4) / (float)byteRate : 0; break; }
            }
            return clip;
        }
        internal static AudioClip Blank(string name) { return new AudioClip { name = name, m_Length = 1 }; }
        public float length { get { return m_Length; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
    }
}
