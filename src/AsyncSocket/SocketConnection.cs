/*
 * Turns objects into framed packets on a TCPAsyncSocket and parses the incoming byte stream back
 * into objects. Send serializes the object, prepends the 9-byte header and hands the whole frame
 * to one socket send. socket_OnReceive appends bytes to rx and cuts out each complete frame for
 * Receive. Receive skips PING and unsupported formats, deserializes the payload and raises
 * OnReceiveMessage. A timer started by Flush compares the lastRecv and lastSend tick counts
 * against the two intervals.
 */
using System;
using System.Threading;
using CustomSerializer;

namespace AsyncSocket
{
    /// <summary>
    /// Objects in length-framed packets over one TCPAsyncSocket (see PacketHeader). Sends a PING packet when
    /// nothing was sent for transmitPingRate and closes the socket when nothing arrived for disconnectIfNoRecv.
    /// Receiving starts with Flush, once the owner has subscribed OnReceiveMessage.
    /// </summary>
    public class SocketConnection
    {
        private readonly TCPAsyncSocket socket;
        private readonly int disconnectIfNoRecvMs;
        private readonly int transmitPingRateMs;
        private Timer timer;
        /// <summary>
        /// These are Environment.TickCount values. They are compared by unchecked subtraction, so
        /// elapsed times stay correct when TickCount wraps past int.MaxValue.
        /// </summary>
        private int lastRecv, lastSend;
        private int nextUid;
        /// <summary>
        /// Holds received bytes not yet parsed into a packet. rxCount of them are valid, starting
        /// at index 0.
        /// </summary>
        private byte[] rx = new byte[4096];
        private int rxCount;

        public event OnReceiveMessageDel OnReceiveMessage;

        /// <summary>
        /// Stored for the caller; every packet here uses the compact serializer.
        /// </summary>
        public bool UseProtobufProtocol { get; set; }

        public SocketConnection(TCPAsyncSocket socket, TimeSpan disconnectIfNoRecv, TimeSpan transmitPingRate)
        {
            this.socket = socket;
            disconnectIfNoRecvMs = (int)disconnectIfNoRecv.TotalMilliseconds;
            transmitPingRateMs = (int)transmitPingRate.TotalMilliseconds;
            lastRecv = lastSend = Environment.TickCount;
            socket.OnReceive += socket_OnReceive;
        }

        public void Flush()
        {
            lock (this)
            {
                // Flush starts things only once; a second call, or a call after the socket closed,
                // does nothing.
                if (timer != null || !socket.IsConnected)
                    return;
                // The check period is a quarter of the shorter interval, but at least 10 ms. With
                // 10 s and 3 s it is 3000 / 4 = 750 ms.
                int period = Math.Max(10, Math.Min(disconnectIfNoRecvMs, transmitPingRateMs) / 4);
                // lastRecv is reset so the time before receiving started does not count toward the
                // no-receive timeout.
                lastRecv = Environment.TickCount;
                timer = new Timer(OnTimer, null, period, period);
            }
            socket.StartReceive();
        }

        internal uint NewUid()
        {
            // Interlocked gives concurrent callers distinct uids; the first one handed out is 1.
            return (uint)Interlocked.Increment(ref nextUid);
        }

        public void SendObject(object obj)
        {
            SendObject(obj, NewUid(), false);
        }

        public void SendObject(object obj, uint uid, bool isReply)
        {
            PACKET_DATA_FORMAT format = PACKET_DATA_FORMAT.COMPACT_SERIALIZED;
            if (isReply)
                format |= PACKET_DATA_FORMAT.REPLY;
            Send(format, uid, CompactSerializer.Serialize(obj));
        }

        private void Send(PACKET_DATA_FORMAT format, uint uid, byte[] payload)
        {
            byte[] frame = new byte[PacketHeader.Size + payload.Length];
            // The length field counts the bytes after itself. A 20-byte payload makes a 29-byte
            // frame with length 25.
            BitConverter.GetBytes((uint)(frame.Length - 4)).CopyTo(frame, 0);
            frame[4] = (byte)format;
            BitConverter.GetBytes(uid).CopyTo(frame, 5);
            payload.CopyTo(frame, PacketHeader.Size);
            // Every sent frame, PING included, restarts the ping countdown.
            lastSend = Environment.TickCount;
            socket.Send(frame);
        }

