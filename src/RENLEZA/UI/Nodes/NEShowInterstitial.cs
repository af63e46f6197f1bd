/*
 * Menu node that either shows an interstitial and moves to nextNode once the ad closes or fails to
 * load, or only preloads one and moves on at once. Each handler removes both subscriptions before
 * navigating, so one show leads to one move.
 */
using UnityEngine;
using Ads;

namespace RENLEZA.UI.Nodes
{
	public class NEShowInterstitial : AdSwitch
	{
		public enum Action { Show, LoadOnly }
		public Action action;
		public MenuNode nextNode;
		public float adChance = 1f;
		
		#region private function
		private void AdsManager_OnInterstitialFailedToLoad ()
		{
			AdsManager.instance.OnInterstitialClosed -= AdsManager_OnInterstitialClosed;
			AdsManager.instance.OnInterstitialFailedToLoad -= AdsManager_OnInterstitialFailedToLoad;
			Menu.instance.MoveTo(nextNode);
		}
		
		private void AdsManager_OnInterstitialClosed ()
		{
			AdsManager.instance.OnInterstitialClosed -= AdsManager_OnInterstitialClosed;
			AdsManager.instance.OnInterstitialFailedToLoad -= AdsManager_OnInterstitialFailedToLoad;
			Menu.instance.MoveTo(nextNode);
		}

		protected override void MakeAction ()
		{
			base.MakeAction ();
			
			if(action == Action.Show)
			{
				if(AdsManager.instance && AdsManager.instance.adsEnabled)
				{
					// Without a nextNode the ad is still shown, but no handlers are attached and
					// nothing navigates afterwards.
					if(nextNode)
					{
						AdsManager.instance.OnInterstitialClosed += AdsManager_OnInterstitialClosed;
						AdsManager.instance.OnInterstitialFailedToLoad += AdsManager_OnInterstitialFailedToLoad;
					}


					AdsManager.instance.ShowInterstitial(adId);
				}
				else
				{
					// With no AdsManager or with ads disabled, navigation happens immediately.
					if(nextNode)
					{
						Menu.instance.MoveTo(nextNode);
					}
				}
			}
			else if(action == Action.LoadOnly)
			{
				// Preloading is skipped when ads are off, but the move to nextNode below happens
				// either way.
				if(AdsManager.instance && AdsManager.instance.adsEnabled)
				{
					AdsManager.instance.LoadInterstitial(adId);
				}
				
				if(nextNode)
				{
					Menu.instance.MoveTo(nextNode);
				}
			}
			
			
			
		}
		#endregion
	}
}
