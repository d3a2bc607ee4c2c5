// Stand-in for UnityEngine's plain asset types: Mesh, Shader, AudioClip, TextAsset, AnimationClip,
// RuntimeAnimatorController and AnimatorOverrideController. They carry names and the few values callers read.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        /// <summary>
        /// Unity gives a new mesh zero-size bounds at the origin; here a new mesh starts with a
        /// unit box.
        /// </summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

        public Vector3[] vertices { get; set; } = new Vector3[0];

        public void Clear()
        {
            vertices = new Vector3[0];
        }
    }

    public sealed class Shader : Object
    {
        internal Shader()
        {
        }

        /// <summary>Every shader exists: a named blank one is made on first request.</summary>
        public static Shader Find(string name)
        {
            // Where Unity returns null for a shader it cannot find, this stub never does. A null
            // name shares one entry with the empty name, and the shader made for it keeps a null
            // name.
            if (!s_Shaders.TryGetValue(name ?? string.Empty, out Shader s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name ?? string.Empty] = s;
            }
            return s;
        }

        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
    }

    /// <summary>A silent clip; length in seconds (placeholders last 1 s).</summary>
    public sealed class AudioClip : Object
    {
        internal float m_Length = 1f;

        public float length
        {
            get { return m_Length; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return c;
        }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset()
            : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;

        public WrapMode wrapMode { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        internal List<AnimationClip> m_Clips = new List<AnimationClip>();

        /// <summary>The clips the controller plays (placeholders start with none; hosts may add via the array setter of AnimatorOverrideController or AddClip).</summary>
        public virtual AnimationClip[] animationClips
        {
            get { return m_Clips.ToArray(); }
        }

        /// <summary>Stand-in helper for hosts building controllers: adds a clip the controller knows.</summary>
        public void AddClip(AnimationClip clip)
        {
            if (clip != null) m_Clips.Add(clip);
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController()
        {
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get
            {
                if (m_Overrides.TryGetValue(name, out AnimationClip c)) return c;
                foreach (AnimationClip clip in BaseClips())
                {
                    if (clip != null && clip.name == name) return clip;
                }
                return null;
            }
            set { m_Overrides[name] = value; }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return clip == null ? null : this[clip.name]; }
            set
            {
                if (clip != null) m_Overrides[clip.name] = value;
            }
        }

        IEnumerable<AnimationClip> BaseClips()
        {
            if (runtimeAnimatorController != null) return runtimeAnimatorController.animationClips;
            return m_Clips;
        }

        public override AnimationClip[] animationClips
        {
            get
            {
                List<AnimationClip> list = new List<AnimationClip>();
                foreach (AnimationClip clip in BaseClips())
                {
                    list.Add(clip != null && m_Overrides.TryGetValue(clip.name, out AnimationClip o) && o != null ? o : clip);
                }
                return list.ToArray();
            }
        }
    }
}
