namespace AsyncSocket
{
    /// <summary>
    /// A socket was closed (by either side, a send/receive error, or RemoveSocket).
    /// </summary>
    public delegate void OnSocketRemovalDel(TCPAsyncSocket socket, string closeReason);
}
