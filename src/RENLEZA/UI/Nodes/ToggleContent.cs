/*
 * Turns the listed Content objects on or off, as directed by its node-state actions.
 */
using UnityEngine;
using Utility;

namespace RENLEZA.UI.Nodes {
	[RequireComponent(typeof(MenuNode))]
	public class ToggleContent : NodeEventsToggle {
		public GameObject[] Content;
		
		protected override void ToggleImpl(bool value)
		{
			CollectionTools.SetActive(Content, value);
		}
	}
}
