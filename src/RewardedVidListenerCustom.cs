/*
 * Handles the rewarded ad's load and reward callbacks: the loaded ad is kept in
 * MainActivity._rewardedAd, and each reward adds its amount to the saved tokens and saves at once.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;

namespace Android_AYP2
{
    //Rewarded video: keeps the loaded ad and stores the tokens earned
    public class RewardedVidListenerCustom : RewardedAdLoadCallback, IOnUserEarnedRewardListener
    {
        public override void OnAdLoaded(RewardedAd rewardedAd)
        {
            base.OnAdLoaded(rewardedAd);
            MainActivity._rewardedAd = rewardedAd;
        }

        public void OnUserEarnedReward(IRewardItem reward)
        {
            MainActivity.file.intRewardTokens += reward.Amount;
            MainActivity.file.Save();
        }
    }
}
