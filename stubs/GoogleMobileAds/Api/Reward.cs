// Stand-in for Google Mobile Ads' reward of a watched video.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }
}
