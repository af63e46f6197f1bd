// Stand-in for the Vungle SDK (the ad SDK can't be had here, nor a network): by default it has no video available, so AdsManager's other providers and fallbacks run; a test may make one available.
using System.Collections.Generic;
using UnityEngine;

public static class Vungle {
	/// <summary>
	/// Set only by a test: a video is available to play.
	/// </summary>
	public static bool adAvailable;

	private static string appId;

	public static void init(string androidAppId, string iosAppId, string windowsAppId) {
		appId = androidAppId;
	}

	public static bool isAdvertAvailable() {
		return appId != null && adAvailable;
	}

	/// <summary>
	/// Plays the same way whether incentivized or not; with nothing available nothing plays.
	/// </summary>
	public static void playAdWithOptions(Dictionary<string, object> options) {
		if (isAdvertAvailable())
			Host.Print("[ad] vungle video");
	}
}
