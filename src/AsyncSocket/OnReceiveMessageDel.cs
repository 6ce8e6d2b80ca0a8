namespace AsyncSocket
{
    /// <summary>
    /// Delegate for when the SocketConnection receives data.
    /// </summary>
    /// This method should take raw data and check it against what is expected to
    /// make sure the data is what it says it is.
    /// IE: an incoming packet from someone forges ID 0 pretending to be the admin (Login message).
    public delegate void OnReceiveMessageDel(SocketConnection sockconn, object obj, PacketHeader packetHeader, byte[] data);
}
