/*
 * Default audio parameters: a 200 ms buffer, 11025 samples per second and 16-bit samples.
 */
using System;
using TurboVUi;

namespace Shared
{
    public class AudioSettings
    {
        public TimeSpan BufferLen = TimeSpan.FromMilliseconds(200);
        public int SamplesPerSecond = 11025;
        public int BitsPerSample = 16;
    }
}
