// Stand-in for TabTale's IAP results (TabTale.IAPPurchaseDoneSignal, PurchaseIAPResult,
// IAPEventListener.PurchaseResult, TransactionResult). No purchase ever completes here.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class IAPEventListener
    {
        public enum PurchaseResult
        {
            COMPLETED,
            FAILED,
        }
    }

    /// <summary>
    /// The older name for a successful purchase result; the same value as COMPLETED.
    /// </summary>
    public static class TransactionResult
    {
        public const IAPEventListener.PurchaseResult Ok = IAPEventListener.PurchaseResult.COMPLETED;
    }

    /// <summary>
    /// The outcome of one purchase request.
    /// </summary>
    public class PurchaseIAPResult
    {
        public IAPEventListener.PurchaseResult result;

        public PurchaseIAPResult()
        {
        }
    }

    public class IAPPurchaseDoneSignal : Signal<PurchaseIAPResult>
    {
    }
}
