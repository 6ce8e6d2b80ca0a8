/*
 * Client side of one connection to a radio gateway server: it logs in over an
 * AsyncSocket.SocketClient, keeps the gateway and radio state the server reports, and sends and
 * receives audio, text, history and control messages. The constructor binds a RECV_ handler to
 * every incoming message type; the handlers update fields such as Zones, Channel or the login
 * reply and raise the matching public events. Connect resets state and starts an async connect,
 * socket_OnConnectAttempt sends the login request, and RECV_LoginReply through SetLoginReply
 * decides whether IsConnected turns true. Outgoing audio follows a small state machine:
 * TransmitRequest moves IDLE to WAITING and buffers audio, the server's reply or a timeout moves
 * it to TRANSFERRING or back to IDLE, and EndTransmit returns it to IDLE. Static members such as
 * the version numbers, the local address list, the dispatch license and the volume settings are
 * shared by every instance in the process.
 */
using System;
using System.Runtime;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Linq;
using FileLogLib;
using Shared;
using ObleRoClient.Serialization;
using AsyncSocket;
using DSPUtility;

namespace TurboVUi
{
   /// <summary>
   /// One instance owns one socket for its whole life and can reconnect after a disconnect, since
   /// Connect and socket_OnDisconnect both clear the login and transmit state through ResetState;
   /// Dispose detaches the socket handlers and disposes the socket.
   /// </summary>
   public class TurboVUi_Gateway_Client : ITurboVUiGatewayClient, IDisposable
   {
      /// <summary>
      /// MajorVersion and MinorVersion go into every login request; MajorVersion is also compared
      /// with the server's major version for LIC_CLOCKED licenses in RECV_LoginReply.
      /// </summary>
      public static int MajorVersion = 9;
      public static int MinorVersion = 3;
	  public static int BuildVersion = 22;

      /// <summary>
      /// Milliseconds TransmitRequest waits for a RequestToSendAudioReplyMsg before
      /// AsyncAudioTransferTimeout treats the request as refused. It is read when each timer is
      /// created, so a change only affects later requests.
      /// </summary>
      public static int TransferTimeout = 4000;

      /// <summary>
      /// Local addresses gathered by every instance, shared across the process and sent with each
      /// login request; each address is added once, under a lock on the list itself.
      /// </summary>
      private static List<string> ipList = new List<string>();
      
      /// <summary>
      /// Shared by all instances: it is the compression asked for received audio at login, the
      /// codec used to encode outgoing packets in TransmitData, and the compression named in each
      /// outgoing AudioStreamBeginMsg.
      /// </summary>
      public static AudioFormatCompression AudioFormatCompression = AudioFormatCompression.OPUS;
      
      /// <summary>
      /// When non-empty, GetMAC sends this at login in place of the MAC address captured by the
      /// constructor.
      /// </summary>
      public string MACOverride;

      private User user = new User();

      /// <summary>
      /// Never null: assigning null stores a fresh User, so GetAudioID,
      /// ReplaceBaseUserWithClientUser and the login request can read it without checks.
      /// SetLoginReply replaces it with the user from each login reply.
      /// </summary>
      public User User
      {
         get
         {
            return user;
         }
         set
         {
            if (value == null)
            {
               user = new User();
            }
            else
            {
               user = value;
            }
         }
      }

      public String Username { get; private set; }
      public String Password { get; private set; }
      public TurboVUiEndPoint Host { get; private set; }

      public event OnConnectDel OnConnect = null;
      public event OnDisconnectDel OnDisconnect = null;
      
      // Audio
      public static event OnReceiveLocationDel OnAnyReceiveLocation = null;
      public event OnDisplayChangeDel OnDisplayChange = null;
      public event OnCallStatusChangeDel OnCallStatusChange = null;
      public event OnIndicatorUpdateDel OnIndicatorUpdate = null;
      public event OnCallAlertDel OnCallAlert = null;
      public event OnExitCallAlertDel OnExitCallAlert = null;
      public event OnReceiveTextMessageDel OnReceiveTextMessage = null;
      public event OnSentTextMessageDel OnSentTextMessage = null;
      public event OnAckTextMessageDel OnAckTextMessage = null;
      public event OnHistoryEventDel OnHistoryEvent = null;
      public event OnHistoryEventV2Del OnHistoryEventV2 = null;
      public event OnTelemetryEventV2Del OnTelemetryEventV2 = null;
      public event OnRemoveHistoryEventDel OnRemoveHistoryEvent = null;
      public event OnEmergencyStateChangeDel OnEmergencyStateChange = null;
      public event OnEmergencyReceiveDel OnEmergencyReceive = null;
      public event OnPwrStateChangeDel OnPwrStateChange = null;
      public event OnMonitorStateChangeDel OnMonitorStateChange = null;
      public event OnScanStateChangeDel OnScanStateChange = null;
      public event OnChannelZoneStateChangeDel OnChannelZoneStateChange = null;
      public event OnChannelZoneNameUpdateDel OnChannelZoneNameUpdate;
      public event OnGetPreviousHistoryEventsDel OnGetPreviousHistoryEvents;
      public event OnHistoryAudioFileStateChangeDel OnHistoryAudioFileStateChange;

      // Gateway
      public event OnPingReplyDel OnPingReply = null;
      public event OnGatewayNameUpdateDel OnGatewayNameUpdate = null;
      public event OnRxAudioStreamBeginDel OnRxAudioStreamBegin = null;
      public event OnAudioStreamDataDel OnRxAudioStreamData = null;
      public event OnAudioStreamDataDel OnTxAudioStreamData = null;
      public event OnRxAudioStreamEndDel OnRxAudioStreamEnd = null;
      public event OnImmediateLocationResponseDel OnImmediateLocationResponse = null;
      public event OnNotifyMessageDel OnNotifyMessage = null;
      public event OnReceiveTelemetryDel OnReceiveTelemetry = null;
      public event OnReceiveLocationDel OnReceiveLocation = null;

      /// <summary>
      /// Raised by the IsRadioConnected setter only when the value changes, not for a repeated
      /// RadioStateChangeMsg with the same state.
      /// </summary>
      public event Action OnRadioConnect = null;
      
      /// <summary>
      /// Stays empty when the constructor gets no ISystem; GetMAC prefers MACOverride over this
      /// value.
      /// </summary>
      private string macAddress = "";

      public UserAccount Account = new UserAccount();

      public string GatewayName = "";

      public event Action OnLoginReplyChange = null;
      public event OnUpgradeServerDel OnUpgradeServer = null;
      public event OnEndCallStatsDel OnEndCallStats = null;
      public event OnARSDataMsgDel OnARSDataMsg = null;
      public event OnGPSDataMsgDel OnGPSDataMsg = null;
      public event OnChangeUserStatusDel OnChangeUserStatus = null;
      public event OnChangeMultipleUserStatusesDel OnChangeMultipleUserStatuses = null;
      public event OnChangePcUserExStatusDel OnChangePcUserExStatus = null;
      public event OnChangePcUserStatusUnavailableDel OnChangePcUserStatusUnavailable = null;
      public event OnRemoteCheckRadioResponseDel OnRemoteCheckRadioResponse = null;
      public event OnPatchUpdatedDel OnPatchUpdated = null;
      public event OnAudioLoopbackTestCompleteDel OnAudioLoopbackTestComplete = null;
      public event OnRadioConnectionTestCompleteDel OnRadioConnectionTestComplete = null;

      public event Action<TransmitResponse> OnRequestToSendReply = null;
      public event OnRequestToSendAttachmentReplyDel OnRequestToSendAttachmentReply = null;
      public event OnAttachmentStreamEndDel OnAttachmentStreamEnd = null;
      public event OnAttachmentStreamDataDel OnAttachmentStreamData = null;
      public event OnQueryHistoryReplyDel OnQueryHistoryReply = null;
      public event OnQueryMostRecentHistoryReplyDel OnQueryMostRecentHistoryReply = null;
      /// <summary>
      /// Updated field by field by RECV_RadioFirmwareVersMsg, so code holding this object sees new
      /// values without re-reading the field.
      /// </summary>
      public FirmwareVersion RadioFirmwareVersion = new FirmwareVersion();

      /// <summary>
      /// Dispatch license id sent with the login request of every connection.
      /// </summary>
      public static string DispatchLicenseId { get; set; } = "";

      /// <summary>
      /// Set this property on the instance of TurboVUi_Gateway_Client should be connected to a different
      /// dispatch account than what is commonly used for all connections.
      /// Defaults to empty, meaning use the license used for all connections.
      /// </summary>
      public string DispatchLicenseIdInst { get; set; } = "";
      
      public TurboVUi_Gateway_Client_Settings Settings;

      /// <summary>
      /// Set from GatewayRadioIdMsg and put back to 0 by ResetState on every connect and
      /// disconnect.
      /// </summary>
      public int GatewayRadioId = 0;

      LICENSE_TYPE licenseType;

      /// <summary>
      /// Copied from each login reply by SetLoginReply, after a cast to ushort.
      /// </summary>
      public ushort GatewayMajVers = 0;
      public ushort GatewayMinVers = 0;
      public ushort GatewayBuildVers = 0;

      /// <summary>
      /// The one link for all sends and receives; it is also handed to Settings, so both talk to
      /// the server over the same connection.
      /// </summary>
      AsyncSocket.SocketClient socket;
      private ushort nextPingId = 0;
      /// <summary>
      /// Circular table of ping send times indexed by ping id: Ping stores the time at nextPingId
      /// and RECV_PingReplyMsg reads the slot named by the reply. With 100 slots ids run 0 to 99
      /// and then wrap, so a reply that returns after 100 newer pings reads a newer send time.
      /// </summary>
      private DateTime[] pingSendTimes = new DateTime[100];

      TurboVUiAudioManager AudioManager;

      /// <summary>
      /// Id of the current or most recent outgoing stream; EndTransmit does not clear it, so after
      /// the first TransmitRequest it stays set.
      /// </summary>
      private AudioID sendAudioId;
      /// <summary>
      /// Callback of the current transmit request, called with SUCCESS, FAILED or SERVER_END as the
      /// request ends or the server ends the stream.
      /// </summary>
      private OnTransmitStatusChangeDel onTransmitStatusChange;
      /// <summary>
      /// IDLE when nothing is sent, WAITING while the server's reply to RequestToSendAudioMsg is
      /// due, TRANSFERRING while packets go out. TransmitData buffers in WAITING, sends in
      /// TRANSFERRING and drops data in IDLE.
      /// </summary>
      public SENDAUDIOSTATE sendAudioState = SENDAUDIOSTATE.IDLE;
      /// <summary>
      /// One-shot timer started by TransmitRequest; disposed and nulled whenever a request reply,
      /// real or timed out, is handled.
      /// </summary>
      private Timer transferTimeout;
      /// <summary>
      /// Sequence number of outgoing packets, reset to 0 when a transfer starts and sent as a
      /// ushort, so it wraps from 65535 back to 0.
      /// </summary>
      private int sendAudioPacketIdx;
      /// <summary>
      /// Guards Zones in ChannelType, ZoneName, ChannelName and in the replacement done by
      /// RECV_ChannelZoneNameUpdateMsg.
      /// </summary>
      public object ZonesLock = new object();
      /// <summary>
      /// Zones as last sent by the gateway; the array is replaced whole, never edited in place
      /// here.
      /// </summary>
      public Zone[] Zones = new Zone[0];

      /// <summary>
      /// 1-based numbers from the last ChannelZoneStateMsg; ChannelType and ZoneName use them as
      /// positions into Zones, ChannelName compares them with the id fields.
      /// </summary>
      public ushort Channel;
      public ushort Zone;
      public bool ScanState { get; private set; }
      public bool MonitorState { get; private set; }
      public bool EmergencyState { get; private set; }
      private CALL_DIRECTION callDirection;
      /// <summary>
      /// Sent in the AudioStreamBeginMsg of each outgoing stream.
      /// </summary>
      public byte CrossMuteId = 0;

      /// <summary>
      /// Timestamps of the last version 1 display messages for each region; ResetState puts both
      /// back to DateTime.MinValue.
      /// </summary>
      private DateTime lastTopDisplay = DateTime.MinValue;
      private DateTime lastBottomDisplay = DateTime.MinValue;
      /// <summary>
      /// Hold the last version 1 display message for the primary and secondary regions;
      /// RECV_DisplayChangeMsg replaces them.
      /// </summary>
      public RadioDisplayMsg TopDisplay = new RadioDisplayMsg();
      public RadioDisplayMsg BottomDisplay = new RadioDisplayMsg();

      // Only used while the gateway sends version 1 display messages.
      Dictionary<int, RadioDisplayLineMsg> displayHash = new Dictionary<int, RadioDisplayLineMsg>();

