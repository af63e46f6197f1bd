/// <summary>
/// Choice to leave something as is, switch it on, or switch it off.
/// </summary>
public enum ToggleAction
{
	Ignore,
	Enable,
	Disable,
}
