/*
 * Enums for game mode, its multiplayer and single-player variants, and byte-sized tank models.
 */
namespace RENLEZA {
	public enum GameType {
		SinglePlayer, MultiPlayer,
	}

	public enum MultiGameType {
		Duel, Deathmatch
	}

	public enum SingleGameType {
		Campaign, Survival
	}

	public enum TankType : byte {
		BattleTank, ScoutTank, SniperTank, HeavyTank, Devastator, T57Heavy
	}
}
