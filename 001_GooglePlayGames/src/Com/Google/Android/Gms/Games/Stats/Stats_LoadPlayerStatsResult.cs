/*
 * Result of loading player stats: it carries a Status like every Result, plus the PlayerStats.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats {
	//
	// Interfaces
	//
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats ();
	}
}
