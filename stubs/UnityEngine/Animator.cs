// Stand-in for UnityEngine's Animator: state only (the current state's name and when it started).

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        string m_State;
        double m_StateStart;
        float m_StartNormalized;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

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

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTime)
        {
            Play(stateName, layer, normalizedTime);
        }

        /// <summary>Stands still: no state plays until the next Play.</summary>
        public void Stop()
        {
            m_State = null;
        }
    }
}
