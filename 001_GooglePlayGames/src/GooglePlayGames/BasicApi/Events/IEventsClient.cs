/*
 * Contract for event access: fetch all events, or one event by ID, from the chosen data source,
 * with each answer arriving through a callback that carries a response status. It can also
 * increment an event by a number of steps.
 */
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Events {
	
	//
	// Interfaces
	//
	public interface IEventsClient {
		void FetchAllEvents (GooglePlayGames.BasicApi.DataSource source, Action<GooglePlayGames.BasicApi.ResponseStatus, List<GooglePlayGames.BasicApi.Events.IEvent>> callback);
		void FetchEvent (GooglePlayGames.BasicApi.DataSource source, string eventId, Action<GooglePlayGames.BasicApi.ResponseStatus, GooglePlayGames.BasicApi.Events.IEvent> callback);
		void IncrementEvent (string eventId, uint stepsToIncrement);
	}
}
