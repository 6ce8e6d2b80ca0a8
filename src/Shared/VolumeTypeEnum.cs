/*
 * Volume categories with explicit values, so each member's number stays fixed.
 */
namespace Shared
{
    public enum VolumeTypeEnum
    {
        Intercom = 0,
        Select = 1,
        Unselect = 2,
        ChannelResource = 3,
        PcCrossMute = 4,
        MuteDispatchRadios = 5,
        MuteSameSource = 6,
    }
}
