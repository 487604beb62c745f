/*
 * Marks whether an event is hidden or revealed to the player.
 */
namespace GooglePlayGames.BasicApi.Events {
	//
	// Enums
	//
	public enum EventVisibility {
		Hidden = 1,
		Revealed = 2,
	}
}
