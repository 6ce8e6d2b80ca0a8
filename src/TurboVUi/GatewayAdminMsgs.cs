/*
 * Declares empty serializable message classes in the TurboVUi namespace. None has fields or
 * members, so an instance holds no data and is told apart from the others only by its type.
 * Several come as request and reply pairs by name, such as ICUProbe with ICUProbeResponse and
 * BeepMsg with BeepReplyMsg.
 */
using System;

namespace TurboVUi
{
    // Registered messages that no client code builds or reads.
    [Serializable] public class ICUProbe { }
    [Serializable] public class ICUProbeResponse { }
    [Serializable] public class ICUGetSettings { }
    [Serializable] public class ICUGetSettingsResponse { }
    [Serializable] public class ICUSetSettings { }
    [Serializable] public class ICURestartGatewayRequest { }
    [Serializable] public class ICUStartSambaRequest { }
    [Serializable] public class ICUStartFileWebServerRequest { }
    [Serializable] public class ICURadioAlias { }
    [Serializable] public class RemoteAssistanceMsg { }
    [Serializable] public class RemoteAssistanceReplyMsg { }
    [Serializable] public class SetTestParamsMsg { }
    [Serializable] public class ClearLogFilesMsg { }
    [Serializable] public class SetGPSTestParamsMsg { }
    [Serializable] public class SetClientModeMsg { }
    [Serializable] public class PatchUpdateReplyMsg { }
    /// <summary>
    /// QueryHistoryReply and QueryMostRecentHistoryReply, the replies that do carry data, are
    /// declared with the history messages.
    /// </summary>
    [Serializable] public class QueryHistoryMsg { }
    [Serializable] public class QueryMostRecentHistoryMsg { }
    [Serializable] public class SendTextMsgV2 { }
    [Serializable] public class CancelTextMsg { }
    [Serializable] public class RequestAllTextMessages { }
    [Serializable] public class RequestAllTextMessagesReply { }
    [Serializable] public class TextMessageStatusUpdate { }
    [Serializable] public class RTPSettings { }
    [Serializable] public class RequestAudioLoopbackTestMsg { }
    [Serializable] public class RequestRadioConnectionTestMsg { }
    [Serializable] public class RssiStatusUpdateMsg { }
    [Serializable] public class GetSystemStatsMsg { }
    [Serializable] public class SystemStatsMsg { }
    [Serializable] public class GCCollectMsg { }
    [Serializable] public class DisableWatchdogKick { }
    /// <summary>
    /// Its reply, RequestToSendAttachmentReplyMsg, has fields for the attachment id, a success flag
    /// and a failure reason.
    /// </summary>
    [Serializable] public class RequestToSendAttachmentMsg { }
    [Serializable] public class HistoryAttachmentFileStartMsg { }
    [Serializable] public class RequestToRemoveAttachmentMsg { }
    [Serializable] public class RequestToRemoveAttachmentReplyMsg { }
    [Serializable] public class BeepMsg { }
    [Serializable] public class BeepReplyMsg { }
}
