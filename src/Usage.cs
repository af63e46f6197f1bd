/// <summary>
/// Target platform filter.
/// </summary>

public enum Usage
{
	/// <summary>
	/// Any platform is acceptable.
	/// </summary>

	Any = 0,
	/// <summary>
	/// Values are explicit, so members can be reordered without renumbering them.
	/// </summary>
	Mobile = 1,
	Web = 2,
	Android = 3,
	IOS = 4,
	WP8 = 5,
	WebGL = 6,
	WebPlayer = 7,
}
