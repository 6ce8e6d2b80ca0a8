using System;
using System.Collections.Generic;
using System.Linq;

namespace TurboVUi
{
	#region OnDelegates
	/// <summary>
	/// ARS Data Callback
	/// </summary>
	public delegate void OnARSDataMsgDel(TurboVUi_Gateway_Client sender, ARSDataMsg msg);

	/// <summary>
	/// This callback is called in response to an ImmediateLocationRequestMsg.
	/// </summary>
	public delegate void OnImmediateLocationResponseDel(TurboVUi_Gateway_Client sender, ImmediateLocationResponseMsg msg);

	/// <summary>
	/// Raised with the ArrayListEx whose contents changed. Handlers receive the list itself, so
	/// they see its contents as they are when the handler runs.
	/// </summary>
	public delegate void OnArrayListChangeDel(ArrayListEx arrayList);

	/// <summary>
	/// This callback is called when audio stream data is received.
	/// </summary>
	public delegate void OnAudioStreamDataDel(TurboVUi_Gateway_Client sender, AudioStreamDataMsg msg);

	/// <summary>
	/// This delegate calls when the voice call status changes.
	/// </summary>
	public delegate void OnCallStatusChangeDel(TurboVUi_Gateway_Client client, CALL_DIRECTION dir, User toUser, User fromUser, uint group, byte priority);

    /// <summary>
    /// This delegate calls in response to a call alert message (CALL_ALERT).
    /// </summary>
    public delegate void OnCallAlertDel(TurboVUi_Gateway_Client sender, User user);

	/// <summary>
	/// Fires when the list of users in a ZoneGroup have status changes
	/// </summary>
	/// <param name="isCurrent">true if status updates, false if current statuses</param>
	public delegate void OnChangeMultipleUserStatusesDel(TurboVUi_Gateway_Client client, UserAvailabilityStruct[] statuses, bool isCurrent);

	/// <summary>
	/// Fires when a specific user's status changes.
	/// </summary>
	/// <param name="client">The TurboVUi_Gateway_Client invoking the event.</param>
	/// <param name="status">The user's new/current status.</param>
	/// <param name="isCurrent">True if an update, false if a current status.</param>
	public delegate void OnChangeUserStatusDel(TurboVUi_Gateway_Client client, UserAvailabilityStruct status, bool isCurrent);

	/// <summary>
	/// Called when a PC User (either a client or a Dispatch Console) goes online.
	/// </summary>
	/// <param name="client">delegate target object</param>
	/// <param name="msg">PCUserExAvailableMsg</param>
	public delegate void OnChangePcUserExStatusDel(TurboVUi_Gateway_Client client, PCUserExAvailableMsg msg);

	/// <summary>
	/// Called when a PC User(either a client or a Dispatch Console) goes offline
	/// </summary>
	/// <param name="client">delegate target object</param>
	/// <param name="msg">PCUserExUnavailableMsg</param>
	public delegate void OnChangePcUserStatusUnavailableDel(TurboVUi_Gateway_Client client, PCUserExUnavailableMsg msg);

    /// <summary>
    /// Is called when the channel we are viewing changes zone
    /// </summary>
    public delegate void OnChannelZoneStateChangeDel(ushort chan, ushort zone, CHANNEL_TYPE type);

    /// <summary>
    /// Delivers the full set of zones with their updated names, not just the zones that changed.
    /// </summary>
    public delegate void OnChannelZoneNameUpdateDel(Zone[] zones);

	/// <summary>
	/// Called when the client has connected and received the login reply.
	/// </summary>
	public delegate void OnConnectDel(TurboVUi_Gateway_Client client, LoginReply reply);

	/// <summary>
	/// Called when the client has been disconnected.
	/// </summary>
	public delegate void OnDisconnectDel(TurboVUi_Gateway_Client client, bool trialExpired);

	/// <summary>
	/// Delivers the radio display lines as an array, one RadioDisplayLineMsg per line.
	/// </summary>
	public delegate void OnDisplayChangeDel(RadioDisplayLineMsg[] lines);
	
    /// <summary>
    /// This callback is called when the emergency mode is changed by another toon.
    /// </summary>
    /// <param name="user">From user, can be null.</param>
    public delegate void OnEmergencyReceiveDel(TurboVUi_Gateway_Client sender, User user);

    /// <summary>
    /// This callback is called when the emergency state changes.
    /// </summary>
    /// <param name="enabled">Emergency on/off (true/false).</param>
    public delegate void OnEmergencyStateChangeDel(bool enabled);

	/// <summary>
	/// This delegate is called when the ending stats for a call is received from the server.
	/// </summary>
	/// <param name="msg">Details of the call.</param>
	public delegate void OnEndCallStatsDel(TurboVUi_Gateway_Client sender, CallStatsMsg msg);

	/// <summary>
	/// This callback is called when a call alert is cleared.
	/// </summary>
	public delegate void OnExitCallAlertDel();

