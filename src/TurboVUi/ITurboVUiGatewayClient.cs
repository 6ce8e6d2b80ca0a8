/*
 * Declares the events a gateway client exposes, plus a delegate for text-message acknowledgements
 * and enums for how audio sending starts, its state, and how a transmit ended.
 */
namespace TurboVUi
{
    /// <summary>
    /// Holds only events, so an implementer supplies these eleven subscriptions and nothing else,
    /// covering call, user and PC-user status, emergency, received audio and disconnect.
    /// </summary>
    public interface ITurboVUiGatewayClient
    {
        event OnImmediateLocationResponseDel OnImmediateLocationResponse;
        event OnCallStatusChangeDel OnCallStatusChange;
        event OnCallAlertDel OnCallAlert;
        event OnChangeUserStatusDel OnChangeUserStatus;
        event OnChangeMultipleUserStatusesDel OnChangeMultipleUserStatuses;
        event OnChangePcUserExStatusDel OnChangePcUserExStatus;
        event OnChangePcUserStatusUnavailableDel OnChangePcUserStatusUnavailable;
        event OnEmergencyReceiveDel OnEmergencyReceive;
        event OnRxAudioStreamBeginDel OnRxAudioStreamBegin;
        event OnRxAudioStreamEndDel OnRxAudioStreamEnd;
        event OnDisconnectDel OnDisconnect;
    }

	/// <summary>
	/// Carries the sending client, the TMSID being acknowledged and whether delivery succeeded.
	/// </summary>
	public delegate void OnAckTextMessageDel(TurboVUi_Gateway_Client sender, ushort tmsid, bool success);


    public enum SENDAUDIOSTART
    {
        IMMEDIATELY,
        WAITFORCLIENTS
    }

    public enum SENDAUDIOSTATE
    {
        IDLE,
        WAITING,
        TRANSFERRING
    }


    public enum TRANSMIT_STATUS_CHANGE
    {
        SUCCESS,		// Transmit Success.
        FAILED,			// Transmit Fail.
        SERVER_END,		// Transmit Ended by the Server.
    }
}
