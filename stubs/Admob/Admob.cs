// Stand-in for the AdMob plugin's Admob (the ad SDK can't be had here, nor a network): interstitials that load and show at once, raising the plugin's events.
using UnityEngine;

namespace admob {
	public delegate void AdmobEventHandler(string eventName, string msg);

	public class AdmobEvent {
		public const string onAdLoaded = "onAdLoaded";
		public const string onAdFailedToLoad = "onAdFailedToLoad";
		public const string onAdOpened = "onAdOpened";
		public const string onAdClosed = "onAdClosed";
		public const string onAdLeftApplication = "onAdLeftApplication";
	}

	public class Admob {
		/// <summary>
		/// Set only by a test: loads then fail for want of an ad.
		/// </summary>
		public static bool noFill;

		private static Admob instance;

		public event AdmobEventHandler interstitialEventHandler;

		private string interstitialId;
		private bool interstitialLoaded;

		public static Admob Instance() {
			if (instance == null)
				instance = new Admob();
			return instance;
		}

		public void initAdmob(string bannerId, string interstitialId) {
			this.interstitialId = interstitialId;
		}

		public void loadInterstitial() {
			interstitialLoaded = !noFill;
			if (interstitialLoaded)
				Raise(AdmobEvent.onAdLoaded, string.Empty);
			else
				Raise(AdmobEvent.onAdFailedToLoad, "no fill");
		}

		/// <summary>
		/// A loaded ad is shown once and closed at once; with none loaded nothing happens.
		/// </summary>
		public void showInterstitial() {
			if (!interstitialLoaded)
				return;
			interstitialLoaded = false;
			Host.Print("[ad] interstitial " + interstitialId);
			Raise(AdmobEvent.onAdOpened, string.Empty);
			Raise(AdmobEvent.onAdClosed, string.Empty);
		}

		/// <summary>
		/// A listener whose component has been destroyed (a world ended by a test) is skipped.
		/// </summary>
		private void Raise(string eventName, string msg) {
			if (interstitialEventHandler == null)
				return;
			foreach (AdmobEventHandler handler in interstitialEventHandler.GetInvocationList()) {
				UnityEngine.Object owner = handler.Target as UnityEngine.Object;
				if (ReferenceEquals(owner, null) || owner != null)
					handler(eventName, msg);
			}
		}
	}
}
