// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file so progress survives a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string s_FilePath = "playerprefs.json";
        private static Dictionary<string, string> s_Values;

        // Stand-in only. Setting it drops the in-memory cache.
        public static string filePath
        {
            get { return s_FilePath; }
            set
            {
                s_FilePath = value;
                s_Values = null;
            }
        }

        // Loaded lazily from the file.
        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(s_FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_FilePath))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Write();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        // The whole file at once: written beside it, then moved over it.
        private static void Write()
        {
            string temporary = s_FilePath + ".tmp";
            File.WriteAllText(temporary, JsonSerializer.Serialize(s_Values));
            File.Move(temporary, s_FilePath, true);
        }
    }
}
