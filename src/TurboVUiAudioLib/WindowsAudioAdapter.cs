/*
 * Implements IAudio on Windows by delegating: device queries go to WaveDeviceLookup and come back
 * wrapped as DirectSound input or output devices, wave files go through NAudioWaveWriter and
 * NAudioWaveReader, and GSM 6.10 conversion runs through ACM. For each converter, the caller's
 * format is copied into a WaveFormatEx and ACM.FormatSuggest picks the GSM 6.10 format for the
 * other side.
 */
using System;
using SlimDX.DirectSound;
using SlimDX.Multimedia;
using NAudio.Wave;
using Shared;
using AudioCodecManager;
using System.Linq;

namespace TurboVUiAudioLib {
    public class WindowsAudioAdapter : IAudio {
        public IOutputAudioDevice[] GetOutputDevices() {
            DeviceInfo[] directList = WaveDeviceLookup.GetOutputDevices();
            // Wraps a snapshot of the current list; devices found by later refills need another
            // call.
            IOutputAudioDevice[] outputAudioDevices = directList.Select(d => new DirectSoundOutputDevice(d)).ToArray();
            return outputAudioDevices;
        }

        public IOutputAudioDevice GetOutputDevice(string name) {
            // The OrNull lookup makes an unknown name return null instead of a wrapper around an
            // empty DeviceInfo.
            DeviceInfo deviceInfo = WaveDeviceLookup.GetOutputDeviceInfoOrNull(name);

            if (deviceInfo != null) {
                return new DirectSoundOutputDevice(deviceInfo);
            } else {
                return null;
            }
        }

        public IOutputAudioDevice GetDefaultOutputDevice() {
            // The default is the first entry in lookup order; with an empty list FirstOrDefault
            // yields null and the DirectSoundOutputDevice constructor throws
            // ArgumentNullException.
            return new DirectSoundOutputDevice(WaveDeviceLookup.GetOutputDevices().FirstOrDefault());
        }

        public IInputAudioDevice[] GetInputDevices() {
            DeviceInfo[] directList = WaveDeviceLookup.GetInputDevices();
            IInputAudioDevice[] inputAudioDevices = directList.Select(d => new DirectSoundInputDevice(d)).ToArray();
            return inputAudioDevices;
        }

        public IInputAudioDevice GetInputDevice(string name) {
            DeviceInfo deviceInfo = WaveDeviceLookup.GetInputDeviceInfoOrNull(name);

            if (deviceInfo != null) {
                return new DirectSoundInputDevice(deviceInfo);
            } else {
                return null;
            }
        }
        
        public IInputAudioDevice GetDefaultInputDevice() {
            return new DirectSoundInputDevice(WaveDeviceLookup.GetInputDevices().FirstOrDefault());
        }

        public IWaveFileWriter CreateWaveFileWriter(string file, AudioFormat format) {
            return new NAudioWaveWriter(file, format);
        }

        public IWaveFileReader CreateWaveFileReader(string file) {
            return new NAudioWaveReader(file);   
        }
        
        public IAudioFormatConverter GetGsm610Decoder(AudioFormat dst) {
            ACM_Native.WaveFormatEx fmtDst = new ACM_Native.WaveFormatEx();
            fmtDst.wFormatTag = (Int16)dst.FormatTag;
            fmtDst.nSamplesPerSec = dst.SampleRate;
            fmtDst.wBitsPerSample = dst.BitsPerSample;
            fmtDst.nChannels = dst.Channels;
            fmtDst.nBlockAlign = dst.BlockAlignment;
            fmtDst.nAvgBytesPerSec = dst.AverageBytesPerSecond;

            // The caller's format is the destination and the suggested GSM 6.10 format the source,
            // so this converter decodes GSM into the caller's format.
            ACM_Native.WaveFormatEx fmtSrc = ACM.FormatSuggest(fmtDst, ACM_Native.WAVE_FORMAT_GSM610);

            return new AcmGsm610AudioFormatConverter(fmtSrc, fmtDst);
        }

        public IAudioFormatConverter GetGsm610Encoder(AudioFormat src) {
            ACM_Native.WaveFormatEx fmtSrc = new ACM_Native.WaveFormatEx();
            fmtSrc.wFormatTag = (Int16)src.FormatTag;
            fmtSrc.nSamplesPerSec = src.SampleRate;
            fmtSrc.wBitsPerSample = src.BitsPerSample;
            fmtSrc.nChannels = src.Channels;
            fmtSrc.nBlockAlign = src.BlockAlignment;
            fmtSrc.nAvgBytesPerSec = src.AverageBytesPerSecond;

            // Here the roles swap: the caller's format is the source and the suggested GSM 6.10
            // format the destination.
            ACM_Native.WaveFormatEx fmtDst = ACM.FormatSuggest(fmtSrc, ACM_Native.WAVE_FORMAT_GSM610);

            return new AcmGsm610AudioFormatConverter(fmtSrc, fmtDst);
        }
    }
}
