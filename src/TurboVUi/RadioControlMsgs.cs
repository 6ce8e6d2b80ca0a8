/*
 * Serializable message classes exchanged with the gateway client, each holding only public fields
 * numbered by FieldOrder from 0 in declaration order. Most classes offer a parameterless
 * constructor next to a convenience one, and most string, array and User fields start as "", a
 * zero-length array, a new object or User.CreateUnknownId(), so a freshly built message rarely
 * holds null. The classes carry no logic, share no state and are grouped by regions into server,
 * radio, per-user, ping and gateway messages.
 */
using System;
using CustomSerializer;

namespace TurboVUi
{
    #region...Server replies and settings

    [Serializable]
    public class ServerReplyMsg
    {
        [FieldOrder(0)]public SERVER_REPLY reply;
    }

    [Serializable]
    public class ChangePasswordMsg
    {
        /// <summary>
        /// Both passwords start empty; the two-argument constructor stores whatever it is given,
        /// including null.
        /// </summary>
        [FieldOrder(0)]public string oldpass = "";
        [FieldOrder(1)]public string newpass = "";

        public ChangePasswordMsg() { }

        public ChangePasswordMsg(string oldpass, string newpass)
        {
            this.oldpass = oldpass;
            this.newpass = newpass;
        }
    }

    [Serializable]
    public class GetServerSettingsMsg
    {
        [FieldOrder(0)]public SERVER_SETTINGS setting;

        public GetServerSettingsMsg() { }

        public GetServerSettingsMsg(SERVER_SETTINGS setting)
        {
            this.setting = setting;
        }
    }

    [Serializable]
    public class ConfigLicenseKeyMsg
    {
        [FieldOrder(0)]public string key = "";

        public ConfigLicenseKeyMsg() { }

        public ConfigLicenseKeyMsg(string key)
        {
            this.key = key;
        }
    }

    /// <summary>
    /// There is no constructor, so every field is set one by one; data starts as a zero-length
    /// array, not null.
    /// </summary>
    [Serializable]
    public class ServerUpgradeMsg
    {
        [FieldOrder(0)]public bool beginTransfer;
        [FieldOrder(1)]public uint fileSize;
        [FieldOrder(2)]public string adminPass = "";
        [FieldOrder(3)]public string runParams = "";
        [FieldOrder(4)]public byte[] data = new byte[0];
    }

    [Serializable]
    public class ServerUpgradeReplyMsg
    {
        /// <summary>
        /// Success is false by default, and Message starts as an empty string.
        /// </summary>
        [FieldOrder(0)]public bool Success;
        [FieldOrder(1)]public string Message = "";
    }

    #endregion

    #region...Radio state

    [Serializable]
    public class ScanStateMsg
    {
        /// <summary>
        /// ScanStateMsg, MonitorStateMsg and EmergencyStateMsg share this shape: one enabled flag,
        /// which is false after the parameterless constructor.
        /// </summary>
        [FieldOrder(0)]public bool enabled;

        public ScanStateMsg() { }

        public ScanStateMsg(bool enabled)
        {
            this.enabled = enabled;
        }
    }

    [Serializable]
    public class MonitorStateMsg
    {
        [FieldOrder(0)]public bool enabled;

        public MonitorStateMsg() { }

        public MonitorStateMsg(bool enabled)
        {
            this.enabled = enabled;
        }
    }

    [Serializable]
    public class EmergencyStateMsg
    {
        [FieldOrder(0)]public bool enabled;

        public EmergencyStateMsg() { }

        public EmergencyStateMsg(bool enabled)
        {
            this.enabled = enabled;
        }
    }

    [Serializable]
    public class PwrStateMsg
    {
        [FieldOrder(0)]public XCMP_PWR_LEVEL level;

        public PwrStateMsg() { }

        public PwrStateMsg(XCMP_PWR_LEVEL level)
        {
            this.level = level;
        }
    }

    [Serializable]
    public class EmergencyReceiveMsg
    {
        /// <summary>
        /// The user defaults to User.CreateUnknownId(), so an unfilled message still carries a User
        /// object.
        /// </summary>
        [FieldOrder(0)]public User user = User.CreateUnknownId();
    }

