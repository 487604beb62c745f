/*
 * Connection callbacks: one receives data from a remote endpoint, with a flag for reliable
 * delivery, and the other gives notice when that endpoint disconnects.
 */
using GooglePlayGames.BasicApi.Nearby;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Nearby {
	//
	// Interfaces
	//
	public interface IMessageListener {
		void OnMessageReceived (string remoteEndpointId, byte[] data, bool isReliableMessage);
		void OnRemoteEndpointDisconnected (string remoteEndpointId);
	}
}
