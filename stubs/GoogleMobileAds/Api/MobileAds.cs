// Stand-in for Google Mobile Ads' initializer: there is no ad network here to start.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
