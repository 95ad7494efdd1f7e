// Stand-in for the ad network (not rebuilt): a banner request is counted and never filled.
using UnityEngine;

public static class AdNetwork {
	public static int BannerRequests;

	public static void RequestBanner() {
		BannerRequests++;
		Debug.Log("ad network: banner request " + BannerRequests + ", no fill");
	}
}
