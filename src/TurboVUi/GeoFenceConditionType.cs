namespace TurboVUi
{
    /// <summary>
    /// Used to describe the system defined GeoFence types.
    /// </summary>
    public enum GeoFenceConditionType : byte
    {
        SPEEDING,
        CONGESTION,
        ENTER,
        EXIT,
        STOP
    }
}
