/*
 * Registers a fixed table of message and data types with CompactSerializer, pairing each type with
 * a number, then checks the whole table by building, serializing and deserializing a default
 * instance of each registered type. The hasInit flag means only the first Init call does this
 * work. Because the check runs inside Init, a type that cannot be created or round-tripped makes
 * Init itself throw rather than failing later at first use.
 */
using System;
using CustomSerializer;

namespace TurboVUi
{
    public class RegisterTypes
    {
        /// <summary>
        /// Static, so the guard covers the whole process; it is set before any registration, so if
        /// a RegisterType call or the round-trip test throws, the flag stays true and later Init
        /// calls return without retrying.
        /// </summary>
        static bool hasInit = false;
        public static void Init()
        {
            if (hasInit)
                return;
            hasInit = true;

            // The number given to each type is its key in the serializer's table; Deserialize
            // below receives only bytes, so the type must be recoverable from the buffer, and
            // renumbering an existing pairing would make data written under the old number read
            // differently. Each number appears once in this table.
            CompactSerializer.RegisterType(14, typeof(ICUProbe));
            CompactSerializer.RegisterType(15, typeof(ICUProbeResponse));
            CompactSerializer.RegisterType(16, typeof(ICUGetSettings));
            CompactSerializer.RegisterType(17, typeof(ICUGetSettingsResponse));
            CompactSerializer.RegisterType(18, typeof(ICUSetSettings));
            CompactSerializer.RegisterType(19, typeof(ICUSetSettingsResponse));
            // Hex ids: 0x114 and 0x115 are 276 and 277, filling the gap between 275 and 278
            // further down, and 0x64 two lines below is 100, between 99 and 106.
            CompactSerializer.RegisterType(0x114, typeof(ICURestartGatewayRequest));
            CompactSerializer.RegisterType(0x115, typeof(ICUStartSambaRequest));
            CompactSerializer.RegisterType(0x64, typeof(ICUStartFileWebServerRequest));

            CompactSerializer.RegisterType(20, typeof(GetGatewaySettingsMsg));
            CompactSerializer.RegisterType(21, typeof(SetGatewaySettingsMsg));
            CompactSerializer.RegisterType(22, typeof(GatewaySettingsReplyMsg));
            // PCUserEx derives from User yet is registered separately under 24, next to User's 23,
            // so each of the two types has its own key.
            CompactSerializer.RegisterType(23, typeof(User));
            CompactSerializer.RegisterType(24, typeof(PCUserEx));
            CompactSerializer.RegisterType(25, typeof(UserAccount));
            CompactSerializer.RegisterType(26, typeof(RadioAlias));
            // Zone holds an array of Channel and both are registered, Channel under 27 and Zone
            // under 28; the round-trip test builds a Zone whose channels array is empty, so it
            // does not exercise a filled array.
            CompactSerializer.RegisterType(27, typeof(Channel));
            CompactSerializer.RegisterType(28, typeof(Zone));
            CompactSerializer.RegisterType(29, typeof(LoginRequest));
            CompactSerializer.RegisterType(30, typeof(LoginReply));
            CompactSerializer.RegisterType(31, typeof(RadioStateChangeMsg));
            CompactSerializer.RegisterType(32, typeof(RadioDisplayMsg));
            CompactSerializer.RegisterType(33, typeof(RequestToSendAudioMsg));
            CompactSerializer.RegisterType(34, typeof(RequestToSendAudioReplyMsg));
            CompactSerializer.RegisterType(35, typeof(AudioStreamBeginMsg));
            CompactSerializer.RegisterType(36, typeof(AudioStreamDataMsg));
            CompactSerializer.RegisterType(37, typeof(AudioStreamEndMsg));
            CompactSerializer.RegisterType(38, typeof(RemoveHistoryEventMsg));
            CompactSerializer.RegisterType(39, typeof(PressButtonMsg));
            CompactSerializer.RegisterType(40, typeof(CallStatusChangeMsg));
            CompactSerializer.RegisterType(41, typeof(IndicatorUpdateMsg));
            CompactSerializer.RegisterType(42, typeof(CallAlertMsg));
            CompactSerializer.RegisterType(43, typeof(CallAlertReplyMsg));
            CompactSerializer.RegisterType(44, typeof(ExitCallAlertMsg));
            CompactSerializer.RegisterType(45, typeof(ChangePasswordMsg));
            CompactSerializer.RegisterType(46, typeof(ServerReplyMsg));
            CompactSerializer.RegisterType(47, typeof(UserAvailabilityStruct));
            CompactSerializer.RegisterType(48, typeof(UserStatusChangeMsg));
            CompactSerializer.RegisterType(49, typeof(PCUserExAvailableMsg));
            CompactSerializer.RegisterType(50, typeof(PCUserExUnavailableMsg));
            // Number 51 is not used; the sequence continues at 52.
            CompactSerializer.RegisterType(52, typeof(GetServerSettingsMsg));
            CompactSerializer.RegisterType(53, typeof(ConfigLicenseKeyMsg));
            CompactSerializer.RegisterType(54, typeof(GatewaySettingsMsg));
            CompactSerializer.RegisterType(55, typeof(EmergencyReceiveMsg));
            CompactSerializer.RegisterType(56, typeof(EmergencyStateMsg));
            CompactSerializer.RegisterType(57, typeof(ScanStateMsg));
            CompactSerializer.RegisterType(58, typeof(MonitorStateMsg));
            CompactSerializer.RegisterType(59, typeof(RestartRadioMsg));
            CompactSerializer.RegisterType(60, typeof(PwrStateMsg));
            CompactSerializer.RegisterType(61, typeof(ChannelZoneStateMsg));
            CompactSerializer.RegisterType(62, typeof(DisconnectClientMsg));
            CompactSerializer.RegisterType(63, typeof(ChannelZoneNameUpdateMsg));
            CompactSerializer.RegisterType(64, typeof(ReceiveTextMsg));
            CompactSerializer.RegisterType(65, typeof(SendTextMsg));
            CompactSerializer.RegisterType(66, typeof(OnSendTextMsg));
            CompactSerializer.RegisterType(67, typeof(AckTextMsg));
            CompactSerializer.RegisterType(68, typeof(GWHistoryEvent));
            CompactSerializer.RegisterType(69, typeof(GWAudioHistoryEvent));
            CompactSerializer.RegisterType(70, typeof(GWTextHistoryEvent));
            CompactSerializer.RegisterType(71, typeof(GWCallAlertHistoryEvent));
            CompactSerializer.RegisterType(72, typeof(GWEmergencyHistoryEvent));
            CompactSerializer.RegisterType(73, typeof(GetPreviousHistoryEventsMsg));
            CompactSerializer.RegisterType(74, typeof(HistoryAudioFileStartMsg));
            CompactSerializer.RegisterType(75, typeof(HistoryAudioFileStopMsg));
            CompactSerializer.RegisterType(76, typeof(HistoryAudioFileStateChangeMsg));
            CompactSerializer.RegisterType(77, typeof(HistoryAudioFileDataMsg));
            CompactSerializer.RegisterType(78, typeof(RebootGatewayMsg));
            CompactSerializer.RegisterType(79, typeof(RemoteAssistanceMsg));
            CompactSerializer.RegisterType(80, typeof(RemoteAssistanceReplyMsg));
            CompactSerializer.RegisterType(81, typeof(EnterMenuMsg));
            CompactSerializer.RegisterType(82, typeof(EnableRadioMsg));
            CompactSerializer.RegisterType(83, typeof(DisableRadioMsg));
            CompactSerializer.RegisterType(84, typeof(RemoteMonitorRadioMsg));
            CompactSerializer.RegisterType(85, typeof(RemoteCheckRadioMsg));
            CompactSerializer.RegisterType(86, typeof(PingMsg));
            CompactSerializer.RegisterType(87, typeof(PingReplyMsg));
            CompactSerializer.RegisterType(88, typeof(UpdateGatewayTimeMsg));
            CompactSerializer.RegisterType(89, typeof(ExitClientApplicationMsg));
            CompactSerializer.RegisterType(90, typeof(GatewayNameMsg));
            CompactSerializer.RegisterType(91, typeof(RadioFirmwareVersMsg));
            CompactSerializer.RegisterType(92, typeof(ServerUpgradeMsg));
            // 102 is registered out of numeric order, right after 92; the number is passed
            // explicitly, so the order of these calls does not affect it, and 93 follows on the
            // next line.
            CompactSerializer.RegisterType(102, typeof(ServerUpgradeReplyMsg));
            CompactSerializer.RegisterType(93, typeof(IndicatorsUpdateMsg));
            CompactSerializer.RegisterType(94, typeof(RemoteCheckRadioResponseMsg));
            CompactSerializer.RegisterType(95, typeof(GatewayRadioIdMsg));
            CompactSerializer.RegisterType(96, typeof(ImmediateLocationRequestMsg));
            CompactSerializer.RegisterType(97, typeof(ImmediateLocationResponseMsg));
            CompactSerializer.RegisterType(98, typeof(ServerConnectMsg));
            CompactSerializer.RegisterType(99, typeof(ClientNotifyMsg));
            // Numbers 101 and 103 to 105 do not appear in this table; 100 is taken by the 0x64
            // entry above.
            CompactSerializer.RegisterType(106, typeof(LocationMsg));
            CompactSerializer.RegisterType(107, typeof(PingDataMsg));
            CompactSerializer.RegisterType(108, typeof(SendEmergencyMsg));
            CompactSerializer.RegisterType(109, typeof(SetTestParamsMsg));
            CompactSerializer.RegisterType(110, typeof(ClearLogFilesMsg));
            CompactSerializer.RegisterType(111, typeof(RemoteDebugMsg));
            CompactSerializer.RegisterType(112, typeof(SetGPSTestParamsMsg));
            CompactSerializer.RegisterType(113, typeof(CallStatsMsg));
            CompactSerializer.RegisterType(114, typeof(ARSDataMsg));
            CompactSerializer.RegisterType(115, typeof(GPSDataMsg));
            CompactSerializer.RegisterType(116, typeof(SetClientModeMsg));
            // The table jumps from 116 to 119 here and later from 121 to 130.
            CompactSerializer.RegisterType(119, typeof(PatchUpdateMsg));
            CompactSerializer.RegisterType(120, typeof(PatchUpdateReplyMsg));
            CompactSerializer.RegisterType(121, typeof(ICUUserAccount));
            CompactSerializer.RegisterType(130, typeof(GenericZone));
            CompactSerializer.RegisterType(131, typeof(GenericChannel));
            CompactSerializer.RegisterType(132, typeof(RadioDisplay2Msg));
            CompactSerializer.RegisterType(133, typeof(RadioDisplayLineMsg));
            CompactSerializer.RegisterType(134, typeof(ICURadioAlias));
            // V2 history events.
            CompactSerializer.RegisterType(200, typeof(GWHistoryEventV2));
            CompactSerializer.RegisterType(201, typeof(GWAudioHistoryEventV2));
            CompactSerializer.RegisterType(202, typeof(GWTextHistoryEventV2));
            CompactSerializer.RegisterType(203, typeof(GWCallAlertHistoryEventV2));
            CompactSerializer.RegisterType(204, typeof(GWEmergencyHistoryEventV2));
            // GWGPSHistoryEventV2 at 205 has no non-V2 counterpart in this table, unlike 200 to
            // 204, which mirror the history events at 68 to 72.
            CompactSerializer.RegisterType(205, typeof(GWGPSHistoryEventV2));
            // After the 200 to 205 block the numbering resumes at 247; 206 to 246 are not used in
            // this table.
            CompactSerializer.RegisterType(247, typeof(UserAvailabilityStructV2));
            CompactSerializer.RegisterType(248, typeof(UserStatusChangeMsgV2));
            CompactSerializer.RegisterType(249, typeof(GWTelemetryHistoryEventV2));
            CompactSerializer.RegisterType(250, typeof(IndicatorsUpdateMsgV2));
            CompactSerializer.RegisterType(251, typeof(IndicatorGaugesUpdateMsg));
            CompactSerializer.RegisterType(252, typeof(IndicatorUpdateMsgV2));
            CompactSerializer.RegisterType(253, typeof(IndicatorGaugeUpdateMsg));
            CompactSerializer.RegisterType(254, typeof(QueryHistoryMsg));
            // Each query and its reply take consecutive numbers: 254 and 255 here, then 256 and
            // 257 for the most-recent variant.
            CompactSerializer.RegisterType(255, typeof(QueryHistoryReply));
            CompactSerializer.RegisterType(256, typeof(QueryMostRecentHistoryMsg));
            CompactSerializer.RegisterType(257, typeof(QueryMostRecentHistoryReply));
            CompactSerializer.RegisterType(258, typeof(SendTextMsgV2));
            CompactSerializer.RegisterType(259, typeof(CancelTextMsg));
            CompactSerializer.RegisterType(260, typeof(RequestAllTextMessages));
            CompactSerializer.RegisterType(261, typeof(RequestAllTextMessagesReply));
            CompactSerializer.RegisterType(262, typeof(TextMessageStatusUpdate));
            // 263 is not used; 274 below is also skipped.
            CompactSerializer.RegisterType(264, typeof(RTPDestination));
            CompactSerializer.RegisterType(265, typeof(RTPSettings));
            CompactSerializer.RegisterType(266, typeof(ServerConnectVersionMsg));
            CompactSerializer.RegisterType(267, typeof(UpdateMobileGpsInfoMsg));
            CompactSerializer.RegisterType(268, typeof(MobileGpsInfo));
            CompactSerializer.RegisterType(269, typeof(TriggeredLocationRequestMsg));
            CompactSerializer.RegisterType(270, typeof(RequestAudioLoopbackTestMsg));
            CompactSerializer.RegisterType(271, typeof(RequestAudioLoopbackTestReplyMsg));
            CompactSerializer.RegisterType(272, typeof(RequestRadioConnectionTestMsg));
            CompactSerializer.RegisterType(273, typeof(RequestRadioConnectionTestReplyMsg));
            CompactSerializer.RegisterType(275, typeof(RssiStatusUpdateMsg));
            CompactSerializer.RegisterType(278, typeof(GetSystemStatsMsg));
            CompactSerializer.RegisterType(279, typeof(SystemStatsMsg));
            CompactSerializer.RegisterType(280, typeof(GCCollectMsg));
            CompactSerializer.RegisterType(281, typeof(DisableWatchdogKick));
            CompactSerializer.RegisterType(282, typeof(RequestToSendAttachmentMsg));
            CompactSerializer.RegisterType(283, typeof(RequestToSendAttachmentReplyMsg));
            CompactSerializer.RegisterType(284, typeof(AttachmentStreamDataMsg));
            CompactSerializer.RegisterType(285, typeof(AttachmentStreamEndMsg));
            CompactSerializer.RegisterType(286, typeof(GWAttachmentHistoryEvent));
            // The attachment history event sits outside the 200 block: its base form is 286 and
            // its V2 form 287.
            CompactSerializer.RegisterType(287, typeof(GWAttachmentHistoryEventV2));
            CompactSerializer.RegisterType(288, typeof(HistoryAttachmentFileStartMsg));
            CompactSerializer.RegisterType(289, typeof(RequestToRemoveAttachmentMsg));
            CompactSerializer.RegisterType(290, typeof(RequestToRemoveAttachmentReplyMsg));
            // EnhancedUIScanGroup holds an array of EnhancedUIScanChannel, and the two get
            // consecutive numbers, 291 and 292; the default group the test builds has an empty
            // scanChannels array.
            CompactSerializer.RegisterType(291, typeof(EnhancedUIScanChannel));
            CompactSerializer.RegisterType(292, typeof(EnhancedUIScanGroup));
            CompactSerializer.RegisterType(293, typeof(BeepMsg));
            CompactSerializer.RegisterType(294, typeof(BeepReplyMsg));
            // 295 is the highest number in the table; a new type needs a number not already listed
            // above, since nothing in this method stops two types sharing one.
            CompactSerializer.RegisterType(295, typeof(RadioNetworkInfo));
            
            

            //This will create and serialize each message.
            //This is just to test them and if something goes wrong, better to know now
            TestSerialization();

            
        }



        /// <summary>
        /// Round-trips a default instance of each type the serializer reports as registered and
        /// discards the deserialized result; only the absence of an exception is checked, not that
        /// the copy equals the original.
        /// </summary>
        static void TestSerialization()
        {
            // GetRegisteredTypes can include string and Array, as the skip below shows, so it may
            // list more than the types registered in Init.
            foreach (Type t in CompactSerializer.GetRegisteredTypes())
            {
                //string and array objects are handled specially by the serializer
                if (t.Equals(typeof(string)) || t.Equals(typeof(Array))) 
                    continue;
            
                //create, serialize and deserialize each message
                object o1 = Activator.CreateInstance(t);
                // The instance above comes from Activator.CreateInstance(t), which needs a public
                // parameterless constructor and throws MissingMethodException without one; this is
                // why classes such as Channel, Zone and User keep an empty constructor, whose
                // field initializers supply the values that get serialized.
                byte[] buf = CompactSerializer.Serialize(o1);
                // Any exception from serializing or deserializing escapes TestSerialization and
                // Init, so a type that cannot round-trip makes Init throw.
                CompactSerializer.Deserialize(buf);

                
            }

        }
        
    }
    
}
