/*
 * Owns one NormalizedWavePlayer per interface sound, each loaded from an embedded resource when
 * the class is first used, and offers static calls to play them. The static constructor collects
 * all six players in soundList so that Volume, SetDeviceId and Dispose reach each one. Every play
 * and stop call swallows exceptions, so a missing device leaves the sound silent instead of
 * failing the caller. One-shot sounds use Play, while the call alert and emergency sounds loop
 * until their Stop call.
 */
using System;
using System.Collections.Generic;
using Shared;

/// <summary>
/// TurboVUi_Sounds handles all the sounds for ptt, call alert, emerg, and so on.
/// </summary>
namespace TurboVUi {
    public class TurboVUi_Sounds {
        /// <summary>
        /// Volume value from 0 to 1.
        /// </summary>
        private static float volume = 1;
        private static List<NormalizedWavePlayer> soundList = new List<NormalizedWavePlayer>();
        private static NormalizedWavePlayer pttSound = new NormalizedWavePlayer(TurboVUiAudioLib.Properties.Resources.ptt);
        private static NormalizedWavePlayer errorHonkSound = new NormalizedWavePlayer(TurboVUiAudioLib.Properties.Resources.error_honk);
        private static NormalizedWavePlayer callAlertSound = new NormalizedWavePlayer(TurboVUiAudioLib.Properties.Resources.callalert);
        private static NormalizedWavePlayer emergSound = new NormalizedWavePlayer(TurboVUiAudioLib.Properties.Resources.emerg);
        private static NormalizedWavePlayer dingSuccess = new NormalizedWavePlayer(TurboVUiAudioLib.Properties.Resources.ding1);
        private static NormalizedWavePlayer dingFail = new NormalizedWavePlayer(TurboVUiAudioLib.Properties.Resources.ding2);

        /// <summary>
        /// Static field initializers run before this body, so soundList and all six players exist
        /// by the time they are added.
        /// </summary>
        static TurboVUi_Sounds() {
            soundList.Add(pttSound);
            soundList.Add(errorHonkSound);
            soundList.Add(callAlertSound);
            soundList.Add(emergSound);
            soundList.Add(dingSuccess);
            soundList.Add(dingFail);
        }

        public static void Dispose() {
            foreach(NormalizedWavePlayer soundPlayer in soundList) {
                soundPlayer.Dispose();
            }
            // After clearing, Volume and SetDeviceId no longer reach any player, though the play
            // methods still use the static fields.
            soundList.Clear();
        }

        public static float Volume {
            get { return volume; }
            set {
                volume = value;
                foreach (NormalizedWavePlayer soundPlayer in soundList) {
                    soundPlayer.Volume = value;
                }
            }
        }

        /// <summary>
        /// Each player compares the new device with its own and rebuilds its DirectSound player
        /// only when they differ.
        /// </summary>
        public static void SetDeviceId(SlimDX.DirectSound.DeviceInformation deviceId) {
            foreach (NormalizedWavePlayer soundPlayer in soundList) {
                soundPlayer.Device = deviceId;
            }
        }

        public static void PlayPTT(bool block) {
            try {
                if (block == true) {
                    // Blocking play waits half a second through PlayAndWait; otherwise Play
                    // returns at once.
                    pttSound.PlayAndWait(TimeSpan.FromSeconds(.5));
                } else {
                    pttSound.Play();
                }
            } catch { /* do nothing */ }
        }

        public enum SoundType { ERROR, MUTE, UNMUTE }

        /// <summary>
        /// ERROR plays the honk, MUTE the failing ding and UNMUTE the succeeding ding; any other
        /// value plays nothing.
        /// </summary>
        public static void StartSound(SoundType sound) {
            switch (sound) {
                case SoundType.ERROR: PlayErrorHonk(); break;
                case SoundType.MUTE: PlayDingFail(); break;
                case SoundType.UNMUTE: PlayDingSuccess(); break;
            }
        }

        /// <summary>
        /// Always the blocking form of the PTT sound.
        /// </summary>
        public static void PlayKey() {
            PlayPTT(true);
        }

        public static void PlayErrorHonk() {
            try {
                errorHonkSound.Play();
            } catch { /* do nothing */ }
        }

        public static void PlayDingSuccess() {
            try {
                dingSuccess.Play();
            } catch { /* do nothing */ }
        }

        public static void PlayDingFail() {
            try {
                dingFail.Play();
            } catch { /* do nothing */ }
        }

        public static void StartCallAlert() {
            try {
                callAlertSound.PlayLooping();
            } catch { /* do nothing */ }
        }

        public static void StopCallAlert() {
            try {
                // Stop throws when the player was never built; that is swallowed here too.
                callAlertSound.Stop();
            } catch { /* do nothing */ }
        }

        public static void StartEmerg() {
            try {
                emergSound.PlayLooping();
            } catch { /* do nothing */ }
        }

        public static void StopEmerg() {
            try {
                emergSound.Stop();
            } catch { /* do nothing */ }
        }
    }
}
