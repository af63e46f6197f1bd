/*
 * Quits the app after an interstitial. With ads enabled it listens for the interstitial closing or
 * failing to load, then runs the base show logic; otherwise it quits straight away.
 */
using UnityEngine;
using System.Collections;
using Ads;

namespace RENLEZA.UI.Nodes
{

	public class ExitSequence : NEShowInterstitial
	{
		protected override void MakeAction ()
		{
			
			if(AdsManager.instance && AdsManager.instance.adsEnabled)
			{
					AdsManager.instance.OnInterstitialClosed += AdsManager_OnInterstitialClosed;
					AdsManager.instance.OnInterstitialFailedToLoad += AdsManager_OnInterstitialLoadingFailed;
					base.MakeAction ();
			}
			else
			{
					StartCoroutine(Quit());
			}
		}


		

		private void AdsManager_OnInterstitialLoadingFailed ()
		{
			StartCoroutine(Quit());
		}
		
		private void AdsManager_OnInterstitialClosed ()
		{
			StartCoroutine(Quit());
		}

		private IEnumerator Quit()
		{
			// Two end-of-frame waits pass before Application.Quit is called.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			Application.Quit();
		}
	}
}
