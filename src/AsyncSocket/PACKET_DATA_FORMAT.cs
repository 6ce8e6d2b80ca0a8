/*
 * Bit flags describing packet data; each member is a distinct bit, so values combine with OR.
 */
using System;

namespace AsyncSocket
{
    [Flags]
    public enum PACKET_DATA_FORMAT : byte
    {
        NET_SERIALIZED = 0x01,
        COMPACT_SERIALIZED = 0x02,
        COMPRESSED = 0x04,
        ENCRYPTED = 0x08,
        REPLY = 0x10,
        PING = 0x20,
        PROTOBUF_SERIALIZED = 0x80,
    }
}
