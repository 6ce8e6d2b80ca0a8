using System.Net;

namespace TurboVUi
{
    /// <summary>
    /// Address and port of a gateway.
    /// </summary>
    public class TurboVUiEndPoint : IPEndPoint
    {
        public TurboVUiEndPoint(IPAddress address, int port) : base(address, port) { }
    }
}
