/*
 * Accepts TCP clients on one listening socket, with one BeginAccept outstanding at a time. Each
 * accept callback wraps the socket, adds it to clients, raises OnSocketAccept and then starts the
 * next accept. A client leaves the list only through its own OnClose, which also raises
 * OnSocketRemoval. Closing by RemoveSocket, by Dispose or by the remote side therefore all take
 * the same path.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace AsyncSocket
{
    /// <summary>
    /// Listens from construction on; every accepted socket is in GetAllClients until it closes.
    /// </summary>
    public class TCPAsyncSocketServer
    {
        private readonly Socket listener;
        private readonly List<TCPAsyncSocket> clients = new List<TCPAsyncSocket>();
        private bool isDisposed;

        public event OnSocketAcceptDel OnSocketAccept;
        public event OnSocketRemovalDel OnSocketRemoval;

        public TCPAsyncSocketServer(IPAddress address, int port)
        {
            listener = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(new IPEndPoint(address, port));
            listener.Listen(100);
            listener.BeginAccept(AcceptCallback, null);
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            TCPAsyncSocket socket;
            try
            {
                socket = new TCPAsyncSocket(listener.EndAccept(ar));
            }
            catch (Exception)
            {
                // After Dispose closes the listener, EndAccept fails and the loop stops without
                // starting another accept.
                if (isDisposed)
                    return;
                socket = null;
            }
            if (socket != null)
            {
                // OnClose is subscribed before the socket joins the list and before
                // OnSocketAccept, so even a close caused by the accept handler removes it.
                socket.OnClose += socket_OnClose;
                lock (clients)
                    clients.Add(socket);
                try
                {
                    if (OnSocketAccept != null)
                        OnSocketAccept(socket);
                }
                catch (Exception ex)
                {
                    FileLogLib.FileLog.Error(ex.ToString());
                }
            }
            // An EndAccept failure while not disposed skips only that client, and accepting
            // continues.
            try
            {
                if (!isDisposed)
                    listener.BeginAccept(AcceptCallback, null);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void socket_OnClose(TCPAsyncSocket socket, string closeReason)
        {
            lock (clients)
                clients.Remove(socket);
            if (OnSocketRemoval != null)
                OnSocketRemoval(socket, closeReason);
        }

        public IEnumerable<TCPAsyncSocket> GetAllClients()
        {
            lock (clients)
                return clients.ToArray();
        }

        public void RemoveSocket(TCPAsyncSocket socket, string closeReason)
        {
            socket.Close(closeReason);
        }

        public void Dispose()
        {
            isDisposed = true;
            listener.Close();
            // The loop runs over a snapshot, because each Close removes its socket from clients
            // through socket_OnClose.
            foreach (TCPAsyncSocket socket in GetAllClients())
                socket.Close("Server closed");
        }
    }
}
