/*
 * On click, tells the shared Menu to go to the current node's back node.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
	public class MoveBackButton : Button
	{
		public override void Action ()
		{
			base.Action ();
			Menu.instance.MoveBack();
		}
	}
}
