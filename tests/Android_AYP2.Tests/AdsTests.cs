using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.Host;
using Plugin.InAppBilling;
using Xunit;

namespace Android_AYP2.Tests
{
    public class AdsTests : AppTest
    {
        int Tokens() => new AYP.SaveFile().intRewardTokens;

        string Rewarded() => Do("tap btnOptions", "tap btnRewarded", "tap btnYes");

        [Fact]
        public void StartShowsTheBannerForAUserWithoutAdFree()
        {
            Assert.Contains("ad: banner loaded", Start());
            Assert.NotEqual("", Shown("adView"));
        }

        [Fact]
        public void UnpaidPurchaseLeavesAdsOnAndSaysSo()
        {
            Directory.CreateDirectory(Path.Combine(strDataFolder, "billing"));
            File.WriteAllText(Path.Combine(strDataFolder, "billing", "catalogue.json"), "{\"ad_free\": \"£1.99\"}");
            Start();
            Do("tap btnOptions");
            Assert.Contains("£1.99", Shown("btnPurchase"));

            string strRun = Do("tap btnPurchase");
            Assert.Contains("purchase: ad_free unpaid", strRun);
            Assert.Contains("dialog: Whoops! |", strRun);
            Assert.False(MainActivity.boolAdFree);
            Assert.NotEqual("", Shown("adView"));
        }

        [Fact]
        public void PaidPurchaseRemovesAdsAndSurvivesARestart()
        {
            Start();
            // Set after Start, because Start turns the paid switch back off.
            CrossInAppBilling.SetPaidForTest(true);
            Assert.Contains("purchase: ad_free paid", Do("tap btnRemoveAds"));
            Assert.Equal("", Shown("adView"));

            // Start resets boolAdFree to false, so a true value and a missing banner here must
            // come from state the app stored.
            Assert.DoesNotContain("ad: banner loaded", Start());
            Assert.True(MainActivity.boolAdFree);
            Assert.Equal("", Shown("adView"));
        }

        [Fact]
        public void YesOnTheRewardedScreenAddsTheRewardToStoredTokens()
        {
            Start();
            WritePrefs("UserData", "username", "Ann");
            Do("tap btnOptions", "tap btnRewarded");
            Assert.NotEqual("", Shown("rewardedLayout"));
            Assert.Contains("ad: rewarded shown", Do("tap btnYes"));
            Assert.Equal(10, Tokens());
        }

        [Fact]
        public void YesOnTheShuffleScreensOfferAddsTheRewardToStoredTokens()
        {
            Start();
            Do("tap btnStart", "tap btnStartOfficial", "tap btnShuffle", "tap btnRewardedOffer");
            Assert.Contains("ad: rewarded shown", Do("tap btnYes"));
            Assert.Equal(10, Tokens());
            Assert.NotEqual("", Shown("ShuffleLayout"));
        }

        [Fact]
        public void ReviewRequestReachesTheStore()
        {
            Start();
            Do("tap btnGetRR");
            var sw = Stopwatch.StartNew();
            while (!Device.Log.Contains("review requested") && sw.ElapsedMilliseconds < 3000) System.Threading.Thread.Sleep(20);
            Assert.Contains("review requested", Device.Log);
        }

        [Fact]
        public void ShareSendsTheStoreLink()
        {
            Start();
            string strShare = Do("tap imgShare");
            Assert.StartsWith("share: ", strShare);
            Assert.Contains("play.google.com/store/apps/details?id=", strShare);
        }

        [Fact]
        public void RewardsNeedANetworkAddUpAcrossRestartsAndPayOncePerAd()
        {
            Start();
            WritePrefs("UserData", "username", "Ann");
            Assert.Contains("dialog: Device Offline |", Do("net off", "tap btnOptions", "tap btnRewarded"));
            Assert.Equal("", Shown("rewardedLayout"));
            Do("button Close", "net on", "back");
            Rewarded();

            // A restart on the same data folder: the first run's 10 tokens plus this run's 10 give
            // 20.
            Start();
            Assert.Contains("ad: rewarded shown", Rewarded());
            Assert.Equal(20, Tokens());

            // A second yes on the same screen shows no ad and adds nothing, so the total stays 20.
            Assert.DoesNotContain("ad: rewarded shown", Do("tap btnYes"));
            Assert.Equal(20, Tokens());
        }

        [Fact]
        public void PurchaseNeedsAProductForItsButtonAndANetwork()
        {
            Start();
            Do("tap btnOptions");
            Assert.Equal("", Shown("btnPurchase"));

            Do("back");
            string strRun = Do("net off", "tap btnRemoveAds");
            Assert.Contains("dialog: Device Offline |", strRun);
            Assert.DoesNotContain("purchase:", strRun);
        }

        [Fact]
        public void AdFreeUserSeesNoInterstitialOrRewardedOffer()
        {
            Start();
            // AdFree is written straight to the Purchases preferences; the next Start resets
            // boolAdFree to false, so only this stored value can make that run ad-free.
            var editor = Android.App.Application.Context.GetSharedPreferences("Purchases", Android.Content.FileCreationMode.Private).Edit();
            editor.PutBoolean("AdFree", true);
            editor.Commit();
            Start();

            string strRun = Do("tap btnStart", "tap btnStartOfficial", "tap btnShuffle", "tap btnRewardedOffer");
            Assert.DoesNotContain("ad:", strRun);
            Assert.Equal("", Shown("rewardedLayout"));

            Start();
            strRun = Do("tap btnFocus", "tap btnChooseFocus", "tap btnChooseExercise");
            Assert.DoesNotContain("ad:", strRun);
            Assert.Contains("\"Focus Exercise\"", Shown("tboxExerciseTitle"));
        }
    }
}
