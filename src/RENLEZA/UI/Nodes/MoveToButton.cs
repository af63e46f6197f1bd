/*
 * After the click animation, moves the shared Menu to nextNode, or logs an error when nextNode is
 * not set.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
	public class MoveToButton : AnimatedButton
	{
        public MenuNode nextNode;

		public override void ActionAfterClick ()
		{
			base.ActionAfterClick ();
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
