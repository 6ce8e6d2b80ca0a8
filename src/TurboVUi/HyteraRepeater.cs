/*
 * Defines byte-sized codes for repeater kind, slot kind, call type and slot number, with
 * missing-documentation warning 1591 turned off until the restore below.
 */
#pragma warning disable 1591

namespace TurboVUi
{
    public enum HyteraRepeaterType : byte
    {
        Analog = 0x01,
        Digital = 0x02,
    }

    public enum HyteraRepeaterSlotType : byte
    {
        SingleSlot = 0x01, // Analog
        Primary = 0x02,    // Digital
        Secondary = 0x03   // Digital
    }

    public enum HyteraCallType : byte
    {
        Private = 0x01,
        Group = 0x02,
        AllCall = 0x03
    }

    /// <summary>
    /// Values start at 1, so a zero byte matches no named slot.
    /// </summary>
    public enum RepeaterSlot : byte
    {
        Slot1 = 0x01,
        Slot2 = 0x02
    }
}

#pragma warning restore 1591
