/*
 * Declares a delegate type taking no arguments and returning nothing.
 */
namespace TurboVUiAudioLib {
	public delegate void OnInvokeDel();
}
