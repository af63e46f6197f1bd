/*
 * Options for keeping the current target or switching to another one.
 */
namespace RENLEZA.Game.Attack.Targets
{
	public enum ChangeTarget
	{
		StickToCurrentTarget,
		ChangeToBetter,
		ChangeToAny
	}
}
