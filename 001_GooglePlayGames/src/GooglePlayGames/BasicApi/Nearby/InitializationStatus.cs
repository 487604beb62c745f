/*
 * Outcome of initialization: success, a required version update, or an internal error.
 */
namespace GooglePlayGames.BasicApi.Nearby {
	//
	// Enums
	//
	public enum InitializationStatus {
		Success = 0,
		VersionUpdateRequired = 1,
		InternalError = 2,
	}
}
