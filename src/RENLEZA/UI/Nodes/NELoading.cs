/*
 * When its node becomes active, shows or hides the loading screen as action says. Once both
 * loading tweens finish, it moves the menu to nextNode if one is set.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NELoading : NodeEvents
    {
        public Action action;
        public enum Action
        {
            Show,
            Hide
        }
        public MenuNode nextNode;

        protected override void On_Active()
        {
            base.On_Active();
            // The callback removes itself on its first call, so it runs once per activation even
            // though UILoading keeps callbacks registered.
            UILoading.instance.AddOnFinished(OnShowLoadingFinished);
            if (action == Action.Show)
            {
                UILoading.instance.Show();
            }
            else
            {
                UILoading.instance.Hide();
            }
        }

        private void OnShowLoadingFinished()
        {
            UILoading.instance.RemoveOnFinished(OnShowLoadingFinished);
            if (nextNode)
            {
                Menu.instance.MoveTo(nextNode);
            }
        }
    }
}
