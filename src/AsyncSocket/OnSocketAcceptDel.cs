namespace AsyncSocket
{
    /// <summary>
    /// A client socket was accepted by the server; it receives nothing until its connection starts.
    /// </summary>
    public delegate void OnSocketAcceptDel(TCPAsyncSocket socket);
}
