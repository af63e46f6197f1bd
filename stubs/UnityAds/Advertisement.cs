// Stand-in for the Unity Ads SDK (the ad SDK can't be had here, nor a network): a ready video shows and finishes at once.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		/// <summary>
		/// Set only by a test: no zone has a video ready.
		/// </summary>
		public static bool noFill;

		public static bool IsReady(string zoneId) {
			return !noFill;
		}

		/// <summary>
		/// A zone with nothing ready fails to show.
		/// </summary>
		public static void Show(string zoneId, ShowOptions options) {
			ShowResult result = ShowResult.Failed;
			if (IsReady(zoneId)) {
				Host.Print("[ad] video " + zoneId);
				result = ShowResult.Finished;
			}
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
