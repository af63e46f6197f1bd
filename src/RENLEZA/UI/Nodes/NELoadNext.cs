/*
 * When its node becomes active, calls LevelLoadingController's LoadNext.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NELoadNext : NodeEvents
    {

        protected override void On_Active()
        {
            base.On_Active();
            LevelLoadingController.instance.LoadNext();
        }
    }
}
