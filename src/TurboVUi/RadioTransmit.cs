/*
 * Transmit asks the gateway client to transmit with a fresh stream id. If the client grants it,
 * Transmit opens a mono PCM input stream on the configured microphone, or on the default one, and
 * each captured chunk goes to client.TransmitData and the VU meter. EndTransmit stops that stream
 * and then tells the client. Both methods change micStream only while holding a lock on this
 * instance, so a start and a stop cannot interleave.
 */
using System;
using ClientSettingsLib;
using Shared;

namespace TurboVUi
{
    /// <summary>
    /// The operator's transmissions: asks the gateway client to transmit, records the selected
    /// microphone and streams its PCM to the client (and the level meter) until EndTransmit.
    /// </summary>
    public class RadioTransmit
    {
        private TurboVUi_Gateway_Client client;
        private IAudio audio;
        private MiniVUMeter vuMeter;
        private IAudioInputStream micStream;
        /// <summary>
        /// The id is incremented before each request, so the first transmission uses 1; in the
        /// default unchecked context it wraps from 65535 back to 0.
        /// </summary>
        private ushort streamId;

        public MicrophoneDeviceSoloSettings InputDeviceSettings { get; set; }

        public RadioTransmit(TurboVUi_Gateway_Client client, IAudio audio, MiniVUMeter vuMeter)
        {
            this.client = client;
            this.audio = audio;
            this.vuMeter = vuMeter;
        }

        public TransmitResponse Transmit(AUDIO_DIRECTION dir, User toUser, OnTransmitStatusChangeDel onTransmitStatusChange)
        {
            TransmitResponse response = client.TransmitRequest(dir, toUser, ++streamId, onTransmitStatusChange);
            if (response.IsSuccess)
            {
                lock (this)
                {
                    // Any stream left by an earlier Transmit that was never ended is shut first,
                    // so two streams never feed the client at once.
                    StopMicrophone();
                    // Audio captured before the gateway grants the request is buffered by the client.
                    IInputAudioDevice device = (InputDeviceSettings != null ? audio.GetInputDevice(InputDeviceSettings.WaveInDeviceName) : null) ?? audio.GetDefaultInputDevice();
                    AudioSettings settings = GlobalAudioSettings.AudioSettings;
                    // The sample rate, bit depth and buffer length come from the global audio
                    // settings, with the channel count fixed at 1.
                    micStream = device.CreateInputStream(AudioFormat.CreatePCM(settings.SamplesPerSecond, 1, (short)settings.BitsPerSample), settings.BufferLen);
                    micStream.OnData += Microphone_OnData;
                    micStream.Start();
                }
            }
            return response;
        }

        private void Microphone_OnData(byte[] pcm)
        {
            client.TransmitData(pcm, true);
            vuMeter.Set16BitData(pcm);
        }

        public void EndTransmit()
        {
            lock (this)
            {
                StopMicrophone();
            }
            // This runs after the stream is detached, outside the lock.
            client.EndTransmit();
        }

        private void StopMicrophone()
        {
            if (micStream != null)
            {
                // The handler is detached before disposal, so no further chunks reach
                // Microphone_OnData from this stream.
                micStream.OnData -= Microphone_OnData;
                micStream.Dispose();
                micStream = null;
            }
        }
    }
}
