/*
 * Adds no members of its own; it is an IFileWriter under another type name.
 */
using System;

namespace Shared
{
    public interface IWaveFileWriter : IFileWriter
    {
    }
}
