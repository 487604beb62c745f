/*
 * Selects which leaderboard collection to load, public or social.
 */
namespace GooglePlayGames.BasicApi {
	//
	// Enums
	//
	public enum LeaderboardCollection {
		Public = 1,
		Social = 2,
	}
}
