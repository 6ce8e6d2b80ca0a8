namespace TurboVUi
{
    public enum XCMP_CALLCTRL_REMOTE_ADDR_TYPE : byte
    {
        /// <summary>
        /// SAP, LMR_LogicalInvididualCallSAP or LMR_LogicalGroupCallSAP
        /// </summary>
        [StringValue("LOCAL_DEVICE")]
        LOCAL_DEVICE = 0x00,
        /// <summary>
        /// SAP, LMR_LogicalInvididualCallSAP or LMR_LogicalGroupCallSAP
        /// </summary>
        [StringValue("MOTOTRBO_ID")]
        MOTOTRBO_ID = 0x01,
        /// <summary>
        /// SAP, LMR_IpAddressSAP
        /// </summary>
        [StringValue("IPV4_ADDR")]
        IPV4_ADDR = 0x02,
        /// <summary>
        /// SAP, LMR_MdcIndividualCallSap
        /// </summary>
        [StringValue("MDC_ID")]
        MDC_ID = 0x05,
        /// <summary>
        /// SAP, LMR_PhoneNumberSAP
        /// </summary>
        [StringValue("PHONE_NUMBER")]
        PHONE_NUMBER = 0x07,
        /// <summary>
        /// SAP, LMR_QCIICallCodeSap
        /// </summary>
        [StringValue("QUIKCALLII")]
        QUIKCALLII = 0x0B,
        /// <summary>
        /// SAP, LMR_AccessDeAccessCodeSap
        /// </summary>
        [StringValue("ACCESS_DEACCESS_CODE")]
        ACCESS_DEACCESS_CODE = 0x0E,
    }

    /// <summary>
    /// From MCMSgAudioMode
    /// </summary>
    public enum XCMP_PWR_LEVEL : ushort
    {
        /// <summary>
        /// Corresponds to the device setting Power level 1W when radio is UHF.
        /// </summary>
        [StringValue("LOW")]
        LOW = 0,
        /// <summary>
        /// Corresponds to the device setting Power level 5W when radio is UHF.
        /// </summary>
        [StringValue("HIGH")]
        HIGH = 3
    }
}
