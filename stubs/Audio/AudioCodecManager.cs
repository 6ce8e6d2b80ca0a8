// Stand-in for AudioCodecManager, the wrapper of the Windows Audio Compression Manager (msacm32) that converts PCM
// to and from GSM 6.10. It converts through the GSMCodec stand-in: a 65-byte block holds two 33-byte frames
// without their 0xD signature nibble (2 x 65 nibbles), 320 samples per block.
using System;
using System.Collections.Generic;
using GSMCodec;

namespace AudioCodecManager
{
    public static class ACM_Native
    {
        public const int WAVE_FORMAT_PCM = 1;
        public const int WAVE_FORMAT_GSM610 = 0x31;

        public class WaveFormatEx
        {
            public short wFormatTag;
            public short nChannels;
            public int nSamplesPerSec;
            public int nAvgBytesPerSec;
            public short nBlockAlign;
            public short wBitsPerSample;
        }
    }

    public static class ACM
    {
        const int BlockBytes = 65, BlockSamples = 320;

        public static ACM_Native.WaveFormatEx FormatSuggest(ACM_Native.WaveFormatEx src, int formatTag)
        {
            // The stub accepts only a PCM source with a GSM 6.10 target and throws for anything
            // else, whereas the Windows Audio Compression Manager suggests a format for any
            // conversion an installed codec supports.
            if (formatTag != ACM_Native.WAVE_FORMAT_GSM610 || src.wFormatTag != ACM_Native.WAVE_FORMAT_PCM)
                throw new NotSupportedException("Only PCM to GSM 6.10 is available");
            return new ACM_Native.WaveFormatEx {
                wFormatTag = (short)formatTag, nChannels = 1, nSamplesPerSec = src.nSamplesPerSec,
                nAvgBytesPerSec = src.nSamplesPerSec * BlockBytes / BlockSamples, nBlockAlign = BlockBytes, wBitsPerSample = 0
            };
        }
    }

    public class ACMConvertStream : IDisposable
    {
        private readonly bool encode;
        private readonly GSMEncoder encoder = new GSMEncoder();
        private readonly GSMDecoder decoder = new GSMDecoder();
        private readonly List<byte> pending = new List<byte>();

        public ACMConvertStream(ACM_Native.WaveFormatEx src, ACM_Native.WaveFormatEx dst)
        {
            encode = dst.wFormatTag == ACM_Native.WAVE_FORMAT_GSM610;
            if ((encode ? src : dst).wBitsPerSample != 16)
                throw new NotSupportedException("Only 16-bit PCM is available");
        }

        public byte[] ConvertData(byte[] data)
        {
            pending.AddRange(data);
            int unit = encode ? 640 : 65, blocks = pending.Count / unit;
            byte[] input = pending.GetRange(0, blocks * unit).ToArray();
            pending.RemoveRange(0, blocks * unit);
            if (encode)
            {
                short[] s = new short[input.Length / 2];
                Buffer.BlockCopy(input, 0, s, 0, input.Length);
                return Pack(encoder.encode(s));
            }
            short[] pcm = decoder.decode(Unpack(input));
            byte[] result = new byte[pcm.Length * 2];
            Buffer.BlockCopy(pcm, 0, result, 0, result.Length);
            return result;
        }

        static int Nibble(byte[] b, int i) { return (i & 1) == 0 ? b[i / 2] >> 4 : b[i / 2] & 0xF; }
        static void SetNibble(byte[] b, int i, int v) { b[i / 2] |= (byte)((i & 1) == 0 ? v << 4 : v); }

        /// <summary>Pairs of 33-byte frames to 65-byte blocks.</summary>
        static byte[] Pack(byte[] frames)
        {
            byte[] blocks = new byte[frames.Length / 66 * 65];
            for (int f = 0; f < frames.Length / 33; f++)
                for (int n = 1; n < 66; n++)
                    SetNibble(blocks, f * 65 + n - 1, Nibble(frames, f * 66 + n));
            return blocks;
        }

        static byte[] Unpack(byte[] blocks)
        {
            byte[] frames = new byte[blocks.Length / 65 * 66];
            for (int f = 0; f < frames.Length / 33; f++)
            {
                SetNibble(frames, f * 66, 0xD);
                for (int n = 1; n < 66; n++)
                    SetNibble(frames, f * 66 + n, Nibble(blocks, f * 65 + n - 1));
            }
            return frames;
        }

        public void Dispose()
        {
        }
    }
}
