/*
 * Declares the VOIP_FileStreamer class, which has no members.
 */
namespace TurboVUiAudioLib {
	public class VOIP_FileStreamer {
	}
}
