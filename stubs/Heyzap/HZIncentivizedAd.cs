// Stand-in for the advert SDK's rewarded advert: reports "show", "incentivized_result_complete"
// (watched to the end), then "hide" (see AdUnit).
namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static readonly AdUnit ad = new AdUnit();

        public static void SetDisplayListener(AdDisplayListener displayListener) { ad.listener = (state, tag) => displayListener(state, tag); }
        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.IsAvailable(); }
        public static void Show() { ad.Show("show", "incentivized_result_complete", "hide"); }
    }
}
