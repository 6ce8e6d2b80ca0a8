/*
 * Playback stream fed by Write, with left/right volume, a pending-data query and a stop event.
 */
using System;

namespace Shared
{
    public interface IAudioOutputStream : IDisposable
    {
        event Action OnPlayerStopped;
        void Write(byte[] data);
        bool HasDataToPlay();
        void StopWhenEmpty();
        void SetLeftRightVolume(float left, float right);
    }
}
