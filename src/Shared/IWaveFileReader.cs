/*
 * Wave file reader that exposes its AudioFormat and Length and reads into buffer ranges.
 */
using System;

namespace Shared
{
    public interface IWaveFileReader : IDisposable
    {
        void Read(byte[] buffer, int offset, int count);
        long Length { get; }
        AudioFormat Format { get; }
    }
}
