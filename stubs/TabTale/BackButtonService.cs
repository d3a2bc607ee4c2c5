// Stand-in for TabTale's Android back-button service (TabTale.IBackButtonListener,
// IBackButtonService, BackButtonService): a stack of listeners, the top one handles a press.
using System.Collections.Generic;

namespace TabTale
{
    public interface IBackButtonListener
    {
        bool HandleBackButtonPress();
    }

    public interface IBackButtonService
    {
        void AddListener(IBackButtonListener listener);

        void RemoveListener(IBackButtonListener listener);

        bool HandleBackButton();
    }

    /// <summary>
    /// Listeners stack in the order added (adding one again moves it to the top);
    /// HandleBackButton() asks the top one and returns its answer (false if none).
    /// </summary>
    public class BackButtonService : IBackButtonService
    {
        private readonly List<IBackButtonListener> m_Listeners = new List<IBackButtonListener>();

        public int Count
        {
            get { return m_Listeners.Count; }
        }

        public void AddListener(IBackButtonListener listener)
        {
            if (listener == null)
            {
                return;
            }
            m_Listeners.Remove(listener);
            m_Listeners.Add(listener);
        }

        public void RemoveListener(IBackButtonListener listener)
        {
            m_Listeners.Remove(listener);
        }

        public bool HandleBackButton()
        {
            if (m_Listeners.Count == 0)
            {
                return false;
            }
            return m_Listeners[m_Listeners.Count - 1].HandleBackButtonPress();
        }
    }
}
