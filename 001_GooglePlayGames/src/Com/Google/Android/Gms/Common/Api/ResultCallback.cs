/*
 * Callback contract that receives a finished API result of type R through onResult.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
	//
	// Interfaces
	//
	public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result {
		void onResult (R arg_Result_1);
	}
}
