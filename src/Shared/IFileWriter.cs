/*
 * Disposable writer that takes whole byte arrays through Write.
 */
using System;

namespace Shared
{
    public interface IFileWriter : IDisposable
    {
        void Write(byte[] data);
    }
}
