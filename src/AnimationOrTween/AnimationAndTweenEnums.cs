namespace AnimationOrTween
{
	/// <summary>
	/// Direction of the playback.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward negate each other, so multiplying by -1 flips direction while Toggle
		/// stays 0.
		/// </summary>
		Reverse  = -1,	// this must be -1
		Toggle   = 0,
		Forward  = 1,	// this must be 1
	}

	/// <summary>
	/// What to do on tween's completion
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Shares numeric values with Direction.Reverse, DoNotDisable with Toggle, and
		/// DisableAfterForward with Forward.
		/// </summary>
		DisableAfterReverse = -1,	// this value must be -1
		DoNotDisable = 0,
		DisableAfterForward = 1,	// this value must be 1
	}

	/// <summary>
	/// What to do if the game object is currently disabled
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// What to perform the animation on
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Implicit values follow declared order; inserting a member shifts later ones.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
