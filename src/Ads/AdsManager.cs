/*
 * Central ad facade, reached through a lazily found singleton. Awake claims the singleton, chooses
 * Unity Ads as the preferred video provider, enables ads, subscribes to the AdmobManager
 * interstitial events and initializes Vungle. Interstitial requests go on to AdmobManager only
 * while adsEnabled is true, and AdmobManager's events are re-raised through the same-named events
 * here, which UI nodes subscribe to. ShowVideo plays from the first source that is ready and falls
 * back to an AdMob interstitial; Unity Ads results are mapped back onto the rewarded-video
 * callbacks. Exceptions in Awake and in the public calls are logged, not rethrown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

namespace Ads
{
public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, set in Awake or found on the first read of instance.
	/// </summary>
	private static AdsManager _instance = null;

	private enum VideoAdsProvider
	{
		UnityAds,
		Vungle,
		Admob
	}


	public AdmobManager admob;
	public AdcashManager adcash;

	public string unityAdsAndroid;
	public string unityAdsIOS;

	public bool useAdcash;
	
	/// <summary>
	/// Cleared by every rewarded-video callback except onRewardedVideoLoaded.
	/// </summary>
	private bool shouldShowVideo = false;

	private VideoAdsProvider videoAdsProvider;

	
	#region Properties

	/// <summary>
	/// Yields null when no AdsManager is in the scene; callers test it with Unity's bool conversion
	/// before using it.
	/// </summary>
	public static AdsManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<AdsManager>();
			}
			return _instance;
		}
	}

	public bool adsEnabled { get; private set; }

	#endregion

	#region Initializers

	private void InitAppodeal()
	{
	}

	/// <summary>
	/// Needs the admob reference assigned; after this, the handlers below pass AdmobManager events
	/// on to this class's own events.
	/// </summary>
	private void InitAdmob()
	{
		admob.OnInterstitialLoaded += onInterstitialLoaded;
		admob.OnInterstitialShown += onInterstitialShown;
		admob.OnInterstitialClosed += onInterstitialClosed;
		admob.OnInterstitialClicked += onInterstitialClicked;
		admob.OnInterstitialFailedToLoad += onInterstitialFailedToLoad;
	}
	#endregion

	#region Events
	
	public event AdEvent OnInterstitialShown;
	public event AdEvent OnInterstitialClosed;
	public event AdEvent OnInterstitialClicked;
	public event AdEvent OnInterstitialLoaded;
	public event AdEvent OnInterstitialFailedToLoad;
	
	public event AdEvent OnRewardedVideoShown;
	public event AdEvent OnRewardedVideoClosed;
	public event AdEvent OnRewardedVideoFinished;
	public event AdEvent OnRewardedVideoLoaded;
	public event AdEvent OnRewardedVideoFailedToLoad;
	#endregion



	#region Interstitial callback handlers

	public void onInterstitialLoaded()
	{
		Log.instance.Add("onInterstitialLoaded");
		if(OnInterstitialLoaded != null)
		{
			OnInterstitialLoaded();
		}
	}

	public void onInterstitialFailedToLoad()
	{
		Log.instance.Add("onInterstitialFailedToLoad");
		if(OnInterstitialFailedToLoad != null)
		{
			OnInterstitialFailedToLoad();
		}
	}

	public void onInterstitialShown()
	{
		Log.instance.Add("onInterstitialShown");
		if(OnInterstitialShown != null)
		{
			OnInterstitialShown();
		}
	}

	public void onInterstitialClosed()
	{
		Log.instance.Add("onInterstitialClosed");
		if(OnInterstitialClosed != null)
		{
			OnInterstitialClosed();
		}
	}
	
	public void onInterstitialClicked()
	{
		Log.instance.Add("onInterstitialClicked");
		if(OnInterstitialClicked != null)
		{
			OnInterstitialClicked();
		}
	}
	#endregion
	
	#region Videos Callback handlers
	
	public void onRewardedVideoLoaded()
	{
		Log.instance.Add("onRewardedVideoLoaded");
		if(OnRewardedVideoLoaded != null)
		{
			OnRewardedVideoLoaded();
		}
	}

	public void onRewardedVideoFailedToLoad()
	{
		if(shouldShowVideo)
		{
		}

		shouldShowVideo = false;
		
		Log.instance.Add("onRewardedVideoFailedToLoad");
		if(OnRewardedVideoFailedToLoad != null)
		{
			OnRewardedVideoFailedToLoad();
		}
	}
	
	public void onRewardedVideoShown()
	{
		shouldShowVideo = false;
		
		Log.instance.Add("onRewardedVideoShown");
		if(OnRewardedVideoShown != null)
		{
			OnRewardedVideoShown();
		}
	}
	
	public void onRewardedVideoFinished()
	{
		shouldShowVideo = false;
		
		Log.instance.Add("onRewardedVideoFinished");
		if(OnRewardedVideoFinished != null)
		{
			OnRewardedVideoFinished();
		}
	}
	
	public void onRewardedVideoClosed()
	{
		shouldShowVideo = false;
		
		Log.instance.Add("onRewardedVideoClosed");
		if(OnRewardedVideoClosed != null)
		{
			OnRewardedVideoClosed();
		}
	}
	#endregion
	
	
	
	public void EnableAds()
	{
		adsEnabled = true;
	}
	
	public void DisableAds()
	{
		adsEnabled = false;
	}



	#region MonoBehaviour

	private void Awake()
	{
		try
		{
			// Lets Awake run again on the current instance; a duplicate destroys only its own
			// AdsManager component, not its GameObject.
			if(_instance == null || _instance == this)
			{
				_instance = this;

				// Fixed to UnityAds here, so the Vungle-first branch in ShowVideo runs only if
				// this value is changed.
				videoAdsProvider = VideoAdsProvider.UnityAds;

				EnableAds();

				InitAdmob();
				
				Vungle.init("VUNGLE_APP_ID", string.Empty, string.Empty);

			}
			else
			{
				Destroy(this);
			}
		}
		catch (System.Exception ex)
		{
			Log.instance.Add("EXCEPTION AdsManager Awake: " + ex.Message);
		}
	}
	#endregion

	#region Public functions

	public void ShowInterstitial(string id)
	{
		try
		{

			Log.instance.Add("ShowInterstitial");
			// With ads disabled the request is dropped quietly: AdmobManager is not called and no
			// interstitial event follows.
			if(adsEnabled)
			{
				admob.ShowInterstitial(id);
			}
		}
		catch (System.Exception ex)
		{
			Log.instance.Add("EXCEPTION: " + ex.Message);
		}
	}

	public void LoadInterstitial(string id)
	{
		try
		{
			Log.instance.Add("LoadInterstitial");
			if(adsEnabled)
			{
				admob.LoadInterstitial(id);
				
			}
		}
		catch (System.Exception ex)
		{
			Log.instance.Add("EXCEPTION: " + ex.Message);
		}
	}

	public void ShowVideo()
	{
		Log.instance.Add("ShowVideo " +videoAdsProvider.ToString());
		// Order with UnityAds: the Unity Ads zone if ready, then Vungle, then an AdMob
		// interstitial; the else branch swaps the first two.
		if(videoAdsProvider == VideoAdsProvider.UnityAds)
		{
			if(Advertisement.IsReady("rewardedVideoZone"))
			{
				Log.instance.Add("UnityAds");
				ShowUnityAdsVideo();
			}
			else if (Vungle.isAdvertAvailable())
			{
				Log.instance.Add("Vungle");
				ShowVungleVideo();
			}
			else
			{
				// Show interstitial!
				Log.instance.Add("Admob");
				// Calls AdmobManager directly, without the adsEnabled check that ShowInterstitial
				// applies.
				admob.ShowInterstitial();
			}
		}
		else
		{
			if (Vungle.isAdvertAvailable())
			{
				ShowVungleVideo();
			}
			else if(Advertisement.IsReady("rewardedVideoZone"))
			{
				ShowUnityAdsVideo();
			}
			else
			{
				// Show interstitial!
				admob.ShowInterstitial();
			}
		}
	}

	void ShowUnityAdsVideo()
	{
		try
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = result => {
				
				// Every result other than Failed, Skipped included, is reported as a finished
				// video.
				if (result == ShowResult.Failed)
				{
					onRewardedVideoFailedToLoad();
				}
				else
				{
					onRewardedVideoFinished();
				}
			};
			Advertisement.Show("rewardedVideoZone", options);
		}
		catch (System.Exception ex)
		{
			Log.instance.Add("EXCEPTION: " + ex.Message);
		}

	}

	void ShowVungleVideo()
	{
		try
		{
			var options = new Dictionary<string, object>();
			// Requests an incentivized Vungle ad.
			options["incentivized"] = true;
			Vungle.playAdWithOptions(options);
		}
		catch (System.Exception ex)
		{
			Log.instance.Add("EXCEPTION: " + ex.Message);
		}
	}
	#endregion
}	
}
