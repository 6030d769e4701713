// Stand-in of the Unity engine's PlayerPrefs: kept in a file in EngineHost.PersistentFolder, as a device keeps them across starts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public sealed class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        const string DeviceIdFile = "DeviceUniqueIdentifier.txt";
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;
        static string s_Folder;

        internal static void Reset()
        {
            lock (s_Lock) { s_Values = null; s_Folder = null; }
        }

        static Dictionary<string, object> Values()
        {
            string folder = EngineHost.PersistentFolder;
            if (s_Values != null && s_Folder == folder) return s_Values;
            s_Folder = folder;
            s_Values = new Dictionary<string, object>();
            string file = Path.Combine(folder, FileName);
            if (!File.Exists(file)) return s_Values;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
                switch (p[0])
                {
                    case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: s_Values[key] = value; break;
                }
            }
            return s_Values;
        }

        static void Write()
        {
            Directory.CreateDirectory(s_Folder);
            StringBuilder sb = new StringBuilder();
            foreach (var kv in s_Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
            }
            string file = Path.Combine(s_Folder, FileName);
            File.WriteAllText(file + ".tmp", sb.ToString(), new UTF8Encoding(false));
            File.Move(file + ".tmp", file, true);
        }

        static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values()[key] = value;
                // Every change is written to the file at once, whereas Unity keeps changes in
                // memory until Save is called or the application quits.
                Write();
            }
        }

        static object Get(string key)
        {
            lock (s_Lock) return Values().TryGetValue(key, out object v) ? v : null;
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key) is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key) is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key) is string s ? s : defaultValue;

        public static bool HasKey(string key) => Get(key) != null;

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values().Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values().Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                Values();
                Write();
            }
        }

        /// SystemInfo.deviceUniqueIdentifier: made once, kept beside the prefs file.
        internal static string DeviceId()
        {
            lock (s_Lock)
            {
                string file = Path.Combine(EngineHost.PersistentFolder, DeviceIdFile);
                if (File.Exists(file))
                {
                    string id = File.ReadAllText(file).Trim();
                    if (id.Length > 0) return id;
                }
                string made = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(EngineHost.PersistentFolder);
                File.WriteAllText(file, made);
                return made;
            }
        }
    }
}
