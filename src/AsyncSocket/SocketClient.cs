/*
 * Manages one client-side TCP link. ConnectAsync opens a raw socket; on success, ConnectDone wraps
 * it in a TCPAsyncSocket and a SocketConnection, subscribes to messages and close, and then starts
 * receiving. Each incoming message goes through sockconn_OnReceiveMessage, which sends replies to
 * the waiting table by uid and everything else to the shared ObjectDispatcher. connectLock guards
 * the pending socket and the current socket/connection pair, and waiting has its own lock. When
 * the current socket closes, the pair is cleared, the connection is disposed, every waiter is
 * completed with null, and OnDisconnect fires.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AsyncSocket
{
    /// <summary>
    /// The client's link to one server. Handlers registered here stay across reconnects. A REPLY packet
    /// goes to the SendObjectToServerWait call with its uid, or to the handlers when nobody waits for it.
    /// </summary>
    public class SocketClient
    {
        private static readonly TimeSpan defaultWaitTimeout = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Given to SocketConnection as its no-receive timeout, and also used here as the give-up
        /// time for a connect attempt.
        /// </summary>
        private readonly TimeSpan disconnectIfNoRecv = TimeSpan.FromSeconds(10);
        private readonly TimeSpan transmitPingRate = TimeSpan.FromSeconds(3);
        private readonly ObjectDispatcher objDispatcher = new ObjectDispatcher();
        /// <summary>
        /// Maps a request uid to the completion callback of a pending SendObjectToServerWait. The
        /// entry is removed by whichever of reply, timeout or disconnect completes it first.
        /// </summary>
        private readonly Dictionary<uint, Action<object>> waiting = new Dictionary<uint, Action<object>>();
        private readonly object connectLock = new object();
        /// <summary>
        /// ConnectDone adopts a socket only while it is still this field. After a Disconnect or a
        /// newer ConnectAsync, an older attempt's result is thrown away.
        /// </summary>
        private Socket connecting;
        private TCPAsyncSocket socket;
        private SocketConnection sockconn;

        public event OnSocketConnectDel OnConnectAttempt;
        public event OnSocketDisconnectDel OnDisconnect;

        public IPEndPoint LocalEndPoint
        {
            // The field is read once into a local, so a close that nulls it between the check and
            // the call cannot cause a null reference.
            get { TCPAsyncSocket s = socket; return s != null ? s.LocalEndPoint : null; }
        }

        public IPEndPoint RemoteEndPoint
        {
            get { TCPAsyncSocket s = socket; return s != null ? s.RemoteEndPoint : null; }
        }

        public void RegisterObject<T>(OnReceiveMessageDel<T> del)
        {
            objDispatcher.RegisterObject<T>(del, true);
        }

        public void RegisterObject<T>(OnReceiveMessageDel<T> del, bool callAsync)
        {
            objDispatcher.RegisterObject<T>(del, callAsync);
        }

        /// <summary>
        /// Closes any current link, then connects; OnConnectAttempt fires once when the attempt ends,
        /// connected or not (an attempt gives up after the no-receive timeout).
        /// </summary>
        public void ConnectAsync(IPEndPoint host)
        {
            Disconnect(SocketError.Shutdown);
            Socket s = new Socket(host.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            lock (connectLock)
                connecting = s;
            // If the connect has neither succeeded nor failed after 10 s, closing the socket ends
            // the pending connect with an error, so ConnectDone still runs and reports the
            // attempt.
            Timer giveUp = new Timer(_ => s.Close(), null, disconnectIfNoRecv, Timeout.InfiniteTimeSpan);
            try
            {
                s.BeginConnect(host, ar =>
                {
                    giveUp.Dispose();
                    ConnectDone(s, ar);
                }, null);
            }
            catch (Exception)
            {
                // BeginConnect threw at once, so no callback will come; the failed attempt is
                // reported here instead.
                giveUp.Dispose();
                s.Close();
                RaiseConnectAttempt();
            }
        }

        private void ConnectDone(Socket s, IAsyncResult ar)
        {
            bool ok;
            SocketConnection conn = null;
            try
            {
                s.EndConnect(ar);
                ok = true;
            }
            catch (Exception)
            {
                ok = false;
            }
            lock (connectLock)
            {
                // A connect that succeeded after this attempt was replaced or cancelled is treated
                // as failed, and its socket is closed below.
                ok = ok && connecting == s;
                if (connecting == s)
                    connecting = null;
                try
                {
                    if (ok)
                    {
                        socket = new TCPAsyncSocket(s);
                        sockconn = conn = new SocketConnection(socket, disconnectIfNoRecv, transmitPingRate);
                        // Both subscriptions are made before Flush starts receiving, so no packet
                        // or close can arrive before its handler is attached.
                        conn.OnReceiveMessage += sockconn_OnReceiveMessage;
                        socket.OnClose += socket_OnClose;
                    }
                }
                catch (Exception)
                {
                    ok = false;
                    socket = null;
                    sockconn = null;
                }
            }
            if (ok)
                conn.Flush();
            else
                s.Close();
            RaiseConnectAttempt();
        }

        private void RaiseConnectAttempt()
        {
            try
            {
                if (OnConnectAttempt != null)
                    OnConnectAttempt(this);
            }
            catch (Exception ex)
            {
                FileLogLib.FileLog.Error(ex.ToString());
            }
        }

        private void socket_OnClose(TCPAsyncSocket closed, string closeReason)
        {
            SocketConnection conn;
            lock (connectLock)
            {
                // Close events from a socket that a newer connection has already replaced are
                // ignored, so they neither clear the new link nor fire OnDisconnect.
                if (closed != socket)
                    return;
                conn = sockconn;
                socket = null;
                sockconn = null;
            }
            conn.Dispose();
            Action<object>[] waiters;
            lock (waiting)
            {
                // The waiters are copied out and called outside the lock, because each one takes
                // the lock again to remove its own entry. w(null) completes a waiter with a null
                // reply and disposes its timer.
                waiters = new Action<object>[waiting.Count];
                waiting.Values.CopyTo(waiters, 0);
            }
            foreach (Action<object> w in waiters)
                w(null);
            if (OnDisconnect != null)
                OnDisconnect(this, closeReason);
        }

        private void sockconn_OnReceiveMessage(SocketConnection conn, object obj, PacketHeader header, byte[] data)
        {
            // A REPLY whose uid has no waiter (it timed out, or nobody waited for it) falls
            // through to the handlers like any other object.
            if ((header.format & PACKET_DATA_FORMAT.REPLY) != 0)
            {
                Action<object> waiter;
                lock (waiting)
                    waiting.TryGetValue(header.uid, out waiter);
                if (waiter != null)
                {
                    waiter(obj);
                    return;
                }
            }
            objDispatcher.DispatchObject(conn, obj, header, data);
        }

        public bool IsConnected()
        {
            TCPAsyncSocket s = socket;
            return s != null && s.IsConnected;
        }

        public void Disconnect(SocketError reason)
        {
            lock (connectLock)
            {
                if (connecting != null)
                    connecting.Close();
                connecting = null;
            }
            TCPAsyncSocket s = socket;
            if (s != null)
                s.Close(reason.ToString());
        }

        /// <summary>
        /// Sends when connected; otherwise the object is dropped.
        /// </summary>
        public void SendObjectToServer(object obj)
        {
            SocketConnection conn = sockconn;
            if (conn != null)
                conn.SendObject(obj);
        }

        public object SendObjectToServerWait(object obj)
        {
            return SendObjectToServerWait(obj, defaultWaitTimeout);
        }

        /// <summary>
        /// Returns the reply, or null after the timeout or when the link is (or goes) down.
        /// </summary>
        public object SendObjectToServerWait(object obj, TimeSpan timeout)
        {
            object reply = null;
            // The callback sets the event on reply, timeout or disconnect, and WaitOne blocks the
            // caller until then.
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                SendObjectToServerWait(obj, timeout, r => { reply = r; done.Set(); });
                done.WaitOne();
            }
            return reply;
        }

        /// <summary>
        /// Calls back once, with the reply or with null (timeout / no link).
        /// </summary>
        public void SendObjectToServerWait(object obj, TimeSpan timeout, Action<object> callback)
        {
            SocketConnection conn = sockconn;
            if (conn == null)
            {
                callback(null);
                return;
            }
            // The uid comes from the connection's own counter; the server's reply carries it back
            // so it can be matched in waiting.
            uint uid = conn.NewUid();
            Timer timer = null;
            Action<object> done = null;
            // Only the first call that still finds uid in waiting gets past the Remove. A reply
            // racing the timer or a disconnect therefore calls back exactly once.
            done = reply =>
            {
                lock (waiting)
                {
                    if (!waiting.Remove(uid))
                        return;
                }
                if (timer != null)
                    timer.Dispose();
                callback(reply);
            };
            // The entry is registered before sending, so a fast reply cannot arrive before the
            // entry exists.
            lock (waiting)
                waiting[uid] = done;
            // If a reply runs done before timer is assigned, the timer is not disposed. It still
            // fires later, finds the entry gone and returns.
            timer = new Timer(_ => done(null), null, timeout, Timeout.InfiniteTimeSpan);
            conn.SendObject(obj, uid, false);
            // If the link closed or was replaced around this send, socket_OnClose may have
            // completed the waiters before this entry was added. The entry is finished with null
            // now rather than at the timeout.
            if (sockconn != conn)
                done(null);
        }

        public void Dispose()
        {
            Disconnect(SocketError.Shutdown);
        }
    }
}
