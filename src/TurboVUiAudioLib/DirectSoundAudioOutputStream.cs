/*
 * Plays mono PCM on one DirectSound device through a DSStreamPlayer. The constructor checks its
 * arguments, builds the format, creates the player with two 100 ms buffers, hooks its stop event
 * and starts it at once, so callers only need to Write data. The other members forward to the
 * player.
 */
using System;
using SlimDX.DirectSound;
using SlimDX.Multimedia;
using SlimDirectSoundAudio;
using Shared;

namespace TurboVUiAudioLib {
    public class DirectSoundAudioOutputStream : IAudioOutputStream {
        public event Action OnPlayerStopped;

        readonly TimeSpan bufferLen = TimeSpan.FromMilliseconds(100);
        const int bufferCount = 2;

        private readonly INotificationManager notificationManager;
        private DSStreamPlayer player;
        private int samplesPerSecond;
        private ushort bitsPerSample;

        public DirectSoundAudioOutputStream(DeviceInformation deviceInfo, int samplesPerSecond, ushort bitsPerSample, INotificationManager notificationManager) {
            if (deviceInfo == null) {
                throw new ArgumentNullException(@"deviceInfo");
            }

            if (notificationManager == null) {
                throw new ArgumentNullException(@"notificationManager");
            }

            this.notificationManager = notificationManager;
            // These must be set before CreateWaveFormat runs below, since it reads them.
            this.samplesPerSecond = samplesPerSecond;
            this.bitsPerSample = bitsPerSample;

            player = new DSStreamPlayer(deviceInfo, CreateWaveFormat(), bufferCount, bufferLen, notificationManager);

            player.OnPlayerStopped += new PlayerStopped(player_OnPlayerStopped);

            player.Start();
        }

        /// <summary>
        /// Relays the player's stop to OnPlayerStopped without the player argument.
        /// </summary>
        void player_OnPlayerStopped(DSPlayer player) {
            if (OnPlayerStopped != null) {
                OnPlayerStopped();
            }
        }

        WaveFormat CreateWaveFormat() {
            WaveFormat waveFormat = new WaveFormat();
            waveFormat.FormatTag = SlimDX.Multimedia.WaveFormatTag.Pcm;
            waveFormat.SamplesPerSecond = this.samplesPerSecond;
            waveFormat.BitsPerSample = (short)this.bitsPerSample;
            waveFormat.Channels = 1;
            // Bytes per sample frame: for 16-bit mono this is 16 * 1 / 8 = 2, and at 8000 Hz the
            // byte rate becomes 2 * 8000 = 16000.
            waveFormat.BlockAlignment = (short)(waveFormat.BitsPerSample * waveFormat.Channels / 8);
            waveFormat.AverageBytesPerSecond = waveFormat.BlockAlignment * waveFormat.SamplesPerSecond;
            return waveFormat;
        }

        public bool HasDataToPlay() {
            return player.HasDataToPlay();
        }

        public void SetLeftRightVolume(float left, float right) {
            player.SetLeftRightVolume(left, right);
        }

        public void StopWhenEmpty() {
            player.StopWhenEmpty();
        }

        public virtual void Write(byte[] data) {
            player.Write(data);
        }

        public void Dispose() {
            // The forwarding methods use player without a check, so none may be called after
            // Dispose.
            if (player != null) {
                player.Dispose();
                player = null;
            }
        }
    }
}
