/*
 * Disposable reader that fills a buffer range and exposes the total Length.
 */
using System;

namespace Shared
{
    public interface IFileReader : IDisposable
    {
        void Read(byte[] buffer, int offset, int count);
        long Length { get; }
    }
}
