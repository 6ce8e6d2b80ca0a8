/*
 * Plays one wave sound from memory through a DirectSound player that is rebuilt whenever the
 * output device changes. The constructor reads the whole wave, runs it through
 * AudioUtil.NormalizeAudio with its bit depth, keeps the bytes and format, and disposes both
 * streams. Assigning a different Device disposes the old player and builds a new one. Volume is
 * remembered and pushed to any player that exists.
 */
using DSPUtility;
using Shared;
using SlimDirectSoundAudio;
using SlimDX.DirectSound;
using SlimDX.Multimedia;
using System;
using System.IO;

namespace TurboVUi {
    class NormalizedWavePlayer {
        private DSWavePlayer player = null;
        private byte[] data;
        private WaveFormat format;
        private DeviceInformation device;
        /// <summary>
        /// Starts at full level (1) and is copied onto every player CreatePlayer builds, so a
        /// volume set while no player exists still applies later.
        /// </summary>
        private float vol = 1;

        public NormalizedWavePlayer(Stream wavStream) {
            WaveStream waveStream = new WaveStream(wavStream);
            byte[] tempData = new byte[waveStream.Length];
            waveStream.Read(tempData, 0, tempData.Length);
            tempData = AudioUtil.NormalizeAudio(tempData, waveStream.Format.BitsPerSample);
            
            this.data = tempData;
            this.format = waveStream.Format;
            // The samples are copied out, so the reader and the stream it read are released.
            waveStream.Dispose();
            wavStream.Dispose();
            // Goes through the Device setter, which builds the first player; if that fails the
            // instance still constructs and playing throws later.
            this.Device = new DeviceInformation();
        }

        public void Dispose() {
            DestroyPlayer();
        }

        public DeviceInformation Device {
            get { return device; }
            set {
                if (device != value) {
                    device = value;
                    DestroyPlayer();
                    CreatePlayer();
                }
            }
        }

        public float Volume {
            get { return vol; }
            set {
                vol = value;
                if (player != null) {
                    player.Volume = vol;
                }
            }
        }

        private void DestroyPlayer() {
            if (player != null) {
                player.Dispose();
                player = null;
            }
        }
        private void CreatePlayer() {
            if (player == null) {
                try { 
                    // Any failure here, such as no usable device, is swallowed and leaves player
                    // null, which the play methods turn into an exception.
                    player = new DSWavePlayer(device, data, format);
                    player.Volume = Volume;
                } catch { /* do nothing*/ }
            }
        }

        public void Play() {
            // Builds a player only if none exists, so a device that failed before gets another try
            // on each play call.
            CreatePlayer();
            if (player == null) {
                throw new Exception("No playback device available.");
            }
            player.Play();
        }

        public void PlayLooping() {
            CreatePlayer();
            if (player == null) {
                throw new Exception("No playback device available.");
            }
            player.PlayLooping();
        }

        public void PlayAndWait(TimeSpan wait) {
            CreatePlayer();
            if (player == null) {
                throw new Exception("No playback device available.");
            }
            player.PlayAndWait(wait);
        }

        public void Stop() {
            // Unlike the play methods, Stop never builds a player, so it throws when none was ever
            // created.
            if (player == null) {
                throw new Exception("No playback device available.");
            }
            player.Stop();
        }
    }
}
