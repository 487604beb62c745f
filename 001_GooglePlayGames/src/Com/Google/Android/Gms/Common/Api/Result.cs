/*
 * Contract for API results: each one exposes its Status through getStatus.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
	//
	// Interfaces
	//
	public interface Result {
		Com.Google.Android.Gms.Common.Api.Status getStatus ();
	}
}