      public bool PlayAudio = true;

      /// <summary>
      /// AllowTexts filters received texts, sent-text notices and text history events.
      /// </summary>
      public bool AllowTexts = true;

      /// <summary>
      /// AllowAudio filters incoming audio streams, call status changes and audio history events.
      /// </summary>
      public bool AllowAudio = true;

      /// <summary>
      /// Shared by all instances; when false, incoming call alerts and version 1 call alert history
      /// events are dropped.
      /// </summary>
      public static bool AllowRecvCallAlert = true;

      public bool AllowAttachments = true;

      /// <summary>
      /// Pending upgrade set by UpgradeServer; SendServerUpgrade takes it and clears the field
      /// before sending.
      /// </summary>
      private ServerUpgradeMsg ServerUpgrade = null;
      /// <summary>
      /// Set by SetLoginReply each time a login reply, or a failed connect, is reported.
      /// </summary>
      private AutoResetEvent loginResetEvent = new AutoResetEvent(false);
      private AutoResetEvent connectResetEvent = new AutoResetEvent(false);

      /// <summary>
      /// Read by IsConnected; NO_CONNECTION after ResetState, NO_RESPONSE while a login is
      /// outstanding, then the server's reply.
      /// </summary>
      private LoginReply loginReply = new LoginReply();
      /// <summary>
      /// Pair recorded together by RECV_UpdateGatewayTimeMsg; GatewayTime falls back to local time
      /// while either is MinValue.
      /// </summary>
      private DateTime gatewayStartTime = DateTime.MinValue;
      private DateTime localStartTime = DateTime.MinValue;
      /// <summary>
      /// Patch id sent in the login request; stays 0 unless the patch constructor sets it.
      /// </summary>
      private ulong loginPatchId = 0;

      public PatchUpdateMsg CurrentPatch { get; private set; } = new PatchUpdateMsg();

      /// <summary>
      /// Number of login replies that reported a server version
      /// different from what this client expects.
      /// </summary>
      public int IncorrectVersionResponseCount { get; set; } = 0;
      
      /// <summary>
      /// Set to true to allow conenction to 7.1 and greater, ignoring version numbers.
      /// </summary>
      public bool override_ignoreVersion { get; set; } = false;
      
      /// <summary>
      /// Replaced whole by each PCUserExAvailableMsg; every access locks the list itself.
      /// </summary>
      List<PCUserEx> pcUsers = new List<PCUserEx>();
      private ConvertAudio ConvertAudio;
      
      /// <summary>
      /// Whether the buffered audio came from the microphone, so the software volume multiplier is
      /// applied to it once when it is sent.
      /// </summary>
      private bool transmitAudioWhileWaitingFromMicrophone = true;
      /// <summary>
      /// Audio given to TransmitData while the request is WAITING; sent as the first packets once
      /// the server accepts, and replaced by ClearTransmitBuffer.
      /// </summary>
      private MemoryStream transmitAudioWhileWaiting = new MemoryStream();

      /// <summary>
      /// Device id from ISystem, 0 when none was given; part of every AudioID built by GetAudioID.
      /// </summary>
      private ulong uniqueDeviceId;

      public System.Net.IPEndPoint LocalEndPoint
      {
         get
         {
            // Taken straight from the socket on each read.
            return socket.LocalEndPoint;
         }
      }

      public System.Net.IPEndPoint RemoteEndPoint
      {
         get
         {
            return socket.RemoteEndPoint;
         }
      }

      /// <summary>
      /// Set and cleared inside Connect and cleared again by SetLoginReply.
      /// </summary>
      private bool isConnecting = false;
      /// <summary>
      /// When true, the login request also carries the password in its pass field.
      /// </summary>
      public bool UsePlainTextPassword { get; set; } = false;
      private bool isRadioConnected = false;

      /// <summary>
      /// Both follow HistoryAudioFileStateChangeMsg; the position is also updated by each
      /// HistoryAudioFileDataMsg.
      /// </summary>
      private bool isAudioHistoryEventPlaying = false;
      private float audioHistoryEventPos = 0f;
      private enum UseDisplayMsgType {Version1, Version2}
      /// <summary>
      /// Starts at Version1 after each ResetState; the first RadioDisplay2Msg switches to Version2,
      /// and from then on version 1 display messages are ignored until the next reset.
      /// </summary>
      private UseDisplayMsgType useDisplayMsgType = UseDisplayMsgType.Version1;

      /// <summary>
      /// Runs once per process before the class is first used, so RegisterTypes.Init has run before
      /// any instance registers message handlers.
      /// </summary>
      static TurboVUi_Gateway_Client()
      {
         RegisterTypes.Init();
      }

      /// <summary>
      /// Client for a patch connection: GATEWAY_PATCH license, user name "Patch", empty password
      /// and no audio manager, so received audio is not played.
      /// </summary>
      public TurboVUi_Gateway_Client(TurboVUiEndPoint host, ulong patchId, ISystem system, IAudio audio)
         : this(LICENSE_TYPE.GATEWAY_PATCH, host, "Patch", "", system, audio, null)
      {
         // Set after the chained constructor returns; it is read only when socket_OnConnectAttempt
         // builds the login request, so it is in place before any Connect.
         loginPatchId = patchId;
      }

      /// <summary>
      /// system may be null, which leaves the MAC address empty, adds no local addresses and keeps
      /// the device id at 0. audioManager may be null, which makes every received audio handler
      /// skip playback.
      /// </summary>
      public TurboVUi_Gateway_Client(LICENSE_TYPE licenseType,
                                    TurboVUiEndPoint host, string username, string password, ISystem system, IAudio audio, TurboVUiAudioManager audioManager)
      {
         this.licenseType = licenseType;
         if (system != null)
         {
            // The MAC address, local addresses and device id are captured once here and sent at
            // every login. The addresses go into a static list that every instance shares; each
            // address is kept once.
            macAddress = system.GetMacAddress().ToString();
            lock (ipList)
               ipList.AddRange(system.GetLocalAddresses().Select(s => s.ToString()).Where(s => !ipList.Contains(s)).Distinct().ToArray());
            // Device id read once here and used in every AudioID this client creates.
            uniqueDeviceId = system.GetUniqueDeviceID();
         }
         
         // Encoder and decoder for all audio this client sends and receives.
         ConvertAudio = new ConvertAudio(audio);

         // Stores host and credentials only; nothing is sent until Connect.
         SetLoginInfo(host, username, password);
         
         AudioManager = audioManager;

         // The socket is created and its handlers attached before any connect, so no message can
         // arrive without a handler.
         socket = new AsyncSocket.SocketClient();
         socket.OnConnectAttempt += socket_OnConnectAttempt;
         socket.OnDisconnect += socket_OnDisconnect;
         // Each call binds one message type to its RECV_ handler; the handlers below update this
         // client's state and raise its events.
         socket.RegisterObject<ServerConnectMsg>(RECV_ServerConnectMsg);
         socket.RegisterObject<LoginReply>(RECV_LoginReply);
         socket.RegisterObject<RequestToSendAudioReplyMsg>(RECV_RequestToSendAudioReply);
         socket.RegisterObject<AudioStreamBeginMsg>(RECV_AudioStreamBegin, false);
         socket.RegisterObject<AudioStreamDataMsg>(RECV_AudioStreamData, false);
         socket.RegisterObject<AudioStreamEndMsg>(RECV_AudioStreamEnd, false);

         socket.RegisterObject<PCUserExAvailableMsg>(RECV_PCUserExAvailableMsg);
         socket.RegisterObject<PCUserExUnavailableMsg>(RECV_PCUserExUnavailableMsg);
         socket.RegisterObject<UserStatusChangeMsg>(RECV_UserStatusChangeMsg);
         socket.RegisterObject<UserStatusChangeMsgV2>(RECV_UserStatusChangeMsgV2);
         socket.RegisterObject<GWTextHistoryEvent>(RECV_TextHistoryEvent);
         socket.RegisterObject<GWEmergencyHistoryEvent>(RECV_EmergencyHistoryEvent);
         socket.RegisterObject<GWCallAlertHistoryEvent>(RECV_CallAlertHistoryEvent);
         socket.RegisterObject<GWAudioHistoryEvent>(RECV_AudioHistoryEvent);
         socket.RegisterObject<GWAttachmentHistoryEvent>(RECV_AttachmentHistoryEvent);
         socket.RegisterObject<GWTextHistoryEventV2>(RECV_TextHistoryEventV2);
         socket.RegisterObject<GWEmergencyHistoryEventV2>(RECV_EmergencyHistoryEventV2);
         socket.RegisterObject<GWCallAlertHistoryEventV2>(RECV_CallAlertHistoryEventV2);
         socket.RegisterObject<GWAudioHistoryEventV2>(RECV_AudioHistoryEventV2);
         socket.RegisterObject<GWGPSHistoryEventV2>(RECV_GPSHistoryEventV2);
         socket.RegisterObject<GWTelemetryHistoryEventV2>(RECV_TelemetryHistoryEventV2);
         socket.RegisterObject<GWAttachmentHistoryEventV2>(RECV_AttachmentHistoryEventV2);
         socket.RegisterObject<RadioStateChangeMsg>(RECV_RadioStateChangeMsg);

         socket.RegisterObject<RadioDisplayMsg>(RECV_DisplayChangeMsg, false);
         socket.RegisterObject<RadioDisplay2Msg>(RECV_RadioDisplay2Msg);
         socket.RegisterObject<CallStatusChangeMsg>(RECV_CallStatusChangeMsg);
         socket.RegisterObject<IndicatorUpdateMsg>(RECV_IndicatorUpdateMsg);
         socket.RegisterObject<IndicatorsUpdateMsg>(RECV_IndicatorsUpdateMsg);

         // Other
         socket.RegisterObject<CallAlertMsg>(RECV_CallAlertMsg);
         socket.RegisterObject<ReceiveTextMsg>(RECV_ReceiveTextMsg);
         socket.RegisterObject<OnSendTextMsg>(RECV_OnSendTextMsg);
         socket.RegisterObject<AckTextMsg>(RECV_AckTextMsg);
         socket.RegisterObject<ScanStateMsg>(RECV_ScanStateMsg);
         socket.RegisterObject<MonitorStateMsg>(RECV_MonitorStateMsg);
         socket.RegisterObject<EmergencyStateMsg>(RECV_EmergencyStateMsg);
         socket.RegisterObject<EmergencyReceiveMsg>(RECV_EmergencyReceiveMsg);
         socket.RegisterObject<ChannelZoneStateMsg>(RECV_ChannelZoneStateMsg);
         socket.RegisterObject<PwrStateMsg>(RECV_PwrStateMsg);
         socket.RegisterObject<RemoveHistoryEventMsg>(RECV_RemoveHistoryEvent);
         socket.RegisterObject<ChannelZoneNameUpdateMsg>(RECV_ChannelZoneNameUpdateMsg);
         socket.RegisterObject<GetPreviousHistoryEventsMsg>(RECV_GetPreviousHistoryEventsMsg);
         socket.RegisterObject<HistoryAudioFileDataMsg>(RECV_HistoryAudioFileDataMsg);
         socket.RegisterObject<HistoryAudioFileStateChangeMsg>(RECV_HistoryAudioFileStateChangeMsg);


         // gateway
         socket.RegisterObject<PingReplyMsg>(RECV_PingReplyMsg);
         socket.RegisterObject<UpdateGatewayTimeMsg>(RECV_UpdateGatewayTimeMsg);
         socket.RegisterObject<ExitClientApplicationMsg>(RECV_ExitClientApplicationMsg);
         socket.RegisterObject<GatewayNameMsg>(RECV_GatewayNameMsg);
         socket.RegisterObject<RadioFirmwareVersMsg>(RECV_RadioFirmwareVersMsg);
         socket.RegisterObject<RemoteCheckRadioResponseMsg>(RECV_RemoteCheckRadioResponseMsg);
         socket.RegisterObject<GatewayRadioIdMsg>(RECV_GatewayRadioIdMsg);
         socket.RegisterObject<ImmediateLocationResponseMsg>(RECV_ImmediateLocationResponseMsg);
         socket.RegisterObject<ClientNotifyMsg>(RECV_ClientNotifyMsg);
         socket.RegisterObject<TelemetryMsg>(RECV_TelemetryMsg);
         socket.RegisterObject<LocationMsg>(RECV_LocationMsg);
         socket.RegisterObject<PingDataMsg>(RECV_PingDataMsg);
         socket.RegisterObject<RemoteDebugMsg>(RECV_RemoteDebugMsg);
         socket.RegisterObject<CallStatsMsg>(RECV_CallStatsMsg);
         socket.RegisterObject<ARSDataMsg>(RECV_ARSDataMsg);
         socket.RegisterObject<GPSDataMsg>(RECV_GPSDataMsg);
         socket.RegisterObject<PatchUpdateMsg>(RECV_PatchUpdateMsg);
         socket.RegisterObject<RequestAudioLoopbackTestReplyMsg>(RECV_RequestAudioLoopbackTestReplyMsg);
         socket.RegisterObject<RequestRadioConnectionTestReplyMsg>(RECV_RequestRadioConnectionTestReplyMsg);

         socket.RegisterObject<RequestToSendAttachmentReplyMsg>(RECV_RequestToSendAttachmentReplyMsg);
         socket.RegisterObject<AttachmentStreamEndMsg>(RECV_AttachmentStreamEndMsg);
         socket.RegisterObject<AttachmentStreamDataMsg>(RECV_AttachmentStreamDataMsg);
         socket.RegisterObject<QueryHistoryReply>(RECV_QueryHistoryReply);
         socket.RegisterObject<QueryMostRecentHistoryReply>(RECV_QueryMostRecentHistoryReply);

         // Created last, after every handler is bound, and given both this client and the shared
         // socket.
         Settings = new TurboVUi_Gateway_Client_Settings(this, socket);
      }

