// Stand-in for Google's mobile ad SDK (Android.Gms.Ads): an ad service that does nothing here.
using Android.Content;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize( Context context, string applicationCode )
        {
        }
    }
}
