// Stand-in for UnityEngine's PlayerPrefs: a key/value store written to PlayerPrefs.json under
// Application.persistentDataPath on every change; reloaded when that path changes or on EngineLoop.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, object> s_Values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        internal static void Reload()
        {
            s_Values = null;
        }

        static void Load()
        {
            s_Values = new Dictionary<string, object>();
            try
            {
                if (!File.Exists(FilePath)) return;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        string type = p.Value.GetProperty("t").GetString();
                        JsonElement v = p.Value.GetProperty("v");
                        if (type == "i") s_Values[p.Name] = v.GetInt32();
                        else if (type == "f") s_Values[p.Name] = v.GetSingle();
                        else s_Values[p.Name] = v.GetString();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
            }
        }

        public static void Save()
        {
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                using (FileStream fs = File.Create(FilePath))
                using (Utf8JsonWriter w = new Utf8JsonWriter(fs, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in Values)
                    {
                        w.WriteStartObject(kv.Key);
                        if (kv.Value is int i)
                        {
                            w.WriteString("t", "i");
                            w.WriteNumber("v", i);
                        }
                        else if (kv.Value is float f)
                        {
                            w.WriteString("t", "f");
                            w.WriteNumber("v", f);
                        }
                        else
                        {
                            w.WriteString("t", "s");
                            w.WriteString("v", (string)kv.Value);
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each change is written to disk at once. Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
