// Stand-in for TabTale's publisher SDK view base class (TabTale.GameView): a MonoBehaviour that
// has itself injected from the app context on Awake and registers / unregisters its listeners.
using strange.extensions.context.impl;
using UnityEngine;

namespace TabTale
{
    /// <summary>
    /// Awake: injection from <see cref="Context.firstContext"/>, then OnRegister and AddListeners.
    /// OnDestroy: RemoveListeners and OnUnRegister (only if Awake registered the view).
    /// </summary>
    public class GameView : MonoBehaviour
    {
        private static readonly ILogger s_Logger = new DebugLogger();

        private bool m_Registered;

        protected ILogger logger
        {
            get { return s_Logger; }
        }

        protected virtual void Awake()
        {
            if (Context.firstContext != null)
            {
                Context.firstContext.injectionBinder.InjectInto(this);
            }
            else
            {
                Debug.LogWarning("GameView " + GetType().Name + ": no app context, nothing injected.");
            }
            m_Registered = true;
            OnRegister();
            AddListeners();
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
            if (!m_Registered)
            {
                return;
            }
            m_Registered = false;
            RemoveListeners();
            OnUnRegister();
        }

        protected virtual void OnRegister()
        {
        }

        protected virtual void OnUnRegister()
        {
        }

        protected virtual void AddListeners()
        {
        }

        protected virtual void RemoveListeners()
        {
        }
    }

    /// <summary>
    /// The views' tagged log.
    /// </summary>
    public interface ILogger
    {
        void Log(string tag, string message);
    }

    /// <summary>
    /// Writes "[tag] message" through UnityEngine.Debug.Log.
    /// </summary>
    public class DebugLogger : ILogger
    {
        public void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }
    }
}
