/*
 * Client operating modes; Normal is zero and therefore the default.
 */
namespace TurboVUi
{
    public enum ClientMode
    {
        Normal = 0,
        IOSVoipOnly = 1,
    }
}
