/*
 * When its node becomes active, calls LevelLoadingController's StartGame.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NEStartGame : NodeEvents
    {

        protected override void On_Active()
        {
            base.On_Active();
            LevelLoadingController.instance.StartGame();
        }
    }
}
