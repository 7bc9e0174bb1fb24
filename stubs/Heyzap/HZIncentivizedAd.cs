// Stand-in for the advert SDK's rewarded advert: no network and no real advert. Nothing is available
// until Fetch; Show uses the fetched advert up and reports "show", "incentivized_result_complete" and
// "hide" (it closes at once, watched to the end).
namespace Heyzap
{
    public static class HZIncentivizedAd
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
                listener("incentivized_result_complete", "default");
                listener("hide", "default");
            }
        }
    }
}
