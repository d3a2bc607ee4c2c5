// Stand-in for UnityEngine.SceneManagement's SceneManager: scenes are builders the host registers;
// LoadScene is applied at the start of the next EngineLoop.Frame(): every object not marked
// DontDestroyOnLoad is destroyed, then the builder runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, whereas Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0
    }

    public static class SceneManager
    {
        sealed class Entry
        {
            internal int BuildIndex;
            internal string Name;
            internal Action Build;
        }

        static readonly List<Entry> s_Scenes = new List<Entry>();
        static Entry s_Pending;
        static Entry s_Active;
        internal static double s_LoadTime;

        /// <summary>Raised after a scene's builder ran.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Registers the builder of a scene (replaces an earlier one with that index or name).</summary>
        public static void Register(int buildIndex, string name, Action build)
        {
            s_Scenes.RemoveAll(e => e.BuildIndex == buildIndex || e.Name == name);
            s_Scenes.Add(new Entry { BuildIndex = buildIndex, Name = name, Build = build });
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Entry e = s_Scenes.Find(x => x.BuildIndex == sceneBuildIndex);
            if (e == null)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered.");
                return;
            }
            s_Pending = e;
        }

        /// <summary>
        /// Here only an exact registered name matches, whereas Unity also accepts a scene path.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Entry e = s_Scenes.Find(x => x.Name == sceneName);
            if (e == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            s_Pending = e;
        }

        public static Scene GetActiveScene()
        {
            return s_Active == null ? new Scene(-1, string.Empty) : new Scene(s_Active.BuildIndex, s_Active.Name);
        }

        internal static void ClearPending()
        {
            s_Pending = null;
            s_Active = null;
            s_LoadTime = 0;
        }

        internal static void ApplyPending()
        {
            Entry e = s_Pending;
            if (e == null) return;
            s_Pending = null;
            EngineLoop.DestroySceneObjects();
            s_Active = e;
            s_LoadTime = EngineLoop.s_Time;
            try
            {
                e.Build?.Invoke();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
