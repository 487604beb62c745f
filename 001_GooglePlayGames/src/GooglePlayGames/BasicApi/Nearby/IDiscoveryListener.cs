/*
 * Discovery callbacks: one reports a found endpoint with its details, the other reports a lost
 * endpoint by its ID.
 */
using GooglePlayGames.BasicApi.Nearby;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Nearby {
	//
	// Interfaces
	//
	public interface IDiscoveryListener {
		void OnEndpointFound (GooglePlayGames.BasicApi.Nearby.EndpointDetails discoveredEndpoint);
		void OnEndpointLost (string lostEndpointId);
	}
}
