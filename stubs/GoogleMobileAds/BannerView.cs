// A plain stand-in for the Google Mobile Ads SDK's BannerView (ad services are not rebuilt here):
// it shows no ad and prints what it is asked to do.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("Banner " + adUnitId + " loaded");
        }

        public void Hide()
        {
            Console.WriteLine("Banner " + adUnitId + " hidden");
        }
    }
}
