/*
 * Capture stream that delivers byte arrays through OnData, controlled by Start and Stop.
 */
using System;

namespace Shared
{
    public interface IAudioInputStream : IDisposable
    {
        event Action<byte[]> OnData;
        void Start();
        void Stop();
    }
}
