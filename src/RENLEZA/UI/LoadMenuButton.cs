/*
 * After the click animation finishes, asks LevelLoadingController to load the menu.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public class LoadMenuButton : AnimatedButton
    {
        public override void ActionAfterClick()
        {
            base.ActionAfterClick();
            LevelLoadingController.instance.LoadMenu();
        }
    }
}
