/*
 * Declares a callback signature that takes a zone and a channel, each as a 16-bit unsigned number.
 */
namespace TurboVUi
{
    public delegate void OnMenuSelectZoneChannelDel(ushort zone, ushort chan);
}