      /// <summary>
      /// Detaches this client's socket handlers before disposing the socket, so a late disconnect
      /// event does not call back into this instance.
      /// </summary>
      public void Dispose()
      {
         socket.OnConnectAttempt -= socket_OnConnectAttempt;
         socket.OnDisconnect -= socket_OnDisconnect;
         socket.Dispose();
      }

      /// <summary>
      /// Lets outside code handle extra message types on the same socket; the wrapper drops the raw
      /// connection and receive data and passes this client and the message instead.
      /// </summary>
      public void RegisterObject<T>(Action<TurboVUi_Gateway_Client, T> callback)
      {
         OnReceiveMessageDel<T> r = delegate (SocketConnection sock, T msg, ReceiveMessageData<T> data)
         {
            callback(this, msg);
         };
         socket.RegisterObject<T>(r);
      }

      /// <summary>
      /// Takes effect at the next Connect and login; it does not reconnect an open session.
      /// </summary>
      public void SetLoginInfo(TurboVUiEndPoint host, string username, string password)
      {
         Host = host;
         Username = username;
         Password = password;
      }

      /// <summary>
      /// Does nothing while another Connect is running on the flag; otherwise clears state and
      /// starts the async connect.
      /// </summary>
      public void Connect()
      {
         if (isConnecting == false)
         {
            isConnecting = true;
            // Clearing state first leaves IsConnected false and transmit IDLE until a new login
            // reply arrives.
            ResetState();
            isConnecting = false;
            // Returns before the connection is made; the outcome comes back through
            // socket_OnConnectAttempt.
            socket.ConnectAsync(Host);
         }
      }

      /// <summary>
      /// Handler for the socket's OnConnectAttempt event. When the socket reports connected it
      /// sends the login request; otherwise it reports the current reply, NO_CONNECTION after
      /// ResetState, through SetLoginReply so OnConnect subscribers learn the attempt failed.
      /// </summary>
      void socket_OnConnectAttempt(SocketClient sender)
      {
         if (socket.IsConnected())
         {
            // NO_RESPONSE keeps IsConnected false until RECV_LoginReply; going through the
            // property also raises OnLoginReplyChange.
            LoginReply = new LoginReply() { response = LOGIN_REPLY.NO_RESPONSE };
            string MachineName = Environment.UserName;
            string UserName = Environment.MachineName;
            // The request carries the license type, credentials, the shared local address list,
            // the MAC from GetMAC and this build's major and minor versions.
            LoginRequest logReq = new LoginRequest(licenseType, Username, Password, MachineName, UserName, ipList.ToArray(), GetMAC(), MajorVersion, MinorVersion);
            // The login also names the compression wanted for received audio, the patch id (0
            // unless set), the user from the previous login and the protobuf protocol version.
            logReq.receiveAudioCompression = AudioFormatCompression;
            logReq.patchId = loginPatchId;
            logReq.lastUserLogin = User;
            logReq.clientProtocolVersion = ProtocolVersion.Protobuf;
            
            if(!string.IsNullOrEmpty(DispatchLicenseId))
            {
               logReq.dispatchLicenseId = DispatchLicenseId;
            }
            else if(!string.IsNullOrEmpty(DispatchLicenseIdInst))
            {
               logReq.dispatchLicenseId = DispatchLicenseIdInst;
            }
            else
            {
               logReq.dispatchLicenseId = "";
            }
            if (UsePlainTextPassword)
               logReq.pass = Password; // only used when connecting to beta or radio server testing.
            socket.SendObjectToServer(logReq);
         }
         else
         {
            // Failed connect: no login is sent, and the stored reply is passed on unchanged.
            SetLoginReply(LoginReply);
         }
      }

      public bool IsConnected()
      {
         bool ret = false;
         // Connected means the socket is up and the login reply is SUCCESS or SUCCESS_TRIAL. NO_RESPONSE,
         // NO_CONNECTION and rejected replies count as not connected.
         if (socket != null)
            ret = (socket.IsConnected() && (loginReply.response == LOGIN_REPLY.SUCCESS || loginReply.response == LOGIN_REPLY.SUCCESS_TRIAL));
         return ret;
      }

      /// <summary>
      /// Only shuts the socket down; the state reset and the OnDisconnect event follow from
      /// socket_OnDisconnect.
      /// </summary>
      public void Disconnect()
      {
         socket.Disconnect(SocketError.Shutdown);
      }

      /// <summary>
      /// Puts login, transmit, display-version and gateway identity state back to their defaults;
      /// used before each connect and after each disconnect.
      /// </summary>
      private void ResetState()
      {
         loginReply = new LoginReply();
         loginReply.response = LOGIN_REPLY.NO_CONNECTION;
         // set all states to default
         sendAudioState = SENDAUDIOSTATE.IDLE;
         lastBottomDisplay = DateTime.MinValue;
         lastTopDisplay = DateTime.MinValue;
         GatewayRadioId = 0;
         GatewayName = "";
         // Cleared here, so socket_OnDisconnect copies it before calling this method.
         trialHasExpired = false;
         useDisplayMsgType = UseDisplayMsgType.Version1;
      }

      bool trialHasExpired = false;
      /// <summary>
      /// Handler for the socket's OnDisconnect event: ends any transmit, resets state and raises
      /// OnDisconnect with whether the server had announced an expired trial.
      /// </summary>
      void socket_OnDisconnect(SocketClient sender, string closeReason)
      {
         // Read before ResetState clears it; otherwise OnDisconnect would always report false.
         bool tempState = trialHasExpired;
         // Moves transmit to IDLE and sends an end message for the last stream id, if any.
         EndTransmit();
         ResetState();
         // disconnected, so clear out login reply
         loginReply = new LoginReply();
         FileLog.Debug("Socket closed: " + closeReason);
         if (OnDisconnect != null)
            OnDisconnect(this, tempState);

      }

      private void RECV_ServerConnectMsg(SocketConnection sockconn, ServerConnectMsg msg, ReceiveMessageData<ServerConnectMsg> args)
      {
      }

      /// <summary>
      /// Checks the version rule for clocked licenses, picks the wire protocol, records the reply,
      /// and after 50 INCORRECT_VERSION replies disconnects.
      /// </summary>
      private void RECV_LoginReply(SocketConnection sockconn, LoginReply msg, ReceiveMessageData<LoginReply> args)
      {
         // With the override, a clocked license is refused only for server major 7 or lower:
         // server 8 or 9 is accepted, server 7 becomes INCORRECT_VERSION.
         if (override_ignoreVersion)
         {
            // if trying to connect to a version greater than or equal to 7.1, locked license will be >= 7.1
            if (licenseType == LICENSE_TYPE.LIC_CLOCKED && msg.serverMajorVersion <= 7)
               msg.response = LOGIN_REPLY.INCORRECT_VERSION;
         }
         else
         {
            // Without the override the majors must match exactly: with MajorVersion 9, a server
            // reporting 8 or 10 gets INCORRECT_VERSION even if the server said SUCCESS.
            if (licenseType == LICENSE_TYPE.LIC_CLOCKED && msg.serverMajorVersion != MajorVersion)
            {
               msg.response = LOGIN_REPLY.INCORRECT_VERSION;
            }
         }

         // When the server reports the protobuf protocol version, the connection is switched to the
         // flag the socket library calls UseProtobufProtocol.
         if (msg.serverProtocolVersion == ProtocolVersion.Protobuf)
         {
            sockconn.UseProtobufProtocol = true;
         }
         
         // Runs after the version rewrite, so OnConnect and IsConnected see INCORRECT_VERSION
         // rather than the server's answer.
         SetLoginReply(msg);

         if (msg.response == LOGIN_REPLY.INCORRECT_VERSION)
         {
            // The count is never reset in this class, so replies from several connect attempts add
            // up; the 50th one triggers Disconnect.
            IncorrectVersionResponseCount++;
            if (IncorrectVersionResponseCount >= 50)
               Disconnect();
         }
      }

      /// <summary>
      /// Shared end of a login attempt, used for server replies and failed connects: stores the
      /// reply, user, account and server versions, wakes loginResetEvent and raises OnConnect.
      /// </summary>
      void SetLoginReply(LoginReply msg)
      {
         LoginReply = msg;
         // The reply's user goes through the User setter, so a null user becomes a fresh User.
         User = loginReply.user;
         Account = msg.account;

         // The casts keep the low 16 bits, so a server version of 65536 would read as 0.
         GatewayMajVers = (ushort)msg.serverMajorVersion;
         GatewayMinVers = (ushort)msg.serverMinorVersion;
         GatewayBuildVers = (ushort)msg.serverBuildVersion;

         loginResetEvent.Set();

         // Cleared so a later Connect is not blocked by the flag.
         isConnecting = false;

         if (OnConnect != null)
            OnConnect(this, loginReply);
      }

      /// <summary>
      /// Stores the upgrade and, when logged in, sends it on a worker through SendServerUpgrade;
      /// returns false without sending when not connected. data must not be null, since its length
      /// is read first.
      /// </summary>
      public bool UpgradeServer(string adminPass, byte[] data, string runParams)
      {
         ServerUpgradeMsg upgrade = new ServerUpgradeMsg();
         upgrade.beginTransfer = true;
         upgrade.fileSize = (uint)data.Length;
         upgrade.adminPass = adminPass;
         upgrade.runParams = runParams;
         upgrade.data = data;

         // Stored before the connection check; when the method returns false the stored upgrade is
         // not sent.
         ServerUpgrade = upgrade;

         if (IsConnected())
         {
            SendServerUpgradeDel s = SendServerUpgrade;
            // BeginInvoke runs the send on a worker so the caller is not blocked; progress and
            // errors arrive only through OnUpgradeServer.
            s.BeginInvoke(null, null);
            return true;
         }
         return false;
      }

