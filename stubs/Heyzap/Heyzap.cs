// Stand-in for the Heyzap ads SDK: only the members AdManager calls. No ad is ever filled:
// IsAvailable answers false, Fetch reports "fetch_failed" and Show reports "failed" to the listener.
namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static string publisherId;
        public static void Start(string publisherId, int flags) { HeyzapAds.publisherId = publisherId; }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
        public static void Fetch() { listener?.Invoke("fetch_failed", ""); }
        public static bool IsAvailable() => false;
        public static void Show() { listener?.Invoke("failed", ""); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
        public static void Fetch() { listener?.Invoke("fetch_failed", ""); }
        public static bool IsAvailable() => false;
        public static void Show() { listener?.Invoke("failed", ""); }
    }
}
