// Stand-in for the advert SDK's interstitial: no network and no real advert. Nothing is available
// until Fetch; Show uses the fetched advert up and reports "show", then "hide" (it closes at once).
namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            if (!available) return;
            available = false;
            if (listener != null)
            {
                listener("show", "default");
                listener("hide", "default");
            }
        }
    }
}
