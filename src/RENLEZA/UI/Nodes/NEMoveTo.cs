/*
 * When its node becomes active, moves the shared Menu straight on to nextNode, or logs an error if
 * it is not set.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NEMoveTo : NodeEvents
    {
        public MenuNode nextNode;

        protected override void On_Active()
        {
            base.On_Active();
            if (nextNode != null)
            {
                Menu.instance.MoveTo(nextNode);
            }
            else
            { 
                Debug.LogError("nextNode is null");
            }
        }
    }
}
