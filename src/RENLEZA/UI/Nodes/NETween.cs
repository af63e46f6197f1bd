/*
 * When its node becomes active, plays the tween in the chosen direction, and once the tween
 * finishes it moves the menu to nextNode.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes {
	public class NETween : NodeEvents {
		public UITweener tween;
		
		public MenuNode nextNode;
		
		public Direction direction;
		
		private EventDelegate tweenFinished;
		
		public enum Direction { Forward, Reverse };
		
		protected override void Awake () {
			base.Awake();
			
			// Created once, so the same delegate instance can be added and later removed.
			tweenFinished = new EventDelegate(OnTweenFinished);
		}
		
		protected override void On_Active ()
		{
			base.On_Active ();
			
			tween.AddOnFinished(tweenFinished);
			
			if(direction == Direction.Forward)
				tween.PlayForward();
			else
				tween.PlayReverse();
		}
		
		private void OnTweenFinished() {
			// Removed first, so callbacks don't pile up over repeated activations.
			tween.RemoveOnFinished(tweenFinished);
			
			Menu.instance.MoveTo(nextNode);
		}
	}
}
