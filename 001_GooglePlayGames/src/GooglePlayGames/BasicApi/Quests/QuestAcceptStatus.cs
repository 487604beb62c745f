/*
 * Result codes for accepting a quest; zero means success, and the other values name failures.
 */
namespace GooglePlayGames.BasicApi.Quests {
	//
	// Enums
	//
	public enum QuestAcceptStatus {
		Success = 0,
		BadInput = 1,
		InternalError = 2,
		NotAuthorized = 3,
		Timeout = 4,
		QuestNoLongerAvailable = 5,
		QuestNotStarted = 6,
	}
}
