/*
 * Wave format codes; Unknown is zero, the enum's default value.
 */
namespace Shared
{
    public enum WaveFormatTag
    {
        Unknown = 0x0000,

        PCM = 0x0001,
        IEEE_Float = 0x0003,
        GSM610 = 0x0031,
    }
}
