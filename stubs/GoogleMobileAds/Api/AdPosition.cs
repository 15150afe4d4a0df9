// Stand-in for Google Mobile Ads' banner position on the screen.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }
}
