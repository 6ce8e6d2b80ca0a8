/*
 * Runs blocking request/reply exchanges with the gateway server over the socket passed in, for
 * password changes, the license key and gateway settings. Each method sends a message through
 * SendObjectToServerWait and waits for the answer. A null reply becomes a fallback value: TIMEOUT,
 * null, false or FAILURE. SetGatewaySettings makes two round trips, reading the current settings
 * before it sends the update.
 */
using System;
using DSPUtility;

namespace TurboVUi
{
    public class TurboVUi_Gateway_Client_Settings
    {
        /// <summary>
        /// Both references are set once in the constructor, and every request here goes through the
        /// socket.
        /// </summary>
        TurboVUi_Gateway_Client client;
        AsyncSocket.SocketClient socket;
        public TurboVUi_Gateway_Client_Settings(TurboVUi_Gateway_Client client, AsyncSocket.SocketClient socket)
        {
            this.client = client;
            this.socket = socket;
        }

        public SERVER_REPLY ChangePassword(string oldpass, string newpass)
        {
            ServerReplyMsg reply = (ServerReplyMsg)socket.SendObjectToServerWait(new ChangePasswordMsg(oldpass, newpass));
            if (reply != null)
            {
                return reply.reply;
            }
            else
            {
                // A null reply from the wait is reported as TIMEOUT, so callers never get a null
                // code.
                return SERVER_REPLY.TIMEOUT;
            }
        }

        public string GetLicenseKey()
        {
            object obj = socket.SendObjectToServerWait(new GetServerSettingsMsg(SERVER_SETTINGS.LICENSE_KEY));
            // A reply of any other message type is treated like no reply and gives null.
            if (obj != null && obj is ConfigLicenseKeyMsg)
            {
                return ((ConfigLicenseKeyMsg)obj).key;
            }
            return null;
        }

        /// <summary>
        /// True only for a ServerReplyMsg carrying SUCCESS. Any other reply type, or no reply at all,
        /// gives false.
        /// </summary>
        public bool SetLicenseKey(string key)
        {
            object obj = socket.SendObjectToServerWait(new ConfigLicenseKeyMsg(key));
            if (obj != null && obj is ServerReplyMsg)
            {
                return ((ServerReplyMsg)obj).reply == SERVER_REPLY.SUCCESS;
            }
            return false;
        }

        public GatewaySettingsMsg GetGatewaySettings()
        {
            object resp = socket.SendObjectToServerWait(new GetGatewaySettingsMsg());
            if (resp != null && resp is GatewaySettingsMsg)
            {
                return (GatewaySettingsMsg)resp;
            }
            return null;
        }

        /// <summary>
        /// Fetches the current settings first. If that fetch fails, nothing is sent and FAILURE is
        /// returned.
        /// </summary>
        public GatewaySettingsReplyEnum SetGatewaySettings(SetGatewaySettingsMsg settings)
        {
            object resp;
            // The copies below overwrite eleven fields of the caller's message with the server's
            // current values, so only the remaining fields are taken from the caller; for example,
            // a RadioId the caller set is replaced by the server's before sending.
            GatewaySettingsMsg current = GetGatewaySettings();
            if (current != null)
            {
                settings.ARSPort = current.ARSPort;
                settings.AudioRx = current.AudioRx;
                settings.AudioTx = current.AudioTx;
                settings.CAIGroupNetwork = current.CAIGroupNetwork;
                settings.CAINetwork = current.CAINetwork;
                settings.DateTime = current.DateTime;
                settings.NetworkInfo = current.NetworkInfo;
                settings.RadioId = current.RadioId;
                settings.RadioIp = current.RadioIp;
                settings.TimeZoneOffset = current.TimeZoneOffset;
                settings.TMSPort = current.TMSPort;

                // This second round trip happens only after the current settings have been read
                // successfully.
                resp = socket.SendObjectToServerWait(settings);
                if (resp != null && resp is GatewaySettingsReplyMsg)
                {
                    return ((GatewaySettingsReplyMsg)resp).response;
                }
            }
            // FAILURE is returned both when the current settings could not be read and when the update
            // reply is missing or of another type.
            return GatewaySettingsReplyEnum.FAILURE;
        }
    }
}
