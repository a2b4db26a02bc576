// A plain stand-in for the Google Mobile Ads SDK's InterstitialAd (ad services are not rebuilt
// here): loading always succeeds, and Show prints the ad and closes it at once, as a user would.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("Interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Interstitial " + adUnitId + " shown");
            if (AdClosed != null)
            {
                AdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
