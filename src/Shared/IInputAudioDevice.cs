/*
 * Input device that opens a capture stream for a format and buffer length.
 */
using System;

namespace Shared
{
    public interface IInputAudioDevice
    {
        IAudioInputStream CreateInputStream(AudioFormat format, TimeSpan bufferLen);
    }
}
