// Stand-in of the Unity engine's Resources and asset types (TextAsset, Texture, Texture2D, AudioClip, Font, Material, Shader, Mesh, ScriptableObject).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        // Prefab table: the components a prefab's root holds (its data is not written, like the scenes').
        internal static readonly Dictionary<string, Type[]> s_Prefabs = new Dictionary<string, Type[]>();

        internal static void Reset()
        {
            s_Cache.Clear();
            s_Prefabs.Clear();
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// Text assets come from EngineHost.ResourcesRoot; anything else is a blank placeholder of the kind asked
        /// (or, untyped, of the kind the path names).
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && !Object.IsNull(cached)) return cached;
            Object asset = Create(path, type);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        static Object Create(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = LastSegment(path) };
                if (type == typeof(TextAsset)) return null;
                type = KindOf(path);
            }
            if (type == typeof(GameObject)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type))
                return Prefab(path).GetComponent(type);
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = LastSegment(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = LastSegment(path) };
            if (type == typeof(Font)) return new Font(LastSegment(path));
            if (type == typeof(Material)) return new Material(new Shader { name = "Unlit/Transparent Colored" }) { name = LastSegment(path) };
            if (type == typeof(Mesh)) return new Mesh { name = LastSegment(path) };
            if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(Object) == type) return null;
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = LastSegment(path);
                return o;
            }
            return null;
        }

        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        static readonly string[] s_TextureFolders = { "blank", "facility", "photo", "emblem", "jersey", "flag", "mobile", "pve_country", "texture", "textures", "image", "images" };

        /// What an untyped Load(path) stands for, read from the path as the game's folders name it.
        static Type KindOf(string path)
        {
            string p = path.Replace('\\', '/').ToLowerInvariant();
            string first = p.Split('/')[0];
            foreach (string ext in s_ImageExtensions)
                if (p.EndsWith(ext)) return typeof(Texture2D);
            if (first == "sound" || first == "sounds" || first == "bgm" || first == "sfx") return typeof(AudioClip);
            if (p.Contains("/ttf/")) return typeof(Font);
            if (first == "collider") return typeof(Mesh);
            if (Array.IndexOf(s_TextureFolders, first) >= 0) return typeof(Texture2D);
            if (first == "prefabs" || first == "prefab" || first == "atlas" || first == "data") return typeof(GameObject);
            return typeof(Object);
        }

        static GameObject Prefab(string path)
        {
            string key = typeof(GameObject).FullName + "|" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && !Object.IsNull(cached)) return (GameObject)cached;
            GameObject go = new GameObject(LastSegment(path), true) { };
            go.m_Blank = true;
            s_Cache[key] = go;
            // Objects inside the prefab that its data held ("path/child/...", maybe "{field=value,...}" as scene
            // rows have them), made before its root is wired.
            foreach (var kv in s_Prefabs)
            {
                if (!kv.Key.StartsWith(path + "/")) continue;
                int brace = kv.Key.IndexOf('{');
                Transform t = go.m_Transform;
                foreach (string part in (brace < 0 ? kv.Key : kv.Key.Substring(0, brace)).Substring(path.Length + 1).Split('/'))
                {
                    // "~Name": the prefab held none of its children; the code adds them (a list's rows, icons).
                    string name = part.TrimStart('~');
                    Transform child = null;
                    foreach (Transform c in t.m_Children) if (c.m_GameObject.name == name) child = c;
                    t = child ?? Engine.NewBlankChild(t.m_GameObject, name, 1, new Type[0]).m_Transform;
                    if (part.StartsWith("~")) t.m_GameObject.m_Rows = true;
                }
                foreach (Type t2 in kv.Value) t.m_GameObject.GetComponent(t2);
                if (brace >= 0) Engine.SetValues(t.m_GameObject, kv.Key[(brace + 1)..^1]);
            }
            if (s_Prefabs.TryGetValue(path, out Type[] types))
                foreach (Type t in types) go.GetComponent(t);
            return go;
        }

        static string LastSegment(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        static string FindFile(string path)
        {
            string root = EngineHost.ResourcesRoot;
            if (string.IsNullOrEmpty(root) || path.Length == 0) return null;
            string full = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            string baseName = Path.GetFileName(full);
            if (File.Exists(full)) return full;
            if (dir == null || !Directory.Exists(dir)) return FindCaseInsensitive(root, path);
            foreach (string f in Directory.GetFiles(dir, baseName + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == baseName) return f;
            return FindCaseInsensitive(root, path);
        }

        // The device's resource lookup ignores the case of the path (e.g. "TFData/player" for "tfdata/player").
        static string FindCaseInsensitive(string root, string path)
        {
            string cur = root;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(cur)) return null;
                string next = null;
                bool last = i == parts.Length - 1;
                if (!last)
                {
                    foreach (string d in Directory.GetDirectories(cur))
                        if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                }
                else
                {
                    foreach (string f in Directory.GetFiles(cur))
                        if (string.Equals(Path.GetFileName(f), parts[i], StringComparison.OrdinalIgnoreCase)
                            || string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase)) { next = f; break; }
                }
                if (next == null) return null;
                cur = next;
            }
            return File.Exists(cur) ? cur : null;
        }

        public static Object[] LoadAll(string path) => new Object[0];

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_IsDone = true };

        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes => m_Bytes;

        public string text
        {
            get
            {
                // UTF-8, skipping a byte order mark as the engine does
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount => 1;

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) => Color.clear;

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            return true;
        }

        /// Takes the size of a PNG or JPEG; the pixels are not decoded (nothing is drawn).
        public bool LoadImage(byte[] data)
        {
            if (!ImageSize(data, out int w, out int h)) return false;
            width = w;
            height = h;
            return true;
        }

        public byte[] EncodeToPNG() => new byte[0];

        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples => 0;
        public int channels => 1;
        public int frequency => 44100;
    }

    public struct CharacterInfo
    {
        public int index;
        public Rect uv;
        public Rect vert;
        public float width;
        public int size;
        public FontStyle style;
        public bool flipped;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        public Material material { get; set; }
        public bool dynamic => true;
        public int fontSize { get; set; } = 16;

        public bool HasCharacter(char c) => true;

        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        /// Plain metrics in place of glyph data: a character is about half its size wide (full width for CJK).
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            if (size <= 0) size = fontSize;
            float w = ch >= 0x1100 ? size : (float)Math.Ceiling(size * 0.55f);
            info = new CharacterInfo { index = ch, width = w, size = size, style = style, vert = new Rect(0f, 0f, w, -size) };
            return true;
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) => GetCharacterInfo(ch, out info, size, FontStyle.Normal);
        public bool GetCharacterInfo(char ch, out CharacterInfo info) => GetCharacterInfo(ch, out info, 0, FontStyle.Normal);
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 3000;
        public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
        public Texture GetTexture(string propertyName) => propertyName == "_MainTex" ? mainTexture : null;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }

        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            foreach (string hook in new[] { "Awake", "OnEnable" })
            {
                System.Reflection.MethodInfo m = type.GetMethod(hook, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) m.Invoke(so, null);
            }
            return so;
        }
    }
}
