using UnityEngine;

using GoogleMobileAds.Api;
using System;

public static class AdvertiseInterstetial
{
    static InterstitialAd interstitial = null;
    static string adUnitId = "ca-app-pub-0000000000000000/0000000000";
    static bool show_when_loaded = false;

    public static void ShowAdvertisement(bool show)
    {
        show_when_loaded = show;
        // As with the video, the previous ad is released before a new one is loaded.
        if (interstitial != null)
            interstitial.Destroy();

        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += OnAdReceived;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private static void OnAdReceived(object sender, EventArgs e)
    {
        if (show_when_loaded)
            interstitial.Show();
    }
}
