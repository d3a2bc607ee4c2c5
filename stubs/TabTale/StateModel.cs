// Stand-in for TabTale's persisted state models (TabTale.StateModel<T>, TabTale.IStateData):
// a record saved as JSON (LitJson) in <persistentDataPath>/<state name>.json.
using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace TabTale
{
    /// <summary>
    /// A record that a StateModel keeps and saves.
    /// </summary>
    public interface IStateData
    {
        string GetStateName();

        string ToLogString();

        IStateData Clone();
    }

    /// <summary>
    /// Loads its record from <c>&lt;Application.persistentDataPath&gt;/&lt;GetStateName()&gt;.json</c>
    /// when made (a new record if there is no file or it does not parse); Save() writes it back.
    /// </summary>
    public class StateModel<T> where T : IStateData, new()
    {
        protected T _data;

        public StateModel()
        {
            _data = Load();
        }

        public static string GetFilePath(string stateName)
        {
            return Path.Combine(Application.persistentDataPath, stateName + ".json");
        }

        public void Save()
        {
            string path = GetFilePath(_data.GetStateName());
            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(path, JsonMapper.ToJson(_data));
        }

        private static T Load()
        {
            T fresh = new T();
            string path = GetFilePath(fresh.GetStateName());
            if (!File.Exists(path))
            {
                return fresh;
            }
            try
            {
                T loaded = JsonMapper.ToObject<T>(File.ReadAllText(path));
                return loaded == null ? fresh : loaded;
            }
            catch (Exception e)
            {
                Debug.LogWarning("StateModel: cannot read " + path + ", starting a new record: " + e.Message);
                return fresh;
            }
        }
    }
}
