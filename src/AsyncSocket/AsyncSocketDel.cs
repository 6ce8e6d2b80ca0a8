namespace AsyncSocket
{
    /// <summary>
    /// Local relay to client for connect to remote server.
    /// </summary>
    /// <param name="client">The client connected to the server.</param>
    public delegate void OnSocketConnectDel(SocketClient client);

    /// <summary>
    /// Local relay to client for disconnecting from remote server.
    /// </summary>
    /// <param name="client">The client that disconnected.</param>
    public delegate void OnSocketDisconnectDel(SocketClient client, string closeReason);

    /// <summary>
    /// The generic delegate used for socket connection structures
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sockconn"></param>
    /// <param name="msg"></param>
    /// <param name="data"></param>
    public delegate void OnReceiveMessageDel<T>(SocketConnection sockconn, T msg, ReceiveMessageData<T> data);
}
