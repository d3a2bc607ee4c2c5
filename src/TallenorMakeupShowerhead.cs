/*
 * Controls the water particle system and turns its collisions into a single region. Each collision
 * message gathers the intersection points against the other object, builds an axis-aligned box
 * around them and passes it to OnShowerCollision. In the nozzle view, that callback drives the
 * face painting.
 */
using ZenmeNia;
using System;
using UnityEngine;

public class TallenorMakeupShowerhead : MonoBehaviour {

    public Action<Bounds> OnShowerCollision;

    private ParticleSystem m_WaterParticle;
    /// <summary>
    /// Looks up the ParticleSystem on this object on first use, then caches it.
    /// </summary>
    private ParticleSystem WaterParticle
    {
        get
        {
            if (m_WaterParticle == null)
            {
                m_WaterParticle = GetComponent<ParticleSystem>();

            }
            return m_WaterParticle;
        }
    }

    /// <summary>
    /// Reused collision buffer, enlarged when a message needs more than 16 slots.
    /// </summary>
    private ParticleCollisionEvent[] mCollisionEvents = new ParticleCollisionEvent[16];

    public bool ShowerIsRunning
    { 
        get
        {
            // IsAlive stays true after Stop while emitted particles still exist, so this reports
            // lingering spray as running.
            return WaterParticle.IsAlive();
        }
    }

    public void ShowerStart()
    {
        WaterParticle.Play();
    }

    public void ShowerEnd()
    {
        WaterParticle.Stop();
    }

    void OnParticleCollision(GameObject other)
    {
        int numPaints = WaterParticle.GetSafeCollisionEventSize();
        // GetSafeCollisionEventSize gives a count that fits all events, and the buffer only ever
        // grows.
        if (mCollisionEvents.Length < numPaints)
        {
            mCollisionEvents = new ParticleCollisionEvent[numPaints];
        }
        int events = WaterParticle.GetCollisionEvents(other, mCollisionEvents);

        Vector3 hitPoint = mCollisionEvents[0].intersection;
        Vector3 min = hitPoint;
        Vector3 max = hitPoint;

        // Widens the min and max corners per axis. Points (0,0,0) and (2,1,0) give centre
        // (1,0.5,0) and size (2,1,0).
        for (int i = 1; i < events; i++)
        {
            hitPoint = mCollisionEvents[i].intersection;
            if (hitPoint.x < min.x)
                min.x = hitPoint.x;
            if (hitPoint.y < min.y)
                min.y = hitPoint.y;
            if (hitPoint.z < min.z)
                min.z = hitPoint.z;
            if (hitPoint.x > max.x)
                max.x = hitPoint.x;
            if (hitPoint.y > max.y)
                max.y = hitPoint.y;
            if (hitPoint.z > max.z)
                max.z = hitPoint.z;
        }
        Vector3 center = (max + min) / 2;
        Vector3 size = max - min;
        size.x = Mathf.Abs(size.x);
        size.y = Mathf.Abs(size.y);
        size.z = Mathf.Abs(size.z);
        Bounds bounds = new Bounds(center, size);

        if (OnShowerCollision != null)
        {
            OnShowerCollision(bounds);
        }
    }
}
