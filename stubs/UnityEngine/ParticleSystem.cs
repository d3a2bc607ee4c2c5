// Stand-in for UnityEngine's ParticleSystem: state only (playing since when, for 5 s unless looping), and
// ParticleCollisionEvent: a playing system sprays along its forward; each frame the nearest collider (not its own)
// within 5 units gets one collision at the hit point, and the system's object the OnParticleCollision message.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        internal bool m_Playing;
        internal bool m_Paused;
        internal double m_Start;
        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal float m_Simulated;

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public float time
        {
            // While the system loops, this keeps counting past the duration. Unity's playback
            // position wraps back to zero at each loop.
            get { return m_Playing ? (float)(EngineLoop.s_Time - m_Start) + m_Simulated : 0f; }
        }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && gameObject.activeInHierarchy && (m_Loop || time < m_Duration); }
        }

        System.Collections.Generic.IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren)
            {
                yield return this;
                yield break;
            }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) yield return p;
        }

        internal GameObject m_HitObject;
        internal ParticleCollisionEvent m_Hit;

        static ParticleSystem()
        {
            EngineLoop.AfterUpdate += Collide;
        }

        static void Collide()
        {
            foreach (Object o in new System.Collections.Generic.List<Object>(EngineLoop.FindLive(typeof(ParticleSystem), false)))
            {
                ParticleSystem p = (ParticleSystem)o;
                p.m_HitObject = null;
                if (!p.isPlaying) continue;
                Transform t = p.transform;
                foreach (RaycastHit hit in Physics.RaycastAll(new Ray(t.position, t.forward), 5f))
                {
                    if (hit.transform.IsChildOf(t) || t.IsChildOf(hit.transform)) continue;
                    p.m_HitObject = hit.collider.gameObject;
                    p.m_Hit = new ParticleCollisionEvent { m_Intersection = hit.m_Point };
                    p.gameObject.SendMessage("OnParticleCollision", p.m_HitObject, SendMessageOptions.DontRequireReceiver);
                    break;
                }
            }
        }

        public int GetSafeCollisionEventSize()
        {
            return m_HitObject != null ? 1 : 0;
        }

        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
        {
            if (m_HitObject == null || m_HitObject != go || collisionEvents.Length == 0) return 0;
            collisionEvents[0] = m_Hit;
            return 1;
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (p.m_Paused)
                {
                    p.m_Paused = false;
                    continue;
                }
                if (p.m_Playing && (p.m_Loop || p.time < p.m_Duration)) continue;
                p.m_Playing = true;
                p.m_Start = EngineLoop.s_Time;
                p.m_Simulated = 0f;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.m_Playing = false;
                p.m_Paused = false;
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        /// <summary>
        /// This follows isPlaying, so it turns false as soon as a system is stopped or paused or
        /// outlives its duration. Unity stays true while emitted particles remain alive.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (p.isPlaying) return true;
            }
            return false;
        }

        public void Simulate(float t)
        {
            Simulate(t, true, true);
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (restart || !p.m_Playing)
                {
                    p.m_Start = EngineLoop.s_Time;
                    p.m_Simulated = 0f;
                }
                p.m_Playing = true;
                p.m_Paused = true;
                p.m_Simulated += t;
            }
        }
    }

    public struct ParticleCollisionEvent
    {
        internal Vector3 m_Intersection;

        public Vector3 intersection
        {
            get { return m_Intersection; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
