/*
 * Small GPS enums for data source device and direction, GPS mode, inside/outside hit test
 * (byte-sized) and mapping accuracy; each starts at zero.
 */
namespace TurboVUi
{
    public enum GPSDataDevice
    {
        Radio = 0,
        Tallysman = 1,
    }

    public enum GPSDataDirection
    {
        Rx = 0,
        Tx = 1,
    }

    public enum GPS_MODE
    {
        AUTO = 0,
        MANUAL = 1,
        ARS_TRIGGERED = 2,
    }

    public enum HitTestProcedure : byte
    {
        INSIDE = 0,
        OUTSIDE = 1,
    }

    public enum MobileMappingMode
    {
        LowAccuracy = 0,
        HighAccuracy = 1,
    }
}
