/*
 * Declares the serializable messages the client exchanges with the gateway for history. These are
 * event records in a first and a V2 family, history request and audio playback messages, and
 * attachment transfer messages. Every data field carries a FieldOrder attribute from
 * CustomSerializer, and each class numbers its own fields from 0, whatever its base uses. Most
 * reference fields start as new empty objects, strings or arrays rather than null. The
 * HistoryEvent classes have constructors that copy from these classes by field name.
 */
using System;
using CustomSerializer;

namespace TurboVUi
{
    /// <summary>
    /// History events as the gateway sends them. The client copies the fields into its own
    /// HistoryEvent classes by name and type, so both sides name and type them alike.
    /// </summary>
    [Serializable]
    public class GWHistoryEvent
    {
        [FieldOrder(0)]public UInt32 uid;
        [FieldOrder(1)]public UInt64 gatewayMAC;
        [FieldOrder(2)]public DateTime timestamp;
        /// <summary>
        /// Starts as an empty User, so the field is non-null before any sender is assigned.
        /// </summary>
        [FieldOrder(3)]public User user = new User();
        [FieldOrder(4)]public UInt16 chan;
        [FieldOrder(5)]public UInt16 zone;
    }

    [Serializable]
    public class GWAudioHistoryEvent : GWHistoryEvent
    {
        /// <summary>
        /// Field names and types match AudioHistoryEvent, which copies them by name.
        /// </summary>
        [FieldOrder(0)]public TimeSpan event_elaps;
        [FieldOrder(1)]public AUDIOEVENT_DIR audio_dir;
        [FieldOrder(2)]public AudioID audio_id = new AudioID();
        [FieldOrder(3)]public User toUser = new User();
        [FieldOrder(4)]public Int32 toGroup;
    }

    [Serializable]
    public class GWTextHistoryEvent : GWHistoryEvent
    {
        [FieldOrder(0)]public string text = "";
        [FieldOrder(1)]public User toUser = new User();
    }

    [Serializable]
    public class GWCallAlertHistoryEvent : GWHistoryEvent
    {
        [FieldOrder(0)]public User toUser = new User();
    }

    [Serializable]
    public class GWEmergencyHistoryEvent : GWHistoryEvent
    {
    }

    [Serializable]
    public class GWAttachmentHistoryEvent : GWHistoryEvent
    {
    }

    [Serializable]
    public class GWHistoryEventV2 : GWHistoryEvent
    {
        [FieldOrder(0)]public string gatewayName = "";
        [FieldOrder(1)]public string gatewayIPAddress = "";
        [FieldOrder(2)]public string zoneName = "";
        [FieldOrder(3)]public string channelName = "";
    }

    [Serializable]
    public class GWAudioHistoryEventV2 : GWHistoryEventV2
    {
        /// <summary>
        /// Unlike GWAudioHistoryEvent, the V2 class orders toUser and toGroup before audio_id.
        /// </summary>
        [FieldOrder(0)]public TimeSpan event_elaps;
        [FieldOrder(1)]public AUDIOEVENT_DIR audio_dir;
        [FieldOrder(2)]public User toUser = new User();
        [FieldOrder(3)]public Int32 toGroup;
        [FieldOrder(4)]public AudioID audio_id = new AudioID();
    }

    [Serializable]
    public class GWTextHistoryEventV2 : GWHistoryEventV2
    {
        /// <summary>
        /// Here toUser comes before text, the reverse of GWTextHistoryEvent.
        /// </summary>
        [FieldOrder(0)]public User toUser = new User();
        [FieldOrder(1)]public string text = "";
    }

    [Serializable]
    public class GWCallAlertHistoryEventV2 : GWHistoryEventV2
    {
        [FieldOrder(0)]public User toUser = new User();
    }

    [Serializable]
    public class GWEmergencyHistoryEventV2 : GWHistoryEventV2
    {
    }

    [Serializable]
    public class GWGPSHistoryEventV2 : GWHistoryEventV2
    {
        [FieldOrder(0)]public float lat;
        [FieldOrder(1)]public float lon;
        [FieldOrder(2)]public String address = "";
        [FieldOrder(3)]public float speed;
        /// <summary>
        /// Altitude defaults to -1 rather than 0, and GPSHistoryEventV2 uses the same default.
        /// </summary>
        [FieldOrder(4)]public float altitude = -1;
    }

    [Serializable]
    public class GWTelemetryHistoryEventV2 : GWHistoryEventV2
    {
        /// <summary>
        /// Names and types match the fields of TelemetryHistoryEventV2, which are filled from these
        /// by name.
        /// </summary>
        [FieldOrder(0)]public TelemetryState TelemetryState;
        [FieldOrder(1)]public Int32 PinNumber;
        [FieldOrder(2)]public Boolean changedState;
    }

