/*
 * Chooses whether a fetch may use cached data or must query the network.
 */
namespace GooglePlayGames.BasicApi {
	//
	// Enums
	//
	public enum DataSource {
		ReadCacheOrNetwork = 0,
		ReadNetworkOnly = 1,
	}
}
