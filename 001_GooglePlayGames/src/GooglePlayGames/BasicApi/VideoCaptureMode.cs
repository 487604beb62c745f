/*
 * Video capture mode, file or stream, with -1 meaning unknown.
 */
namespace GooglePlayGames.BasicApi {
	//
	// Enums
	//
	public enum VideoCaptureMode {
		Unknown = -1,
		File = 0,
		Stream = 1,
	}
}
