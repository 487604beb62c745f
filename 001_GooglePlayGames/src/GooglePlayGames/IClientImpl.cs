/*
 * Internal platform hooks: build the platform configuration from client settings, create a token
 * client with an optional reset, and fetch player stats for a native API client pointer through a
 * callback.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using System;
using UnityEngine;

namespace GooglePlayGames {
	
	//
	// Interfaces
	//
	internal interface IClientImpl {
		PlatformConfiguration CreatePlatformConfiguration (PlayGamesClientConfiguration clientConfig);
		TokenClient CreateTokenClient (bool reset);
		void GetPlayerStats (System.IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
	}
}
