// Stand-in for Google Mobile Ads' banner: nothing is drawn here, so hiding has nothing to take away.
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public void Hide()
        {
        }
    }
}
