/*
 * Wraps a typed message callback so a dispatcher can call it through a non-generic base with the
 * message as object. Call stamps the time, then runs InvokeCallback either on a task started with
 * Task.Factory.StartNew or inline on the calling thread. InvokeCallback logs a warning when the
 * wait before running reached 100 ms or the callback itself took 5 ms or more. It casts the
 * message to T and passes a ReceiveMessageData, whose Reply answers over the same connection.
 */
using System;
using System.Threading.Tasks;

namespace AsyncSocket
{
    /// <summary>
    /// Bundles the connection, typed message and raw bytes for a handler; the header stays private
    /// and is used only by Reply to tag answers.
    /// </summary>
    public class ReceiveMessageData<T>
    {
        public SocketConnection SocketConnection { get; private set; }
        public T Msg { get; private set; }
        public byte[] RawData { get; private set; }
        private PacketHeader header;


        public ReceiveMessageData(SocketConnection sockconn, T msg,  PacketHeader header, byte[] data)
        {
            this.SocketConnection = sockconn;
            this.Msg = msg;
            this.header = header;
            this.RawData = data;
        }

        /// <summary>
        /// Sends replyObj over the connection that delivered the message, tagged with the incoming
        /// header's uid; does nothing when either the connection or replyObj is null.
        /// </summary>
        public void Reply(object replyObj)
        {
            if (SocketConnection != null && replyObj != null)
                SocketConnection.SendObject(replyObj, header.uid, true);
        }
    }

    /// <summary>
    /// The shared base lets handlers for different message types be stored together and called with
    /// one signature.
    /// </summary>
    public abstract class MessageHandleAbs
    {
        public abstract void Call(SocketConnection sockconn, object msg, PacketHeader header, byte[] data);
    }

    public class MessageHandle<T> : MessageHandleAbs
    {
        OnReceiveMessageDel<T> callback = null;

        public MessageHandle(OnReceiveMessageDel<T> callback) : this(callback, true)
        {

        }

        bool callAsync = true;

        public MessageHandle(OnReceiveMessageDel<T> callback, bool callAsync)
        {
            this.callback = callback;
            this.callAsync = callAsync;
        }

        /// <summary>
        /// startTime is taken before scheduling so InvokeCallback can measure how long a queued
        /// task waited to start.
        /// </summary>
        public override void Call(SocketConnection sockconn, object msg, PacketHeader header, byte[] rawData)
        {
            DateTime startTime = DateTime.UtcNow;

            if (callAsync)
                Task.Factory.StartNew(() => InvokeCallback(sockconn, msg, header, rawData, startTime));
            else
                InvokeCallback(sockconn, msg, header, rawData, startTime);
        }

        private void InvokeCallback(SocketConnection sockconn, object msg, PacketHeader header, byte[] rawData, DateTime startTime)
        {
            TimeSpan asyncCallTime = DateTime.UtcNow.Subtract(startTime);
            // For example, a task that starts 120 ms after Call is logged as 120 ms; on the inline
            // path the gap is normally near zero.
            if (asyncCallTime.TotalMilliseconds >= 100)
                FileLogLib.FileLog.Warning(String.Format("ASYNC CALLBACK > 100ms: {0},  {1} ms", msg.GetType().Name, (int)asyncCallTime.TotalMilliseconds));

            if (callback != null)
            {
                DateTime start = DateTime.UtcNow;
                // The (T)msg cast throws InvalidCastException if msg is not a T; with no callback,
                // nothing runs and no timing warning is written.
                var data = new ReceiveMessageData<T>(sockconn, (T)msg, header, rawData);
                callback(sockconn, (T)msg, data);
                TimeSpan ts = DateTime.UtcNow.Subtract(start);

                if (ts.TotalMilliseconds >= 5)
                    FileLogLib.FileLog.Warning(String.Format("PROCCESS MESSAGE > 5ms: {0},  {1} ms", msg.GetType().Name, (int)ts.TotalMilliseconds));
            }
        }
    }




}
