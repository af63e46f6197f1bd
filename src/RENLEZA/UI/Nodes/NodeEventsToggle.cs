/*
 * Maps each node state (active, child active, inactive) to an action chosen in the inspector:
 * ignore it, or call ToggleImpl with true or false. The overrides are sealed, so subclasses only
 * supply ToggleImpl.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes {
	public abstract class NodeEventsToggle : NodeEvents {
		public ToggleAction OnActive;
		public ToggleAction OnChildActive;
		public ToggleAction OnInactive;
		
		protected sealed override void On_Active ()
		{
			ToggleSwitch(OnActive);
		}
		
		protected sealed override void On_ChildActive ()
		{
			ToggleSwitch(OnChildActive);
		}
		
		protected sealed override void On_Inactive ()
		{
			ToggleSwitch(OnInactive);
		}
		
		/// <summary>
		/// Ignore leaves the target as the previous state left it.
		/// </summary>
		private void ToggleSwitch(ToggleAction action) {
			switch(action) {
			case ToggleAction.Ignore:
				break;
			case ToggleAction.Enable:
				ToggleImpl(true);
				break;
			case ToggleAction.Disable:
				ToggleImpl(false);
				break;
			}
		}
		
		protected abstract void ToggleImpl(bool value);
	}
}
