/*
 * Possible quest states: upcoming, open, accepted, completed, expired or failed.
 */
namespace GooglePlayGames.BasicApi.Quests {
	//
	// Enums
	//
	public enum QuestState {
		Upcoming = 1,
		Open = 2,
		Accepted = 3,
		Completed = 4,
		Expired = 5,
		Failed = 6,
	}
}
