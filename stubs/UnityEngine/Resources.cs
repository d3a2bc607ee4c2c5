// Stand-in for UnityEngine's Resources: assets come from what the host registered, else blank placeholders.
//
// Prefab convention: Resources.Register(path, gameObject) marks that GameObject (it must be a root) as a
// prefab asset: from then on it gets no messages, is not found by GameObject.Find / FindObjectOfType and
// survives scene loads and EngineLoop.Reset. GameObject.CreatePrefab(name) makes such an object up front,
// so that adding scripts to it never runs their Awake. Instantiate a prefab to get a live copy.
//
// Load<T> / Load(path, type) give the asset registered under that exact path; any other path gives a
// blank placeholder of the asked type named after the path's last part (a GameObject prefab, a prefab carrying
// the asked component, a 4x4 Sprite / Texture2D, a 1 s silent AudioClip, a Material, an empty TextAsset, ...).
// The same path and type give the same placeholder every time. LoadAll gives the registered assets under a folder.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> s_Placeholders = new Dictionary<(string, Type), Object>();

        static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').Trim().Trim('/');
        }

        static string LastPart(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        /// <summary>Registers an asset under a Resources path; a GameObject becomes a prefab asset (see above).</summary>
        public static void Register(string path, Object asset)
        {
            // A new registration under a path replaces the old asset, which goes (a host registers
            // its assets again at each start).
            if (s_Registered.TryGetValue(Normalize(path), out Object replaced) && replaced is GameObject old && !ReferenceEquals(old, asset))
            {
                EngineLoop.DestroyNow(old);
            }
            if (asset is GameObject go)
            {
                if (go.transform.parent != null) go.transform.SetParent(null, false);
                bool was = go.IsLive;
                go.m_IsPrefabAsset = true;
                EngineLoop.LiveStateChanged(go, was);
            }
            s_Registered[Normalize(path)] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            Type type = systemTypeInstance ?? typeof(Object);
            if (s_Registered.TryGetValue(key, out Object asset) && asset)
            {
                Object fit = Fit(asset, type);
                if (fit != null) return fit;
            }
            Type kind = PlaceholderKind(type);
            if (kind == null) return null;
            if (!s_Placeholders.TryGetValue((key, kind), out Object placeholder) || !placeholder)
            {
                placeholder = MakePlaceholder(kind, LastPart(key));
                s_Placeholders[(key, kind)] = placeholder;
            }
            return Fit(placeholder, type);
        }

        static Object Fit(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (asset is Texture2D tex && type == typeof(Sprite))
            {
                Sprite s = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = tex.name;
                return s;
            }
            return null;
        }

        static Type PlaceholderKind(Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return type == typeof(Object) ? typeof(GameObject) : type;
            if (type == typeof(Texture)) return typeof(Texture2D);
            if (type.IsAbstract) return null;
            return type;
        }

        internal static Object MakePlaceholder(Type kind, string name)
        {
            Object o;
            if (kind == typeof(GameObject))
            {
                o = GameObject.CreatePrefab(name);
            }
            else if (typeof(Component).IsAssignableFrom(kind))
            {
                GameObject prefab = GameObject.CreatePrefab(name);
                if (typeof(Graphic).IsAssignableFrom(kind)) prefab.AddComponent<RectTransform>();
                prefab.AddComponent(kind);
                o = prefab;
            }
            else if (kind == typeof(Sprite))
            {
                o = Sprite.Blank(name);
            }
            else if (kind == typeof(Texture2D))
            {
                o = new Texture2D(4, 4);
            }
            else if (kind == typeof(Material))
            {
                o = new Material(Shader.Find("Standard"));
            }
            else if (kind == typeof(Shader))
            {
                return Shader.Find(name);
            }
            else
            {
                try
                {
                    o = (Object)Activator.CreateInstance(kind, true);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Normalize(path);
            List<Object> list = new List<Object>();
            foreach (KeyValuePair<string, Object> kv in s_Registered)
            {
                if (!kv.Value) continue;
                if (folder.Length > 0 && kv.Key != folder && !kv.Key.StartsWith(folder + "/")) continue;
                Object fit = Fit(kv.Value, systemTypeInstance);
                if (fit != null) list.Add(fit);
            }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
