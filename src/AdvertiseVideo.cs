/*
 * Loads an interstitial ad and shows it as soon as it finishes loading. Closing it adds 2 gold to
 * the saved meta data, loading first so that the increment applies to the stored value.
 */
using UnityEngine;

using GoogleMobileAds.Api;
using System;

public static class AdvertiseVideo
{
    static InterstitialAd video = null;
    static string adUnitId = "ca-app-pub-0000000000000000/0000000000";

    public static void LoadAdvertisement()
    {
        // The single static field holds one ad at a time, so the previous one is destroyed before
        // it is replaced.
        if (video != null)
			video.Destroy ();

		video = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		video.OnAdLoaded += OnAdReceived;
        video.OnAdClosed += OnAdClosed;
		video.LoadAd(request);
    }

    private static void OnAdReceived(object sender, EventArgs e)
    {
        video.Show();
    }

    private static void OnAdClosed(object sender, EventArgs e)
    {
        SaveLoad.Load();
        SaveLoad.meta.gold += 2;
        SaveLoad.Save();
    }
}
