// Stand-in for the engine's PlayerPrefs: keys and values kept in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> s_values;
        static string s_file;
        static bool s_dirty;

        static PlayerPrefs()
        {
            System.AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
        }

        static Dictionary<string, string[]> values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_values == null || file != s_file)
                {
                    s_file = file;
                    s_values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file))
                        : new Dictionary<string, string[]>();
                    s_dirty = false;
                }
                return s_values;
            }
        }

        static void set(string key, string type, string value)
        {
            values[key] = new[] { type, value };
            s_dirty = true;
        }

        static string get(string key, string type)
        {
            string[] entry;
            return values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            var value = get(key, "int");
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            var value = get(key, "float");
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            set(key, "string", value ?? string.Empty);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return get(key, "string") ?? defaultValue;
        }

        public static void DeleteKey(string key)
        {
            if (values.Remove(key))
            {
                s_dirty = true;
            }
        }

        public static void DeleteAll()
        {
            values.Clear();
            s_dirty = true;
        }

        public static void Save()
        {
            if (!s_dirty || s_values == null)
            {
                return;
            }
            File.WriteAllText(s_file, JsonSerializer.Serialize(s_values));
            s_dirty = false;
        }
    }
}
