// Stand-in for Unity's PlayerPrefs: kept in memory, and in the file at filePath when the host sets one.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int and string values can be stored in this stub; Unity's PlayerPrefs also keeps
        /// floats through GetFloat and SetFloat.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        // Stand-in only: null = memory only; when set, the file is loaded at once and every change is written back.
        public static string filePath
        {
            get { return path; }
            set
            {
                path = value;
                if (path != null)
                {
                    Load();
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
            Save();
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        // One JSON array a line: ["key", "i", 5] or ["key", "s", "text"].
        public static void Save()
        {
            if (path == null)
            {
                return;
            }

            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                JsonNode value = pair.Value is int ? JsonValue.Create((int)pair.Value) : JsonValue.Create((string)pair.Value);
                lines.Add(new JsonArray(pair.Key, pair.Value is int ? "i" : "s", value).ToJsonString());
            }
            File.WriteAllLines(path, lines);
        }

        static void Load()
        {
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }

            foreach (string line in File.ReadAllLines(path))
            {
                try
                {
                    JsonArray entry = JsonNode.Parse(line).AsArray();
                    string key = entry[0].GetValue<string>();
                    if (entry[1].GetValue<string>() == "i")
                    {
                        values[key] = entry[2].GetValue<int>();
                    }
                    else
                    {
                        values[key] = entry[2].GetValue<string>();
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: skipped a damaged line of " + path + ": " + e.Message);
                }
            }
        }
    }
}
