// A plain stand-in for the ad plug-in's AdBannerObserver, an ad service that can't be had here:
// Initialize only says on the output that the ad banner stand-in started.
using UnityEngine;

public static class AdBannerObserver {
	public static void Initialize() { MonoBehaviour.print("AdBannerObserver: ad banner stand-in started"); }
}
