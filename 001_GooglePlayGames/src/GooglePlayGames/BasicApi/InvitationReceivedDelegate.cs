using UnityEngine;

namespace GooglePlayGames.BasicApi {
	//
	// Delegates
	//
	public delegate void InvitationReceivedDelegate (GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
