/*
 * Runs the NEMoveTo move only when the ads state matches: Any always, Off only with ads removed,
 * On only while ads are not removed.
 */
using Ads;
namespace RENLEZA.UI.Nodes
{
    public class NEConMoveTo : NEMoveTo
    {
        public AdsState UseWithAdsState;
        protected override void On_Active()
        {
            bool use = UseWithAdsState == AdsState.Any
                        || AdsSettings.adsRemoved && UseWithAdsState == AdsState.Off
                        || !AdsSettings.adsRemoved && UseWithAdsState == AdsState.On;
            if (use)
            {
                base.On_Active();
            }
        }
    }
}