    [Serializable]
    public class SendEmergencyMsg
    {
        /// <summary>
        /// The fields are four ushort zone and channel numbers at positions 0–3, then a duration in
        /// milliseconds, where for example 5000 means five seconds.
        /// </summary>
        [FieldOrder(0)]public ushort RevertZone;
        [FieldOrder(1)]public ushort RevertChan;
        [FieldOrder(2)]public ushort ReturnZone;
        [FieldOrder(3)]public ushort ReturnChan;
        [FieldOrder(4)]public int EmergencyTimeMs;
    }

    [Serializable]
    public class ChannelZoneStateMsg
    {
        [FieldOrder(0)]public ushort chan;
        [FieldOrder(1)]public ushort zone;

        public ChannelZoneStateMsg() { }

        /// <summary>
        /// The constructor takes the channel before the zone, matching field order 0 then 1, so
        /// ChannelZoneStateMsg(3, 1) means channel 3 in zone 1.
        /// </summary>
        public ChannelZoneStateMsg(ushort chan, ushort zone)
        {
            this.chan = chan;
            this.zone = zone;
        }
    }

    [Serializable]
    public class ChannelZoneNameUpdateMsg
    {
        /// <summary>
        /// The array starts empty, so a message with no zones is a zero-length array rather than
        /// null.
        /// </summary>
        [FieldOrder(0)]public Zone[] zones = new Zone[0];
    }

    /// <summary>
    /// RestartRadioMsg and RebootGatewayMsg have no fields; the message type alone is the content.
    /// </summary>
    [Serializable]
    public class RestartRadioMsg
    {
    }

    [Serializable]
    public class RebootGatewayMsg
    {
    }

    [Serializable]
    public class EnterMenuMsg
    {
        [FieldOrder(0)]public NAV_MENU_LIST_OPTIONS menu;

        public EnterMenuMsg() { }

        public EnterMenuMsg(NAV_MENU_LIST_OPTIONS menu)
        {
            this.menu = menu;
        }
    }

    #endregion

    #region...Commands about one radio or client

    /// <summary>
    /// Base class for the per-user commands below. The subclasses add only constructors, so each
    /// serializes just the inherited user at FieldOrder 0 and is told apart by its type alone.
    /// </summary>
    [Serializable]
    public class UserRequestMsg
    {
        [FieldOrder(0)]public User user = User.CreateUnknownId();

        public UserRequestMsg() { }

        public UserRequestMsg(User user)
        {
            this.user = user;
        }
    }

    [Serializable]
    public class EnableRadioMsg : UserRequestMsg
    {
        public EnableRadioMsg() { }
        /// <summary>
        /// The radio passed in becomes the inherited user field through the base constructor.
        /// </summary>
        public EnableRadioMsg(User radio) : base(radio) { }
    }

    [Serializable]
    public class DisableRadioMsg : UserRequestMsg
    {
        public DisableRadioMsg() { }
        public DisableRadioMsg(User radio) : base(radio) { }
    }

    [Serializable]
    public class RemoteMonitorRadioMsg : UserRequestMsg
    {
        public RemoteMonitorRadioMsg() { }
        public RemoteMonitorRadioMsg(User radio) : base(radio) { }
    }

    [Serializable]
    public class RemoteCheckRadioMsg : UserRequestMsg
    {
        public RemoteCheckRadioMsg() { }
        public RemoteCheckRadioMsg(User radio) : base(radio) { }
    }

    [Serializable]
    public class DisconnectClientMsg : UserRequestMsg
    {
        public DisconnectClientMsg() { }
        public DisconnectClientMsg(User user) : base(user) { }
    }

    [Serializable]
    public class TriggeredLocationRequestMsg : UserRequestMsg
    {
        public TriggeredLocationRequestMsg() { }
        public TriggeredLocationRequestMsg(User user) : base(user) { }
    }

    [Serializable]
    public class ImmediateLocationRequestMsg : UserRequestMsg
    {
        public ImmediateLocationRequestMsg() { }
        public ImmediateLocationRequestMsg(User user) : base(user) { }
    }

    [Serializable]
    public class RemoteCheckRadioResponseMsg
    {
        /// <summary>
        /// These response classes pair the user they concern with the outcome: a success flag here,
        /// and a location state in ImmediateLocationResponseMsg.
        /// </summary>
        [FieldOrder(0)]public User user = User.CreateUnknownId();
        [FieldOrder(1)]public bool success;
    }

