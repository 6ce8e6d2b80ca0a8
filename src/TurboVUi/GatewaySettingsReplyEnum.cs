/*
 * Result codes for a gateway settings reply; FAILURE is zero, the default.
 */
namespace TurboVUi
{
    public enum GatewaySettingsReplyEnum
    {
        FAILURE = 0,
        SUCCESS = 1,
        INVALID_NETWORK = 2,
        NOT_ADMIN = 3,
    }
}