	/// <summary>
	/// Called when you receive GPS from a remote device or from discovery.
	/// </summary>
	/// <param name="msg">The GPS data format.</param>
	public delegate void OnGPSDataMsgDel(TurboVUi_Gateway_Client sender, GPSDataMsg msg);

    /// <summary>
    /// Fires when the Gateway name is updated.  Clients listening specifically to this message can be dynamically
    /// updated when the gateway name changes instead of just when the client connects.
    /// </summary>
    public delegate void OnGatewayNameUpdateDel(string name);


    /// <summary>
    /// This callback is in response to a GetPreviousHistoryEvents request.
    /// </summary>
    /// <param name="historyEvents">The list of previous history events.</param>
    public delegate void OnGetPreviousHistoryEventsDel(HistoryEvent[] historyEvents, bool searchForward);

    /// <summary>
    /// This callback is called when the voice call history audio file state changes.
    /// </summary>
    public delegate void OnHistoryAudioFileStateChangeDel(bool isPlaying, float pos);

	/// <summary>
	/// This callback is called when the history supplies a new event.
	/// </summary>
	/// <param name="historyEvent">The new event.</param>
	public delegate void OnHistoryEventDel(TurboVUi_Gateway_Client sender, HistoryEvent historyEvent);

	/// <summary>
	/// V2 History Event
	/// </summary>
	/// <param name="sender">TurboVUi Client</param>
	/// <param name="historyEvent">v2 History Event</param>
	public delegate void OnHistoryEventV2Del(TurboVUi_Gateway_Client sender, HistoryEventV2 historyEvent);

	/// <summary>
	/// This callback is called when an indicator state changes.
	/// </summary>
	public delegate void OnIndicatorUpdateDel(INDICATOR_ID id, byte state);

	/// <summary>
	/// This callback is called when monitor status changes, or when the turbo vui connects a client and there is an
	/// immediate need to know the state of the monitor setting.
	/// </summary>
	/// <param name="enabled">Monitoring on/off (true/false).</param>
	public delegate void OnMonitorStateChangeDel(bool enabled);

    /// <summary>
    /// This callback is called when NotifyMessageMsg is received.
    /// </summary>
    /// <param name="msg">String containing notification message.</param>
    public delegate void OnNotifyMessageDel(TurboVUi_Gateway_Client sender, string msg);

	/// <summary>
	/// Callcack to notify when patch is updated.
	/// </summary>
	/// <param name="client">Gateway Client which is subscribed to the notification.</param>
	/// <param name="patchId">Patch Grouping</param>
	/// <param name="connections">An array of channel names connected by the patch.</param>
	public delegate void OnPatchUpdatedDel(TurboVUi_Gateway_Client client, ulong patchId, string[] connections);

    /// <summary>
    /// This callback is called when a ping reply is received from the server.
    /// </summary>
    /// <param name="elapsed">Time elapsed between request and response.</param>
    public delegate void OnPingReplyDel(TimeSpan elapsed);

    /// <summary>
    /// Called when the power level changes.
    /// </summary>
    /// <param name="level">Power Level.</param>
    public delegate void OnPwrStateChangeDel(XCMP_PWR_LEVEL level);

    /// <summary>
    /// Response for QueryHistoryRequestMsg.
    /// </summary>
    /// <param name="start">Start time of the search</param>
    /// <param name="user">FROM/TO user that was requested</param>
    /// <param name="searchForward">means we had requested history before/after this time</param>
    /// <param name="maxItemsToReturn">maximum number of items that can be returned</param>
    /// <param name="Filter">Filter flags used for the response</param>
    /// <param name="attachment">List of Gateway Attachment Events v2, we had requested for</param>
    public delegate void OnQueryHistoryReplyDel(DateTime start, User user, bool searchForward, uint maxItemsToReturn, QueryHistoryFilter Filter, GWAttachmentHistoryEventV2[] attachment);

    /// <summary>
    /// Response to the QueryMostRecentHistory message.
    /// </summary>
    /// <param name="attachment">List of the most recent entries in the Attachment History Table.</param>
    public delegate void OnQueryMostRecentHistoryReplyDel(GWAttachmentHistoryEventV2[] attachment);

	/// <summary>
	/// This delegate is called when the response to an ARUP_TEST_REQ packet is received
	/// from the connected ARUP device.
	/// </summary>
	public delegate void OnRadioConnectionTestCompleteDel(String testResponse, bool hasError, string errorMessage);

	/// <summary>
	/// This delegate is called when embedded voice/tone data is received from a remote radio.
	/// </summary>
	/// <remarks>Could be Rx Voice or Rx data from a multiple TX scenario.</remarks>
	/// <param name="msg">The audio data received.</param>
	public delegate void OnReceiveAudioDataDel(AudioStreamDataMsg msg);

