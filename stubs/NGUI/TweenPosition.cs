// Stand-in for NGUI's TweenPosition (the UI library can't be had here): tweens transform.localPosition from one point to another.
using UnityEngine;

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor) {
		transform.localPosition = from + (to - from) * factor;
	}
}
