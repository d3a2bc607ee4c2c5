// Stand-in for UnityEngine.Events' UnityAction delegates and UnityEvent (0 or 1 argument): a list of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();

        internal void AddDelegate(Delegate d)
        {
            if (d != null) m_Listeners.Add(d);
        }

        internal void RemoveDelegate(Delegate d)
        {
            // Only the last match is removed; Unity removes every listener with this target and
            // method.
            int i = m_Listeners.FindLastIndex(x => x.Equals(d));
            if (i >= 0) m_Listeners.RemoveAt(i);
        }

        /// <summary>A copy for Instantiate: listeners whose target is inside the copied tree point at the copy.</summary>
        internal UnityEventBase CloneRemapped(Func<Object, Object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            // Unity's Instantiate does not copy listeners added with AddListener.
            foreach (Delegate d in m_Listeners)
            {
                if (d.Target is Object target && !ReferenceEquals(remap(target), target))
                {
                    copy.m_Listeners.Add(Delegate.CreateDelegate(d.GetType(), remap(target), d.Method));
                }
                else
                {
                    copy.m_Listeners.Add(d);
                }
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }

        public void Invoke()
        {
            foreach (Delegate d in m_Listeners.ToArray())
            {
                try
                {
                    ((UnityAction)d)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in m_Listeners.ToArray())
            {
                try
                {
                    ((UnityAction<T0>)d)(arg0);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
