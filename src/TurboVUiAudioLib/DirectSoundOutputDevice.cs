/*
 * Presents a DeviceInfo as a shared output device whose streams play on its DirectSound device,
 * all sharing one static notification manager.
 */
using SlimDX.DirectSound;
using SlimDirectSoundAudio;
using System;

namespace TurboVUiAudioLib {
    public class DirectSoundOutputDevice : Shared.IOutputAudioDevice {
        public static INotificationManager notificationManager = new DedicatedThreadNotificationManager();
        public DeviceInfo Device;

        public DirectSoundOutputDevice(DeviceInfo dev) {
            if (dev == null) {
                throw new ArgumentNullException("dev");
            }
            Device = dev;
        }

        public Shared.IAudioOutputStream CreateOutputStream(Shared.AudioFormat format) {
            // Only sample rate and bit depth are passed on; the stream always builds a mono PCM
            // format.
            return new DirectSoundAudioOutputStream(Device.DirectSoundId, format.SampleRate, (ushort)format.BitsPerSample, notificationManager);
        }
    }
}
