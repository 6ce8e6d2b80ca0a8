/*
 * Output device that opens a playback stream for a given audio format.
 */
namespace Shared
{
    public interface IOutputAudioDevice
    {
        IAudioOutputStream CreateOutputStream(AudioFormat format);
    }
}
