using System;
using UnityEngine;

namespace GooglePlayGames {
	
	//
	// Delegates
	//
	internal delegate void ReportProgress (string id, double progress, Action<bool> callback);
}
