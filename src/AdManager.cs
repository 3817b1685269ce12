/*
 * Chooses the AdMob unit id for banner, interstitial and rewarded ads; each getter reads
 * MainActivity.testModeAds on every call, so a change to that flag applies to the next ad
 * requested.
 */
using Android_AYP2;

namespace AreYouPsychic
{
    //Ad unit ids: Google's public test ids in test mode, else the app's own
    public static class AdManager
    {
        public static string strBannerAdId
        {
            get { return MainActivity.testModeAds ? "ca-app-pub-3940256099942544/6300978111" : "ca-app-pub-0000000000000000/1000000001"; }
        }

        public static string strInterstitialAdId
        {
            get { return MainActivity.testModeAds ? "ca-app-pub-3940256099942544/1033173712" : "ca-app-pub-0000000000000000/1000000002"; }
        }

        public static string strRewardedAdId
        {
            get { return MainActivity.testModeAds ? "ca-app-pub-3940256099942544/5224354917" : "ca-app-pub-0000000000000000/1000000003"; }
        }
    }
}
