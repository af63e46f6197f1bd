/*
 * Kinds of attack target: tank, base, factory, or any kind.
 */
namespace RENLEZA.Game.Attack.Targets
{
	public enum TargetType
	{
		Tank,
		Base,
		Factory,
		AnyTargetType
	}
}
