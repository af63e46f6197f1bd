/*
 * Runs the base button action, then doubles the reward through GoldReward's shared instance.
 */
using UnityEngine;

namespace RENLEZA.Game.UI
{
    public class DoubleRewardButton : RENLEZA.UI.Button
    {
        public override void Action()
        {
            base.Action();
            GoldReward.instance.DoubleReward();
        }
    }
}
