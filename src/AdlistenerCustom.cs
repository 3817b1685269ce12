using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Plugin.CurrentActivity;

namespace Android_AYP2
{
    //Interstitial listener: shows the ad once loaded, runs the queued task once it is gone
    public class AdlistenerCustom : AdListener
    {
        public InterstitialAd adInterstitial; //the ad being loaded

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            if (adInterstitial != null)
            {
                adInterstitial.Show();
            }
        }

        public override void OnAdFailedToLoad(LoadAdError p0)
        {
            RunNextTask();
        }

        public override void OnAdClosed()
        {
            base.OnAdClosed();
            adInterstitial = null;
            RunNextTask();
        }

        //Runs MainActivity.intNextTask on the activity in front: 1..3 open FocusPage for exercise 0..2
        public void RunNextTask()
        {
            int intTask = MainActivity.intNextTask;
            if (intTask >= 1 && intTask <= 3)
            {
                MainActivity.intNextTask = 0;
                MainActivity.intExerciseSelection = intTask - 1;

                Activity activity = CrossCurrentActivity.Current.Activity;
                activity.StartActivity(new Intent(activity, typeof(FocusPage)));
            }
        }
    }
}
