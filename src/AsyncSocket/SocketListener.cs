/*
 * Runs a TCP server on a port and wraps each accepted socket in a SocketConnection, keeping a
 * lookup between the two in both directions. Accept and removal events from the server update that
 * lookup, rebuild an array snapshot of connections and raise the connect and disconnect events.
 * Incoming messages pass the AllowReceiveObject hook and then go to an ObjectDispatcher, which
 * calls handlers added through RegisterObject. Outgoing sends pass the AllowSendObject hook per
 * connection. Start must run before CloseClientSocket, since that method uses the server it
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Shared;

namespace AsyncSocket
{
    public class SocketListener
    {
        TCPAsyncSocketServer server;
        /// <summary>
        /// Looked up by socket in the server events and by connection in CloseClientSocket.
        /// </summary>
        private PairHash<TCPAsyncSocket, SocketConnection> hash = new PairHash<TCPAsyncSocket, SocketConnection>();
        public delegate void OnClientConnectDel(SocketConnection s);
        public delegate void OnClientDisconnectDel(SocketConnection s, String closeReason);
        public event OnClientConnectDel OnClientConnect;
        public event OnClientDisconnectDel OnClientDisconnect;
        public event Action<Exception, SocketConnection, object, PacketHeader, byte[]> OnException;
        /// <summary>
        /// The constructor replaces these defaults with its arguments; each new SocketConnection
        /// receives both values.
        /// </summary>
        private TimeSpan disconnectIfNoRecv = TimeSpan.FromSeconds(10);
        private TimeSpan transmitPingRate = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Replaced as a whole under the lock rather than changed in place; it starts empty so
        /// GetActiveConnections never returns null before the first client.
        /// </summary>
        SocketConnection[] tempConnectionList = new SocketConnection[0];
        ObjectDispatcher objDispatcher = new ObjectDispatcher();
        private bool isDisposed = false;
        
        public SocketListener(TimeSpan disconnectIfNoRecv, TimeSpan transmitPing)
        {
            this.disconnectIfNoRecv = disconnectIfNoRecv;
            this.transmitPingRate = transmitPing;
            objDispatcher.OnException += ObjDispatcher_OnException;
        }

        /// <summary>
        /// Handler exceptions go to OnException subscribers when there are any; otherwise they are
        /// only written to the error log.
        /// </summary>
        private void ObjDispatcher_OnException(Exception ex, SocketConnection sock, object obj, PacketHeader header, byte[] data)
        {
            if (OnException != null)
                OnException(ex, sock, obj, header, data);
            else
                FileLogLib.FileLog.Error(ex.ToString());
        }

        public int Port { get; private set; }
         
        /// <summary>
        /// Calling Start again disposes the previous server and detaches its handlers before a new
        /// server is bound to all interfaces on the given port.
        /// </summary>
        public void Start(int port)
        {
            this.Port = port;

            if (server != null)
            {
                server.Dispose();
                server.OnSocketAccept -= server_OnSocketAccept;
                server.OnSocketRemoval -= server_OnSocketRemoval;
                server = null;
            }
            
            server = new TCPAsyncSocketServer(IPAddress.Any, port);
            server.OnSocketAccept += server_OnSocketAccept;
            server.OnSocketRemoval += server_OnSocketRemoval;
        }

    

        private void server_OnSocketAccept(TCPAsyncSocket socket)
        {
            // Accept events that arrive after Dispose are ignored, so no connection is created for
            // them.
            if (isDisposed)
                return;

            // a new client has connected...

            SocketConnection sockconn = new SocketConnection(socket, disconnectIfNoRecv, transmitPingRate);

            // The mapping exists before OnClientConnect fires, so a subscriber can already pass
            // this connection to CloseClientSocket.
            hash.Add(socket, sockconn);

            sockconn.OnReceiveMessage += sockconn_OnReceiveMessage;

            // update our client connection array so the gui can update the list of connected clients
            UpdateConnectionList();

            if (OnClientConnect != null)
                OnClientConnect(sockconn);

            // Flush runs only after all OnClientConnect subscribers have returned.
            sockconn.Flush();
            
        }


        /// <summary>
        /// Sockets without a mapped connection are ignored. Otherwise the message handler is
        /// detached before disposal, so no further messages from this connection reach the
        /// dispatcher, and the snapshot is rebuilt before OnClientDisconnect receives the reason.
        /// </summary>
        private void server_OnSocketRemoval(TCPAsyncSocket socket, string closeReason)
        {
            if (socket != null)
            {
                SocketConnection conn = hash.Get(socket);
                if (conn != null)
                {
                    conn.OnReceiveMessage -= sockconn_OnReceiveMessage;
                    
                    conn.Dispose();
                    hash.Remove(conn);

                    // update our client connection array so the gui can update the list of connected clients
                    UpdateConnectionList();

                    if (OnClientDisconnect != null)
                        OnClientDisconnect(conn, closeReason);
                }
            }
        }

        /// <summary>
        /// Connections no longer in the lookup are ignored; closing is handed to the server with
        /// the given reason.
        /// </summary>
        public void CloseClientSocket(SocketConnection sockconn, String closeReason)
        {
            TCPAsyncSocket sock = hash.Get(sockconn);
            if (sock != null)
                server.RemoveSocket(sock, closeReason);
        }

        /// <summary>
        /// Order follows the server's client list, and sockets without a SocketConnection are
        /// skipped; only the swap of the array is done under the lock.
        /// </summary>
        private void UpdateConnectionList()
        {
            List<SocketConnection> connections = new List<SocketConnection>();

            foreach (TCPAsyncSocket socket in server.GetAllClients())
            {
                SocketConnection c = hash.Get(socket);
                if (c != null)
                    connections.Add(c);
            }

            lock (this)
            {
                tempConnectionList = connections.ToArray();
            }

        }

   
       
        /// <summary>
        /// Registers a receive delegate for a object with of a given type.
        /// </summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="del">The delegate.</param>
        public void RegisterObject<T>(OnReceiveMessageDel<T> del)
        {
            // This overload always runs the handler on a task rather than on the receiving thread.
            objDispatcher.RegisterObject<T>(del, true);
        }

        /// <summary>
        /// Registers a receive delegate for a object with of a given type.
        /// </summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="del">The delegate.</param>
        /// <param name="callAsync">if set to <c>true</c> [call in worker thread].</param>
        public void RegisterObject<T>(OnReceiveMessageDel<T> del, bool callAsync)
        {
            objDispatcher.RegisterObject<T>(del, callAsync);
        }

        /// <summary>
        /// Returns the current array itself; a caller keeps a stable set because rebuilds assign a
        /// new array instead of changing this one.
        /// </summary>
        public SocketConnection[] GetActiveConnections()
        {
            lock (this)
            {
                return tempConnectionList;
            }
        }


        /// <summary>
        /// Override point: the base allows every incoming message, and a false result drops the
        /// message without dispatching it.
        /// </summary>
        public virtual bool AllowReceiveObject(SocketConnection sockconn, Object msg)
        {
            return true;
        }

        /// <summary>
        /// Checked per connection by every SendObjectTo overload and by SendObjectToAll; the base
        /// allows all sends.
        /// </summary>
        public virtual bool AllowSendObject(SocketConnection sockconn, Object msg)
        {
            return true;
        }

        ~SocketListener()
        {
            this.Dispose();
        }

        /// <summary>
        /// The flag is set first so accept events arriving during or after shutdown are dropped;
        /// the lookup is then emptied.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
            GC.SuppressFinalize(this);
            if (server != null)
                server.Dispose();
            hash.Clear();
        }

        
        private void sockconn_OnReceiveMessage(SocketConnection sockconn, object obj, PacketHeader header, byte[] data)
        {
            obj.GetType();
            if (AllowReceiveObject(sockconn, obj))
                objDispatcher.DispatchObject(sockconn, obj, header, data);
        }

        /// <summary>
        /// Sends the object to the client (SocketConnection)
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void SendObjectTo(SocketConnection sockconn, Object obj)
        {
            if (AllowSendObject(sockconn, obj))
                sockconn.SendObject(obj);
        }

        /// <summary>
        /// Each connection is checked on its own, so one refused connection does not stop the
        /// others from receiving.
        /// </summary>
        public void SendObjectTo(SocketConnection[] sockconns, Object obj)
        {
            foreach (var s in sockconns)
            {
                if (AllowSendObject(s, obj))
                    s.SendObject(obj);
            }
        }

        public void SendObjectToAll(Object obj)
        {

            // Uses the snapshot, so clients accepted while the loop runs are not included.
            SocketConnection[] sockconns = GetActiveConnections();

            foreach (var s in sockconns)
            {
                if (AllowSendObject(s, obj))
                    s.SendObject(obj);
            }
        }


  


     


    }
}
