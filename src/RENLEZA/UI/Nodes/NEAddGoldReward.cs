/*
 * When this node activates, pays out the current battle gold total and records it under "Gold" in
 * battle analytics.
 */
using UnityEngine;
using RENLEZA.Game;

namespace RENLEZA.UI.Nodes
{
    public class NEAddGoldReward : NodeEvents
    {
        protected override void On_Active()
        {
            base.On_Active();

            Gold.Make(GoldReward.instance.totalGoldReward);
            BattleAnalytics.instance.Add("Gold", GoldReward.instance.totalGoldReward.ToString());
        }
    }
}
