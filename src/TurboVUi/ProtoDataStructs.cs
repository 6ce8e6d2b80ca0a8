/*
 * Defines plain serializable message and settings classes for a radio gateway: login and version
 * exchange, gateway settings, display text, audio streams, call status, text messages, indicator
 * states and user availability. Every field carries an explicit CustomSerializer.FieldOrder index,
 * except the later LoginReply fields, which carry protobuf-net ProtoMember tags instead.
 * Constructors mostly copy arguments into fields. A few convert, wrap, hash or set fixed values,
 * and short overloads chain to longer ones that fill the remaining fields with constants. Classes
 * list interfaces such as IgnoreLoginBaseMessage, AdminBaseMessage and AudioOnlyClientModeMessage
 * to tag their message kind. The classes hold no static or shared state and need no call order
 * beyond their constructor chains.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CustomSerializer;

namespace TurboVUi
{
    #region Commands

    /// <summary>
    /// Gives an RTP audio target as an address string plus an encoding, and reuses two of the
    /// numbered Reserved slots as an optional frame-size flag and value. All seven fields have
    /// FieldOrder indices 0 through 6, including the padding slots left blank.
    /// </summary>
    [System.Serializable]
    public class RTPDestination
    {
        /// <summary>
        /// UDP port and IP address information.  Example: "127.0.0.1:5432"
        /// 
        /// </summary>
        [CustomSerializer.FieldOrder(0)]
        public string DestinationIPAndPort = "";

        /// <summary>
        /// RTP encoding type used for the destination
        /// 
        /// </summary>
        [CustomSerializer.FieldOrder(1)]
        public RTPEncodingType EncodingType = RTPEncodingType.GSM;

        /// <summary>
        /// NOTUSED
        /// Used for padding purposes.  Leave Blank at this time
        /// </summary>
        [CustomSerializer.FieldOrder(2)]
        public string Reserved1 = "";

        /// <summary>
        /// NOTUSED
        /// Used for padding purposes.  Leave Blank at this time
        /// </summary>
        [CustomSerializer.FieldOrder(3)]
        public string Reserved2 = "";

        /// <summary>
        /// Set to 1 when the frame size in Reserved4 is used, otherwise 0
        /// </summary>
        [CustomSerializer.FieldOrder(4)]
        public int Reserved3 = 0;

        /// <summary>
        /// Frame size
        /// </summary>
        [CustomSerializer.FieldOrder(5)]
        public int Reserved4 = 0;

        /// <summary>
        /// NOTUSED
        /// Used for padding purposes.  Leave Blank at this time
        /// </summary>
        [CustomSerializer.FieldOrder(6)]
        public int Reserved5 = 0;

        /// <summary>
        /// Chains to the full constructor with an empty address, GSM encoding, the frame-size flag
        /// off and frame size 0, the same values the field initializers give.
        /// </summary>
        public RTPDestination()
            : this("", RTPEncodingType.GSM, false, 0)
        {

        }

        /// <summary>
        /// Stores the address string as given, without parsing or checking its host:port form.
        /// </summary>
        public RTPDestination(string ipAndPort, RTPEncodingType encoding, bool useFrameSize, int frameSize)
        {
            DestinationIPAndPort = ipAndPort;
            EncodingType = encoding;
            // The bool becomes an int flag. With true and frame size 160, Reserved3 = 1 and
            // Reserved4 = 160. With false and 160, Reserved3 = 0 but Reserved4 still holds 160.
            Reserved3 = useFrameSize ? 1 : 0;
            Reserved4 = frameSize;
        }
    }

    /// <summary>
    /// 
    /// Contains ICU login information
    /// 
    /// </summary>
    [System.Serializable]
    public class ICUUserAccount
    
    {
        /// <summary>
        /// User name
        /// </summary>
        [CustomSerializer.FieldOrder(0)]
        public string User = "";
        /// <summary>
        /// Password
        /// </summary>
        [CustomSerializer.FieldOrder(1)]
        public string Pass = "";

        /// <summary>
        /// Leaves both credentials as the empty strings from the field initializers.
        /// </summary>
        public ICUUserAccount() { }
        
        /// <summary>
        /// Copies both strings as given; null arguments replace the empty-string defaults with
        /// null.
        /// </summary>
        public ICUUserAccount(string user, string pass)
        {
            User = user;
            Pass = pass;
        }

    }

    /// <summary>
    /// A radio zone made of a number, a name and its channels held as an array.
    /// </summary>
    [System.Serializable]
    public class GenericZone
    {
        [CustomSerializer.FieldOrder(0)]
        public int Number;
        [CustomSerializer.FieldOrder(1)]
        public string Name = "";
        /// <summary>
        /// Starts as an empty array, so a default-constructed zone has zero channels rather than
        /// null.
        /// </summary>
        [CustomSerializer.FieldOrder(2)]
        public GenericChannel[] Channels = new GenericChannel[0];

        public GenericZone()
        {

        }

        /// <summary>
        /// List&lt;T&gt;.ToArray copies the channel references into a new array, so later changes
        /// to the caller's list do not affect this zone. A null list throws a
        /// NullReferenceException here.
        /// </summary>
        public GenericZone(int number, string name, List<GenericChannel> channels)
        {
            Number = number;
            Name = name;
            Channels = channels.ToArray();
        }
    }

    /// <summary>
    /// One channel of a GenericZone, with its type, system mode, acknowledgement requirement and
    /// analog transmit ANI mode.
    /// </summary>
    [System.Serializable]
    public class GenericChannel
    {
        [CustomSerializer.FieldOrder(0)]
        public int Number;
        [CustomSerializer.FieldOrder(1)]
        public string Name = "";
        [CustomSerializer.FieldOrder(2)]
        public Status_ChannelType Type; //trunked or conventional
        [CustomSerializer.FieldOrder(3)]
        public Status_SystemMode SystemMode; //analog-only or analog-digital
        [CustomSerializer.FieldOrder(4)]
        public bool RequiresCallAcknowlegement;
        [CustomSerializer.FieldOrder(5)]
        public TxAniType AnalogTransmitAniMode;

        /// <summary>
        /// Leaves Number, the three enum fields and RequiresCallAcknowlegement at their zero or
        /// false defaults, and Name empty.
        /// </summary>
        public GenericChannel()
        {

        }

        /// <summary>
        /// Parameter names such as system_mode, requiresCallAck and analog_tx_ani_mode differ from
        /// the field names, but each is copied into the field in the same position.
        /// </summary>
        public GenericChannel(int number, string name, Status_ChannelType type, Status_SystemMode system_mode, bool requiresCallAck, TxAniType analog_tx_ani_mode)
        {
            Number = number;
            Name = name;
            Type = type;
            SystemMode = system_mode;
            RequiresCallAcknowlegement = requiresCallAck;
            AnalogTransmitAniMode = analog_tx_ani_mode;
        }
    }

    /// <summary>
    /// Device-wide settings with no constructor. Name has no initializer, so it stays null until
    /// set. NetworkInfo starts as a new instance, and the byte and ushort fields start at zero.
    /// </summary>
    [System.Serializable]
    public class GeneralSettings
    {
        [CustomSerializer.FieldOrder(0)]
        public string Name;
        [CustomSerializer.FieldOrder(1)]
        public NetworkInfo NetworkInfo = new NetworkInfo();
        [CustomSerializer.FieldOrder(2)]
        public byte CAINetwork;
        [CustomSerializer.FieldOrder(3)]
        public byte CAIGroupNetwork;
        [CustomSerializer.FieldOrder(4)]
        public ushort ARSPort;
        [CustomSerializer.FieldOrder(5)]
        public ushort TMSPort;
    }

    /// <summary>
    /// 
    /// Reply from trying to Set Radio Settings
    /// 
    /// </summary>
    [System.Serializable]
    public class ICUSetSettingsResponse
    {
        /// <summary>
        /// CTI Protocol - always 0x1DEA
        /// </summary>
        [CustomSerializer.FieldOrder(0)]
        public ushort CTIProtocolId;
        /// <summary>
        /// CTI Protocol version - always set to 1
        /// </summary>
        [CustomSerializer.FieldOrder(1)]
        public byte CTIProtocolVersion;
        /// <summary>
        /// Reply indicator
        /// </summary>
        [CustomSerializer.FieldOrder(2)]
        public ICU_ERROR error;
    }

    #region Gateway settings

    /// <summary>
    /// Carries only an outcome code for a gateway settings request.
    /// </summary>
    [System.Serializable]
    public class GatewaySettingsReplyMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public GatewaySettingsReplyEnum response;

        public GatewaySettingsReplyMsg()
        {

        }

        public GatewaySettingsReplyMsg(GatewaySettingsReplyEnum response)
        {
            this.response = response;
        }
    }

    /// <summary>
    /// Declares no fields of its own: all sixteen settings fields come from GatewaySettingsMsg. The
    /// class name and the AdminBaseMessage interface are its only additions.
    /// </summary>
    [System.Serializable]
    public class GetGatewaySettingsMsg : GatewaySettingsMsg, AdminBaseMessage
    {
    }

    /// <summary>
    /// Same shape as GetGatewaySettingsMsg, inheriting every field of GatewaySettingsMsg unchanged.
    /// </summary>
    [System.Serializable]
    public class SetGatewaySettingsMsg : GatewaySettingsMsg, AdminBaseMessage
    {
    }

    /// <summary>
    /// A full gateway settings snapshot and the base of both the get and set messages. It has no
    /// constructor, so a new instance has empty strings, empty account and alias arrays, zero
    /// numbers and a new NetworkInfo.
    /// </summary>
    [System.Serializable]
    public class GatewaySettingsMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public NetworkInfo NetworkInfo = new NetworkInfo();
        [CustomSerializer.FieldOrder(1)]
        public string RadioIp = "";
        [CustomSerializer.FieldOrder(2)]
        public int RadioId = 0;
        [CustomSerializer.FieldOrder(3)]
        public byte CAINetwork = 0;
        [CustomSerializer.FieldOrder(4)]
        public byte CAIGroupNetwork = 0;
        [CustomSerializer.FieldOrder(5)]
        public ushort ARSPort = 0;
        [CustomSerializer.FieldOrder(6)]
        public ushort TMSPort = 0;
        [CustomSerializer.FieldOrder(7)]
        public float AudioTx = 0;
        [CustomSerializer.FieldOrder(8)]
        public float AudioRx = 0;
        /// <summary>
        /// Has no initializer, so it holds default(DateTime), the minimum DateTime value, until a
        /// sender fills it.
        /// </summary>
        [CustomSerializer.FieldOrder(9)]
        public DateTime DateTime;
        [CustomSerializer.FieldOrder(10)]
        public byte TimeZoneOffset;
        /// <summary>
        /// accounts and aliases start as empty arrays rather than null, so code reading a default
        /// instance sees zero entries.
        /// </summary>
        [CustomSerializer.FieldOrder(11)]
        public UserAccount[] accounts = new UserAccount[0];
        [CustomSerializer.FieldOrder(12)]
        public RadioAlias[] aliases = new RadioAlias[0];
        [CustomSerializer.FieldOrder(13)]
        public string GatewayVersion = "";
        [CustomSerializer.FieldOrder(14)]
        public int GatewayLicenses = 0;
        [CustomSerializer.FieldOrder(15)]
        public string ActivationExpiration = "";
    }

    #endregion

    #endregion

    #region...Connect/Login

    /// <summary>
    /// Ignore Login Authentication 
    /// </summary>
    public interface IgnoreLoginBaseMessage
    {
    }

    /// <summary>
    /// Has no fields, so its type alone is the message. It lists both IgnoreLoginBaseMessage and
    /// AudioOnlyClientModeMessage.
    /// </summary>
    [System.Serializable]
    public class ServerConnectMsg : IgnoreLoginBaseMessage, AudioOnlyClientModeMessage
    {
        
    }

    /// <summary>
    /// A server version triple (major, minor, build), each zero until set. It has no constructor
    /// and lists the same interfaces as ServerConnectMsg.
    /// </summary>
    [System.Serializable]
    public class ServerConnectVersionMsg : IgnoreLoginBaseMessage, AudioOnlyClientModeMessage
    {
        [CustomSerializer.FieldOrder(0)]
        public int serverMajorVersion = 0;
        [CustomSerializer.FieldOrder(1)]
        public int serverMinorVersion = 0;
        [CustomSerializer.FieldOrder(2)]
        public int serverBuildVersion = 0;
    }

    /// <summary>
    /// Client login request: credentials, workstation identity and addresses, client version,
    /// requested receive audio compression and protocol version.
    /// </summary>
    [System.Serializable]
    public class LoginRequest : IgnoreLoginBaseMessage
    {
        [CustomSerializer.FieldOrder(0)]
        public LICENSE_TYPE license_type;
        [CustomSerializer.FieldOrder(1)]
        public string user = "";
        [CustomSerializer.FieldOrder(2)]
        public string pass = "";
        [CustomSerializer.FieldOrder(3)]
        public string computerUser = "";
        [CustomSerializer.FieldOrder(4)]
        public string computerName = "";
        /// <summary>
        /// Holds any number of address strings and starts empty rather than null.
        /// </summary>
        [CustomSerializer.FieldOrder(5)]
        public string[] ip = new string[0];
        [CustomSerializer.FieldOrder(6)]
        public string MACAddress = "";
        [CustomSerializer.FieldOrder(7)]
        public int clientMajorVersion = 0;
        [CustomSerializer.FieldOrder(8)]
        public int clientMinorVersion = 0;
        /// <summary>
        /// Defaults to OpenGSM when the sender does not choose a compression.
        /// </summary>
        [CustomSerializer.FieldOrder(9)]
        public AudioFormatCompression receiveAudioCompression = AudioFormatCompression.OpenGSM;
        [CustomSerializer.FieldOrder(10)]
        public ulong patchId = 0;
        /// <summary>
        /// This value is ignored in newer client versions in favor of AdminSetUserRadioIdMsg
        /// </summary>
        [CustomSerializer.FieldOrder(11)]
        public User lastUserLogin = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(12)]
        public string SHA256Password = "";
        [CustomSerializer.FieldOrder(13)]
        public string dispatchLicenseId = "";
        /// <summary>
        /// Has no initializer and neither constructor sets it, so a request built here carries the
        /// enum's default value unless the caller assigns it.
        /// </summary>
        [CustomSerializer.FieldOrder(14)]
        public ProtocolVersion clientProtocolVersion;

        /// <summary>
        /// Keeps every initializer: empty strings, an empty ip array, zero versions, OpenGSM, patch
        /// 0 and an unknown-id last user.
        /// </summary>
        public LoginRequest()
        {

        }

        /// <summary>
        /// Copies the license type, user name, workstation identity, addresses and version numbers.
        /// patchId, receiveAudioCompression, lastUserLogin, dispatchLicenseId and
        /// clientProtocolVersion keep their defaults.
        /// </summary>
        public LoginRequest(LICENSE_TYPE license_type, string u, string p, string computerUser, string computerName, string[] ip, string MACAddress, int maj, int min)
        {
            this.license_type = license_type;
            this.user = u;
            // pass is set to an empty string even though p is supplied. The only trace of p in the
            // message is the hash that Shared.SHA256.GetAsciiHash produces at the end of this
            // constructor, stored in SHA256Password.
            this.pass = "";
            this.computerUser = computerUser;
            this.computerName = computerName;
            this.ip = ip;
            this.MACAddress = MACAddress;
            this.clientMajorVersion = maj;
            this.clientMinorVersion = min;
            this.SHA256Password = Shared.SHA256.GetAsciiHash(p);
        }
    }

    /// <summary>
    /// Server answer to a login: result code, the resolved user and account, server version, trial
    /// timeout and mobile display options.
    /// </summary>
    [System.Serializable]
    public class LoginReply : IgnoreLoginBaseMessage, AudioOnlyClientModeMessage
    {
        [CustomSerializer.FieldOrder(0)]
        public LOGIN_REPLY response;
        [CustomSerializer.FieldOrder(1)]
        public User user = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(2)]
        public byte trialTimeout = 0;
        [CustomSerializer.FieldOrder(3)]
        public UserAccount account = new UserAccount();
        [CustomSerializer.FieldOrder(4)]
        public int serverMajorVersion = 0;
        [CustomSerializer.FieldOrder(5)]
        public int serverMinorVersion = 0;
        [CustomSerializer.FieldOrder(6)]
        public int serverBuildVersion = 0;
        [CustomSerializer.FieldOrder(7)]
        public bool mobileMappingEnabled;
        /// <summary>
        /// The setting reported by the client on connect to the NetworkManager. The client should not use this value and rather use in order of ICUGroup.EnableNetworkMapping and 
        /// NetworkSubscriberInWideArea to decide when to send GPS information or request GPS data.
        /// </summary>
        [CustomSerializer.FieldOrder(8)]
        public bool clientToClientEnabled = true;
        [CustomSerializer.FieldOrder(9)]
        public MobileMappingMode MobileMappingMode;
        [CustomSerializer.FieldOrder(10)]
        public bool GpsFromClientSupported;
        /// <summary>
        /// The last field with a FieldOrder index. The parameterless constructor leaves it at the
        /// enum default; only the long constructor sets it to Protobuf.
        /// </summary>
        [CustomSerializer.FieldOrder(11)]
        public ProtocolVersion serverProtocolVersion;//ProtoBuf Version (December 2020)
        /// <summary>
        /// From here down, the fields carry protobuf-net ProtoMember tags 13 through 20 and no
        /// FieldOrder index. They are described only for protobuf-net serialization, not for the
        /// FieldOrder attribute.
        /// </summary>
        [ProtoMember(13)]
        public MobileViewMode mobileViewMode;
        [ProtoMember(14)]
        public bool mobileEnhancedUI;
        [ProtoMember(15)]
        public bool allowMobileScanToggle;
        [ProtoMember(16)]
        public bool attachmentsEnabled;
        [ProtoMember(17)]
        public bool mobileShowChannelScanButton;
        [ProtoMember(18)]
        public bool mobileHideMessagesButton;
        [ProtoMember(19)]
        public bool mobileHidePttButton;
        [ProtoMember(20)]
        public bool mobileEnhancedScanChannelsClickable;
        
        /// <summary>
        /// Leaves GpsFromClientSupported false and serverProtocolVersion at its enum default,
        /// because only the long constructor sets them. clientToClientEnabled is true from its
        /// initializer.
        /// </summary>
        public LoginReply()
        {

        }

        /// <summary>
        /// Short form for callers without mobile UI options. It chains to the long constructor with
        /// MobileViewMode.SubscriberViewMode and all seven mobile flags set to false.
        /// </summary>
        public LoginReply(UserAccount account, LOGIN_REPLY response, User user, byte trialTimeout, int maj, int min, int build, RadioConnectionType radioType, bool mobileMappingEnabled, MobileMappingMode mobileMappingMode)
            : this(account, response, user, trialTimeout, maj, min, build, radioType, mobileMappingEnabled, mobileMappingMode, MobileViewMode.SubscriberViewMode,false,false,false,false,false,false,false)
        {

        }

        public LoginReply(UserAccount account, LOGIN_REPLY response, User user, byte trialTimeout, int maj, int min, int build, RadioConnectionType radioType, bool mobileMappingEnabled, MobileMappingMode mobileMappingMode, MobileViewMode mobileViewMode, bool mobileEnhancedUI, bool allowMobileScanToggle, bool attachmentsEnabled, bool mobileShowChannelScanButton, bool mobileHideMessagesButton, bool mobileHidePttButton, bool mobileEnhancedScanChannelsClickable)
        {
            this.account = account;
            this.response = response;
            this.user = user;
            this.trialTimeout = trialTimeout;
            this.serverMajorVersion = maj;
            this.serverMinorVersion = min;
            this.serverBuildVersion = build;
            this.mobileMappingEnabled = mobileMappingEnabled;
            this.MobileMappingMode = mobileMappingMode;
            // Set to fixed values rather than taken from arguments. Every reply built through
            // either constructor reports GPS-from-client support and the Protobuf protocol
            // version, whatever the caller passes.
            GpsFromClientSupported = true;
            serverProtocolVersion = ProtocolVersion.Protobuf; //has MobileViewMode to upgrade UI for mobility (added for Mobility Upgrade December 17 2020)
            this.mobileViewMode = mobileViewMode;
            this.mobileEnhancedUI = mobileEnhancedUI;
            this.allowMobileScanToggle = allowMobileScanToggle;
            this.attachmentsEnabled = attachmentsEnabled;
            this.mobileShowChannelScanButton = mobileShowChannelScanButton;
            this.mobileHideMessagesButton = mobileHideMessagesButton;
            this.mobileHidePttButton = mobileHidePttButton;
            this.mobileEnhancedScanChannelsClickable = mobileEnhancedScanChannelsClickable;
        }
    }
    #endregion

    #region...Gateway Radio State

    /// <summary>
    /// Reports the gateway radio's connection state as a single flag.
    /// </summary>
    [System.Serializable]
    public class RadioStateChangeMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public bool connected;

        public RadioStateChangeMsg()
        {

        }

        public RadioStateChangeMsg(bool connected)
        {
            this.connected = connected;
        }

    }

    #endregion

    #region...text display

    /// <summary>
    /// One piece of radio display text with its display region, inversion and font options.
    /// </summary>
    [System.Serializable]
    public class RadioDisplayMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public DISPLAY_REGION region;
        [CustomSerializer.FieldOrder(1)]
        public string PlainText;
        [CustomSerializer.FieldOrder(2)]
        public bool Inverted;
        [CustomSerializer.FieldOrder(3)]
        public TextAlign FontAlign;
        [CustomSerializer.FieldOrder(4)]
        public bool FontBold;
        [CustomSerializer.FieldOrder(5)]
        public TextSize FontSize;
        /// <summary>
        /// Initialized in UTC when the object is created, so a message built by any constructor
        /// records its creation time without the caller setting it.
        /// </summary>
        [CustomSerializer.FieldOrder(6)]
        public DateTime timestamp = DateTime.UtcNow;

        public RadioDisplayMsg()
        {

        }

        /// <summary>
        /// Casts the bytes straight to TextAlign and TextSize with no range check. A byte with no
        /// matching member still becomes an enum value; for example, (TextSize)200 simply holds
        /// 200.
        /// </summary>
        [Obsolete("When creating a RadioDisplayMsg, please use the enums instead of bytes for TextAlign and TextSize.")]
        public RadioDisplayMsg(DISPLAY_REGION region, string text, bool inverted, byte align, bool bold, byte size)
        {
            this.region = region;
            this.PlainText = text;
            this.Inverted = inverted;
            this.FontAlign = (TextAlign)align;
            this.FontBold = bold;
            this.FontSize = (TextSize)size;
        }

        /// <summary>
        /// Enum-typed counterpart of the obsolete byte overload; it sets the same six fields in the
        /// same way.
        /// </summary>
        public RadioDisplayMsg(DISPLAY_REGION region, string text, bool inverted, TextAlign align, bool bold, TextSize size)
        {
            this.region = region;
            this.PlainText = text;
            this.Inverted = inverted;
            this.FontAlign = align;
            this.FontBold = bold;
            this.FontSize = size;
        }

    }

    #endregion

    #region...Audio 

    /// <summary>
    /// Asks to start audio in a given direction for a user, identified by an AudioID.
    /// </summary>
    [System.Serializable]
    public class RequestToSendAudioMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public AUDIO_DIRECTION audioDir;
        [CustomSerializer.FieldOrder(1)]
        public User user = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(2)]
        public AudioID audioId = new AudioID();

        public RequestToSendAudioMsg()
        {

        }

        public RequestToSendAudioMsg(AUDIO_DIRECTION dir, User user, AudioID audioId)
        {
            this.audioDir = dir;
            this.user = user;
            this.audioId = audioId;
        }
    }

    /// <summary>
    /// Reply counterpart of RequestToSendAudioMsg with the same direction, user and AudioID fields,
    /// plus a sample rate, a success flag and failure text.
    /// </summary>
    [System.Serializable]
    public class RequestToSendAudioReplyMsg : AudioOnlyClientModeMessage
    {
        [CustomSerializer.FieldOrder(0)]
        public bool success;
        [CustomSerializer.FieldOrder(1)]
        public ushort sampleRate;
        [CustomSerializer.FieldOrder(2)]
        public AUDIO_DIRECTION audioDir;
        [CustomSerializer.FieldOrder(3)]
        public User toUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(4)]
        public AudioID audioId = new AudioID();
        [CustomSerializer.FieldOrder(5)]
        public string FailSource = "";
        [CustomSerializer.FieldOrder(6)]
        public string FailReason = "";

        public RequestToSendAudioReplyMsg()
        {

        }
        
        /// <summary>
        /// Takes no failure details. FailSource and FailReason stay empty strings unless the fields
        /// are assigned after construction.
        /// </summary>
        public RequestToSendAudioReplyMsg(bool success, ushort sampleRate, AUDIO_DIRECTION audioDir, User toUser, AudioID audioId)
        {
            this.success = success;
            this.sampleRate = sampleRate;
            this.audioDir = audioDir;
            this.toUser = toUser;
            this.audioId = audioId;
        }
    }

    /// <summary>
    /// Opens an audio stream: its AudioID, PCM format, stream type, source and target users, radio
    /// group and cross-mute id. AudioStreamDataMsg and AudioStreamEndMsg carry the same AudioID and
    /// no other field that links them to this stream.
    /// </summary>
    [System.Serializable]
    public class AudioStreamBeginMsg : AudioOnlyClientModeMessage
    {
        [CustomSerializer.FieldOrder(0)]
        public AudioID aid = new AudioID();
        [CustomSerializer.FieldOrder(1)]
        public PCMAudioFormat audioFormat = new PCMAudioFormat();
        [CustomSerializer.FieldOrder(2)]
        public AudioStreamType type;
        [CustomSerializer.FieldOrder(3)]
        public User toUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(4)]
        public User fromUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(5)]
        public uint radioGroup;
        [CustomSerializer.FieldOrder(6)]
        public byte crossMuteId;

        public AudioStreamBeginMsg()
        {

        }

        public AudioStreamBeginMsg(AudioID aid, PCMAudioFormat format, AudioStreamType type, User toUser, User fromUser, uint radioGroup, byte crossMuteId)
        {
            this.aid = aid;
            this.audioFormat = format;
            this.type = type;
            this.toUser = toUser;
            this.fromUser = fromUser;
            this.radioGroup = radioGroup;
            this.crossMuteId = crossMuteId;
        }
    }

    /// <summary>
    /// One chunk of stream audio: the stream's AudioID, a ushort index and raw bytes.
    /// </summary>
    [System.Serializable]
    public class AudioStreamDataMsg : AudioOnlyClientModeMessage
    {
        [CustomSerializer.FieldOrder(0)]
        public AudioID aid = new AudioID();
        [CustomSerializer.FieldOrder(1)]
        public ushort idx;
        /// <summary>
        /// Has no initializer, so data is null after the parameterless constructor. The other
        /// constructor stores the caller's array reference as is, without copying it.
        /// </summary>
        [CustomSerializer.FieldOrder(2)]
        public byte[] data;

        public AudioStreamDataMsg()
        {

        }

        public AudioStreamDataMsg(AudioID aid, ushort idx, byte[] data)
        {
            this.aid = aid;
            this.idx = idx;
            this.data = data;
        }
    }

    /// <summary>
    /// Ends the stream named by aid and carries nothing else.
    /// </summary>
    [System.Serializable]
    public class AudioStreamEndMsg : AudioOnlyClientModeMessage
    {
        [CustomSerializer.FieldOrder(0)]
        public AudioID aid = new AudioID();

        public AudioStreamEndMsg()
        {

        }

        public AudioStreamEndMsg(AudioID aid)
        {
            this.aid = aid;
        }
    }

    #endregion

    #region...Call/Radio Stats

    /// <summary>
    /// Call statistics from a client workstation: its identity, a radio key-up time and a list of
    /// packet receive times, all as ushort values. It has no constructor, and its arrays start
    /// empty.
    /// </summary>
    [System.Serializable]
    public class CallStatsMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public string computerName = "";
        [CustomSerializer.FieldOrder(1)]
        public string computerUser = "";
        [CustomSerializer.FieldOrder(2)]
        public string loginUser = "";
        [CustomSerializer.FieldOrder(3)]
        public string[] Ip = new string[0];
        [CustomSerializer.FieldOrder(4)]
        public string Mac = "";
        [CustomSerializer.FieldOrder(5)]
        public ushort timeForRadioKeyUp;
        [CustomSerializer.FieldOrder(6)]
        public ushort[] packetRxTimeList = new ushort[0];
    }

    #endregion
    
    #region...UTrunk Button Pressed

    /// <summary>
    /// Reports a button id and its new state.
    /// </summary>
    [System.Serializable]
    public class PressButtonMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public PUI_ID id;
        [CustomSerializer.FieldOrder(1)]
        public PUI_STATE state;

        public PressButtonMsg()
        {

        }

        public PressButtonMsg(PUI_ID id, PUI_STATE state)
        {
            this.id = id;
            this.state = state;
        }
    }

    #endregion
    
    #region...UTrunk Indicator Update

    /// <summary>
    /// A single indicator update whose state is a raw byte rather than an enum.
    /// </summary>
    [System.Serializable]
    public class IndicatorUpdateMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public INDICATOR_ID ind_id;
        [CustomSerializer.FieldOrder(1)]
        public byte state;

        public IndicatorUpdateMsg()
        {

        }

        public IndicatorUpdateMsg(INDICATOR_ID ind_id, byte state)
        {
            this.ind_id = ind_id;
            this.state = state;
        }
    }
    
    /// <summary>
    /// Batched indicator updates held as two parallel arrays of ids and states, both starting
    /// empty.
    /// </summary>
    [System.Serializable]
    public class IndicatorsUpdateMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public short[] ind_id = new short[0];
        [CustomSerializer.FieldOrder(1)]
        public byte[] state = new byte[0];
        public IndicatorsUpdateMsg()
        {

        }

        /// <summary>
        /// Array.ConvertAll casts each INDICATOR_ID to short and keeps the input order, so each id
        /// stays at its original position next to state. The two array lengths are not compared. A
        /// null id array makes ConvertAll throw ArgumentNullException.
        /// </summary>
        public IndicatorsUpdateMsg(INDICATOR_ID[] ind_id, byte[] state)
        {
            this.ind_id = Array.ConvertAll(ind_id, value => (short)value);
            this.state = state;
        }

    }

    #endregion

    /// <summary>
    /// Newer batched indicator form. Each entry pairs an IndicatorIdType with a bool in one object
    /// instead of two parallel arrays.
    /// </summary>
    [Serializable]
    public class IndicatorsUpdateMsgV2
    {
        /// <summary>
        /// Has no initializer, so Indicators is null after the parameterless constructor, unlike
        /// the empty arrays in IndicatorsUpdateMsg.
        /// </summary>
        [CustomSerializer.FieldOrder(0)]
        public IndicatorUpdateMsgV2[] Indicators;

        public IndicatorsUpdateMsgV2()
        {
        }

        public IndicatorsUpdateMsgV2(IndicatorUpdateMsgV2[] indicators)
        {
            Indicators = indicators;
        }
    }

    /// <summary>
    /// Batch of gauge readings, each pairing an indicator id with a 16-bit value. IndicatorGauges
    /// stays null until set, as in IndicatorsUpdateMsgV2.
    /// </summary>
    [Serializable]
    public class IndicatorGaugesUpdateMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public IndicatorGaugeUpdateMsg[] IndicatorGauges;

        public IndicatorGaugesUpdateMsg()
        {
        }

        public IndicatorGaugesUpdateMsg(IndicatorGaugeUpdateMsg[] indicatorGauges)
        {
            IndicatorGauges = indicatorGauges;
        }
    }

    /// <summary>
    /// On/off state for one indicator; this is the element type of IndicatorsUpdateMsgV2.
    /// </summary>
    [Serializable]
    public class IndicatorUpdateMsgV2
    {
        [CustomSerializer.FieldOrder(0)]
        public IndicatorIdType IndicatorId;
        [CustomSerializer.FieldOrder(1)]
        public bool IndicatorState;

        public IndicatorUpdateMsgV2()
        {
        }

        public IndicatorUpdateMsgV2(IndicatorIdType indicatorId, bool indicatorState)
        {
            IndicatorId = indicatorId;
            IndicatorState = indicatorState;
        }
    }

    /// <summary>
    /// Numeric reading for one indicator, limited by Int16 to -32768 through 32767; this is the
    /// element type of IndicatorGaugesUpdateMsg.
    /// </summary>
    [Serializable]
    public class IndicatorGaugeUpdateMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public IndicatorIdType IndicatorId;
        [CustomSerializer.FieldOrder(1)]
        public Int16 IndicatorValue;

        public IndicatorGaugeUpdateMsg()
        {
        }

        public IndicatorGaugeUpdateMsg(IndicatorIdType indicatorId, Int16 indicatorValue)
        {
            IndicatorId = indicatorId;
            IndicatorValue = indicatorValue;
        }
    }
    #region...Call Alert
    /// <summary>
    /// Carries the user a call alert is aimed at, defaulting to an unknown id.
    /// </summary>
    [System.Serializable]
    public class CallAlertMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public User user = User.CreateUnknownId();

        public CallAlertMsg()
        {

        }

        public CallAlertMsg(User user)
        {
            this.user = user;
        }
    }

    [System.Serializable]
    public class CallAlertReplyMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public bool success;
        /// <summary>
        /// It's possible the server will call the call alert, but no status will be received. In this case, the server will clear the call alert without the client having to send
        /// an ExitCallAlert message.
        /// </summary>
        [CustomSerializer.FieldOrder(1)]
        public bool willReceiveCallAlertStatus = true;

        public CallAlertReplyMsg()
        {

        }

        /// <summary>
        /// Sets only success. willReceiveCallAlertStatus stays true from its initializer, so a
        /// sender reporting false must assign it after construction.
        /// </summary>
        public CallAlertReplyMsg(bool success)
        {
            this.success = success;
        }
    }

    /// <summary>
    /// Has no fields, so its type alone carries the meaning.
    /// </summary>
    [System.Serializable]
    public class ExitCallAlertMsg
    {
        
    }
    #endregion

    #region...History (Login)
    /// <summary>
    /// Names one history event to remove, defaulting to a new GWHistoryEvent.
    /// </summary>
    [System.Serializable]
    public class RemoveHistoryEventMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public GWHistoryEvent historyEvent = new GWHistoryEvent();

        public RemoveHistoryEventMsg()
        {

        }

        public RemoveHistoryEventMsg(GWHistoryEvent e)
        {
            this.historyEvent = e;
        }
    }

    #endregion

    #region...Dispatch/P25 call up/down
    /// <summary>
    /// Call up/down event: direction, users, talk group, priority, the call's channel and zone, and
    /// the currently active channel and zone.
    /// </summary>
    [System.Serializable]
    public class CallStatusChangeMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public CALL_DIRECTION dir;
        [CustomSerializer.FieldOrder(1)]
        public User toUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(2)]
        public User fromUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(3)]
        public uint group;
        [CustomSerializer.FieldOrder(4)]
        public byte priority;
        [CustomSerializer.FieldOrder(5)]
        public ushort chan;
        [CustomSerializer.FieldOrder(6)]
        public ushort zone;
        /// <summary>
        /// Holds the UTC creation time from its initializer; neither constructor overrides it.
        /// </summary>
        [CustomSerializer.FieldOrder(7)]
        public DateTime timestamp = DateTime.UtcNow;
        [CustomSerializer.FieldOrder(8)]
        public ushort activeChannel;
        [CustomSerializer.FieldOrder(9)]
        public ushort activeZone;

        public CallStatusChangeMsg()
        {

        }

        /// <summary>
        /// Seven-argument form for when the call's channel and zone are also the active ones. For
        /// example, chan 3 and zone 1 give activeChannel 3 and activeZone 1.
        /// </summary>
        public CallStatusChangeMsg(CALL_DIRECTION dir, User toUser, uint group, User fromUser, byte priority, ushort chan, ushort zone)
            : this(dir, toUser, group, fromUser, priority, chan, zone, chan, zone)
        {

        }

        /// <summary>
        /// The parameter order (toUser, group, fromUser) differs from the FieldOrder order (toUser,
        /// fromUser, group). Each argument is still stored by name into its own field.
        /// </summary>
        public CallStatusChangeMsg(CALL_DIRECTION dir, User toUser, uint group, User fromUser, byte priority, ushort chan, ushort zone, ushort activeChannel, ushort activeZone)
        {
            this.dir = dir;
            this.toUser = toUser;
            this.group = group;
            this.fromUser = fromUser;
            this.priority = priority;
            this.chan = chan;
            this.zone = zone;
            this.activeChannel = activeChannel;
            this.activeZone = activeZone;
        }
    }

    #endregion

    #region...Text Messages
    /// <summary>
    /// Incoming text with sender, body and a time supplied by the caller.
    /// </summary>
    [System.Serializable]
    public class ReceiveTextMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public User user = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(1)]
        public string text;
        /// <summary>
        /// Unlike the timestamp fields elsewhere here, dateTime has no initializer and holds
        /// default(DateTime) until assigned.
        /// </summary>
        [CustomSerializer.FieldOrder(2)]
        public DateTime dateTime;

        public ReceiveTextMsg()
        {

        }

        public ReceiveTextMsg(User user, string text, DateTime dateTime)
        {
            this.user = user;
            this.text = text;
            this.dateTime = dateTime;
        }
    }

    /// <summary>
    /// Text delivery acknowledgement with a user, the message id tmsid and a result flag.
    /// </summary>
    [System.Serializable]
    public class AckTextMsg
    {
        /// <summary>
        /// FieldOrder indices do not follow declaration order here: success, declared last, has
        /// index 0, user has 1 and tmsid has 2.
        /// </summary>
        [CustomSerializer.FieldOrder(1)]
        public User user = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(2)]
        public ushort tmsid;
        [CustomSerializer.FieldOrder(0)]
        public bool success;

        public AckTextMsg()
        {

        }

        public AckTextMsg(User user, ushort tmsid, bool success)
        {
            this.user = user;
            this.tmsid = tmsid;
            this.success = success;
        }
    }
    
    /// <summary>
    /// Outgoing text to one user, with an optional delay before sending.
    /// </summary>
    [System.Serializable]
    public class SendTextMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public User toUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(1)]
        public string text = "";
        /// <summary>
        /// Neither constructor sets delayBeforeSending, so it is TimeSpan.Zero unless assigned.
        /// </summary>
        [CustomSerializer.FieldOrder(2)]
        public TimeSpan delayBeforeSending;

        /// <summary>
        /// Chains to the two-argument constructor with an unknown-id user and empty text, the same
        /// values the field initializers already give.
        /// </summary>
        public SendTextMsg()
            : this(User.CreateUnknownId(), "")
        {
        }

        public SendTextMsg(User toUser, string text)
        {
            this.toUser = toUser;
            this.text = text;
        }
    }

    /// <summary>
    /// Record of a text sent from one user to another, with its message id tmsid and time.
    /// </summary>
    [System.Serializable]
    public class OnSendTextMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public User fromUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(1)]
        public User toUser = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(2)]
        public string text;
        [CustomSerializer.FieldOrder(3)]
        public ushort tmsid;
        [CustomSerializer.FieldOrder(4)]
        public DateTime dateTime;

        public OnSendTextMsg()
        {

        }

        public OnSendTextMsg(User fromUser, User toUser, string text, ushort tmsid, DateTime dateTime)
        {
            this.fromUser = fromUser;
            this.toUser = toUser;
            this.text = text;
            this.tmsid = tmsid;
            this.dateTime = dateTime;
        }
    }

    #endregion

    #region...Availability, including Per Client Ex available
    /// <summary>
    /// Availability of one user: status, last update time and position. It starts as UNAVAILABLE,
    /// DateTime.MinValue and latitude and longitude 0.
    /// </summary>
    [System.Serializable]
    public class UserAvailabilityStruct
    {
        [CustomSerializer.FieldOrder(0)]
        public USER_AVAILABILITY_STATUS status = USER_AVAILABILITY_STATUS.UNAVAILABLE;
        [CustomSerializer.FieldOrder(1)]
        public DateTime lastUpdated = DateTime.MinValue;
        [CustomSerializer.FieldOrder(2)]
        public User user = User.CreateUnknownId();
        [CustomSerializer.FieldOrder(3)]
        public float latitude = 0.0f;
        [CustomSerializer.FieldOrder(4)]
        public float longitude = 0.0f;

        public UserAvailabilityStruct()
        {

        }

        /// <summary>
        /// Reassigns status and lastUpdated to the values their initializers already set, then
        /// stores the user; latitude and longitude stay 0.
        /// </summary>
        public UserAvailabilityStruct(User user)
        {
            status = USER_AVAILABILITY_STATUS.UNAVAILABLE;
            lastUpdated = DateTime.MinValue;
            this.user = user;
        }
    }

    /// <summary>
    /// Adds a speed value to UserAvailabilityStruct. Its FieldOrder index 0 is the same number the
    /// base class gives status.
    /// </summary>
    [Serializable]
    public class UserAvailabilityStructV2 : UserAvailabilityStruct
    {
        /// <summary>
        /// Starts at -1 rather than 0, so a record that never received a speed differs from one
        /// that reported 0.
        /// </summary>
        [CustomSerializer.FieldOrder(0)]
        public float speed = -1;

        public UserAvailabilityStructV2()
        {
        }

        /// <summary>
        /// Passes user to the base constructor, and speed stays -1.
        /// </summary>
        public UserAvailabilityStructV2(User user) : base(user)
        {
        }
    }

    /// <summary>
    /// Batch of user availability records with a flag for whether the data is current.
    /// </summary>
    [System.Serializable]
    public class UserStatusChangeMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public UserAvailabilityStruct[] status = new UserAvailabilityStruct[0];
        
        /// <summary>
        /// This value is true when the client is instructed to replace all user status. The user status is not true when the server has disconnected or is otherwise unknown
        /// about the server's ability to update users.
        /// </summary>
        [CustomSerializer.FieldOrder(1)]
        public bool isDataCurrent;

        public UserStatusChangeMsg()
        {

        }

        /// <summary>
        /// Wraps one record in a one-element array. A null argument becomes an array holding one
        /// null element, not an empty array.
        /// </summary>
        public UserStatusChangeMsg(UserAvailabilityStruct status, bool isDataCurrent)
        {
            this.status = new UserAvailabilityStruct[] { status };
            this.isDataCurrent = isDataCurrent;
        }

        /// <summary>
        /// Stores the caller's array reference directly, so later changes to that array show
        /// through in this message.
        /// </summary>
        public UserStatusChangeMsg(UserAvailabilityStruct[] status, bool isDataCurrent)
        {
            this.status = status;
            this.isDataCurrent = isDataCurrent;
        }
    }
    
    /// <summary>
    /// Same shape as UserStatusChangeMsg but holding UserAvailabilityStructV2 records, which add
    /// speed.
    /// </summary>
    [System.Serializable]
    public class UserStatusChangeMsgV2
    {
        [CustomSerializer.FieldOrder(0)]
        public UserAvailabilityStructV2[] status = new UserAvailabilityStructV2[0];
        
        /// <summary>
        /// This value is true when the client is instructed to replace all user status. The user status is not true when the server has disconnected or is otherwise unknown
        /// about the server's ability to update users.
        /// </summary>
        [CustomSerializer.FieldOrder(1)]
        public bool isDataCurrent;

        public UserStatusChangeMsgV2()
        {

        }

        public UserStatusChangeMsgV2(UserAvailabilityStructV2 status, bool isDataCurrent)
        {
            this.status = new UserAvailabilityStructV2[] { status };
            this.isDataCurrent = isDataCurrent;
        }

        public UserStatusChangeMsgV2(UserAvailabilityStructV2[] status, bool isDataCurrent)
        {
            this.status = status;
            this.isDataCurrent = isDataCurrent;
        }
    }

    /// <summary>
    /// Position report with GPS status, latitude, longitude and speed; the floats start at zero.
    /// </summary>
    [Serializable]
    public class UpdateMobileGpsInfoMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public MobileGpsStatus Status;
        [CustomSerializer.FieldOrder(1)]
        public float Lat;
        [CustomSerializer.FieldOrder(2)]
        public float Lon;
        [CustomSerializer.FieldOrder(3)]
        public float Speed;
        public UpdateMobileGpsInfoMsg()
        {

        }
    }

    /// <summary>
    /// Has the same first four fields and indices as UpdateMobileGpsInfoMsg, followed by two
    /// reserved ints.
    /// </summary>
    [Serializable]
    public class MobileGpsInfo
    {
        [CustomSerializer.FieldOrder(0)]
        public MobileGpsStatus Status;
        [CustomSerializer.FieldOrder(1)]
        public float Lat;
        [CustomSerializer.FieldOrder(2)]
        public float Lon;
        [CustomSerializer.FieldOrder(3)]
        public float Speed;
        [CustomSerializer.FieldOrder(4)]
        public int reserved1;
        [CustomSerializer.FieldOrder(5)]
        public int reserved2;

        public MobileGpsInfo()
        {

        }
    }

    /// <summary>
    /// Availability batch of PCUserEx entries, with a current flag and a GPS list.
    /// </summary>
    [Serializable]
    public class PCUserExAvailableMsg
    {
        [CustomSerializer.FieldOrder(0)]
        public PCUserEx[] users = new PCUserEx[0];
        [CustomSerializer.FieldOrder(1)]
        public bool isCurrent;
        /// <summary>
        /// Neither constructor fills gpsInfo, so it stays an empty array unless assigned
        /// afterwards.
        /// </summary>
        [CustomSerializer.FieldOrder(2)]
        public MobileGpsInfo[] gpsInfo = new MobileGpsInfo[0];

        public PCUserExAvailableMsg()
        {

        }

        /// <summary>
        /// Wraps one user in a one-element array, as UserStatusChangeMsg does with one record.
        /// </summary>
        public PCUserExAvailableMsg(PCUserEx user, bool isCurrent)
        {
            users = new PCUserEx[] { user };
            this.isCurrent = isCurrent;

        }

        public PCUserExAvailableMsg(PCUserEx[] users, bool isCurrent)
        {
            this.users = users;
            this.isCurrent = isCurrent;
        }
    }
    #endregion
}
