namespace TurboVUi
{
    public enum Status_SystemMode
    {
        /// <summary>
        /// It is the default value.
        /// </summary>
        Unspecified = 0x00,
        /// <summary>
        /// Conventional mode.
        /// </summary>
        Conventional = '0',
        /// <summary>
        /// Trunking mode.
        /// </summary>
        Trunking = '1',

    };

    public enum Status_ChannelType
    {
        /// <summary>
        /// Undetermined.
        /// </summary>
        Unspecified = 0x00,

        /// <summary>
        /// Analog cha
        /// nel.
        /// </summary>
        Analog = 0x30,
        /// <summary>
        /// NEXEDGE channel.
        /// </summary>
        Nexedge = 0x31,
        /// <summary>
        /// Current channel is NEXEDGE but next digital status will be Analog (TI DMR Mixed-Mode).
        /// </summary>
        MixedMode_AnalogTx = 0x32,
        /// <summary>
        /// Current channel is Analog but next digital status will be NEXEDGE (TI DMR Mixed-Mode).
        /// </summary>
        MixedMode_NexedgeTx = 0x33
    }
}
