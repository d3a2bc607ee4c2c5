// Stand-in for the RSG promise library (RSG.Promise<T>, RSG.IPromise<T>): a value resolved once,
// with callbacks run when it arrives (at once if it already has).
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Resolved,
        Rejected,
    }

    public interface IPromise<T>
    {
        IPromise<T> Then(Action<T> onResolved);

        IPromise<T> Catch(Action<Exception> onRejected);
    }

    /// <summary>
    /// Resolve or Reject settles it once; Then/Catch callbacks run on settling, or at once if
    /// already settled.
    /// </summary>
    public class Promise<T> : IPromise<T>
    {
        private readonly List<Action<T>> m_ResolveCallbacks = new List<Action<T>>();
        private readonly List<Action<Exception>> m_RejectCallbacks = new List<Action<Exception>>();

        public PromiseState CurState { get; private set; }

        public T Value { get; private set; }

        public Exception RejectionException { get; private set; }

        public void Resolve(T value)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Resolve on a promise that is already " + CurState + ".");
            }
            Value = value;
            CurState = PromiseState.Resolved;
            List<Action<T>> callbacks = new List<Action<T>>(m_ResolveCallbacks);
            m_ResolveCallbacks.Clear();
            m_RejectCallbacks.Clear();
            foreach (Action<T> callback in callbacks)
            {
                // A callback that throws ends Resolve here, and the later callbacks never run; RSG
                // instead catches the exception and rejects the chained promise.
                callback(value);
            }
        }

        public void Reject(Exception exception)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Reject on a promise that is already " + CurState + ".");
            }
            RejectionException = exception;
            CurState = PromiseState.Rejected;
            List<Action<Exception>> callbacks = new List<Action<Exception>>(m_RejectCallbacks);
            m_ResolveCallbacks.Clear();
            m_RejectCallbacks.Clear();
            foreach (Action<Exception> callback in callbacks)
            {
                callback(exception);
            }
        }

        public IPromise<T> Then(Action<T> onResolved)
        {
            if (onResolved == null)
            {
                return this;
            }
            if (CurState == PromiseState.Resolved)
            {
                onResolved(Value);
            }
            else if (CurState == PromiseState.Pending)
            {
                m_ResolveCallbacks.Add(onResolved);
            }
            // Then returns this same promise, while RSG returns a new promise that settles after
            // the callback.
            return this;
        }

        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            if (onRejected == null)
            {
                return this;
            }
            if (CurState == PromiseState.Rejected)
            {
                onRejected(RejectionException);
            }
            else if (CurState == PromiseState.Pending)
            {
                m_RejectCallbacks.Add(onRejected);
            }
            return this;
        }
    }
}
