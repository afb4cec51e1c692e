// Stand-in for Google's mobile ad service (GoogleMobileAds.Api). No ad is fetched or shown: a load
// answers at once that the ad is there, and showing it answers that the player closed it.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string ad_unit_id;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { ad_unit_id = adUnitId; }

        public void LoadAd(AdRequest request) { OnAdLoaded?.Invoke(this, EventArgs.Empty); }

        public void Show()
        {
            Console.WriteLine("Ad " + ad_unit_id + " shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { }
    }
}
