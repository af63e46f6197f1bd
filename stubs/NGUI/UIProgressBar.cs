// Stand-in for NGUI's UIProgressBar (the UI library can't be had here): a value within 0..1 whose changes run onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float mValue;

	public float value {
		get { return mValue; }
		set {
			float clamped = Mathf.Clamp01(value);
			if (clamped != mValue) {
				mValue = clamped;
				EventDelegate.Execute(onChange);
			}
		}
	}
}