      private delegate void SendServerUpgradeDel();
      /// <summary>
      /// Sends an empty begin message carrying size and password, then the file in chunks of up to
      /// 50000 bytes, waiting for and checking a reply after each; any failed check stops the
      /// upload.
      /// </summary>
      private void SendServerUpgrade()
      {
         try
         {
            if (ServerUpgrade != null)
            {
               // The pending upgrade is taken and the field cleared, so one stored upgrade is sent
               // once.
               ServerUpgradeMsg upgrade = ServerUpgrade;
               byte[] data = ServerUpgrade.data;
               ServerUpgrade = null;
               upgrade.beginTransfer = true;
               // The begin message carries no file data; the bytes follow in the stream messages.
               upgrade.data = new byte[0];
               var response = socket.SendObjectToServerWait(upgrade);
               if (CheckServerUpgradeResponse(response) == false)
                  return;

               // Full chunks reuse this buffer; the final partial chunk gets an exactly sized
               // array.
               byte[] packet = new byte[50000];

               int i = 0;
               while (i < data.Length)
               {
                  // For 120000 bytes: chunks of 50000 at offsets 0 and 50000, then one of 20000 at
                  // 100000, reporting progress 0.417, 0.833 and 1. A multiple of 50000 ends with a
                  // full-size final chunk; an empty file sends only the begin message.
                  if (i + packet.Length < data.Length)
                  {
                     System.Array.Copy(data, i, packet, 0, packet.Length);
                     i += packet.Length;
                  }
                  else
                  {
                     packet = new byte[data.Length - i];
                     System.Array.Copy(data, i, packet, 0, packet.Length);
                     i += packet.Length;
                  }

                  ServerUpgradeMsg upgradeStream = new ServerUpgradeMsg();
                  upgradeStream.beginTransfer = false;
                  upgradeStream.adminPass = upgrade.adminPass;
                  upgradeStream.fileSize = upgrade.fileSize;
                  upgradeStream.data = packet;

                  response = socket.SendObjectToServerWait(upgradeStream);
                  if (CheckServerUpgradeResponse(response) == false)
                     return;

                  // Short pause of 10 ms between chunks.
                  System.Threading.Thread.Sleep(10);

                  if (OnUpgradeServer != null)
                     OnUpgradeServer(this, (float)i / data.Length, null);
               }

               // Reported after the loop as well, so the last chunk yields progress 1 twice and an
               // empty file still reports completion.
               if (OnUpgradeServer != null)
                  OnUpgradeServer(this, 1f, null);
            }
         }
         catch (Exception e)
         {
            // Any exception during the upload is reported as progress 0 with the exception.
            if (OnUpgradeServer != null)
               OnUpgradeServer(this, 0f, e);
         }
      }
      /// <summary>
      /// Returns false and reports an error for a null reply, a false bool or an unsuccessful
      /// ServerUpgradeReplyMsg; a true bool or any other reply type lets the upload continue.
      /// </summary>
      bool CheckServerUpgradeResponse(object response)
      {
         if (response == null)
         {
            if (OnUpgradeServer != null)
               OnUpgradeServer(this, 0f, new Exception("No response from server."));
            return false;
         }
         else if (response is bool)
         {
            if ((bool)response == false)
            {
               if (OnUpgradeServer != null)
                  OnUpgradeServer(this, 0f, new Exception("Invalid Password"));
               return false;
            }
         }
         else if (response is ServerUpgradeReplyMsg)
         {
            ServerUpgradeReplyMsg m = response as ServerUpgradeReplyMsg;
            if (!m.Success)
            {
               if (OnUpgradeServer != null)
                  OnUpgradeServer(this, 0f, new Exception(m.Message));
               return false;
            }
         }
         return true;
      }

      /// <summary>
      /// Raises OnRadioConnect only when the value changes.
      /// </summary>
      public bool IsRadioConnected
      {
         get
         {
            return isRadioConnected;
         }
         private set
         {
            if (isRadioConnected != value)
            {
               isRadioConnected = value;
               if (OnRadioConnect != null)
                  OnRadioConnect();
            }

         }
      }

      /// <summary>
      /// Every assignment through this property raises OnLoginReplyChange, even with the same
      /// value; ResetState and socket_OnDisconnect write the field directly and raise nothing.
      /// </summary>
      public LoginReply LoginReply
      {
         get
         {
            return loginReply;
         }
         private set
         {
            loginReply = value;
            if (OnLoginReplyChange != null)
               OnLoginReplyChange();
         }
      }

      /// <summary>
      /// Non-empty MACOverride wins; otherwise the address captured by the constructor, empty if no
      /// ISystem was given.
      /// </summary>
      private string GetMAC()
      {
         if (!string.IsNullOrEmpty(MACOverride))
            return MACOverride;
         else
            return macAddress;
      }

      public CHANNEL_TYPE ChannelType
      {
         get
         {
            lock (ZonesLock)
            {
               // Zone and channel numbers are 1-based positions into Zones and its channels. Zero
               // or any number out of range gives CHANNEL_TYPE.UKNOWN.
               int zId = Zone - 1;
               int cId = Channel - 1;
               // For example Zone 2 and Channel 3 read Zones[1].channels[2]; a zone with a null
               // channel array also gives UKNOWN.
               if (Zones != null && zId >= 0 && zId < Zones.Length && Zones[zId].channels != null && cId >= 0 && cId < Zones[zId].channels.Length)
                  return Zones[zId].channels[cId].type;
               return CHANNEL_TYPE.UKNOWN;
            }
         }
      }
      /// <summary>
      /// Returns the current zone name.
      /// </summary>
      public string ZoneName
      {
         get
         {
            lock (ZonesLock)
            {
               // Copies are taken inside the lock, so the zone array and numbers used below belong
               // together.
               var z = Zones;
               var zid = Zone;
               // Same 1-based rule as ChannelType: Zone 1 reads z[0], and 0 or a number above the
               // array length gives an empty string.
               if (z != null && zid >= 1 && zid <= z.Length)
                  return z[zid - 1].name;
            }
            return "";
         }
      }

      /// <summary>
      /// Returns the current channel name.
      /// </summary>
      public string ChannelName
      {
         get
         {
            lock (ZonesLock)
            {
               var z = Zones;
               var zoneid = Zone;
               var chanid = Channel;
               if (z != null)
               {
                  // Unlike ZoneName, finds the zone and then the channel by their id fields,
                  // taking the first match; no match at either step gives an empty string.
                  var zone = z.Where(zn => zn.id == zoneid).FirstOrDefault();
                  if (zone != null && zone.channels != null)
                  {
                     var channel = zone.channels.Where(cn => cn.id == chanid).FirstOrDefault();
                     if (channel != null)
                        return channel.name;
                  }
               }
            }
            return "";
         }
      }

      public CALL_DIRECTION CallDirection
      {
         get
         {
            return callDirection;
         }
      }

      /// <summary>
      /// Gateway clock estimated from the last UpdateGatewayTimeMsg plus local UTC time elapsed
      /// since; local time until that message has arrived.
      /// </summary>
      public DateTime GatewayTime
      {
         get
         {
            if (gatewayStartTime == DateTime.MinValue || localStartTime == DateTime.MinValue)
               return DateTime.Now;
            // If the gateway reported 12:00 when local UTC was 08:00, at local UTC 08:05 this
            // returns 12:05.
            return gatewayStartTime.Add(DateTime.Now.ToUniversalTime().Subtract(localStartTime));
         }
      }

      /// <summary>
      /// Returns a copy taken under the lock, so callers can enumerate it while new user lists
      /// arrive.
      /// </summary>
      public PCUserEx[] PCUsers
      {
         get
         {
            lock (pcUsers)
            {
               return pcUsers.ToArray();
            }
         }
      }

      /// <summary>
      /// Does not wait; OnSentTextMessage and OnAckTextMessage are raised only when the matching
      /// incoming messages arrive.
      /// </summary>
      public void SendTextMessage(User user, string text)
      {
         socket.SendObjectToServer(new SendTextMsg(user, text));
      }

      /// <summary>
      /// Blocks in SendObjectToServerWait; true only for a ServerReplyMsg with SUCCESS, false for
      /// null or any other reply. ScanState itself changes only when a ScanStateMsg arrives.
      /// </summary>
      public bool SetScanState(bool enabled)
      {
         var response = socket.SendObjectToServerWait(new ScanStateMsg(enabled));
         return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
      }

      /// <summary>
      /// Same reply rule as SetScanState; MonitorState is updated only by RECV_MonitorStateMsg.
      /// </summary>
      public bool SetMonitorState(bool enabled)
      {
         var response = socket.SendObjectToServerWait(new MonitorStateMsg(enabled));
         return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
      }

      public bool SetPwrState(XCMP_PWR_LEVEL level)
      {
         var response = socket.SendObjectToServerWait(new PwrStateMsg(level));
         return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
      }

      /// <summary>
      /// Same reply rule; EmergencyState follows only the incoming EmergencyStateMsg.
      /// </summary>
      public bool SetEmergencyState(bool enabled)
      {
         var response = socket.SendObjectToServerWait(new EmergencyStateMsg(enabled));
         return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
      }

      /// <summary>
      /// Sends without waiting and returns true. Seconds become milliseconds as an int, so 30
      /// becomes 30000, and values above about 2147483 seconds overflow.
      /// </summary>
      public bool EmergencyRevert(ushort revertZone, ushort revertChan, int emergTimeSecs, ushort returnZone, ushort returnChan)
      {
         SendEmergencyMsg sendObject = new SendEmergencyMsg() { RevertZone = revertZone, RevertChan = revertChan, ReturnZone = returnZone, ReturnChan = returnChan, EmergencyTimeMs = emergTimeSecs * 1000 };
         socket.SendObjectToServer(sendObject);
         return true;
      }

      /// <summary>
      /// Enable, disable and remote monitor share the SetScanState reply rule: true only for a
      /// ServerReplyMsg with SUCCESS.
      /// </summary>
      public bool EnableRadio(User radio)
      {
         var response = socket.SendObjectToServerWait(new EnableRadioMsg(radio));
         return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
      }

      public bool DisableRadio(User radio)
      {
         var response = socket.SendObjectToServerWait(new DisableRadioMsg(radio));
         return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
      }

      public bool RemoteMonitorRadio(User radio)
      {
         var response = socket.SendObjectToServerWait(new RemoteMonitorRadioMsg(radio));
         return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
      }

      /// <summary>
      /// Like the other waits but with the caller's timeout; the separate
      /// RemoteCheckRadioResponseMsg raises OnRemoteCheckRadioResponse.
      /// </summary>
      public bool RemoteCheckRadio(User radio, TimeSpan timeout)
      {
         var response = socket.SendObjectToServerWait(new RemoteCheckRadioMsg(radio), timeout);
         if (response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS)
            return true;
         return false;
      }

      /// <summary>
      /// Returns true once sent; Zone and Channel change only when the gateway sends a
      /// ChannelZoneStateMsg back. The message constructor takes the channel before the zone.
      /// </summary>
      public bool SelectZoneChannel(ushort zone, ushort chan)
      {
         socket.SendObjectToServer(new ChannelZoneStateMsg(chan, zone));
         return true;
      }

      public void ResetRadio()
      {
         socket.SendObjectToServer(new RestartRadioMsg());
         socket.IsConnected();
      }

      /// <summary>
      /// True only for a client user whose id equals the id of the user this client logged in as;
      /// false for any null on the way.
      /// </summary>
      public bool IsThisClient(User user)
      {
         return user != null && loginReply != null && loginReply.user != null && user.isClient && user.id == loginReply.user.id;
      }

      /// <summary>
      /// Records the send time in the slot for the current id, then advances the id modulo 100;
      /// RECV_PingReplyMsg turns the reply into a round-trip time.
      /// </summary>
      public void Ping()
      {
         pingSendTimes[nextPingId] = DateTime.Now;
         socket.SendObjectToServer(new PingMsg(nextPingId));
         nextPingId = (ushort)((nextPingId + 1) % pingSendTimes.Length);
      }

      private ushort pingId = 0;
      private ManualResetEvent recvPingEvent = new ManualResetEvent(false);
      /// <summary>
      /// Sends a data ping and blocks up to 3000 ms for its echo, returning the elapsed time
      /// whether or not the echo came.
      /// </summary>
      public TimeSpan PingData(bool reply, byte[] data)
      {
         // Takes an id without storing a send time in pingSendTimes; pingId keeps only the latest
         // id, so only the most recent PingData can be matched.
         pingId = nextPingId;
         nextPingId = (ushort)((nextPingId + 1) % pingSendTimes.Length);

         recvPingEvent.Reset();
         DateTime start = DateTime.Now;
         socket.SendObjectToServer(new PingDataMsg(pingId, reply, data));
         recvPingEvent.WaitOne(3000);
         // A result of about 3 seconds or more means the wait timed out.
         return DateTime.Now - start;
      }

      private void RECV_PingDataMsg(SocketConnection sockconn, PingDataMsg msg, ReceiveMessageData<PingDataMsg> args)
      {
         if (pingId == msg.id)
            recvPingEvent.Set();
      }

      private void RECV_RemoteDebugMsg(SocketConnection sockconn, RemoteDebugMsg msg, ReceiveMessageData<RemoteDebugMsg> args)
      {
      }

      public void PressButton(PUI_ID id, PUI_STATE state)
      {
         socket.SendObjectToServer(new PressButtonMsg(id, state));
      }

      /// <summary>
      /// The history arrives later as a GetPreviousHistoryEventsMsg; any exception from the send is
      /// logged and not rethrown.
      /// </summary>
      public void GetPreviousHistoryEvents(DateTime start, UInt32 count, bool searchForward, bool isPermanent = false)
      {
         try
         {
            socket.SendObjectToServer(new GetPreviousHistoryEventsMsg(start, count, searchForward, null, isPermanent));
         }
         catch (Exception e)
         {
            FileLog.Error(e.ToString());
         }
      }
      /// <summary>
      /// Decompresses and deserializes the history list, converts it with GetEvents and raises
      /// OnGetPreviousHistoryEvents with the direction from the reply; any failure is logged and
      /// nothing is raised.
      /// </summary>
      private void RECV_GetPreviousHistoryEventsMsg(SocketConnection sockconn, GetPreviousHistoryEventsMsg msg, ReceiveMessageData<GetPreviousHistoryEventsMsg> args)
      {
         try
         {
            var historyData = DataUtil.Decompress(msg.data);
            var serializer = new SerializationHelper();
            var list = serializer.DeserializeGWHistory(historyData);
            if (OnGetPreviousHistoryEvents != null)
               OnGetPreviousHistoryEvents(GetEvents(list), msg.searchForward);
         }
         catch (Exception e)
         {
            FileLog.Error(e.ToString());
         }
      }

