using System.Collections.Generic;
using System.Diagnostics;

namespace Shared
{
    /// <summary>
    /// State for one attachment transfer, kept by ObleRoAttachmentManager like PlayerData for a stream.
    /// </summary>
    public class AttachmentData
    {
        public bool enabled;
        public long totalBytes = 0;
        /// <summary>
        /// -1 means no packet yet.
        /// </summary>
        public int lastDataPacket = -1;
        public IAttachmentWriter AttachmentWriter;
        /// <summary>
        /// Packets that arrived ahead of their turn, by packet number.
        /// </summary>
        public Dictionary<int, byte[]> pushedBytes = new Dictionary<int, byte[]>();
        public Stopwatch lastSeenData = new Stopwatch();
    }
}
