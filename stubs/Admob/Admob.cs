// Stand-in for the AdMob plugin's Admob (the ad SDK can't be had here, nor a network): interstitials that load in half a second and show at once, raising the plugin's events.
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

		/// <summary>
		/// The SDK answers a load later, never inside the call: after LoadTime seconds.
		/// </summary>
		public void loadInterstitial() {
			if (answers == null) {
				GameObject go = new GameObject("AdmobAnswers");
				Object.DontDestroyOnLoad(go);
				answers = go.AddComponent<Answers>();
			}
			bool filled = !noFill;
			answers.Add(() => {
				interstitialLoaded = filled;
				Raise(filled ? AdmobEvent.onAdLoaded : AdmobEvent.onAdFailedToLoad, filled ? string.Empty : "no fill");
			});
		}

		public const float LoadTime = 0.5f;

		private Answers answers;

		private class Answers : MonoBehaviour {
			private readonly System.Collections.Generic.List<(float due, System.Action answer)> pending = new System.Collections.Generic.List<(float, System.Action)>();

			public void Add(System.Action answer) {
				pending.Add((Time.unscaledTime + LoadTime, answer));
			}

			void Update() {
				while (pending.Count > 0 && pending[0].due <= Time.unscaledTime) {
					System.Action answer = pending[0].answer;
					pending.RemoveAt(0);
					answer();
				}
			}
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
