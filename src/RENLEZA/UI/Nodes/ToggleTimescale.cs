/*
 * Pauses or resumes the game by setting Time.timeScale to 0 or 1.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes {
	public class ToggleTimescale : NodeEventsToggle {
		protected override void ToggleImpl(bool value)
		{
			Time.timeScale = value ? 1 : 0;
		}
	}
}
