using System;

namespace DSPUtility
{
    /// <summary>
    /// PCM sample helpers. Normalized samples run from -1 to 1; raw data is little-endian signed
    /// PCM, or unsigned for 8 bits.
    /// </summary>
    public static class AudioUtil
    {
        public static float[] RawToNorm(byte[] raw, int bitsPerSample)
        {
            int bytes = bitsPerSample / 8;
            float[] samples = new float[raw.Length / bytes];
            for (int i = 0; i < samples.Length; i++)
            {
                if (bytes == 1)
                {
                    samples[i] = (raw[i] - 128) / 128f;
                    continue;
                }
                int v = 0;
                for (int b = 0; b < bytes; b++)
                    v |= raw[i * bytes + b] << (8 * b);
                v <<= 32 - bitsPerSample;
                samples[i] = v / 2147483648f;
            }
            return samples;
        }

        public static byte[] NormToRaw(float[] samples, int bitsPerSample)
        {
            int bytes = bitsPerSample / 8;
            byte[] raw = new byte[samples.Length * bytes];
            long full = 1L << (bitsPerSample - 1);
            for (int i = 0; i < samples.Length; i++)
            {
                long v = Math.Max(-full, Math.Min(full - 1, (long)Math.Round(samples[i] * full)));
                if (bytes == 1)
                    v += 128;
                for (int b = 0; b < bytes; b++)
                    raw[i * bytes + b] = (byte)(v >> (8 * b));
            }
            return raw;
        }

        public static float[] ScaleAudio(float[] samples, float multiplier)
        {
            for (int i = 0; i < samples.Length; i++)
                samples[i] *= multiplier;
            return samples;
        }

        public static float[] Clamp(float[] samples)
        {
            for (int i = 0; i < samples.Length; i++)
                samples[i] = Math.Max(-1f, Math.Min(1f, samples[i]));
            return samples;
        }

        /// <summary>
        /// Scales the audio so its loudest sample reaches full scale.
        /// </summary>
        public static byte[] NormalizeAudio(byte[] raw, int bitsPerSample)
        {
            float[] samples = RawToNorm(raw, bitsPerSample);
            float peak = 0;
            foreach (float s in samples)
                peak = Math.Max(peak, Math.Abs(s));
            if (peak == 0)
                return raw;
            return NormToRaw(Clamp(ScaleAudio(samples, 1f / peak)), bitsPerSample);
        }
    }
}
