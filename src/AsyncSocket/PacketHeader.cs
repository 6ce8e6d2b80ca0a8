namespace AsyncSocket
{
    /// <summary>
    /// Header of a packet on the wire: length (uint32, bytes after it), format (PACKET_DATA_FORMAT byte),
    /// uid (uint32; a reply carries the uid of its request), then the payload.
    /// </summary>
    public class PacketHeader
    {
        public const int Size = 9;

        public uint length;
        public PACKET_DATA_FORMAT format;
        public uint uid;
    }
}
