/*
 * When its node becomes active, doubles the gold reward through GoldReward.
 */
using RENLEZA.Game;
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NEDoubleReward : NodeEvents
    {
        protected override void On_Active()
        {
            base.On_Active();
            GoldReward.instance.DoubleReward();
        }
    }
}
