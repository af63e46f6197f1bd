/*
 * When its node becomes active, calls LevelLoadingController's Restart.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NERestart : NodeEvents
    {

        protected override void On_Active()
        {
            base.On_Active();
            LevelLoadingController.instance.Restart();
        }
    }
}
