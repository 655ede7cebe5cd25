// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value preferences kept in a JSON file at
// EngineLoop.PrefsPath. Read once (cached); every change is written through to the file, Save writes it too.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;
        private static readonly object s_lock = new object();

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(EngineLoop.PrefsPath))
                    {
                        JObject json = JObject.Parse(File.ReadAllText(EngineLoop.PrefsPath));
                        foreach (KeyValuePair<string, JToken> pair in json)
                        {
                            switch (pair.Value.Type)
                            {
                                case JTokenType.Integer:
                                    s_values[pair.Key] = pair.Value.Value<int>();
                                    break;
                                case JTokenType.Float:
                                    s_values[pair.Key] = pair.Value.Value<float>();
                                    break;
                                default:
                                    s_values[pair.Key] = pair.Value.ToString();
                                    break;
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_lock)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
            }
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (s_lock)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        private static void Set(string key, object value)
        {
            lock (s_lock)
            {
                Values[key] = value;
                Write();
            }
        }

        public static bool HasKey(string key)
        {
            lock (s_lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
            {
                if (Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (s_lock)
            {
                Write();
            }
        }

        private static void Write()
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(EngineLoop.PrefsPath));
            Directory.CreateDirectory(directory);
            File.WriteAllText(EngineLoop.PrefsPath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        internal static void ClearCache()
        {
            lock (s_lock)
            {
                s_values = null;
            }
        }
    }
}