        private void OnTimer(object state)
        {
            int now = Environment.TickCount;
            // The close check comes first, so when both are due only the close happens.
            if (unchecked(now - lastRecv) > disconnectIfNoRecvMs)
                socket.Close("No data received for " + disconnectIfNoRecvMs / 1000.0 + " s");
            else if (unchecked(now - lastSend) >= transmitPingRateMs)
                Send(PACKET_DATA_FORMAT.PING, 0, new byte[0]);
        }

        private void socket_OnReceive(TCPAsyncSocket sock, byte[] data, int count)
        {
            lastRecv = Environment.TickCount;
            // The buffer grows to at least double its size, so a run of small reads does not
            // resize it each time.
            if (rx.Length < rxCount + count)
                Array.Resize(ref rx, Math.Max(rx.Length * 2, rxCount + count));
            Buffer.BlockCopy(data, 0, rx, rxCount, count);
            rxCount += count;

            int pos = 0;
            // The loop needs at least a full length field, and it stops if a handler closed the
            // socket during Receive.
            while (rxCount - pos >= 4 && socket.IsConnected)
            {
                uint length = BitConverter.ToUInt32(rx, pos);
                // A length below 5 cannot even hold the format and uid. The stream cannot be
                // realigned after that, so the socket is closed.
                if (length < PacketHeader.Size - 4)
                {
                    socket.Close("Bad packet length");
                    return;
                }
                // The frame is incomplete, so parsing waits for more bytes; the compaction below
                // keeps the partial frame.
                if (rxCount - pos - 4 < length)
                    break;
                PacketHeader header = new PacketHeader { length = length, format = (PACKET_DATA_FORMAT)rx[pos + 4], uid = BitConverter.ToUInt32(rx, pos + 5) };
                byte[] payload = new byte[length - (PacketHeader.Size - 4)];
                Buffer.BlockCopy(rx, pos + PacketHeader.Size, payload, 0, payload.Length);
                pos += 4 + (int)length;
                Receive(header, payload);
            }
            // The unparsed tail moves to the front. For example, 100 bytes buffered with one
            // 60-byte frame consumed leaves 40 bytes at index 0.
            rxCount -= pos;
            Buffer.BlockCopy(rx, pos, rx, 0, rxCount);
        }

        private void Receive(PacketHeader header, byte[] payload)
        {
            const PACKET_DATA_FORMAT unsupported = PACKET_DATA_FORMAT.NET_SERIALIZED | PACKET_DATA_FORMAT.COMPRESSED
                | PACKET_DATA_FORMAT.ENCRYPTED | PACKET_DATA_FORMAT.PROTOBUF_SERIALIZED;
            // Skipped packets have already refreshed lastRecv in socket_OnReceive, so PINGs keep
            // the link alive.
            if ((header.format & PACKET_DATA_FORMAT.PING) != 0 || (header.format & unsupported) != 0)
                return;
            object obj;
            try
            {
                // A payload that fails to deserialize is logged and dropped, and the connection
                // stays open.
                obj = CompactSerializer.Deserialize(payload);
            }
            catch (Exception ex)
            {
                FileLogLib.FileLog.Warning("SocketConnection: packet dropped, " + ex.Message);
                return;
            }
            // Handler exceptions are logged here, so they do not escape into the socket's receive
            // callback and stop its read loop.
            try
            {
                if (OnReceiveMessage != null)
                    OnReceiveMessage(this, obj, header, payload);
            }
            catch (Exception ex)
            {
                FileLogLib.FileLog.Error(ex.ToString());
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                if (timer != null)
                    timer.Dispose();
            }
            socket.OnReceive -= socket_OnReceive;
            socket.Close("Connection disposed");
        }
    }
}
