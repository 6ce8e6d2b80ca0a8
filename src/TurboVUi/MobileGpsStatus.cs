/*
 * Byte GPS availability status; zero means no information is available.
 */
namespace TurboVUi
{
    public enum MobileGpsStatus : byte
    {
        NoInformationAvailable = 0x00,
        GPS = 0x01,
        NoSatOnDevice = 0x02,
        DisabledOnDevice = 0x03
    }
}
