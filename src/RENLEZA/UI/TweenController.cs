/*
 * Slides a panel in and out with position tweens. Show activates the object and plays the forward
 * tween. Hide plays the back tween when one is set, and otherwise reverses the forward tween. When
 * the hiding tween finishes, the object is deactivated.
 */
using UnityEngine;

namespace RENLEZA.UI {
	public class TweenController : MonoBehaviour {
		public TweenPosition forwardTweenPosition;
		public TweenPosition backTweenPosition;
		
		private bool forward = false;

		void Awake()
		{
			if(backTweenPosition != null)
				backTweenPosition.ResetToBeginning();
			if(forwardTweenPosition != null)
				forwardTweenPosition.ResetToBeginning();
			
			// The forward flag stops the callback from deactivating the object after Show, since
			// the forward tween also finishes then.
			if(backTweenPosition)
				backTweenPosition.AddOnFinished(() => {if(!forward && gameObject.activeSelf) NGUITools.SetActiveSelf(gameObject, false);});
			else
				forwardTweenPosition.AddOnFinished(() => {if(!forward && gameObject.activeSelf) NGUITools.SetActiveSelf(gameObject, false);});
		}
		
		public void Show () {
			if(!gameObject.activeSelf)
				NGUITools.SetActiveSelf(gameObject, true);
			
			forward = true;
			
			forwardTweenPosition.PlayForward();
		}
		
		public void Hide () {
			forward = false;
			
			if(backTweenPosition)
				backTweenPosition.PlayForward();
			else
				forwardTweenPosition.PlayReverse();
		}
	}
}
