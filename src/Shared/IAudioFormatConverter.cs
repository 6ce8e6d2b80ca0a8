/*
 * Converts one byte buffer into another; dispose it after use.
 */
using System;

namespace Shared
{
    public interface IAudioFormatConverter : IDisposable
    {
        byte[] ConvertData(byte[] data);
    }
}
