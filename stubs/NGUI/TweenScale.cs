// Stand-in for NGUI's TweenScale (the UI library can't be had here): tweens transform.localScale from one scale to another.
using UnityEngine;

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float factor) {
		transform.localScale = from + (to - from) * factor;
	}
}
