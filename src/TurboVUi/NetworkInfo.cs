/*
 * Byte enums for operating system type and audio compression, where NONE is zero, plus two
 * serializable network info types.
 */
namespace TurboVUi
{
    public enum SystemType : byte
    {
        Windows,
        Linux
    }

    public enum AudioFormatCompression : byte
    {
        NONE,

        MSGSM610,
        GZIP,
        OpenGSM,
        OPUS
    }

    [System.Serializable]
    public class NetworkInfo
    {
    }

    [System.Serializable]
    public class RadioNetworkInfo
    {
    }
}
