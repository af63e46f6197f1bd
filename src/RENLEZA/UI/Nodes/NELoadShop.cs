/*
 * When its node becomes active, asks LevelLoadingController to load the shop.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NELoadShop : NodeEvents
    {

        protected override void On_Active()
        {
            base.On_Active();
            LevelLoadingController.instance.LoadShop();
        }
    }
}
