/*
 * Lets a conflict handler settle a saved-game conflict by choosing which metadata to keep.
 */
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame {
	//
	// Interfaces
	//
	public interface IConflictResolver {
		void ChooseMetadata (GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata chosenMetadata);
	}
}
