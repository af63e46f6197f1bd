// Stand-in for NGUI's UIEventTrigger (the UI library can't be had here): runs its listener lists when the host presses, releases and clicks its object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	public void OnPress(bool isPressed) {
		EventDelegate.Execute(isPressed ? onPress : onRelease);
	}

	public void OnClick() {
		EventDelegate.Execute(onClick);
	}
}
