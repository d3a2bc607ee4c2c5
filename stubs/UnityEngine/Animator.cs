// Stand-in for UnityEngine's Animator: state only (the current state's name, when it started, its clip length
// from the controller when a clip of that name exists, else 1 s) plus parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length;
        internal float m_NormalizedTime;
        internal float m_Speed;
        internal bool m_Loop;

        public bool IsName(string name)
        {
            if (m_Name == null || name == null) return false;
            return m_Name == name || name.EndsWith("." + m_Name) || m_Name.EndsWith("." + name);
        }

        public float length
        {
            get { return m_Length; }
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        public float speed
        {
            get { return m_Speed; }
        }

        public bool loop
        {
            get { return m_Loop; }
        }

        public int shortNameHash
        {
            get { return Animator.StringToHash(m_Name ?? string.Empty); }
        }

        public int fullPathHash
        {
            get { return Animator.StringToHash("Base Layer." + (m_Name ?? string.Empty)); }
        }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public sealed class Animator : Behaviour
    {
        string m_State;
        double m_StateStart;
        float m_StartNormalized;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        public bool applyRootMotion { get; set; }

        public AnimatorCullingMode cullingMode { get; set; }

        public Avatar avatar { get; set; }

        public bool isInitialized
        {
            get { return runtimeAnimatorController != null; }
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 17;
                foreach (char c in name ?? string.Empty) h = h * 31 + c;
                return h;
            }
        }

        float ClipLength(string state)
        {
            if (runtimeAnimatorController != null && state != null)
            {
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                {
                    if (c != null && c.name == state) return c.length;
                }
            }
            return 1f;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_StateStart = EngineLoop.s_Time;
            m_StartNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTime)
        {
            Play(stateName, layer, normalizedTime);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        /// <summary>Stands still: no state plays until the next Play.</summary>
        public void Stop()
        {
            m_State = null;
        }

        public void Rebind()
        {
        }

        public void Update(float deltaTime)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = ClipLength(m_State);
            float elapsed = (float)(EngineLoop.s_Time - m_StateStart) * speed;
            return new AnimatorStateInfo
            {
                m_Name = m_State,
                m_Length = length,
                m_NormalizedTime = m_StartNormalized + (length > 0f ? elapsed / length : 0f),
                m_Speed = speed
            };
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Floats[name] = value; }
        public int GetInteger(string name) { return (int)GetFloat(name); }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { m_Bools[name] = true; }
        public void ResetTrigger(string name) { m_Bools[name] = false; }
    }

    public sealed class Avatar : Object
    {
    }
}
