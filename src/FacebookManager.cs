/*
 * Initializes the Facebook SDK only once, using a static flag so that later instances skip it, and
 * shares the configured link, title and description when ShareOnFacebook is called.
 */
using UnityEngine;
using System;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour {
	public string shareLink = "https://play.google.com/store/apps/details?id=com.belbenex.gridartislite";
	public string shareTitle = "Gridartis App for Android";
	public string shareDescription = "Swipe colored blocks until the grid is painted with matching colors.";
	private static bool is_init = false;

	// Use this for initialization
	void Start () {
		if (!is_init) {
			FB.Init(null, null, null);
			is_init = true;
		}
	}

	void update() {
		
	}
	
	public void ShareOnFacebook() {
		FB.ShareLink(new Uri(shareLink), shareTitle, shareDescription, null, null);
	}
}