      /// <summary>
      /// Converts the audio, text, call alert and emergency types, version 1 and 2, into client
      /// events; any other type, such as GPS, telemetry or attachments, is left out.
      /// </summary>
      HistoryEvent[] GetEvents(GWHistoryEvent[] list)
      {
         List<HistoryEvent> events = new List<HistoryEvent>();

         foreach (var item in list)
         {
            if (item is GWAudioHistoryEvent) events.Add(new AudioHistoryEvent((GWAudioHistoryEvent)item));
            else if (item is GWAudioHistoryEventV2) events.Add(new AudioHistoryEventV2((GWAudioHistoryEventV2)item));
            else if (item is GWTextHistoryEvent) events.Add(new TextHistoryEvent((GWTextHistoryEvent)item));
            else if (item is GWTextHistoryEventV2) events.Add(new TextHistoryEventV2((GWTextHistoryEventV2)item));
            else if (item is GWCallAlertHistoryEvent) events.Add(new CallAlertHistoryEvent((GWCallAlertHistoryEvent)item));
            else if (item is GWCallAlertHistoryEventV2) events.Add(new CallAlertHistoryEventV2((GWCallAlertHistoryEventV2)item));
            else if (item is GWEmergencyHistoryEvent) events.Add(new EmergencyHistoryEvent((GWEmergencyHistoryEvent)item));
            else if (item is GWEmergencyHistoryEventV2) events.Add(new EmergencyHistoryEventV2((GWEmergencyHistoryEventV2)item));

         }
         return events.ToArray();
      }

      public void DisconnectClient(User user)
      {
         socket.SendObjectToServer(new DisconnectClientMsg(user));
      }

      /// <summary>
      /// With wait, true only for a ServerReplyMsg with SUCCESS; without it, sends and returns true
      /// at once.
      /// </summary>
      public bool RebootGateway(bool wait = true)
      {
         if (wait)
         {
            var response = socket.SendObjectToServerWait(new RebootGatewayMsg());
            return response != null && response is ServerReplyMsg && ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
         }
         else
         {
            socket.SendObjectToServer(new RebootGatewayMsg());
            return true;
         }
      }

      public void EnterMenu(NAV_MENU_LIST_OPTIONS menu)
      {
         socket.SendObjectToServer(new EnterMenuMsg(menu));
      }

      /// <summary>
      /// True only when the reply is a CallAlertReplyMsg with success set; null or a ServerReplyMsg
      /// gives false.
      /// </summary>
      public bool CallAlert(User user)
      {
         var response = socket.SendObjectToServerWait(new CallAlertMsg(user));
         bool success = false;
         if (response != null && response is CallAlertReplyMsg)
         {
            success = ((CallAlertReplyMsg)response).success;
         }
         return success;
      }

      /// <summary>
      /// Sends without waiting and returns true.
      /// </summary>
      public bool TriggeredLocationRequest(User user)
      {
         socket.SendObjectToServer(new TriggeredLocationRequestMsg(user));
         return true;
      }

      /// <summary>
      /// Waits for the server's reply by default.
      /// </summary>
      public bool ImmediateLocationRequest(User user)
      {
         return ImmediateLocationRequest(user, true);
      }

      /// <summary>
      /// With wait, true only for a ServerReplyMsg with SUCCESS; without it, returns true at once.
      /// The location itself arrives later in RECV_ImmediateLocationResponseMsg.
      /// </summary>
      public bool ImmediateLocationRequest(User user, bool wait)
      {
         FileLog.Debug($"TurboVUi_Gateway_Client.ImmediateLocationRequest()");
         if (wait)
         {
            var response = socket.SendObjectToServerWait(new ImmediateLocationRequestMsg(user));

            bool success = false;
            if (response != null && response is ServerReplyMsg)
            {
               success = ((ServerReplyMsg)response).reply == SERVER_REPLY.SUCCESS;
            }
            return success;
         }
         else
         {
            socket.SendObjectToServer(new ImmediateLocationRequestMsg(user));
            return true;
         }
      }

      private void RECV_ImmediateLocationResponseMsg(SocketConnection sockconn, ImmediateLocationResponseMsg msg, ReceiveMessageData<ImmediateLocationResponseMsg> args)
      {
         FileLog.Debug($"TurboVUi_Gateway_Client.RECV_ImmediateLocationResponseMsg()");
         if (OnImmediateLocationResponse != null)
            OnImmediateLocationResponse(this, msg);
      }

      /// <summary>
      /// Sends any registered message type without waiting.
      /// </summary>
      public void SendObject(object obj)
      {
         socket.SendObjectToServer(obj);
      }

      /// <summary>
      /// Returns whatever the socket gives back, including null.
      /// </summary>
      public object SendObjectWait(object obj, TimeSpan wait)
      {
         return socket.SendObjectToServerWait(obj, wait);
      }

      public void SendObjectWait(object obj, TimeSpan wait, Action<object> callback)
      {
         socket.SendObjectToServerWait(obj, wait, callback);
      }
      
      /// <summary>
      /// Builds an AudioID from the stream id, this client's user and the device id, then makes the
      /// request.
      /// </summary>
      public TransmitResponse TransmitRequest(AUDIO_DIRECTION dir, User user, ushort streamId, OnTransmitStatusChangeDel onTransmitStatusChange)
      {
         return TransmitRequest(dir, user, GetAudioID(streamId), onTransmitStatusChange);
      }

      /// <summary>
      /// Reads the User in force now, so an id built before a new login keeps the earlier user.
      /// </summary>
      public AudioID GetAudioID(ushort streamId)
      {
         return new AudioID(User, streamId, uniqueDeviceId);
      }

      /// <summary>
      /// Starts a request to send audio. Success only means the request was sent; the outcome
      /// reaches the callback and OnRequestToSendReply from RECV_RequestToSendAudioReply or the
      /// timeout. Fails at once when not logged in or when the state is not IDLE.
      /// </summary>
      public TransmitResponse TransmitRequest(AUDIO_DIRECTION dir, User user, AudioID aid, OnTransmitStatusChangeDel onTransmitStatusChange)
      {
         // Same lock as ClearTransmitBuffer, the timeout and the reply handler; lock in C# is
         // re-entrant, so the nested ClearTransmitBuffer call cannot block.
         lock (this)
         {
            if (IsConnected())
            {
               if (sendAudioState == SENDAUDIOSTATE.IDLE)
               {
                  this.onTransmitStatusChange = onTransmitStatusChange;
                  // WAITING is set before the request goes out, so audio passed to TransmitData
                  // from now on is buffered rather than dropped.
                  sendAudioState = SENDAUDIOSTATE.WAITING;
                  this.sendAudioId = aid;
                  // Empties audio left from an earlier request so only new audio is sent first.
                  ClearTransmitBuffer();
                  Console.WriteLine("SEND: RequestToSendAudioMsg - " + sendAudioId);
                  socket.SendObjectToServer(new RequestToSendAudioMsg(dir, user, sendAudioId));
                  
                  // start the transfer timeout.  This is in case the RECV_RequestToSendAudioReply doesn't return
                  // A timer left by a request that ended before its reply is dropped, so it cannot fail this one.
                  if (transferTimeout != null)
                     transferTimeout.Dispose();
                  // A period of -1 makes the timer fire once, TransferTimeout ms after the
                  // request.
                  transferTimeout = new Timer(AsyncAudioTransferTimeout, null, TransferTimeout, -1);
                  
                  return TransmitResponse.Success();
               }
               return TransmitResponse.ClientFail("Already transmitting.");
            }
            return TransmitResponse.ClientFail("Not connected to server.");
         }
      }

      /// <summary>
      /// Can be called in any state; it sets IDLE, sends an end message for the last stream id and
      /// empties the buffer. It takes no lock.
      /// </summary>
      public void EndTransmit()
      {
         sendAudioState = SENDAUDIOSTATE.IDLE;
         // Sometimes we try sending a stream end message even though no audio has been sent. 
         if (sendAudioId != null)
         {
            Console.WriteLine("SEND: AudioStreamEndMsg - " + sendAudioId);
            socket.SendObjectToServer(new AudioStreamEndMsg(sendAudioId));
         }
         ClearTransmitBuffer();
      }

      /// <summary>
      /// Replaces the buffer with an empty stream and resets the microphone flag to true.
      /// </summary>
      private void ClearTransmitBuffer()
      {
         lock (this)
         {
            if (transmitAudioWhileWaiting != null)
            {
               transmitAudioWhileWaiting.Dispose();
               transmitAudioWhileWaiting = null;
            }
            transmitAudioWhileWaitingFromMicrophone = true;
            transmitAudioWhileWaiting = new MemoryStream();
         }
      }

      /// <summary>
      /// Sends PCM in the current transmit state: buffered while WAITING, cut into packets,
      /// optionally scaled, encoded and sent while TRANSFERRING, dropped while IDLE.
      /// </summary>
      public void TransmitData(byte[] pcmData, bool audioFromMicrophone)
      {
         if (sendAudioState == SENDAUDIOSTATE.WAITING)
         {
            /// This is so amplitude isn't applied twice. 
            transmitAudioWhileWaitingFromMicrophone = audioFromMicrophone;
            // The flag of the latest call applies to the whole buffer when it is sent.
            transmitAudioWhileWaiting.Write(pcmData, 0, pcmData.Length);
         }
         else if (sendAudioState == SENDAUDIOSTATE.TRANSFERRING)
         {
            // Packet size in bytes of PCM: 50000 bytes go out as 22048, 22048 and 5904.
            int packetLength = 22048;

            MemoryStream ms = new MemoryStream(pcmData);
            while (ms.Position < ms.Length)
            {
               byte[] pcm = null;
               // Scaling applies only to microphone audio with software volume on and a multiplier
               // other than 1, so buffered or other audio is not scaled twice.
               if (_useSoftwareVolumeControl && _audioMultiplierBeforeTransmit != 1f && audioFromMicrophone)
               {
                  // read packet from memory stream
                  byte[] origPCM = new byte[Math.Min(packetLength, ms.Length - ms.Position)];
                  ms.Read(origPCM, 0, origPCM.Length);
                  int bitsPerSample = GlobalAudioSettings.AudioSettings.BitsPerSample;
                  // The slice goes through RawToNorm, ScaleAudio with the multiplier, Clamp and
                  // NormToRaw at the bit depth from the global audio settings.
                  pcm = AudioUtil.NormToRaw(AudioUtil.Clamp(AudioUtil.ScaleAudio(AudioUtil.RawToNorm(origPCM, bitsPerSample), _audioMultiplierBeforeTransmit)), bitsPerSample);
               }
               else
               {
                  pcm = new byte[Math.Min(packetLength, ms.Length - ms.Position)];
                  ms.Read(pcm, 0, pcm.Length);
               }

               // encode pcm back to audioData
               byte[] audioData = ConvertAudio.Encode(sendAudioId, pcm, AudioFormatCompression);

               // A null or empty encoder result sends nothing and does not advance the packet
               // number.
               if (audioData != null && audioData.Length > 0)
               {
                  var audioMsg = new AudioStreamDataMsg(sendAudioId, (ushort)sendAudioPacketIdx, audioData);
                  socket.SendObjectToServer(audioMsg);
                  if (OnTxAudioStreamData != null)
                     OnTxAudioStreamData(this, new AudioStreamDataMsg(sendAudioId, (ushort)sendAudioPacketIdx, pcm));

                  sendAudioPacketIdx++;
               }
            }
         }
      }

      /// <summary>
      /// Timer callback: feeds a made-up failed reply into the normal reply handler, so a missing
      /// reply ends the request as a failure.
      /// </summary>
      private void AsyncAudioTransferTimeout(object obj)
      {
         lock (this)
         {
            this.RECV_RequestToSendAudioReply(null, new RequestToSendAudioReplyMsg(false, 0, default(AUDIO_DIRECTION), User.CreateUnknownId(), new AudioID()), null);
         }
      }

