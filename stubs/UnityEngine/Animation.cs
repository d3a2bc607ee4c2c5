// Stand-in for UnityEngine's legacy Animation and AnimationState: state only (which clip plays, since when,
// how fast). A state asked for by a name that has no clip gets a 1 s placeholder clip of that name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationClip m_Clip;
        internal string m_Name;

        public string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float length
        {
            get { return m_Clip != null ? m_Clip.length : 0f; }
        }

        public float speed { get; set; } = 1f;

        public WrapMode wrapMode { get; set; }

        public float time { get; set; }

        public bool enabled { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        AnimationState m_Playing;
        double m_PlayStart;

        public AnimationClip clip { get; set; }

        public WrapMode wrapMode { get; set; }

        AnimationState State(string name, bool create)
        {
            if (name == null) return null;
            if (m_States.TryGetValue(name, out AnimationState s)) return s;
            AnimationClip c = clip != null && clip.name == name ? clip : null;
            if (c == null && !create) return null;
            if (c == null)
            {
                c = new AnimationClip();
                c.name = name;
            }
            s = new AnimationState { m_Clip = c, m_Name = name, wrapMode = c.wrapMode };
            m_States[name] = s;
            return s;
        }

        /// <summary>
        /// Unity returns null for a name with no state; this indexer creates the state instead.
        /// </summary>
        public AnimationState this[string name]
        {
            get { return State(name, true); }
        }

        public bool Play()
        {
            if (clip == null) return false;
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            // Unity's Play returns false for a name it cannot find; here Play succeeds with a
            // placeholder state for any non-null name.
            AnimationState s = State(animation, true);
            if (s == null) return false;
            m_Playing = s;
            m_PlayStart = EngineLoop.s_Time;
            // Nothing advances time after this reset, whereas Unity moves it on each frame;
            // IsPlaying goes by elapsed engine time instead.
            s.time = 0f;
            s.enabled = true;
            return true;
        }

        public bool Play(PlayMode mode)
        {
            return Play();
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public void Stop()
        {
            if (m_Playing != null) m_Playing.enabled = false;
            m_Playing = null;
        }

        public void Stop(string name)
        {
            if (m_Playing != null && m_Playing.m_Name == name) Stop();
        }

        bool Running(AnimationState s)
        {
            if (s == null || !enabled) return false;
            WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            float speed = s.speed == 0f ? 1f : System.Math.Abs(s.speed);
            return (EngineLoop.s_Time - m_PlayStart) * speed < s.length;
        }

        public bool IsPlaying(string name)
        {
            return m_Playing != null && m_Playing.m_Name == name && Running(m_Playing);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name, false);
            return s != null ? s.m_Clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            m_States[newName] = new AnimationState { m_Clip = clip, m_Name = newName, wrapMode = clip.wrapMode };
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_States.Values).GetEnumerator();
        }
    }

    public enum PlayMode
    {
        StopSameLayer = 0
    }
}