    [Serializable]
    public class ImmediateLocationResponseMsg
    {
        [FieldOrder(0)]public User user = User.CreateUnknownId();
        [FieldOrder(1)]public ImmediateLocationRadioState state;
    }

    #endregion

    #region...Ping

    [Serializable]
    public class PingMsg
    {
        [FieldOrder(0)]public ushort id;

        public PingMsg() { }

        public PingMsg(ushort id)
        {
            this.id = id;
        }
    }

    [Serializable]
    public class PingReplyMsg
    {
        /// <summary>
        /// The reply carries only the ushort id, with no convenience constructor.
        /// </summary>
        [FieldOrder(0)]public ushort id;
    }

    [Serializable]
    public class PingDataMsg
    {
        [FieldOrder(0)]public ushort id;
        [FieldOrder(1)]public bool reply;
        /// <summary>
        /// Unlike most array fields here, data has no default, so it is null after the
        /// parameterless constructor. The three-argument constructor stores the array reference it
        /// is given.
        /// </summary>
        [FieldOrder(2)]public byte[] data;

        public PingDataMsg() { }

        public PingDataMsg(ushort id, bool reply, byte[] data)
        {
            this.id = id;
            this.reply = reply;
            this.data = data;
        }
    }

    #endregion

    #region...Gateway information

    [Serializable]
    public class UpdateGatewayTimeMsg
    {
        /// <summary>
        /// The timestamp is taken in UTC at the moment the message object is constructed.
        /// </summary>
        [FieldOrder(0)]public DateTime dateTime = DateTime.UtcNow;
    }

    [Serializable]
    public class ExitClientApplicationMsg
    {
    }

    [Serializable]
    public class GatewayNameMsg
    {
        [FieldOrder(0)]public string name = "";
    }

    [Serializable]
    public class FirmwareVersion
    {
        [FieldOrder(0)]public int major;
        [FieldOrder(1)]public int minor;
        [FieldOrder(2)]public int build;
        /// <summary>
        /// The numeric parts and the display string are separate fields, so major 2, minor 5 and
        /// build 10 do not fill in DisplayString.
        /// </summary>
        [FieldOrder(3)]public string DisplayString = "";
    }

    [Serializable]
    public class RadioFirmwareVersMsg
    {
        /// <summary>
        /// The version defaults to a new FirmwareVersion with zero parts and an empty display
        /// string, held beside its own separate display string.
        /// </summary>
        [FieldOrder(0)]public FirmwareVersion version = new FirmwareVersion();
        [FieldOrder(1)]public string versionDisplayString = "";
    }

    [Serializable]
    public class GatewayRadioIdMsg
    {
        [FieldOrder(0)]public int radioId;
    }

    [Serializable]
    public class ClientNotifyMsg
    {
        [FieldOrder(0)]public string msg = "";
    }

    [Serializable]
    public class PatchUpdateMsg
    {
        [FieldOrder(0)]public ulong PatchId;
        /// <summary>
        /// The address list starts as a zero-length array.
        /// </summary>
        [FieldOrder(1)]public string[] Ips = new string[0];
    }

    [Serializable]
    public class PCUserExUnavailableMsg
    {
        [FieldOrder(0)]public PCUserEx[] users = new PCUserEx[0];
    }

    [Serializable]
    public class RequestAudioLoopbackTestReplyMsg
    {
        [FieldOrder(0)]public byte[] audioResponse = new byte[0];
        /// <summary>
        /// Both test replies report failure through hasError plus errorMessage, next to the result
        /// itself: audio bytes in one and response text in the other.
        /// </summary>
        [FieldOrder(1)]public bool hasError;
        [FieldOrder(2)]public string errorMessage = "";
    }

    [Serializable]
    public class RequestRadioConnectionTestReplyMsg
    {
        [FieldOrder(0)]public string testResponse = "";
        [FieldOrder(1)]public bool hasError;
        [FieldOrder(2)]public string errorMessage = "";
    }

    /// <summary>
    /// These five message classes have no fields at all.
    /// </summary>
    [Serializable] public class TelemetryMsg { }
    [Serializable] public class LocationMsg { }
    [Serializable] public class ARSDataMsg { }
    [Serializable] public class GPSDataMsg { }
    [Serializable] public class RemoteDebugMsg { }

    #endregion
}
