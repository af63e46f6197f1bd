/*
 * After the click animation finishes, asks LevelLoadingController to load the shop.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public class LoadShopButton : AnimatedButton
    {
        public override void ActionAfterClick()
        {
            base.ActionAfterClick();
            LevelLoadingController.instance.LoadShop();
        }
        
    }
}
