/*
 * When its node becomes active, asks AdsManager to show a video, and skips this when no AdsManager
 * instance exists.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NEShowVideo : NodeEvents
    {
        protected override void On_Active()
        {
            base.On_Active();
            if (Ads.AdsManager.instance)
            {
                Ads.AdsManager.instance.ShowVideo();
            }
        }

    }
}
