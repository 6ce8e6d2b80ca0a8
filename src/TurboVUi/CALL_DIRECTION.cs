/*
 * Call direction states, including hang variants of TX and RX; NONE is the default.
 */
namespace TurboVUi
{
    public enum CALL_DIRECTION
    {
        NONE,
        TX,
        RX,
        TX_HANG,
        RX_HANG,
    }
}
