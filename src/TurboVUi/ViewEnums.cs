/*
 * Enums for feature roles, connection test type, mobile view mode and radio connection type.
 * Unknown is -1, so Usb is 0 and the default test type; connection types after Intercom = 3
 * continue implicitly at 4, 5 and 6.
 */
namespace TurboVUi
{
    public enum FeatureRoles
    {
        System,
        Voice,
        Data,
        Display,
        Control,
        Statuses,
        Remote,
        Gps,
    }
    public enum RadioConnectionTestType
    {
        Unknown = -1,
        Usb,
        Serial,
        Generic
    }

    public enum MobileViewMode
    {
        SubscriberViewMode,
        ChannelScanViewMode,
        HybridMode
    }
    public enum RadioConnectionType
    {
        None = 0,
        Mototrbo = 1,
        NEXEDGE = 2,
        Intercom = 3,
        Icom,
        HyteraRepeater,
        HyteraMobile,
    }
}
