// Stand-in for SlimDX.DirectSound (device list) and SlimDX.Multimedia (wave format, WAV stream reader), which wrap
// DirectX and cannot run here. The one output and one input device are the stand-in devices of SlimDirectSoundAudio.
using System;
using System.Collections.Generic;
using System.IO;

namespace SlimDX.DirectSound
{
    public class DeviceInformation
    {
        public string Description { get; set; } = "";
    }

    public static class DirectSound
    {
        public static IEnumerable<DeviceInformation> GetDevices()
        {
            return new[] { SlimDirectSoundAudio.StandInDevices.Output };
        }
    }
}

namespace SlimDX.Multimedia
{
    public enum WaveFormatTag : short
    {
        Pcm = 1,
        IeeeFloat = 3,
    }

    public class WaveFormat
    {
        public WaveFormatTag FormatTag { get; set; }
        public short Channels { get; set; }
        public int SamplesPerSecond { get; set; }
        public int AverageBytesPerSecond { get; set; }
        public short BlockAlignment { get; set; }
        public short BitsPerSample { get; set; }
    }

    /// <summary>Reads the format and sample data of a WAV file held in a stream.</summary>
    public class WaveStream : IDisposable
    {
        private readonly NAudio.Wave.WaveFileReader reader;

        public WaveStream(Stream stream)
        {
            reader = new NAudio.Wave.WaveFileReader(stream);
            var f = reader.WaveFormat;
            Format = new WaveFormat {
                FormatTag = (WaveFormatTag)f.Encoding, Channels = (short)f.Channels, SamplesPerSecond = f.SampleRate,
                AverageBytesPerSecond = f.AverageBytesPerSecond, BlockAlignment = (short)f.BlockAlign, BitsPerSample = (short)f.BitsPerSample
            };
        }

        public WaveFormat Format { get; private set; }
        public long Length { get { return reader.Length; } }

        public int Read(byte[] buffer, int offset, int count)
        {
            return reader.Read(buffer, offset, count);
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
