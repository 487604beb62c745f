/*
 * Which saved-game version wins a conflict: longest playtime, original, or unmerged.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
	//
	// Enums
	//
	public enum ConflictResolutionStrategy {
		UseLongestPlaytime = 0,
		UseOriginal = 1,
		UseUnmerged = 2,
	}
}