      /// <summary>
      /// Moves WAITING to TRANSFERRING or IDLE. On TRANSFERRING it sends the stream begin, flushes
      /// buffered audio and reports success; otherwise it reports failure with the reply's fail
      /// source and reason.
      /// </summary>
      private void RECV_RequestToSendAudioReply(SocketConnection sockconn, RequestToSendAudioReplyMsg msg, ReceiveMessageData<RequestToSendAudioReplyMsg> args)
      {
         lock (this)
         {
            if (transferTimeout != null)
            {
               transferTimeout.Dispose();
               transferTimeout = null;
            }
            // Only a WAITING state is changed. A reply arriving after the timeout has set IDLE
            // leaves IDLE, so the branch below reports it as a failure.
            if (this.sendAudioState == SENDAUDIOSTATE.WAITING)
            {
               if (msg.success == true)
               {
                  sendAudioPacketIdx = 0;
                  sendAudioState = SENDAUDIOSTATE.TRANSFERRING;
               }
               else
               {
                  sendAudioState = SENDAUDIOSTATE.IDLE;
               }
            }
         }
         // Runs outside the lock and reads the state again, so the callbacks do not run while the
         // lock is held.
         if (sendAudioState == SENDAUDIOSTATE.TRANSFERRING)
         {
            // INTERCOM requests become intercom streams; every other direction is sent as TX.
            var streamType = msg.audioDir == AUDIO_DIRECTION.INTERCOM ? AudioStreamType.INTERCOM : AudioStreamType.TX;
            var audioFormat =
                  new PCMAudioFormat((ushort)GlobalAudioSettings.AudioSettings.SamplesPerSecond,
                  (ushort)GlobalAudioSettings.AudioSettings.BitsPerSample,
                  AudioFormatCompression);

            // The begin message goes first so the server has the format before the flushed
            // buffer's packets.
            socket.SendObjectToServer(new AudioStreamBeginMsg(sendAudioId, audioFormat, streamType, msg.toUser, this.User, 0, this.CrossMuteId));

            // The buffered audio goes through TransmitData, now TRANSFERRING, so it is split,
            // scaled once and numbered from 0.
            TransmitData(transmitAudioWhileWaiting.ToArray(), transmitAudioWhileWaitingFromMicrophone);
            
            if (onTransmitStatusChange != null)
               onTransmitStatusChange(TRANSMIT_STATUS_CHANGE.SUCCESS, TransmitResponse.Success());

            if (OnRequestToSendReply != null)
               OnRequestToSendReply(TransmitResponse.Success());
         }
         else
         {
            if (onTransmitStatusChange != null)
               onTransmitStatusChange(TRANSMIT_STATUS_CHANGE.FAILED, TransmitResponse.Fail(msg.FailSource, msg.FailReason));
            
            if (OnRequestToSendReply != null)
               OnRequestToSendReply(TransmitResponse.Fail(msg.FailSource, msg.FailReason));
         }


      }

      public void CreatePatch()
      {
         // Will not be implemented
      }

      /// <summary>
      /// Playback state and audio arrive later through HistoryAudioFileStateChangeMsg and
      /// HistoryAudioFileDataMsg.
      /// </summary>
      public void PlayAudioHistoryEvent(AudioID aid, float pos)
      {
         socket.SendObjectToServer(new HistoryAudioFileStartMsg(aid, pos));
      }

      public void StopAudioHistoryEvent()
      {
         socket.SendObjectToServer(new HistoryAudioFileStopMsg());
      }

      public bool IsAudioHistoryEventPlaying()
      {
         return isAudioHistoryEventPlaying;
      }
      /// <summary>
      /// STREAMING opens a playback stream in the audio manager; any other state ends it.
      /// Subscribers get the playing flag and position either way.
      /// </summary>
      private void RECV_HistoryAudioFileStateChangeMsg(SocketConnection sockconn, HistoryAudioFileStateChangeMsg msg, ReceiveMessageData<HistoryAudioFileStateChangeMsg> args)
      {
         isAudioHistoryEventPlaying = msg.state == FILESTREAMERSTATE.STREAMING;
         audioHistoryEventPos = msg.pos;

         if (msg.state == FILESTREAMERSTATE.STREAMING)
         {
            if (AudioManager != null)
               AudioManager.BeginAudio(msg.audioId, msg.audioFormat, true, this, 0, 0, false);
         }
         else
         {
            if (AudioManager != null)
               AudioManager.EndAudio(msg.audioId);
         }

         if (OnHistoryAudioFileStateChange != null)
            OnHistoryAudioFileStateChange(isAudioHistoryEventPlaying, audioHistoryEventPos);
      }

      /// <summary>
      /// Decodes each chunk with the format the audio manager holds for the stream; without a
      /// format the chunk is skipped, and any exception drops it silently.
      /// </summary>
      private void RECV_HistoryAudioFileDataMsg(SocketConnection sockconn, HistoryAudioFileDataMsg msg, ReceiveMessageData<HistoryAudioFileDataMsg> args)
      {
         if (AudioManager != null)
         {
            try
            {
               PCMAudioFormat format = AudioManager.GetAudioFormat(msg.aid);
               if (format != null)
               {
                  byte[] data = ConvertAudio.Decode(msg.aid, msg.data, format.compression);
                  AudioManager.AddToPlaybackStream(msg.aid, data, msg.packetNumber);
                  audioHistoryEventPos = msg.pos;
                  if (OnHistoryAudioFileStateChange != null)
                     OnHistoryAudioFileStateChange(isAudioHistoryEventPlaying, audioHistoryEventPos);
               }
            }
            catch
            {
            }
         }
      }

      /// <summary>
      /// Opens playback only with an audio manager and AllowAudio, records the sender and receiver
      /// on the returned stream and then raises OnRxAudioStreamBegin; otherwise the stream is
      /// ignored.
      /// </summary>
      private void RECV_AudioStreamBegin(SocketConnection sockconn, AudioStreamBeginMsg msg, ReceiveMessageData<AudioStreamBeginMsg> args)
      {
         if (AudioManager != null)
         {
            Console.WriteLine($"RECV_AudioStreamBegin: {msg.aid}");
            FileLog.Debug($"TurboVUi_Gateway_Client.RECV_AudioStreamBegin: {msg.aid}");
            if (AllowAudio)
            {
               var pd = AudioManager.BeginAudio(msg.aid, msg.audioFormat, true, this, msg.crossMuteId, (uint)msg.fromUser.id, msg.fromUser.isClient);
               pd.fromUser = msg.fromUser;
               pd.toUser = msg.toUser;
               if (OnRxAudioStreamBegin != null)
                  OnRxAudioStreamBegin(this, msg);
            }
         }
      }

      /// <summary>
      /// Needs a format from the audio manager, set by the stream's begin, or the packet is
      /// dropped. Subscribers get decoded PCM, not the received bytes.
      /// </summary>
      private void RECV_AudioStreamData(SocketConnection sockconn, AudioStreamDataMsg msg, ReceiveMessageData<AudioStreamDataMsg> args)
      {
         if (AllowAudio && AudioManager != null)
         {
            var format = AudioManager.GetAudioFormat(msg.aid);
            if (format != null)
            {
               byte[] pcmdata = ConvertAudio.Decode(msg.aid, msg.data, format.compression);
               AudioManager.AddToPlaybackStream(msg.aid, pcmdata, msg.idx);
               if (OnRxAudioStreamData != null)
                  OnRxAudioStreamData(this, new AudioStreamDataMsg(msg.aid, msg.idx, pcmdata));
            }
         }
      }

      /// <summary>
      /// Ends playback; when the id matches the stream this client is sending, it also ends the
      /// transmit and tells the sender's callback the server ended the call. Nothing happens
      /// without an audio manager or with AllowAudio off.
      /// </summary>
      private void RECV_AudioStreamEnd(SocketConnection sockconn, AudioStreamEndMsg msg, ReceiveMessageData<AudioStreamEndMsg> args)
      {
         FileLog.Debug($"TurboVUi_Gateway_Client.RECV_AudioStreamEnd: {msg.aid}");
         if (AudioManager != null && AllowAudio)
         {
            AudioManager.EndAudio(msg.aid);
            if (sendAudioId != null && msg.aid == sendAudioId && sendAudioState == SENDAUDIOSTATE.TRANSFERRING)
            {
               // The callback is saved first and called after EndTransmit, so it runs with the
               // state already IDLE.
               var cb = onTransmitStatusChange;
               EndTransmit();
               if (cb != null)
                  cb(TRANSMIT_STATUS_CHANGE.SERVER_END, TransmitResponse.Fail("Gateway", "Server ended call"));
            }

            if (OnRxAudioStreamEnd != null)
               OnRxAudioStreamEnd(this, msg);
         }
      }

      private void RECV_RadioStateChangeMsg(SocketConnection sockconn, RadioStateChangeMsg msg, ReceiveMessageData<RadioStateChangeMsg> args)
      {
         IsRadioConnected = msg.connected;
      }

      /// <summary>
      /// Version 1 display handling: stores the message per region, keeps one line per region in
      /// displayHash and raises OnDisplayChange with the lines ordered by region number after an
      /// OVERLAY or SECONDARY message.
      /// </summary>
      private void RECV_DisplayChangeMsg(SocketConnection sockconn, RadioDisplayMsg msg, ReceiveMessageData<RadioDisplayMsg> args)
      {
         if(useDisplayMsgType == UseDisplayMsgType.Version1)
         {
            if (msg.region == DISPLAY_REGION.PRIMARY)
            {
               TopDisplay = msg;
               lastTopDisplay = msg.timestamp;
            }
            else if (msg.region == DISPLAY_REGION.SECONDARY)
            {
               BottomDisplay = msg;
               lastBottomDisplay = msg.timestamp;
            }

            // Size defaults to Medium and alignment to Left; a value other than the three sizes or
            // three alignments keeps the default.
            TextSize textSize = TextSize.Medium;
            TextAlign textAlign = TextAlign.Left;
            RadioDisplayStyleFlagsMsgEnum flags = RadioDisplayStyleFlagsMsgEnum.None;
            if (msg.FontBold)
               flags |= RadioDisplayStyleFlagsMsgEnum.Bold;

            if (msg.Inverted)
               flags |= RadioDisplayStyleFlagsMsgEnum.Invert;

            // Setup new text style from msg
            if (msg.FontSize == TextSize.Small)
               textSize = TextSize.Small;

            if (msg.FontSize == TextSize.Medium)
               textSize = TextSize.Medium;

            if (msg.FontSize == TextSize.Large)
               textSize = TextSize.Large;

            if (msg.FontAlign == TextAlign.Left)
               textAlign = TextAlign.Left;

            if (msg.FontAlign == TextAlign.Center)
               textAlign = TextAlign.Center;

            if (msg.FontAlign == TextAlign.Right)
               textAlign = TextAlign.Right;

            // PRIMARY or OVERLAY starts a new screen by dropping every stored line.
            if (msg.region == DISPLAY_REGION.OVERLAY || msg.region == DISPLAY_REGION.PRIMARY)
            {
               displayHash.Clear();
            }
            else
               displayHash.Remove(0); // remove the both backup string to use real bottom strings


            RadioDisplayLineMsg lineMsg = new RadioDisplayLineMsg(msg.PlainText, new RadioDisplayStyleMsg(textSize, textAlign, flags));
            // One line per region: a second message for the same region replaces the first.
            displayHash[(int)msg.region] = lineMsg;

            if (msg.region == DISPLAY_REGION.OVERLAY || msg.region == DISPLAY_REGION.SECONDARY)
            {
               // A PRIMARY message alone raises nothing; the SECONDARY that follows raises both
               // lines ordered by region number.
               var lines = displayHash.OrderBy(d => d.Key).Select(d => d.Value).ToArray();
               if (OnDisplayChange != null)
                  OnDisplayChange(lines);
            }
         }
      }

