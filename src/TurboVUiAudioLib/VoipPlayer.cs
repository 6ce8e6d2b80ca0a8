/*
 * Callback types that pass a file streamer sender with data chunks or state changes.
 */
namespace TurboVUiAudioLib {
	public delegate void OnFileStreamerNewDataDel(VOIP_FileStreamer sender, TurboVUi.AudioID aid, byte[] data, int pNum, float pos);
	public delegate void OnFileStreamerStateChangeDel(VOIP_FileStreamer sender, TurboVUi.AudioID aid, TurboVUi.FILESTREAMERSTATE state);
}
