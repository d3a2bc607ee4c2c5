// Stand-in for TabTale's store-rating service (TabTale.IRateUsService, RateUsService,
// RateUsDialogResult): the rating dialog's answer goes nowhere and nothing is ever rated.
namespace TabTale
{
    public enum RateUsDialogResult
    {
        Rate,
        Close,
        Later,
    }

    public interface IRateUsService
    {
        bool NeverShow { get; }

        void DialogResultEvent(RateUsDialogResult result, bool askAgain);
    }

    /// <summary>
    /// NeverShow is false (so the game shows its rate-us pop-up); the dialog result is only kept
    /// as the last answer and logged, no store page opens.
    /// </summary>
    public class RateUsService : IRateUsService
    {
        public bool NeverShow
        {
            get { return false; }
        }

        /// <summary>
        /// The last answer given to DialogResultEvent, null if none.
        /// </summary>
        public RateUsDialogResult? LastResult { get; private set; }

        public void DialogResultEvent(RateUsDialogResult result, bool askAgain)
        {
            LastResult = result;
            UnityEngine.Debug.Log("RateUs: " + result + ", ask again " + askAgain);
        }
    }
}
