/*
 * Names the known microphone models; Unknown is member 0, the enum's default value.
 */
namespace TurboVUi
{
    public enum MicrophoneDeviceEnum
    {
        Unknown,
        BuddyDesktopMic,
        ETC_VM_1S,
        WordSentry
    }
}
