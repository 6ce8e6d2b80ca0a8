using System;

namespace TurboVUi
{		// Microsoft.Design, CA1027
    /// <summary>
    /// MobiletCommon Message Flag Display Style Struct.
    /// 32 bit Bit field as follows
    /// Bit 0 = Bold	1 Default is not bold = 0
    /// Bit 1 = UnderLine
    /// Bit 2 = Invert
    /// Bit3-31 = Reserved for future.
    /// </summary>
    [Flags]
    public enum RadioDisplayStyleFlagsMsgEnum
    {
        None = 0x00,
        Bold = 0x01,
        UnderLine = 0x02,
        Invert = 0x04
    }
}
