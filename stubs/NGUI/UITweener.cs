// Stand-in for NGUI's UITweener (the UI library can't be had here): a factor played between 0 (from) and 1 (to) over unscaled time.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public float tweenFactor { get; private set; }
	public Direction direction { get; private set; } = Direction.Forward;

	/// <summary>
	/// Puts the target where the factor says: 0 at from, 1 at to.
	/// </summary>
	protected abstract void Apply(float factor);

	public void PlayForward() {
		Play(Direction.Forward);
	}

	public void PlayReverse() {
		Play(Direction.Reverse);
	}

	void Play(Direction dir) {
		direction = dir;
		enabled = true;
	}

	public void ResetToBeginning() {
		tweenFactor = direction == Direction.Forward ? 0f : 1f;
		Apply(tweenFactor);
	}

	public void AddOnFinished(EventDelegate.Callback del) {
		EventDelegate.Add(onFinished, del);
	}

	public void AddOnFinished(EventDelegate del) {
		EventDelegate.Add(onFinished, del);
	}

	public void RemoveOnFinished(EventDelegate del) {
		EventDelegate.Remove(onFinished, del);
	}

	/// <summary>
	/// Unscaled time, so tweens still play while the game is paused. At the end the tween stops
	/// before its listeners run, so they may play it again.
	/// </summary>
	protected void Update() {
		float end = direction == Direction.Forward ? 1f : 0f;
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		tweenFactor = Mathf.MoveTowards(tweenFactor, end, step);
		Apply(tweenFactor);

		if (tweenFactor == end) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}
