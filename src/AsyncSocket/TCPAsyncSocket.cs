/*
 * Wraps a connected Socket. StartReceive begins a loop in which each completed read goes to
 * OnReceive before the next read is issued. Reads therefore reach subscribers one at a time, in
 * stream order, through a reused 64 KB buffer. Send writes synchronously under a lock. A receive
 * or send error, a zero-byte read, or an explicit call all end in Close, and the closed flag lets
 * Close run only once.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AsyncSocket
{
    /// <summary>
    /// A connected TCP socket: asynchronous receive (started by StartReceive), sends in call order,
    /// and one OnClose when it closes for any reason.
    /// </summary>
    public class TCPAsyncSocket
    {
        private readonly Socket socket;
        private readonly byte[] buffer = new byte[65536];
        private readonly object sendLock = new object();
        private int closed;
        private int receiving;

        public event Action<TCPAsyncSocket, byte[], int> OnReceive;
        public event OnSocketRemovalDel OnClose;

        public IPEndPoint LocalEndPoint { get; private set; }
        public IPEndPoint RemoteEndPoint { get; private set; }

        public TCPAsyncSocket(Socket socket)
        {
            this.socket = socket;
            // Disables Nagle's algorithm, so small frames such as pings are not held back.
            socket.NoDelay = true;
            // The endpoints are captured now, so they stay readable after the socket is closed.
            LocalEndPoint = socket.LocalEndPoint as IPEndPoint;
            RemoteEndPoint = socket.RemoteEndPoint as IPEndPoint;
        }

        public bool IsConnected
        {
            get { return closed == 0; }
        }

        public void StartReceive()
        {
            // Only the first call starts the loop; later calls are ignored.
            if (Interlocked.Exchange(ref receiving, 1) == 0)
                BeginReceive();
        }

        private void BeginReceive()
        {
            try
            {
                socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ReceiveCallback, null);
            }
            catch (Exception ex)
            {
                Close(ex.Message);
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            int count;
            try
            {
                count = socket.EndReceive(ar);
            }
            catch (Exception ex)
            {
                Close(ex.Message);
                return;
            }
            if (count == 0)
            {
                Close("Connection closed by remote host");
                return;
            }
            // The next read reuses buffer, so subscribers must copy the count bytes before
            // returning.
            if (OnReceive != null)
                OnReceive(this, buffer, count);
            if (IsConnected)
                BeginReceive();
        }

        public bool Send(byte[] data)
        {
            if (!IsConnected)
                return false;
            try
            {
                // The lock keeps frames from concurrent senders from interleaving on the stream.
                lock (sendLock)
                    socket.Send(data);
                return true;
            }
            catch (Exception ex)
            {
                Close(ex.Message);
                return false;
            }
        }

        public void Close(string reason)
        {
            // Only the first of concurrent or repeated calls gets past the Exchange, so OnClose
            // fires once.
            if (Interlocked.Exchange(ref closed, 1) != 0)
                return;
            try
            {
                // Shutdown can throw when the connection is already broken. That is ignored so the
                // socket still gets closed and OnClose raised.
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
            try
            {
                if (OnClose != null)
                    OnClose(this, reason);
            }
            catch (Exception ex)
            {
                FileLogLib.FileLog.Error(ex.ToString());
            }
        }
    }
}