	/// <summary>
	/// This callback is called when a user who is logged into the system, but without an
	/// ARS device, sends out a new gps location.
	/// </summary>
	/// <param name="msg">New GPS location.</param>
	public delegate void OnReceiveLocationDel(TurboVUi_Gateway_Client sender, LocationMsg msg);

	/// <summary>
	/// This delegate is called when telemetry data is received by the gateway.
	/// </summary>
	/// <param name="msg">The telemetry data.</param>
	public delegate void OnReceiveTelemetryDel(TurboVUi_Gateway_Client sender, TelemetryMsg msg);

	/// <summary>
	/// This callback is called when a new text message is received.
	/// </summary>
	/// <param name="user">FROM user.</param>
	/// <param name="text">Text message</param>
	public delegate void OnReceiveTextMessageDel(TurboVUi_Gateway_Client sender, User user, String text, DateTime dt);

    /// <summary>
    /// This callback is called in response to remote check radio (caller ID) message.
    /// </summary>
    public delegate void OnRemoteCheckRadioResponseDel(User fromUser, bool success);

	/// <summary>
	/// This callback is called when an Attachment has been removed from the history table.
	/// </summary>
	/// <param name="historyEvent">History Event that has been removed from the history table.</param>
	public delegate void OnRemoveHistoryEventDel(HistoryEvent historyEvent);

	/// <summary>
	/// Response to a request to send an attachment.  The client is told that the server is ready to receive an attachment.
	/// </summary>
	public delegate void OnRequestToSendAttachmentReplyDel(AttachmentID attachment_id, bool success, string FailReason);

    /// <summary>
    /// This callback is called when we receive an Rx Audio Begin packet from a remote device.
    /// </summary>
    public delegate void OnRxAudioStreamBeginDel(TurboVUi_Gateway_Client sender, AudioStreamBeginMsg msg);

    /// <summary>
    /// This callback is called when we receive an Rx Audio End packet from a remote device.
    /// </summary>
    public delegate void OnRxAudioStreamEndDel(TurboVUi_Gateway_Client sender, AudioStreamEndMsg msg);

	/// <summary>
	/// This callback is called when scan is changed.
	/// </summary>
	/// <param name="enabled">Scan on/off (true/false).</param>
	public delegate void OnScanStateChangeDel(bool enabled);

	/// <summary>
	/// This callback is called when voice/tone data is sent by the local user.
	/// </summary>
	/// <param name="msg">Voice/Tone data to be transmitted.</param>
	public delegate void OnSendAudioDataDel(AudioStreamDataMsg msg);

	/// <summary>
	/// Called when a message to another PC user is queued remotely.
	/// </summary>
	/// <param name="fromUser">FROM user.</param>
	/// <param name="toUser">TO user.</param>
	/// <param name="tmsid">The TMSID.</param>
	/// <param name="text">The text.</param>
	public delegate void OnSentTextMessageDel(TurboVUi_Gateway_Client sender, User fromUser, User toUser, ushort tmsid, string text, DateTime dt);

	/// <summary>
	/// Telemetry counterpart of OnHistoryEventV2Del. It carries a TelemetryHistoryEventV2 from the
	/// sending client.
	/// </summary>
	public delegate void OnTelemetryEventV2Del(TurboVUi_Gateway_Client sender, TelemetryHistoryEventV2 telemetryEvent);

	/// <summary>
	/// TMS Transmit Request has been ended.
	/// </summary>
	/// <param name="status">Success or Fail</param>
	/// <param name="resp">Additional information about status</param>
	public delegate void OnTransmitStatusChangeDel(TRANSMIT_STATUS_CHANGE status, TransmitResponse resp);

	/// <summary>
	/// Reports progress of a server upgrade. Check exception for a failure; progress is set by the
	/// code that raises this event.
	/// </summary>
	public delegate void OnUpgradeServerDel(TurboVUi_Gateway_Client sender, float progress, Exception exception);

    /// <summary>
    /// One chunk of attachment data. idx orders the chunks, so handlers that rebuild the attachment
    /// should place data by idx. isPermanent is passed through unchanged to
    /// OnAttachmentStreamEndDel for the same attachment.
    /// </summary>
    public delegate void OnAttachmentStreamDataDel(AttachmentID attachment_id, ushort idx, byte[] data, bool isPermanent);

    /// <summary>
    /// Signals that no more chunks follow for attachment_id. isPermanent matches the value sent
    /// with that attachment's data chunks.
    /// </summary>
    public delegate void OnAttachmentStreamEndDel(AttachmentID attachment_id, bool isPermanent);

    /// <summary>
    /// Result of an audio loopback test. When hasError is true, errorMessage explains the failure
    /// and audioResponse may not hold usable audio.
    /// </summary>
    public delegate void OnAudioLoopbackTestCompleteDel(byte[] audioResponse, bool hasError, string errorMessage);
	#endregion OnDelegates
}
