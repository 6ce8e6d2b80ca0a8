namespace AsyncSocket
{
    /// <summary>
    /// Local relay to client for connect to remote server.
    /// </summary>
    /// <param name="">The client connected to the server.</param>
    public delegate void OnSocketConnectDel(SocketClient client);

    /// <summary>
    /// Local relay to client for disconnecting from remote server.
    /// </summary>
    /// <param name="">The client that disconnected.</param>
    public delegate void OnSocketDisconnectDel(SocketClient client, string closeReason);

    /// <summary>
    /// The generic deletegate used for socket connection structures
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="connection"></param>
    /// <param name="message"></param>
    /// <param name="data"></param>
    public delegate void OnReceiveMessageDel<T>(SocketConnection sockconn, T msg, ReceiveMessageData<T> data);
}
