/*
 * Keeps one GSM encoder and decoder per AudioID, so each stream's codec state carries over between
 * calls that turn 16-bit PCM bytes into GSM and back. A timer drops pairs left idle for 20 seconds
 * or more. OpenGSMAudioManager exposes one shared manager, the dictionary lock guards lookup,
 * creation and cleanup, and each holder's own lock serialises use of its codec.
 */
namespace Shared
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using TurboVUi;
    using GSMCodec;

    public class OpenGSMStreamHolder
    {
        public GSMEncoder encoder = new GSMEncoder();
        public GSMDecoder decoder = new GSMDecoder();

        /// <summary>
        /// Refreshed on every Convert; cleanup compares it against the current time.
        /// </summary>
        public DateTime lastUsed = DateTime.Now;

        public OpenGSMStreamHolder()
        {
        }
    }

    public class OpenGSMManager
    {
        /// <summary>
        /// Used as both the timer period and the idle limit, so an unused pair is removed between
        /// 20 and about 40 seconds after its last call.
        /// </summary>
        private const int cleanupPeriodSecs = 20;
        private readonly Timer timer;
        private readonly Dictionary<AudioID, OpenGSMStreamHolder> codecStreams = new Dictionary<AudioID, OpenGSMStreamHolder>();

        public OpenGSMManager()
        {
            // A due time of 0 runs the first cleanup at once, then every 20,000 ms on a
            // thread-pool thread.
            timer = new Timer(this.CleanupTask, null, 0, cleanupPeriodSecs * 1000);
        }

        private void CleanupTask(object obj)
        {
            CleanupStreamHash(codecStreams);
        }

        private void CleanupStreamHash(Dictionary<AudioID, OpenGSMStreamHolder> hash)
        {
            lock (hash)
            {
                // Keys are collected first and removed afterwards, because removing from a
                // Dictionary while enumerating it throws.
                List<AudioID> removeList = new List<AudioID>();
                foreach (AudioID aid in hash.Keys)
                {
                    OpenGSMStreamHolder holder = hash[aid];
                    if (DateTime.Now.Subtract(holder.lastUsed).TotalSeconds >= cleanupPeriodSecs)
                    {
                        removeList.Add(aid);
                    }
                }

                foreach (AudioID aid in removeList)
                {
                    hash.Remove(aid);
                }
            }
        }

        public byte[] Convert(AudioID aid, OpenGSMConvertDirection convertDir, byte[] data)
        {
            if (data == null)
            {
                return new byte[] { };
            }

            // A holder cleaned up after this lookup still completes this call; the next call for
            // the same AudioID gets fresh codec state.
            OpenGSMStreamHolder holder = this.GetOpenGSMStreamHolder(aid);
            if (holder == null)
            {
                return new byte[] { };
            }

            byte[] convertedData;
            lock (holder)
            {
                convertedData = null;

                holder.lastUsed = DateTime.Now;

                switch (convertDir)
                {
                    case OpenGSMConvertDirection.Encode:
                        short[] pcmSamples = new Int16[data.Length / 2];
                        // Reinterprets the bytes as shorts in machine byte order, e.g. 320 bytes
                        // become 160 samples. An odd byte count makes BlockCopy throw, because the
                        // array holds one byte less.
                        Buffer.BlockCopy(data, 0, pcmSamples, 0, data.Length);
                        convertedData = holder.encoder.encode(pcmSamples);
                        break;

                    case OpenGSMConvertDirection.Decode:
                        short[] decodedSamples = holder.decoder.decode(data);
                        convertedData = new Byte[decodedSamples.Length * 2];
                        Buffer.BlockCopy(decodedSamples, 0, convertedData, 0, convertedData.Length);
                        break;

                    default:
                        throw new ArgumentException("Unhandled conversion direction " + convertDir.ToString());
                }
            }

            return convertedData;
        }

        private OpenGSMStreamHolder GetOpenGSMStreamHolder(AudioID aid)
        {
            // A null AudioID makes Convert return an empty array; other keys match by AudioID's
            // Equals and GetHashCode.
            if (aid == null)
            {
                return null;
            }

            lock (codecStreams)
            {
                if (!codecStreams.ContainsKey(aid))
                {
                    codecStreams[aid] = new OpenGSMStreamHolder();
                }

                return codecStreams[aid];
            }
        }
    }

    public static class OpenGSMAudioManager
    {
        private static readonly OpenGSMManager manager;

        static OpenGSMAudioManager()
        {
            manager = new OpenGSMManager();
        }

        public static byte[] Convert(AudioID aid, OpenGSMConvertDirection convertDir, byte[] data)
        {
            return manager.Convert(aid, convertDir, data);
        }
    }
}
