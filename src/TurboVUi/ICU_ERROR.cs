/*
 * Error codes where SUCCESS is 0 and the rest count up by one, ending with NO_UPDATES_TO_INSTALL
 * at 9.
 */
namespace TurboVUi
{
    public enum ICU_ERROR : int
    {
        SUCCESS = 0,
        RADIO_DISCONNECTED,
        SCAN_ENABLED,

        INVALID_LOGIN,
        INVALID_NETWORK,
        INVALID_MAC,
        PASSWORDS_NO_MATCH,
        INVALID_RADIO_TYPE,

        INVALID_LICENSE_KEY,
        NO_UPDATES_TO_INSTALL
    }
}