      /// <summary>
      /// Version 2 lines pass straight to OnDisplayChange, and version 1 messages are ignored from
      /// now on.
      /// </summary>
      private void RECV_RadioDisplay2Msg(SocketConnection sockconn, RadioDisplay2Msg msg, ReceiveMessageData<RadioDisplay2Msg> args)
      {
         useDisplayMsgType = UseDisplayMsgType.Version2;
         if (OnDisplayChange != null)
            OnDisplayChange(msg.lines);
      }
      /// <summary>
      /// With AllowAudio off, neither the stored call direction nor the event changes.
      /// </summary>
      private void RECV_CallStatusChangeMsg(SocketConnection sockconn, CallStatusChangeMsg msg, ReceiveMessageData<CallStatusChangeMsg> args)
      {
         if (AllowAudio)
         {
            callDirection = msg.dir;
            if (OnCallStatusChange != null)
               OnCallStatusChange(this, msg.dir, msg.toUser, msg.fromUser, msg.group, msg.priority);
         }
      }
      private void RECV_IndicatorUpdateMsg(SocketConnection sockconn, IndicatorUpdateMsg msg, ReceiveMessageData<IndicatorUpdateMsg> args)
      {
         if (OnIndicatorUpdate != null)
            OnIndicatorUpdate(msg.ind_id, msg.state);
      }
      private void RECV_IndicatorsUpdateMsg(SocketConnection sockconn, IndicatorsUpdateMsg msg, ReceiveMessageData<IndicatorsUpdateMsg> args)
      {
         if (OnIndicatorUpdate != null)
         {
            // Pairs ids and states up to the shorter array: 3 ids with 2 states give 2 callbacks.
            int min = msg.ind_id.Length < msg.state.Length ? msg.ind_id.Length : msg.state.Length;
            for (int i = 0; i < min; i++)
               OnIndicatorUpdate((INDICATOR_ID)msg.ind_id[i], msg.state[i]);
         }
      }
      /// <summary>
      /// Gated by the static AllowRecvCallAlert, so the setting applies to every instance.
      /// </summary>
      private void RECV_CallAlertMsg(SocketConnection sockconn, CallAlertMsg msg, ReceiveMessageData<CallAlertMsg> args)
      {
         if(AllowRecvCallAlert)
         {
            FileLog.Debug($"TurboVUi_Gateway_Client.RECV_CallAlertMsg: {msg.user}");
            if (OnCallAlert != null)
               OnCallAlert(this, msg.user);
         }
      }

      private void RECV_ReceiveTextMsg(SocketConnection sockconn, ReceiveTextMsg msg, ReceiveMessageData<ReceiveTextMsg> args)
      {
         FileLog.Debug($"TurboVUi_Gateway_Client.RECV_ReceiveTextMsg");
         if (AllowTexts && OnReceiveTextMessage != null)
            OnReceiveTextMessage(this, msg.user, msg.text, msg.dateTime);
      }

      private void RECV_OnSendTextMsg(SocketConnection sockconn, OnSendTextMsg msg, ReceiveMessageData<OnSendTextMsg> args)
      {
         FileLog.Debug($"TurboVUi_Gateway_Client.RECV_OnSendTextMsg");
         if (AllowTexts && OnSentTextMessage != null)
            OnSentTextMessage(this, msg.fromUser, msg.toUser, msg.tmsid, msg.text, msg.dateTime);
      }

      private void RECV_PCUserExUnavailableMsg(SocketConnection sockconn, PCUserExUnavailableMsg msg, ReceiveMessageData<PCUserExUnavailableMsg> args)
      {
         if (OnChangePcUserStatusUnavailable != null)
            OnChangePcUserStatusUnavailable(this, msg);
      }

      /// <summary>
      /// Replaces the whole list under its lock before raising the event.
      /// </summary>
      private void RECV_PCUserExAvailableMsg(SocketConnection sockconn, PCUserExAvailableMsg msg, ReceiveMessageData<PCUserExAvailableMsg> args)
      {
         lock (pcUsers)
         {
            pcUsers.Clear();
            pcUsers.AddRange(msg.users);
         }
         if (OnChangePcUserExStatus != null)
            OnChangePcUserExStatus(this, msg);
      }

      /// <summary>
      /// More than one status goes to the multiple-status handler if one is subscribed; otherwise
      /// each status goes to the single handler. A single status with only the multiple handler
      /// subscribed raises nothing. Handler exceptions are swallowed.
      /// </summary>
      private void RECV_UserStatusChangeMsg(SocketConnection sockconn, UserStatusChangeMsg msg, ReceiveMessageData<UserStatusChangeMsg> args)
      {
         // try to use the multiple handler first
         if (msg.status.Length > 1 && OnChangeMultipleUserStatuses != null)
         {
            try
            {
               OnChangeMultipleUserStatuses(this, msg.status.ToArray(), msg.isDataCurrent);
            }
            catch
            {
            }
         }
         else if (OnChangeUserStatus != null)
         {
            foreach (var stat in msg.status)
            {
               try
               {
                  OnChangeUserStatus(this, stat, msg.isDataCurrent);
               }
               catch
               {
               }
            }
         }
      }

      /// <summary>
      /// Same dispatch as RECV_UserStatusChangeMsg for the V2 message.
      /// </summary>
      private void RECV_UserStatusChangeMsgV2(SocketConnection sockconn, UserStatusChangeMsgV2 msg, ReceiveMessageData<UserStatusChangeMsgV2> args)
      {
         // try to use the multiple handler first
         if (msg.status.Length > 1 && OnChangeMultipleUserStatuses != null)
         {
            try
            {
               OnChangeMultipleUserStatuses(this, msg.status.ToArray(), msg.isDataCurrent);
            }
            catch
            {
            }
         }
         else if( OnChangeUserStatus != null)
         {
            foreach (var stat in msg.status)
            {
               try
               {
                  OnChangeUserStatus(this, stat, msg.isDataCurrent);
               }
               catch
               {
               }
            }
         }
      }

      private void OnChangeUserStatusChunk(UserAvailabilityStructV2[] stats, bool isDataCurrent)
      {
         foreach (var stat in stats)
         {
            try
            {
               OnChangeUserStatus(this, stat, isDataCurrent);
            }
            catch
            {
            }
         }
      }

      bool HasUser(User user, User[] list)
      {
         foreach (var u in list)
         {
            if (user.id == u.id)
               return true;
         }
         return false;
      }

      private void RECV_AckTextMsg(SocketConnection sockconn, AckTextMsg msg, ReceiveMessageData<AckTextMsg> args)
      {
         if (OnAckTextMessage != null)
            OnAckTextMessage(this, msg.tmsid, msg.success);
      }

      private void RECV_ScanStateMsg(SocketConnection sockconn, ScanStateMsg msg, ReceiveMessageData<ScanStateMsg> args)
      {
         ScanState = msg.enabled;
         if (OnScanStateChange != null)
            OnScanStateChange(msg.enabled);
      }
      private void RECV_MonitorStateMsg(SocketConnection sockconn, MonitorStateMsg msg, ReceiveMessageData<MonitorStateMsg> args)
      {
         MonitorState = msg.enabled;
         if (OnMonitorStateChange != null)
            OnMonitorStateChange(msg.enabled);
      }

      /// <summary>
      /// Version 1 history events pass the AllowAudio and AllowTexts filter in RECV_HistoryEvent.
      /// </summary>
      private void RECV_AudioHistoryEvent(SocketConnection sockconn, GWAudioHistoryEvent e, ReceiveMessageData<GWAudioHistoryEvent> args)
      {
         RECV_HistoryEvent(new AudioHistoryEvent(e));
      }

      private void RECV_AttachmentHistoryEvent(SocketConnection sockconn, GWAttachmentHistoryEvent e, ReceiveMessageData<GWAttachmentHistoryEvent> args)
      {
        
      }
      
      private void RECV_TextHistoryEvent(SocketConnection sockconn, GWTextHistoryEvent e, ReceiveMessageData<GWTextHistoryEvent> args)
      {
         RECV_HistoryEvent(new TextHistoryEvent(e));
      }

      private void RECV_EmergencyHistoryEvent(SocketConnection sockconn, GWEmergencyHistoryEvent e, ReceiveMessageData<GWEmergencyHistoryEvent> args)
      {
         RECV_HistoryEvent(new EmergencyHistoryEvent(e));
      }

      private void RECV_CallAlertHistoryEvent(SocketConnection sockconn, GWCallAlertHistoryEvent e, ReceiveMessageData<GWCallAlertHistoryEvent> args)
      {
         // Call alert history is also gated by the static AllowRecvCallAlert.
         if (AllowRecvCallAlert)
            RECV_HistoryEvent(new CallAlertHistoryEvent(e));
      }

      /// <summary>
      /// Raises OnHistoryEvent only for events the filter allows.
      /// </summary>
      private void RECV_HistoryEvent(HistoryEvent e)
      {
         if (IsHistoryEventAllowed(e) == true && OnHistoryEvent != null)
            OnHistoryEvent(this, e);
      }

      private void RECV_RemoveHistoryEvent(SocketConnection sockconn, RemoveHistoryEventMsg historyEvent, ReceiveMessageData<RemoveHistoryEventMsg> args)
      {
         if (OnRemoveHistoryEvent != null)
            OnRemoveHistoryEvent(new HistoryEvent(historyEvent.historyEvent));
      }

      /// <summary>
      /// Test method to generate an AudioHistoryEventV2 for testing purposes.
      /// </summary>
      /// <param name="e"></param>
      public void TestAudioHistoryEventV2(AudioHistoryEventV2 e)
      {
         // Goes through the same filter and base-user replacement as received V2 events.
         RECV_HistoryEventV2(e);
      }

      private void RECV_AudioHistoryEventV2(SocketConnection sockconn, GWAudioHistoryEventV2 e, ReceiveMessageData<GWAudioHistoryEventV2> args)
      {
         // A base-station receiver is shown as this client's user; the sender is handled in
         // RECV_HistoryEventV2.
         ReplaceBaseUserWithClientUser(ref e.toUser);
         RECV_HistoryEventV2(new AudioHistoryEventV2(e));
      }

      private void RECV_AttachmentHistoryEventV2(SocketConnection sockconn, GWAttachmentHistoryEventV2 e, ReceiveMessageData<GWAttachmentHistoryEventV2> args)
      {

      }
      
      private void RECV_TextHistoryEventV2(SocketConnection sockconn, GWTextHistoryEventV2 e, ReceiveMessageData<GWTextHistoryEventV2> args)
      {
         ReplaceBaseUserWithClientUser(ref e.toUser);
         RECV_HistoryEventV2(new TextHistoryEventV2(e));
      }

      private void RECV_EmergencyHistoryEventV2(SocketConnection sockconn, GWEmergencyHistoryEventV2 e, ReceiveMessageData<GWEmergencyHistoryEventV2> args)
      {
         // Only the sender goes through base-user replacement here.
         RECV_HistoryEventV2(new EmergencyHistoryEventV2(e));
      }

      private void RECV_CallAlertHistoryEventV2(SocketConnection sockconn, GWCallAlertHistoryEventV2 e, ReceiveMessageData<GWCallAlertHistoryEventV2> args)
      {
         ReplaceBaseUserWithClientUser(ref e.toUser);
         RECV_HistoryEventV2(new CallAlertHistoryEventV2(e));
      }
      private void RECV_TelemetryHistoryEventV2(SocketConnection sockconn, GWTelemetryHistoryEventV2 e, ReceiveMessageData<GWTelemetryHistoryEventV2> args)
      {
         // Telemetry skips the history filter and has its own event.
         if (OnTelemetryEventV2 != null)
            OnTelemetryEventV2(this, new TelemetryHistoryEventV2(e));
      }
      private void RECV_GPSHistoryEventV2(SocketConnection sockconn, GWGPSHistoryEventV2 e, ReceiveMessageData<GWGPSHistoryEventV2> args)
      {
         RECV_HistoryEventV2(new GPSHistoryEventV2(e));
      }

      /// <summary>
      /// Replaces a base-station user with this client's User; the user must not be null, since
      /// isBase is read first.
      /// </summary>
      private void ReplaceBaseUserWithClientUser(ref User user)
      {
         if (user.isBase)
         {
            user = User;
         }
      }
      /// <summary>
      /// The filter runs before the sender's base user is replaced, and filtered events are not
      /// changed.
      /// </summary>
      private void RECV_HistoryEventV2(HistoryEventV2 e)
      {
         if (IsHistoryEventAllowed(e))
         {
            ReplaceBaseUserWithClientUser(ref e.user);
            if (OnHistoryEventV2 != null)
               OnHistoryEventV2(this, e);
         }
      }
      /// <summary>
      /// Drops null events, audio events while AllowAudio is off and text events while AllowTexts
      /// is off; everything else passes.
      /// </summary>
      private bool IsHistoryEventAllowed(HistoryEvent evt)
      {
         if (evt == null)
            return false;
         
         if(AllowAudio == false)
         {
            if (evt is AudioHistoryEvent || evt is AudioHistoryEventV2)
               return false;
         }

         if(AllowTexts == false)
         {
            if (evt is TextHistoryEvent || evt is TextHistoryEventV2)
               return false;
         }
         return true;
	  }

      private void RECV_EmergencyStateMsg(SocketConnection sockconn, EmergencyStateMsg msg, ReceiveMessageData<EmergencyStateMsg> args)
      {
         EmergencyState = msg.enabled;
         if (OnEmergencyStateChange != null)
            OnEmergencyStateChange(msg.enabled);
      }
      private void RECV_EmergencyReceiveMsg(SocketConnection sockconn, EmergencyReceiveMsg msg, ReceiveMessageData<EmergencyReceiveMsg> args)
      {
         FileLog.Debug($"TurboVUi_Gateway_Client.RECV_EmergencyReceiveMsg");
         if (OnEmergencyReceive != null)
            OnEmergencyReceive(this, msg.user);
      }

