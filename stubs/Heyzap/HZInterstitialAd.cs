// Stand-in for the advert SDK's interstitial: reports "show", then "hide" (see AdUnit).
namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static readonly AdUnit ad = new AdUnit();

        public static void SetDisplayListener(AdDisplayListener displayListener) { ad.listener = (state, tag) => displayListener(state, tag); }
        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.IsAvailable(); }
        public static void Show() { ad.Show("show", "hide"); }
    }
}
