/*
 * When its node becomes active, asks LevelLoadingController to load the menu.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NELoadMenu : NodeEvents
    {

        protected override void On_Active()
        {
            base.On_Active();
            LevelLoadingController.instance.LoadMenu();
        }
    }
}
