/*
 * Reads and writes WAV files through NAudio behind the IWaveFileWriter and IWaveFileReader
 * interfaces. The writer builds an NAudio format from the AudioFormat's rate, bit depth and
 * channel count. The reader copies the file's header fields into a new AudioFormat and reports the
 * data size in bytes as Length. Each class wraps one open NAudio object, which Dispose closes.
 */
using Shared;
using NAudio.Wave;

namespace TurboVUiAudioLib {
    public class NAudioWaveWriter : IWaveFileWriter
    {
        private WaveFileWriter writer;

        public NAudioWaveWriter(string file, AudioFormat format) {
            // This NAudio constructor describes plain PCM, so the FormatTag, AverageBytesPerSecond
            // and BlockAlignment of the AudioFormat are not used.
            var waveFormat = new WaveFormat(format.SampleRate, format.BitsPerSample, format.Channels);
            writer = new WaveFileWriter(file, waveFormat);
        }

        public void Dispose() {
           writer.Dispose();
        }
        public void Write(byte[] data) {
           writer.Write(data, 0, data.Length);
        }
    }

    public class NAudioWaveReader : IWaveFileReader {
        private WaveFileReader waveReader;
        public AudioFormat Format { get; private set; }

        public NAudioWaveReader(string file) {
            waveReader = new WaveFileReader(file);

            var format = waveReader.WaveFormat;
            Format = new AudioFormat();
            // The numeric encoding code is carried over by a straight cast.
            Format.FormatTag = (WaveFormatTag)format.Encoding;
            Format.SampleRate = format.SampleRate;
            Format.BitsPerSample = (short)format.BitsPerSample;
            Format.Channels = (short)format.Channels;
            Format.AverageBytesPerSecond = format.AverageBytesPerSecond;
            Format.BlockAlignment = (short)format.BlockAlign;
        }

        public long Length {
            get { return waveReader.Length; }
        }

        public void Dispose() {
            waveReader.Dispose();
        }

        public void Read(byte[] buffer, int offset, int count) {
            waveReader.Read(buffer, offset, count);
        }
    }
}
