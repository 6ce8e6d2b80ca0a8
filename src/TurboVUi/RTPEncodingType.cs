/*
 * Byte codes for RTP audio encodings, with fixed non-contiguous values.
 */
namespace TurboVUi
{
    public enum RTPEncodingType : byte
    {
        PCMU_8000 = 0,
        GSM = 3,
        G722 = 9,
        PCMU_11025 = 96,
        PCML_8000 = 97,
        PCML_11025 = 98,
    }
}
