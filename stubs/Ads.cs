// Stand-ins for the ad SDKs (Chartboost, the GSS ad SDK and its AlternateAdCall), not their code:
// they show no ad and print what they would show. Chartboost has an interstitial only once one
// was cached, and showing it uses it up.
using System;

namespace ChartboostSDK
{
    public enum CBLocation { Default }

    public static class Chartboost
    {
        static bool cached;

        public static bool hasInterstitial(CBLocation location) => cached;

        public static void cacheInterstitial(CBLocation location)
        {
            cached = true;
            Console.WriteLine($"Chartboost: interstitial cached for {location}");
        }

        public static void showInterstitial(CBLocation location)
        {
            if (cached) Console.WriteLine($"Chartboost: showing interstitial at {location}");
            cached = false;
        }
    }
}

namespace GssAdSdk
{
    public static class MelrovikAds
    {
        public const int BannerTopLeftPosition = 0;

        public static void getBanner(string placement, int position, bool show) => Console.WriteLine($"ad: banner at {placement}");

        public static void destroyBanners() => Console.WriteLine("ad: banners removed");

        public static void getInterestitial(string placement) => Console.WriteLine($"ad: interstitial at {placement}");
    }
}

public static class AlternateAdCall
{
    public static void CallInterstitialAd(string placement) => Console.WriteLine($"ad: interstitial at {placement}");
}
