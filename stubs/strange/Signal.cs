// Stand-in for StrangeIoC's signals (strange.extensions.signal.impl): Signal with 0 to 3 type
// arguments and the untyped base listener that the command binder hooks.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>
    /// Keeps a signal's listeners: the persistent ones and the ones called only once.
    /// A listener already added is ignored.
    /// </summary>
    internal class SignalListenerList<TDelegate> where TDelegate : Delegate
    {
        private readonly List<TDelegate> m_Listeners = new List<TDelegate>();
        /// <summary>
        /// This stub has no AddOnce, so this list stays empty and every listener is kept after a
        /// dispatch; StrangeIoC's signals offer AddOnce, whose listeners are dropped after one
        /// dispatch.
        /// </summary>
        private readonly List<TDelegate> m_OnceListeners = new List<TDelegate>();

        public int Count
        {
            get { return m_Listeners.Count + m_OnceListeners.Count; }
        }

        public void Add(TDelegate listener)
        {
            if (listener != null && !m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
            }
        }

        public void Remove(TDelegate listener)
        {
            m_Listeners.Remove(listener);
            m_OnceListeners.Remove(listener);
        }

        public void Clear()
        {
            m_Listeners.Clear();
            m_OnceListeners.Clear();
        }

        /// <summary>
        /// The listeners to call for one dispatch; the once-listeners are removed here, so a
        /// listener may add or remove listeners while the dispatch runs.
        /// </summary>
        public List<TDelegate> TakeDispatchList()
        {
            List<TDelegate> result = new List<TDelegate>(m_Listeners);
            result.AddRange(m_OnceListeners);
            m_OnceListeners.Clear();
            return result;
        }
    }

    /// <summary>
    /// Untyped part of every signal: listeners that receive the arguments as an object array.
    /// </summary>
    public class BaseSignal
    {
        private readonly SignalListenerList<Action<object[]>> m_BaseListeners = new SignalListenerList<Action<object[]>>();

        public void AddBaseListener(Action<object[]> listener)
        {
            m_BaseListeners.Add(listener);
        }

        public void RemoveBaseListener(Action<object[]> listener)
        {
            m_BaseListeners.Remove(listener);
        }

        /// <summary>
        /// The declared types of the signal's arguments, in order.
        /// </summary>
        public virtual Type[] GetTypes()
        {
            return Type.EmptyTypes;
        }

        protected void DispatchToBaseListeners(object[] args)
        {
            foreach (Action<object[]> listener in m_BaseListeners.TakeDispatchList())
            {
                listener(args);
            }
        }
    }

    public class Signal : BaseSignal
    {
        private readonly SignalListenerList<Action> m_Listeners = new SignalListenerList<Action>();

        public void AddListener(Action callback)
        {
            m_Listeners.Add(callback);
        }

        public void RemoveListener(Action callback)
        {
            m_Listeners.Remove(callback);
        }

        public void Dispatch()
        {
            foreach (Action listener in m_Listeners.TakeDispatchList())
            {
                listener();
            }
            DispatchToBaseListeners(new object[0]);
        }
    }

    public class Signal<T> : BaseSignal
    {
        private readonly SignalListenerList<Action<T>> m_Listeners = new SignalListenerList<Action<T>>();

        public override Type[] GetTypes()
        {
            return new Type[] { typeof(T) };
        }

        public void AddListener(Action<T> callback)
        {
            m_Listeners.Add(callback);
        }

        public void RemoveListener(Action<T> callback)
        {
            m_Listeners.Remove(callback);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Dispatch(T type1)
        {
            foreach (Action<T> listener in m_Listeners.TakeDispatchList())
            {
                listener(type1);
            }
            DispatchToBaseListeners(new object[] { type1 });
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        private readonly SignalListenerList<Action<T, U>> m_Listeners = new SignalListenerList<Action<T, U>>();

        public override Type[] GetTypes()
        {
            return new Type[] { typeof(T), typeof(U) };
        }

        public void AddListener(Action<T, U> callback)
        {
            m_Listeners.Add(callback);
        }

        public void RemoveListener(Action<T, U> callback)
        {
            m_Listeners.Remove(callback);
        }

        public void Dispatch(T type1, U type2)
        {
            foreach (Action<T, U> listener in m_Listeners.TakeDispatchList())
            {
                listener(type1, type2);
            }
            DispatchToBaseListeners(new object[] { type1, type2 });
        }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        private readonly SignalListenerList<Action<T, U, V>> m_Listeners = new SignalListenerList<Action<T, U, V>>();

        public override Type[] GetTypes()
        {
            return new Type[] { typeof(T), typeof(U), typeof(V) };
        }

        public void AddListener(Action<T, U, V> callback)
        {
            m_Listeners.Add(callback);
        }

        public void RemoveListener(Action<T, U, V> callback)
        {
            m_Listeners.Remove(callback);
        }

        public void Dispatch(T type1, U type2, V type3)
        {
            foreach (Action<T, U, V> listener in m_Listeners.TakeDispatchList())
            {
                listener(type1, type2, type3);
            }
            DispatchToBaseListeners(new object[] { type1, type2, type3 });
        }
    }
}
