using System;

namespace Shared
{
    public interface IAttachmentReader : IFileReader
    {
    }
}
