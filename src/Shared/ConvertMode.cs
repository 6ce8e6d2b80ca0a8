/*
 * Selects the audio conversion direction between PCM and GSM.
 */
namespace Shared
{
    public enum ConvertMode
    {
        PCMToGSM = 0,
        GSMToPCM = 1,
    }
}
