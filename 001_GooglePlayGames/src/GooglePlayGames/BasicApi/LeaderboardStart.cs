/*
 * Selects whether leaderboard results start at the top scores or around the player.
 */
namespace GooglePlayGames.BasicApi {
	//
	// Enums
	//
	public enum LeaderboardStart {
		TopScores = 1,
		PlayerCentered = 2,
	}
}
