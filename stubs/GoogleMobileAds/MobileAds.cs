// Stand-in for Xamarin.GooglePlayServices.Ads: ads that load at once and report when shown.
using Android.Content;
using Android.Host;
using Android.Gms.Ads.Initialization;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize(Context context, IOnInitializationCompleteListener listener) => listener?.OnInitializationComplete(new Status());
        public static void SetAppVolume(float volume) { }
        class Status : IInitializationStatus { }
    }

    public class AdRequest { public class Builder { public AdRequest Build() => new AdRequest(); } }
    public class LoadAdError { public int Code { get; set; } public string Message { get; set; } }

    public class AdListener
    {
        public virtual void OnAdLoaded() { } public virtual void OnAdClosed() { } public virtual void OnAdOpened() { }
        public virtual void OnAdFailedToLoad(LoadAdError error) { }
    }

    public class AdView : Views.View
    {
        public AdView(Context context) : base(context) { }
        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        /// <summary>
        /// OnAdLoaded runs before this returns and OnAdFailedToLoad is never called, while the real
        /// AdView loads over the network and calls back later.
        /// </summary>
        public void LoadAd(AdRequest request) { Device.Report("ad: banner loaded"); AdListener?.OnAdLoaded(); }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }
        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }
        public void LoadAd(AdRequest request) { IsLoaded = true; AdListener?.OnAdLoaded(); }

        // The user sees the ad and closes it; it must be loaded again before the next show.
        public void Show()
        {
            if (!IsLoaded) return;
            IsLoaded = false;
            Device.Report("ad: interstitial shown");
            AdListener?.OnAdOpened(); AdListener?.OnAdClosed();
        }
    }

    public interface IOnUserEarnedRewardListener { void OnUserEarnedReward(Rewarded.IRewardItem reward); }
}

namespace Android.Gms.Ads.Initialization
{
    public interface IOnInitializationCompleteListener { void OnInitializationComplete(IInitializationStatus status); }
    public interface IInitializationStatus { }
}

namespace Android.Gms.Ads.Rewarded
{
    public class RewardedAd
    {
        /// <summary>
        /// Loading always succeeds at once here, while the real load calls back later and can fail.
        /// </summary>
        public static void Load(Context context, string adUnitId, AdRequest request, RewardedAdLoadCallback callback) => callback.OnAdLoaded(new RewardedAd());

        public void Show(App.Activity activity, IOnUserEarnedRewardListener listener)
        {
            Device.Report("ad: rewarded shown"); Device.Report("ad: reward earned 10 Tokens");
            listener?.OnUserEarnedReward(new Item());
        }

        class Item : IRewardItem { public int Amount => 10; public string Type => "Tokens"; }
    }

    public interface IRewardItem { int Amount { get; } string Type { get; } }

    public class RewardedAdLoadCallback
    {
        public virtual void OnAdLoaded(RewardedAd ad) { } public virtual void OnAdFailedToLoad(LoadAdError error) { }
    }
}
