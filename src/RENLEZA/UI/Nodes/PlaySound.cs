/*
 * Plays a clip through SoundPlayer on each activation of its node, or only on the first one when
 * onlyFirstTime is set.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes {
	public class PlaySound : NodeEvents {
		public bool onlyFirstTime = false;
		private bool firstTime = true;
		
		public AudioClip clip;
		
		protected override void On_Active ()
		{
			base.On_Active();
			
			if(firstTime || !onlyFirstTime) {
				firstTime = false;
				
				SoundPlayer.instance.Play(clip);
			}
		}
	}
}
