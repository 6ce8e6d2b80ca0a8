/*
 * Declares callbacks for new recorded data and state changes, with recorder states and commands.
 */
namespace TurboVUiAudioLib {
	public delegate void OnRecordNewDataDel(object sender, TurboVUi.AudioID aid, byte[] data, int pNum);
	public delegate void OnRecorderStateChangeDel(RECORDERSTATE state, TurboVUi.AudioID aid);

	public enum RECORDERSTATE {  RECORDING, IDLE }

	enum RecorderControlCmd { Start, ForceStop }
}
