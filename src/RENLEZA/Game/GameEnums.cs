/*
 * Enums for team, match result, drop kind and tracked stat; two are byte-sized.
 */
namespace RENLEZA.Game
{
	public enum Team : byte
	{
		Neutral,
		Team1,
		Team2
	}

	public enum GameResult
	{
		Victory,
		Defeat,
		Draw
	}

	public enum DropType
	{
		Gold,
		Health
	}

	public enum GameStat : byte
	{
		Accuracy,
		Health,
		Kills
	}

}
