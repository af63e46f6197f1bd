namespace Ads
{
	/// <summary>
	/// Ads are removed once the "remove_ads" purchase is saved.
	/// </summary>
	public static class AdsSettings
	{
		public static bool adsRemoved
		{
			get
			{
				return RENLEZA.Player.remove_ads;
			}
		}
	}
}
