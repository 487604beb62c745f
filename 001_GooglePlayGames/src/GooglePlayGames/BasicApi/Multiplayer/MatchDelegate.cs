using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer {
	//
	// Delegates
	//
	public delegate void MatchDelegate (GooglePlayGames.BasicApi.Multiplayer.TurnBasedMatch match, bool shouldAutoLaunch);
}
