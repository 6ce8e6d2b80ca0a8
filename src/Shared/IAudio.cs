/*
 * Abstracts the audio back end: finds input and output devices by name, as a default or as a full
 * list; opens wave files for writing in a format or for reading; and supplies GSM 6.10 converters
 * for a target or source format.
 */
using System;

namespace Shared
{
    public enum OpenGSMConvertDirection
    {
        Encode,
        Decode
    }
    public interface IAudio
    {
        IOutputAudioDevice[] GetOutputDevices();
        IOutputAudioDevice GetOutputDevice(string name);
        IOutputAudioDevice GetDefaultOutputDevice();

        IInputAudioDevice[] GetInputDevices();
        IInputAudioDevice GetInputDevice(string name);
        IInputAudioDevice GetDefaultInputDevice();

        IWaveFileWriter CreateWaveFileWriter(string file, AudioFormat format);
        IWaveFileReader CreateWaveFileReader(String file);

        IAudioFormatConverter GetGsm610Decoder(AudioFormat dst);
        IAudioFormatConverter GetGsm610Encoder(AudioFormat src);
    }
}
