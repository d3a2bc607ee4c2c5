// Stand-in for TabTale's PSDK plugin (TabTale.Plugins.PSDK: PSDKMgr, location manager, rewarded
// ads, PsdkSingleton, PsdkEventSystem) and its billing: no ad is ever ready, no location shows,
// no purchase ever completes.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Ad locations: none is ever ready, and Show does nothing.
    /// </summary>
    public class PsdkLocationManagerService
    {
        public bool IsLocationReady(string location)
        {
            return false;
        }

        public void ReportLocation(string location)
        {
        }

        public void Show(string location)
        {
        }
    }

    /// <summary>
    /// Rewarded videos: never ready, never shown.
    /// </summary>
    public class PsdkRewardedAdsService
    {
        public bool IsAdReady()
        {
            return false;
        }

        public bool ShowAd()
        {
            return false;
        }
    }

    public class PSDKMgr
    {
        private static readonly PSDKMgr s_Instance = new PSDKMgr();

        private readonly PsdkLocationManagerService m_LocationManager = new PsdkLocationManagerService();
        private readonly PsdkRewardedAdsService m_RewardedAds = new PsdkRewardedAdsService();

        public static PSDKMgr Instance
        {
            get { return s_Instance; }
        }

        public PsdkLocationManagerService GetLocationManagerService()
        {
            return m_LocationManager;
        }

        public PsdkRewardedAdsService GetRewardedAdsService()
        {
            return m_RewardedAds;
        }
    }

    /// <summary>
    /// One shared instance of T, made on first use.
    /// </summary>
    public static class PsdkSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                }
                return s_Instance;
            }
        }
    }

    /// <summary>
    /// PSDK events; nothing raises them here.
    /// </summary>
    public class PsdkEventSystem
    {
        public event Action<string, long> onClosedEvent;

        public bool HasClosedListeners
        {
            get { return onClosedEvent != null; }
        }
    }

    /// <summary>
    /// The store: nothing is bought unless a test marks it.
    /// </summary>
    public static class PsdkBilling
    {
        private static readonly HashSet<string> s_Purchased = new HashSet<string>();

        public static bool IsPurchased(string productId)
        {
            return productId != null && s_Purchased.Contains(productId);
        }

        /// <summary>
        /// For tests only: marks a product as bought.
        /// </summary>
        public static void MarkPurchasedForTest(string productId)
        {
            if (productId != null)
            {
                s_Purchased.Add(productId);
            }
        }

        /// <summary>
        /// For tests only: forgets every product marked bought.
        /// </summary>
        public static void ClearForTest()
        {
            s_Purchased.Clear();
        }
    }
}