      private void RECV_PwrStateMsg(SocketConnection sockconn, PwrStateMsg msg, ReceiveMessageData<PwrStateMsg> args)
      {
         if (OnPwrStateChange != null)
            OnPwrStateChange(msg.level);
      }
      /// <summary>
      /// Stores the 1-based numbers and reports them with the channel type from the current Zones.
      /// </summary>
      private void RECV_ChannelZoneStateMsg(SocketConnection sockconn, ChannelZoneStateMsg msg, ReceiveMessageData<ChannelZoneStateMsg> args)
      {
         Channel = msg.chan;
         Zone = msg.zone;
         if (OnChannelZoneStateChange != null)
            OnChannelZoneStateChange(Channel, Zone, ChannelType);
      }

      private void RECV_ChannelZoneNameUpdateMsg(SocketConnection sockconn, ChannelZoneNameUpdateMsg msg, ReceiveMessageData<ChannelZoneNameUpdateMsg> args)
      {
         // Taken before the zones change, so a type change from the new zones alone still raises
         // OnChannelZoneStateChange.
         var previousChannelType = ChannelType;
         lock (ZonesLock)
         {
            Zones = msg.zones;
         }
         if (OnChannelZoneNameUpdate != null)
            OnChannelZoneNameUpdate(msg.zones);

         // Example: with Zones empty the type was UKNOWN; when new zones give the current position
         // a type, subscribers get a state change though the numbers stayed the same.
         if (previousChannelType != ChannelType && OnChannelZoneStateChange != null)
            OnChannelZoneStateChange(Channel, Zone, ChannelType);
      }
      private void RECV_PingReplyMsg(SocketConnection sockconn, PingReplyMsg msg, ReceiveMessageData<PingReplyMsg> args)
      {
         // Round trip is now minus the send time stored in the slot named by the reply's id.
         TimeSpan pingTime = DateTime.Now - pingSendTimes[msg.id];
         if (OnPingReply != null)
            OnPingReply(pingTime);
      }
      private void RECV_UpdateGatewayTimeMsg(SocketConnection sockconn, UpdateGatewayTimeMsg msg, ReceiveMessageData<UpdateGatewayTimeMsg> args)
      {
         gatewayStartTime = msg.dateTime;
         // Stored in UTC to match the UTC elapsed time GatewayTime adds.
         localStartTime = DateTime.Now.ToUniversalTime();
      }
      private void RECV_ExitClientApplicationMsg(SocketConnection sockconn, ExitClientApplicationMsg msg, ReceiveMessageData<ExitClientApplicationMsg> args)
      {
         FileLog.Debug($"TurboVUi_Gateway_Client.RECV_ExitClientApplicationMsg: Trial Expired");
         // Set before Disconnect so socket_OnDisconnect reports the expired trial.
         trialHasExpired = true;
         Disconnect();
      }
      private void RECV_GatewayNameMsg(SocketConnection sockconn, GatewayNameMsg msg, ReceiveMessageData<GatewayNameMsg> args)
      {
         // Cleared by ResetState on the next connect or disconnect.
         GatewayName = msg.name;
         if (OnGatewayNameUpdate != null)
            OnGatewayNameUpdate(msg.name);
      }
      private void RECV_RadioFirmwareVersMsg(SocketConnection sockconn, RadioFirmwareVersMsg msg, ReceiveMessageData<RadioFirmwareVersMsg> args)
      {
         RadioFirmwareVersion.major = msg.version.major;
         RadioFirmwareVersion.minor = msg.version.minor;
         RadioFirmwareVersion.build = msg.version.build;
         RadioFirmwareVersion.DisplayString = msg.versionDisplayString;
      }
      private void RECV_RemoteCheckRadioResponseMsg(SocketConnection sockconn, RemoteCheckRadioResponseMsg msg, ReceiveMessageData<RemoteCheckRadioResponseMsg> args)
      {
         if (OnRemoteCheckRadioResponse != null)
         {
            OnRemoteCheckRadioResponse(msg.user, msg.success);
         }
      }
      private void RECV_GatewayRadioIdMsg(SocketConnection sockconn, GatewayRadioIdMsg msg, ReceiveMessageData<GatewayRadioIdMsg> args)
      {
         GatewayRadioId = msg.radioId;
      }
      private void RECV_ClientNotifyMsg(SocketConnection sockconn, ClientNotifyMsg msg, ReceiveMessageData<ClientNotifyMsg> args)
      {
         if (OnNotifyMessage != null)
            OnNotifyMessage(this, msg.msg);
      }
      private void RECV_TelemetryMsg(SocketConnection sockconn, TelemetryMsg msg, ReceiveMessageData<TelemetryMsg> args)
      {
         if (OnReceiveTelemetry != null)
            OnReceiveTelemetry(this, msg);
      }
      private void RECV_LocationMsg(SocketConnection sockconn, LocationMsg msg, ReceiveMessageData<LocationMsg> args)
      {
         if (OnReceiveLocation != null)
            OnReceiveLocation(this, msg);
         // The static event is shared by every instance, so it sees locations from all
         // connections.
         if (OnAnyReceiveLocation != null)
            OnAnyReceiveLocation(this, msg);
      }
      private void RECV_CallStatsMsg(SocketConnection sockconn, CallStatsMsg msg, ReceiveMessageData<CallStatsMsg> args)
      {
         if (OnEndCallStats != null)
            OnEndCallStats(this, msg);
      }
      private void RECV_ARSDataMsg(SocketConnection sockconn, ARSDataMsg msg, ReceiveMessageData<ARSDataMsg> args)
      {
         if (OnARSDataMsg != null)
            OnARSDataMsg(this, msg);
      }


      private void RECV_GPSDataMsg(SocketConnection sockconn, GPSDataMsg msg, ReceiveMessageData<GPSDataMsg> args)
      {
		         if (OnGPSDataMsg != null)
            OnGPSDataMsg(this, msg);
      }
      private void RECV_PatchUpdateMsg(SocketConnection sockconn, PatchUpdateMsg msg, ReceiveMessageData<PatchUpdateMsg> args)
      {
         // The message is kept as CurrentPatch before subscribers get its id and addresses.
         CurrentPatch = msg;
         if (OnPatchUpdated != null)
            OnPatchUpdated(this, msg.PatchId, msg.Ips);
      }
      private void RECV_RequestAudioLoopbackTestReplyMsg(SocketConnection sockconn, RequestAudioLoopbackTestReplyMsg msg, ReceiveMessageData<RequestAudioLoopbackTestReplyMsg> args)
      {
         if (OnAudioLoopbackTestComplete != null)
         {
            OnAudioLoopbackTestComplete(msg.audioResponse, msg.hasError, msg.errorMessage);
         }
      }

      private void RECV_RequestRadioConnectionTestReplyMsg(SocketConnection sockconn, RequestRadioConnectionTestReplyMsg msg, ReceiveMessageData<RequestRadioConnectionTestReplyMsg> args)
      {
         if (OnRadioConnectionTestComplete != null)
         {
            OnRadioConnectionTestComplete(msg.testResponse, msg.hasError, msg.errorMessage);
         }
      }

      /// <summary>
      /// Attachment replies and stream chunks are handed straight to the events; nothing is stored.
      /// </summary>
      private void RECV_RequestToSendAttachmentReplyMsg(SocketConnection sockconn, RequestToSendAttachmentReplyMsg msg, ReceiveMessageData<RequestToSendAttachmentReplyMsg> args)
      {
         if (OnRequestToSendAttachmentReply != null)
            OnRequestToSendAttachmentReply(msg.attachment_id, msg.success, msg.FailReason);
      }
      
      private void RECV_AttachmentStreamEndMsg(SocketConnection sockconn, AttachmentStreamEndMsg msg, ReceiveMessageData<AttachmentStreamEndMsg> args)
      {
         if (OnAttachmentStreamEnd != null)
            OnAttachmentStreamEnd(msg.attachment_id, msg.isPermanent);
      }

      private void RECV_AttachmentStreamDataMsg(SocketConnection sockconn, AttachmentStreamDataMsg msg, ReceiveMessageData<AttachmentStreamDataMsg> args)
      {
         if (OnAttachmentStreamData != null)
            OnAttachmentStreamData(msg.attachment_id, msg.idx, msg.data, msg.isPermanent);
      }
      /// <summary>
      /// The reply's query fields and attachment are passed to subscribers as they are.
      /// </summary>
      private void RECV_QueryHistoryReply(SocketConnection sockconn, QueryHistoryReply msg, ReceiveMessageData<QueryHistoryReply> args)
      {
         if(OnQueryHistoryReply != null)
            OnQueryHistoryReply(msg.start, msg.user, msg.searchForward, msg.maxItemsToReturn, msg.Filter, msg.attachment);
      }
      private void RECV_QueryMostRecentHistoryReply(SocketConnection sockconn, QueryMostRecentHistoryReply msg, ReceiveMessageData<QueryMostRecentHistoryReply> args)
      {
         if (OnQueryMostRecentHistoryReply != null)
            OnQueryMostRecentHistoryReply(msg.attachment);
      }
      // Touchscreen only
      public void ForceExitCallAlert()
      {
         // Only raises the event locally; nothing is sent to the server.
         if (OnExitCallAlert != null)
            OnExitCallAlert();
      }
      
      /// <summary>
      /// Currently only effects volume changes for Beltpack_Client, which just sets the volume of TurboVUiAudioManager directly.
      /// If this is <c>true</c> then the Gateway_Client will instead manage scaling the volume to support client speaker volume, software boost, and compensating for bluetooth microphone volume.
      /// </summary>
      public static bool UseSoftwareVolumeControl
      {
         get => _useSoftwareVolumeControl;
         // Each setter recomputes the shared multiplier, so TransmitData sees the change on its
         // next packet.
         set
         {
            _useSoftwareVolumeControl = value;
            recomputeAudioMultiplier();
         }
      }
      static bool _useSoftwareVolumeControl = false;

      /// <summary>
      /// Volume percent of this client, from 0 to 1.  e.g., 0.5 means 50% volume.
      /// Only has an effect when <c>UseSoftwareVolumeControl</c> is <c>true</c>
      /// </summary>
      public static float ClientVolumePercent
      {
         get => _clientVolumePercent;
         set
         {
            // Expected from 0 to 1; recomputeAudioMultiplier applies a square root.
            _clientVolumePercent = value;
            recomputeAudioMultiplier();
         }
      }
      static float _clientVolumePercent = 1;

      /// <summary>
      /// When <c>UseSoftwareVolumeControl</c> is <c>true</c> boosts outgoing microphone volume by the given amount.
      /// Used in some cases where the client device / soundcard / bluetooth microphone has low input volume.
      /// A value of 10 would mean boosting by 10 dBFS.  Only has an effect when <c>UseSoftwareVolumeControl</c> is <c>true</c>.
      /// </summary>
      public static int AudioBoost
      {
         get => _audioBoost;
         set
         {
            // In decibels; 0 means no boost.
            _audioBoost = value;
            recomputeAudioMultiplier();
         }
      }
      static int _audioBoost = 0;

      /// <summary>
      /// Shared by all instances and applied to outgoing microphone audio in TransmitData.
      /// </summary>
      public static float AudioMultiplierBeforeTransmit => _audioMultiplierBeforeTransmit;

      /// <summary>
      /// Multiplier is boost times volume when software volume is on, and 1 when it is off.
      /// </summary>
      private static void recomputeAudioMultiplier()
      {
         if (_useSoftwareVolumeControl)
         {

            double boostFactor = 1;
            if (_audioBoost != 0)
            {
               // Decibels to amplitude: 10 gives 10^0.5, about 3.16; 6 gives about 2.0.
               boostFactor = Math.Pow(10, _audioBoost / 20.0);
            }

            double volumeFactor = 1;
            // Volume 1 keeps factor 1, 0 gives 0 (silence), anything else its square root: 0.25
            // gives 0.5.
            if (_clientVolumePercent != 1)
            {
               if (_clientVolumePercent == 0)
               {
                  volumeFactor = 0;
               }
               else
               {
                  // do sqrt falloff for volume changes in software.
                  volumeFactor = Math.Sqrt(_clientVolumePercent);
               }
            }

            // With boost 10 and volume 0.25 the multiplier is about 3.16 * 0.5 = 1.58.
            _audioMultiplierBeforeTransmit = (float)(boostFactor * volumeFactor);
         }
         else
         {
            _audioMultiplierBeforeTransmit = 1;
         }
      }

      /// <summary>
      /// Starts at 1 so no scaling happens until a setter recomputes it.
      /// </summary>
      static float _audioMultiplierBeforeTransmit = 1;
   }
}
