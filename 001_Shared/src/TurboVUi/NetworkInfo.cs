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
        OpenGSM
    }
}