    [Serializable]
    public class GWAttachmentHistoryEventV2 : GWHistoryEventV2
    {
    }

    #region...History requests and playback

    /// <summary>
    /// The request asks for count events from start; the reply carries them in data, compressed
    /// with DataUtil.Compress over SerializationHelper.SerializeGWHistory.
    /// </summary>
    [Serializable]
    public class GetPreviousHistoryEventsMsg
    {
        [FieldOrder(0)]public DateTime start;
        [FieldOrder(1)]public uint count;
        [FieldOrder(2)]public bool searchForward;
        [FieldOrder(3)]public User user;
        [FieldOrder(4)]public bool isPermanent;
        /// <summary>
        /// An empty array rather than null, so a request carries no event data until a reply fills
        /// it.
        /// </summary>
        [FieldOrder(5)]public byte[] data = new byte[0];

        /// <summary>
        /// The parameterless constructor leaves user null and every other field at its default,
        /// apart from data.
        /// </summary>
        public GetPreviousHistoryEventsMsg() { }

        /// <summary>
        /// data is not a parameter and stays empty.
        /// </summary>
        public GetPreviousHistoryEventsMsg(DateTime start, uint count, bool searchForward, User user, bool isPermanent)
        {
            this.start = start;
            this.count = count;
            this.searchForward = searchForward;
            this.user = user;
            this.isPermanent = isPermanent;
        }
    }

    [Serializable]
    public class HistoryAudioFileStartMsg
    {
        [FieldOrder(0)]public AudioID aid = new AudioID();
        [FieldOrder(1)]public float pos;

        public HistoryAudioFileStartMsg() { }

        public HistoryAudioFileStartMsg(AudioID aid, float pos)
        {
            this.aid = aid;
            this.pos = pos;
        }
    }

    [Serializable]
    public class HistoryAudioFileStopMsg
    {
    }

    [Serializable]
    public class HistoryAudioFileStateChangeMsg
    {
        /// <summary>
        /// A new message reports IDLE at position 0 until state and pos are set.
        /// </summary>
        [FieldOrder(0)]public FILESTREAMERSTATE state = FILESTREAMERSTATE.IDLE;
        [FieldOrder(1)]public float pos;
        [FieldOrder(2)]public AudioID audioId = new AudioID();
        [FieldOrder(3)]public PCMAudioFormat audioFormat = new PCMAudioFormat();
    }

    [Serializable]
    public class HistoryAudioFileDataMsg
    {
        [FieldOrder(0)]public AudioID aid = new AudioID();
        [FieldOrder(1)]public byte[] data = new byte[0];
        [FieldOrder(2)]public int packetNumber;
        [FieldOrder(3)]public float pos;
    }

    [Serializable]
    public class QueryHistoryReply
    {
        [FieldOrder(0)]public DateTime start;
        [FieldOrder(1)]public User user = new User();
        [FieldOrder(2)]public bool searchForward;
        [FieldOrder(3)]public uint maxItemsToReturn;
        /// <summary>
        /// Filter has no initializer and is null unless assigned, while the attachment array starts
        /// empty.
        /// </summary>
        [FieldOrder(4)]public QueryHistoryFilter Filter;
        [FieldOrder(5)]public GWAttachmentHistoryEventV2[] attachment = new GWAttachmentHistoryEventV2[0];
    }

    [Serializable]
    public class QueryMostRecentHistoryReply
    {
        /// <summary>
        /// The array is empty by default, so a reply with no entries still has a zero-length array.
        /// </summary>
        [FieldOrder(0)]public GWAttachmentHistoryEventV2[] attachment = new GWAttachmentHistoryEventV2[0];
    }

    #endregion

    #region...Attachments

    [Serializable]
    public class RequestToSendAttachmentReplyMsg
    {
        [FieldOrder(0)]public AttachmentID attachment_id = new AttachmentID();
        [FieldOrder(1)]public bool success;
        /// <summary>
        /// FailReason starts as an empty string and stays that way unless a reason is set.
        /// </summary>
        [FieldOrder(2)]public string FailReason = "";
    }

    [Serializable]
    public class AttachmentStreamDataMsg
    {
        [FieldOrder(0)]public AttachmentID attachment_id = new AttachmentID();
        /// <summary>
        /// idx is a ushort, so it holds 0 through 65535.
        /// </summary>
        [FieldOrder(1)]public ushort idx;
        [FieldOrder(2)]public byte[] data = new byte[0];
        [FieldOrder(3)]public bool isPermanent;
    }

    [Serializable]
    public class AttachmentStreamEndMsg
    {
        [FieldOrder(0)]public AttachmentID attachment_id = new AttachmentID();
        [FieldOrder(1)]public bool isPermanent;
    }

    #endregion
}
