using ClientSettingsLib;

namespace TurboVUi
{
    /// <summary>
    /// The operator's transmissions: asks the gateway client to transmit and ends it.
    /// </summary>
    public class RadioTransmit
    {
        private TurboVUi_Gateway_Client client;
        private ushort streamId;

        public MicrophoneDeviceSoloSettings InputDeviceSettings { get; set; }

        public RadioTransmit(TurboVUi_Gateway_Client client)
        {
            this.client = client;
        }

        public TransmitResponse Transmit(AUDIO_DIRECTION dir, User toUser, OnTransmitStatusChangeDel onTransmitStatusChange)
        {
            return client.TransmitRequest(dir, toUser, ++streamId, onTransmitStatusChange);
        }

        public void EndTransmit()
        {
            client.EndTransmit();
        }
    }
}
