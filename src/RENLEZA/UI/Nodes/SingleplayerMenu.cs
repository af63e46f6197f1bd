/*
 * Declares a GameMenu subtype with no members of its own.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes {
	public class SingleplayerMenu : GameMenu {
		
	}
}
