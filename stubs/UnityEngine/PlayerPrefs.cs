// Stand-in for Unity's PlayerPrefs: key/value settings kept in a file (PlayerPrefs.txt in
// Application.persistentDataPath, or the file named by IXNELIX_PLAYERPREFS), one "key<TAB>type<TAB>value" a line
// (tabs, newlines and backslashes in keys and values are escaped). Read on first use; written by Save and at
// every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("IXNELIX_PLAYERPREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt") : p;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            string key = Unescape(parts[0]);
                            string v = Unescape(parts[2]);
                            if (parts[1] == "i")
                            {
                                values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                            }
                            else if (parts[1] == "f")
                            {
                                values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                values[key] = v;
                            }
                        }
                    }
                }
                return values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once here, unlike Unity, which keeps changes
            // in memory until Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            // Removing a key that exists, and DeleteAll in every case, also rewrite the file at
            // once here, while in Unity deletions likewise wait for Save or quit.
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }
    }
}
