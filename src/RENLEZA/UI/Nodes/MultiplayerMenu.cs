/*
 * A GameMenu subtype that adds nothing, so it behaves exactly like GameMenu.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
	public class MultiplayerMenu : GameMenu
	{
	}
}
