/*
 * Converts audio blocks between PCM and GSM 6.10, keeping one converter per stream and direction
 * in two dictionaries keyed by AudioID. A converter is made on a stream's first Convert call, from
 * the global PCM settings as mono. A timer disposes and removes converters idle for the cleanup
 * period. Each dictionary is locked while it is looked up or cleaned. Each holder is locked while
 * it converts, so one stream's converter is used by one thread at a time while different streams
 * convert in parallel.
 */
namespace Shared
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using TurboVUi;
    using GSMCodec;

    /// <summary>
    /// Pairs a converter with the time it was last used, which the cleanup compares against
    /// cleanupPeriodSecs.
    /// </summary>
    public class ACMConvertStreamHolder
    {
        public IAudioFormatConverter stream;
        /// <summary>
        /// Starts at creation time; GetACMConvertStreamHolder and Convert both set it again.
        /// </summary>
        public DateTime lastUsed = DateTime.Now;

        public ACMConvertStreamHolder(IAudioFormatConverter stream)
        {
            this.stream = stream;
        }
    }

    public class MSGSMAudioManager
    {
        /// <summary>
        /// Serves both as the timer period and as the idle limit. A stream last used just after a
        /// tick is removed at the second tick after that, so up to about 40 seconds later.
        /// </summary>
        private const int cleanupPeriodSecs = 20;
        /// <summary>
        /// Kept in a field so the timer stays referenced for as long as the manager is.
        /// </summary>
        private Timer timer = null;

        private IAudio audio;
        /// <summary>
        /// AudioID compares by value, so a deserialized copy of an id finds the converter that
        /// another copy created.
        /// </summary>
        private Dictionary<AudioID, ACMConvertStreamHolder> gsmToPcmStreams = new Dictionary<AudioID, ACMConvertStreamHolder>();
        private Dictionary<AudioID, ACMConvertStreamHolder> pcmToGsmStreams = new Dictionary<AudioID, ACMConvertStreamHolder>();

        public MSGSMAudioManager(IAudio audio)
        {
            this.audio = audio;

            // A due time of 0 runs the first cleanup at once, then every 20 seconds on a
            // thread-pool thread, which is why the dictionaries are locked.
            timer = new Timer(new TimerCallback(CleanupTask), null, 0, cleanupPeriodSecs * 1000);
        }

        private void CleanupTask(object obj)
        {
            CleanupStreamHash(pcmToGsmStreams);
            CleanupStreamHash(gsmToPcmStreams);
        }

        private void CleanupStreamHash(Dictionary<AudioID, ACMConvertStreamHolder> hash)
        {
            // Taken for the whole pass so that no converter can be fetched while idle ones are
            // being disposed.
            lock (hash)
            {
                // Keys are collected first because a Dictionary cannot be changed while its keys
                // are being enumerated.
                List<AudioID> removeList = new List<AudioID>();
                foreach (AudioID aid in hash.Keys)
                {
                    ACMConvertStreamHolder holder = hash[aid];
                    // Example: last used at 12:00:00 and checked at 12:00:25 gives 25 ≥ 20, so the
                    // converter is disposed and dropped.
                    if (DateTime.Now.Subtract(holder.lastUsed).TotalSeconds >= cleanupPeriodSecs)
                    {
                        holder.stream.Dispose();
                        removeList.Add(aid);
                    }
                }

                foreach (AudioID aid in removeList)
                {
                    hash.Remove(aid);
                }
            }
        }

        public byte[] Convert(AudioID aid, ConvertMode mode, byte[] data)
        {
            if (aid == null)
            {
                throw new ArgumentNullException("AudioID cannot be null.");
            }

            // Creates the converter on the first call for this stream and direction.
            ACMConvertStreamHolder holder = GetACMConvertStreamHolder(aid, mode);

            byte[] convertedData;
            if (holder != null)
            {
                // Serialises conversions on one stream's converter.
                lock (holder)
                {
                    holder.lastUsed = DateTime.Now;
                    convertedData = holder.stream.ConvertData(data);
                }
            }
            else
            {
                return new byte[] { };
            }

            return convertedData;
        }

        private ACMConvertStreamHolder GetACMConvertStreamHolder(AudioID aid, ConvertMode mode)
        {
            Dictionary<AudioID, ACMConvertStreamHolder> hash = null;
            // Any mode other than PCMToGSM selects the decoder dictionary.
            if (mode == ConvertMode.PCMToGSM)
            {
                hash = pcmToGsmStreams;
            }
            else
            {
                hash = gsmToPcmStreams;
            }

            ACMConvertStreamHolder holder = null;
            lock (hash)
            {
                if (hash.ContainsKey(aid))
                {
                    holder = hash[aid];
                    // Marked used under the lock, so the cleanup cannot dispose it before Convert uses it.
                    holder.lastUsed = DateTime.Now;
                }
                else
                {
                    // Read only when a converter is created, so a later settings change reaches a
                    // stream only after its converter has been cleaned up and recreated.
                    int samplesPerSecond = GlobalAudioSettings.AudioSettings.SamplesPerSecond;
                    short bitsPerSample = (short)GlobalAudioSettings.AudioSettings.BitsPerSample;
                    AudioFormat format = AudioFormat.CreatePCM(samplesPerSecond, 1, bitsPerSample);

                    if (mode == ConvertMode.PCMToGSM)
                    {
                        holder = new ACMConvertStreamHolder(audio.GetGsm610Encoder(format));
                    }
                    else
                    {
                        holder = new ACMConvertStreamHolder(audio.GetGsm610Decoder(format));
                    }

                    // Stored under the lock, so two callers asking for the same new stream share a
                    // single converter.
                    hash[aid] = holder;
                }
            }

            return holder;
        }
    }
}
