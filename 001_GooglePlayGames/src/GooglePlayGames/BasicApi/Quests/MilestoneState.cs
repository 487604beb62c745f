/*
 * Possible states of a quest milestone, from not started through completed to claimed.
 */
namespace GooglePlayGames.BasicApi.Quests {
	//
	// Enums
	//
	public enum MilestoneState {
		NotStarted = 1,
		NotCompleted = 2,
		CompletedNotClaimed = 3,
		Claimed = 4,
	}
}
