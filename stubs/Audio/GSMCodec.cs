// Stand-in for the GSM 06.10 codec library (namespace GSMCodec) that OpenGSMManager calls; no package serves one.
// Not real GSM: each 160-sample frame becomes 33 bytes (first nibble 0xD like a GSM frame), holding 32 mu-law
// companded averages of 5 samples; the decoder interpolates them back. Lossy; both sides keep partial frames.
using System;
using System.Collections.Generic;

namespace GSMCodec
{
    static class StandInFrame
    {
        public const int Samples = 160, Bytes = 33, Points = 32, Step = 5;

        public static byte Compand(int v)
        {
            double x = Math.Min(1.0, Math.Abs(v) / 32768.0);
            int c = (int)Math.Round(127 * Math.Log(1 + 255 * x) / Math.Log(256));
            return (byte)(v < 0 ? 0x80 | c : c);
        }

        public static double Expand(byte b)
        {
            double x = (Math.Pow(256, (b & 0x7F) / 127.0) - 1) / 255 * 32767;
            return (b & 0x80) != 0 ? -x : x;
        }
    }

    public class GSMEncoder
    {
        private readonly List<short> pending = new List<short>();

        public byte[] encode(short[] samples)
        {
            pending.AddRange(samples);
            int frames = pending.Count / StandInFrame.Samples;
            byte[] result = new byte[frames * StandInFrame.Bytes];
            for (int f = 0; f < frames; f++)
            {
                int o = f * StandInFrame.Bytes, s = f * StandInFrame.Samples;
                result[o] = 0xD0;
                for (int p = 0; p < StandInFrame.Points; p++)
                {
                    int sum = 0;
                    for (int k = 0; k < StandInFrame.Step; k++)
                        sum += pending[s + p * StandInFrame.Step + k];
                    // Each byte holds a companded five-sample average rather than the LPC,
                    // long-term prediction and RPE parameters of a real GSM 06.10 frame, so apart
                    // from the 0xD nibble these frames match no real GSM decoder.
                    result[o + 1 + p] = StandInFrame.Compand(sum / StandInFrame.Step);
                }
            }
            pending.RemoveRange(0, frames * StandInFrame.Samples);
            return result;
        }
    }

    public class GSMDecoder
    {
        private readonly List<byte> pending = new List<byte>();
        private double last;

        public short[] decode(byte[] data)
        {
            pending.AddRange(data);
            List<short> result = new List<short>();
            while (pending.Count >= StandInFrame.Bytes)
            {
                if ((pending[0] & 0xF0) != 0xD0)
                {
                    pending.RemoveAt(0); // not at a frame start: resynchronise
                    continue;
                }
                double[] pts = new double[StandInFrame.Points + 1];
                pts[0] = last;
                for (int p = 0; p < StandInFrame.Points; p++)
                    pts[p + 1] = StandInFrame.Expand(pending[1 + p]);
                for (int j = 0; j < StandInFrame.Samples; j++)
                {
                    double t = Math.Max(0, (j - 2) / (double)StandInFrame.Step + 1);
                    int i = Math.Min((int)t, StandInFrame.Points);
                    double v = i == StandInFrame.Points ? pts[i] : pts[i] + (pts[i + 1] - pts[i]) * (t - i);
                    result.Add((short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(v))));
                }
                last = pts[StandInFrame.Points];
                pending.RemoveRange(0, StandInFrame.Bytes);
            }
            return result.ToArray();
        }
    }
}
