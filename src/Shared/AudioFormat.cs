/*
 * Describes a wave audio format and builds PCM descriptions with their block size and byte rate
 * worked out.
 */
using System;

namespace Shared
{
    public class AudioFormat
    {
        public AudioFormat()
        {
        }

        public WaveFormatTag FormatTag { get; set; }
        public short BitsPerSample { get; set; }
        public int SampleRate { get; set; }
        public short Channels { get; set; }
        public short BlockAlignment { get; set; }
        public int AverageBytesPerSecond { get; set; }

        /// <summary>
        /// Accepts only 8 or 16 bits. Example: 11025 Hz, 1 channel and 16 bits give BlockAlignment
        /// 2 and AverageBytesPerSecond 22050.
        /// </summary>
        public static AudioFormat CreatePCM(int sampleRate, short channels, short bits)
        {
            if(bits != 16 && bits != 8)
            {
                throw new ArgumentOutOfRangeException("PCM audio bitsPerSecond must be 8 or 16");
            }

            AudioFormat format = new AudioFormat();
            format.FormatTag = WaveFormatTag.PCM;
            format.SampleRate = sampleRate;
            format.Channels = channels;
            format.BitsPerSample = bits;
            format.BlockAlignment = (short)(format.Channels * (format.BitsPerSample / 8));
            format.AverageBytesPerSecond = format.BlockAlignment * format.SampleRate;

            return format;
        }
    }
}
