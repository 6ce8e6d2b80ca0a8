/*
 * Adapts DirectSound capture to the shared input interfaces: the device object keeps a DeviceInfo
 * and creates streams, and each stream owns a DSRecorder whose data callbacks it re-raises as
 * OnData. Start begins recording; Dispose stops, unhooks the callback and releases the recorder.
 */
using SlimDirectSoundAudio;
using SlimDX.Multimedia;
using System;
using Shared;
using SlimDX.DirectSound;

namespace TurboVUiAudioLib {
    public class DirectSoundInputDevice: IInputAudioDevice {
        public DeviceInfo Device;

        public DirectSoundInputDevice(DeviceInfo dev) {
            if (dev == null) {
                throw new ArgumentNullException("dev");
            }
            Device = dev;
        }

        public IAudioInputStream CreateInputStream(AudioFormat format, TimeSpan bufferLen) {
            return new DirectSoundInputStream(Device, format, bufferLen);
        }
    }

    public class DirectSoundInputStream : IAudioInputStream {
        private DSRecorder recorder;
        public event Action<byte[]> OnData;
        
        public DirectSoundInputStream(DeviceInfo dev, AudioFormat format, TimeSpan bufferLen) {
            WaveFormat waveFormat = new WaveFormat();
            waveFormat.FormatTag = (SlimDX.Multimedia.WaveFormatTag)format.FormatTag;
            waveFormat.SamplesPerSecond = format.SampleRate;
            waveFormat.BitsPerSample = format.BitsPerSample;
            // Channels is fixed at 1 whatever the format says, while block alignment and byte rate
            // are copied unchanged, so the given format must already describe mono.
            waveFormat.Channels = 1;
            waveFormat.BlockAlignment = format.BlockAlignment;
            waveFormat.AverageBytesPerSecond = format.AverageBytesPerSecond;

            recorder = new DSRecorder(dev.DirectSoundId, waveFormat, 3, bufferLen, 
                ThreadPoolNotificationManager.Instance);
           
            recorder.OnRecordData += new OnRecordDataDel(Recorder_OnRecordData);
        }

        public void Start() {
            recorder.Start();
        }

        /// <summary>
        /// Runs on whatever thread the recorder calls back on; with no subscriber the data is
        /// dropped.
        /// </summary>
        void Recorder_OnRecordData(byte[] data) {
            if (OnData != null) {
                OnData(data);
            }
        }

        public void Dispose() {
            Stop();  // must stop first
            if (recorder != null) {
                // A new delegate for the same method and target compares equal, so this removes
                // the one added in the constructor.
                recorder.OnRecordData -= new OnRecordDataDel(Recorder_OnRecordData);
                recorder.Dispose();
                recorder = null;
            }
        }

        public void Stop() {
            // After Dispose there is no recorder left to stop.
            if (recorder != null) {
                recorder.Stop();
            }
        }
    }
}
