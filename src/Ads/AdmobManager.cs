/*
 * Wraps the admob plugin singleton for interstitial ads. Awake initializes the plugin with the
 * banner and interstitial ids and subscribes one dispatcher to the plugin's string-named events,
 * which it routes to private handlers. Those handlers update the loaded and loading flags and
 * re-raise each event as a parameterless AdEvent, which AdsManager listens to. ShowInterstitial
 * shows the ad at once if it is loaded; if a load is still running, it sets a deferred flag so the
 * load callback shows the ad when it arrives. When neither flag is set, the call shows nothing, so
 * LoadInterstitial has to come first.
 */
using UnityEngine;
using admob;

namespace Ads
{
public class AdmobManager : MonoBehaviour
{
	public event AdEvent OnInterstitialLoaded;
	public event AdEvent OnInterstitialShown;
	public event AdEvent OnInterstitialClosed;
	public event AdEvent OnInterstitialClicked;
	public event AdEvent OnInterstitialFailedToLoad;


	/// <summary>
	/// Set by ShowInterstitial while a load is pending, read in OnInterstitialLoad, and cleared
	/// when an ad opens or a load fails.
	/// </summary>
	private bool showIBannerAsap = false;

	public string smartBannerID = "ADMOB_SMART_BANNER_ID";
	
	public string iBannerOnWon = "ADMOB_INTERSTITIAL_ON_WON_ID";
	public string iBannerOnLost = "ADMOB_INTERSTITIAL_ON_LOST_ID";
	public string iBannerOnClose = "ADMOB_INTERSTITIAL_ON_CLOSE_ID";
	public string iBannerId = "ADMOB_INTERSTITIAL_ID";

	public string videoBannerId = "ADMOB_VIDEO_ID";

	public bool adsEnabled { get; private set; }
	public bool iBannerIsLoaded { get; private set; }
	public bool iBannerIsLoading { get; private set; }

	#region Interstitial callback handlers

	private void OnInterstitialLoad()
	{
		Log.instance.Add("OnInterstitialLoad");

		iBannerIsLoaded = true;
		iBannerIsLoading = false;


		if(OnInterstitialLoaded != null)
		{
			OnInterstitialLoaded();
		}

		// Deferred show: a ShowInterstitial call made during loading is honoured here, after the
		// flags are updated and listeners are notified.
		if(showIBannerAsap)
		{
			Admob.Instance().showInterstitial();
		}
	}

	private void OnInterstitialOpen()
	{
		Log.instance.Add("OnInterstitialOpen");
		// An opened ad counts as used, so another LoadInterstitial is needed before the next show.
		iBannerIsLoaded = false;
		iBannerIsLoading = false;
		showIBannerAsap = false;

		if(OnInterstitialShown != null)
		{
			OnInterstitialShown();
		}
	}

	private void OnInterstitialClose()
	{
		Log.instance.Add("OnInterstitialClose");
		if(OnInterstitialClosed != null)
		{
			OnInterstitialClosed();
		}
	}

	private void OnInterstitialLeftApplication()
	{
		Log.instance.Add("OnInterstitialLeftApplication");
		if(OnInterstitialClicked != null)
		{
			OnInterstitialClicked();
		}
	}

	private void OnInterstitialLoadingFail()
	{
		Log.instance.Add("OnInterstitialLoadingFail");
		iBannerIsLoaded = false;
		iBannerIsLoading = false;
		showIBannerAsap = false;
		
		if(OnInterstitialFailedToLoad != null)
		{
			OnInterstitialFailedToLoad();
		}
	}
	#endregion
	
	public void Awake()
	{
		admob.Admob.Instance().initAdmob(smartBannerID, iBannerId);
		admob.Admob.Instance().interstitialEventHandler += AdmobManager_interstitialEventHandler;
	}

	/// <summary>
	/// The event name is compared against each AdmobEvent constant in turn; a name that matches
	/// none of them is ignored.
	/// </summary>
	private void AdmobManager_interstitialEventHandler (string eventName, string msg)
	{
		if(eventName == AdmobEvent.onAdLoaded)
		{
			OnInterstitialLoad();
		}
		
		if(eventName == AdmobEvent.onAdFailedToLoad)
		{
			OnInterstitialLoadingFail();
		}
		
		if(eventName == AdmobEvent.onAdOpened)
		{
			OnInterstitialOpen();
		}
		
		if(eventName == AdmobEvent.onAdClosed)
		{
			OnInterstitialClose();
		}
		
		if(eventName == AdmobEvent.onAdLeftApplication)
		{
			OnInterstitialLeftApplication();
		}
	}
	
	public void LoadInterstitial(string id)
	{
		Log.instance.Add("AdmobManager: LoadInterstitial");
		admob.Admob.Instance().loadInterstitial();
		iBannerIsLoading = true;
	}
	
	public void ShowInterstitial()
	{
		Log.instance.Add("AdmobManager: ShowInterstitial");
		// Example: after LoadInterstitial but before onAdLoaded, iBannerIsLoaded is false and
		// iBannerIsLoading is true, so the second branch defers the show.
		if(iBannerIsLoaded)
		{
			Log.instance.Add("AdmobManager: iBannerIsLoaded");
			Admob.Instance().showInterstitial();
		}
		else if (iBannerIsLoading)
		{
			Log.instance.Add("AdmobManager: showIBannerAsap");
			showIBannerAsap = true;
		}
		else
		{
			
		}
		// Cleared on every path, so an immediate second call finds no loaded ad and does not show
		// the same one again.
		iBannerIsLoaded = false;
	}

	public void ShowInterstitial(string id)
	{
		ShowInterstitial();
	}
	
	public void ShowSmartBanner(string id)
	{
		
	}
	
	public void HideSmartBanner(bool destroy)
	{
		
	}
}
}
