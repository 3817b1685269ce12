using Android.Gms.Ads;

namespace MainPage
{
    //Ad helpers and the ad-free product
    public static class Ads
    {
        public const string strAdFreeProductId = "ad_free";

        //A fresh request for any ad
        public static AdRequest NewAdRequest()
        {
            return new AdRequest.Builder().Build();
        }
    }
}
