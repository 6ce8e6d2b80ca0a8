/*
 * Plays audio streams with one output holder per AudioID, created on the first data and kept in an
 * expiring dictionary. Each AddAudioData call renews a one-second lifespan. When it lapses the
 * holder is disposed, unless it still has queued audio. Mute applies to every current and future
 * holder, and AllowOnlyOneStream clears all other holders before a new stream starts. When a
 * holder's output stops, the holder disposes itself and the stop is passed on through
 * OnAudioStreamFinishedPlaying.
 */
using System;
using TurboVUi;
using FileLogLib;

namespace Shared
{
    public class AudioOutputProcessing
    {
        /// <summary>
        /// Keyed by AudioID. Each packet renews its entry, and an entry expires after
        /// playerExpiration with no new data.
        /// </summary>
        private ExpirableDictionary<AudioID, AudioStreamHolder> hash;

        public event Action<AudioID> OnAudioStreamFinishedPlaying;
        public bool AllowOnlyOneStream { get; set; }
        private bool muted;
        private IAudio audio;

        private readonly TimeSpan playerExpiration = TimeSpan.FromSeconds(1);
        private readonly TimeSpan maintenanceInterval = TimeSpan.FromSeconds(5);


        public AudioOutputProcessing(IAudio audio)
        {
            if (audio == null) { throw new ArgumentNullException("audio"); }
            this.audio = audio;
            this.AllowOnlyOneStream = false;
            hash = new ExpirableDictionary<AudioID, AudioStreamHolder>();
            hash.OnItemExpired += hash_OnItemExpired;
        }

        /// <summary>
        /// Setting removeItem to false keeps a holder that is still draining audio for a later
        /// expiry check. Otherwise removeItem is left as passed and the holder is disposed.
        /// </summary>
        private void hash_OnItemExpired(AudioID key, AudioStreamHolder holder, ref bool removeItem)
        {
            if (holder.HasDataToPlay())
            {
                removeItem = false;
                return;
            }
            holder.Dispose();
        }

        

        /// <summary>
        /// The field is set before the lock, so holders created later also start with this mute
        /// state.
        /// </summary>
        public bool Muted
        {
            get { return muted; }
            set
            {
                this.muted = value;
                lock (this)
                {
                    foreach (AudioStreamHolder holder in hash.GetValues())
                    {
                        holder.SetMute(muted);
                    }
                }
            }
        }

        public bool IsPlayingAnyAudio()
        {
            lock (this)
            {
                foreach (AudioStreamHolder holder in hash.GetValues())
                {
                    if (holder.HasDataToPlay())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The values are taken before the dictionary is emptied, so each holder is disposed once
        /// it can no longer be looked up.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                AudioStreamHolder[] sHolders = hash.GetValues();
                hash.Clear();
                foreach (AudioStreamHolder holder in sHolders)
                {
                    holder.Dispose();
                }
            }
        }

        /// <summary>
        /// Expects mono 16-bit samples. Nothing is played when no holder can be created for the id.
        /// </summary>
        public void AddAudioData(AudioID aid, short[] mono16BitData, int packetNum, IOutputAudioDevice device, AudioFormat format, float leftVol, float rightVol)
        {
            AudioStreamHolder player = GetOrCreateAudioHolder(aid, device, format);
            if (player != null)
            {
                lock (this)
                {
                    hash.ResetItemLifeSpan(aid, playerExpiration);
                }
                player.SetLeftRightVolume(leftVol, rightVol);

                // Two bytes per sample, copied in machine byte order; 160 samples become 320
                // bytes.
                byte[] dataBuff = new byte[mono16BitData.Length * 2];
                Buffer.BlockCopy(mono16BitData, 0, dataBuff, 0, dataBuff.Length);
                player.WriteData(dataBuff);
            }
        }

        /// <summary>
        /// The lock is re-entrant, so Clear can run inside it. Errors while creating the output are
        /// swallowed and the method returns null.
        /// </summary>
        private AudioStreamHolder GetOrCreateAudioHolder(AudioID aid, IOutputAudioDevice device, AudioFormat format)
        {
            lock (this)
            {
                AudioStreamHolder ret = GetHolder(aid);
                if (ret == null)
                {
                    if (AllowOnlyOneStream)
                    {
                        this.Clear();
                    }
                    try
                    {
                        IAudioOutputStream outputStream = device.CreateOutputStream(format);
                        ret = new AudioStreamHolder(aid, outputStream, Muted);
                        // Only this instance's holders report their stop here.
                        ret.OnAudioStopped += AudioStreamHolder_OnAudioStopped;
                        hash.AddItem(aid, ret, playerExpiration);
                    }
                    catch
                    {
                    }
                }
                return ret;
            }
        }
        private AudioStreamHolder GetHolder(AudioID aid)
        {
            lock (this)
            {
                if (hash.ContainsKey(aid))
                {
                    AudioStreamHolder holder = hash.GetValue(aid);
                    // A holder that disposed itself after its output stopped counts as absent, so
                    // the next data creates a new one under the same id.
                    if (holder != null && !holder.IsDisposed())
                    {
                        return holder;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Asks the output to stop once its queued audio has played, instead of cutting it off.
        /// Always returns true.
        /// </summary>
        public bool EndAudioStream(AudioID aid)
        {
            lock (this)
            {
                if (hash.ContainsKey(aid))
                {
                    hash.GetValue(aid).EndAudioWhenFinished();

                }
            }
            return true;
        }

        private void AudioStreamHolder_OnAudioStopped(AudioStreamHolder holder)
        {
            if (OnAudioStreamFinishedPlaying != null)
            {
                OnAudioStreamFinishedPlaying(holder.AudioId);
            }
        }
    }


    /// <summary>
    /// Wraps one output stream and remembers volume and mute, so either can change without losing
    /// the other.
    /// </summary>
    internal class AudioStreamHolder : IDisposable
    {
        public AudioID AudioId { get; private set; }
        private IAudioOutputStream player;

        private float leftVol = 1;
        private float rightVol = 1;
        private bool muted;

        public event Action<AudioStreamHolder> OnAudioStopped;
        public AudioStreamHolder(AudioID aid, IAudioOutputStream outputStream, bool muted)
        {
            this.AudioId = aid;
            this.player = outputStream;
            outputStream.OnPlayerStopped += player_OnPlayerStopped;
            this.SetMute(muted);
        }

        /// <summary>
        /// The finalizer also calls Dispose. The null check makes any later call do nothing.
        /// </summary>
        ~AudioStreamHolder()
        {
            Dispose();
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            lock (this)
            {
                if (player != null)
                {
                    try
                    {
                        player.Dispose();
                        player.OnPlayerStopped -= player_OnPlayerStopped;
                        player = null;
                    }
                    catch
                    {
                    }
                }
            }
        }
        public bool IsDisposed()
        {
            lock (this)
            {
                return player == null;
            }
        }
        public void WriteData(byte[] data)
        {
            lock (this)
            {
                if (player != null)
                {
                    player.Write(data);
                }
            }
        }
        public void EndAudioWhenFinished()
        {
            lock (this)
            {
                if (player != null)
                {
                    player.StopWhenEmpty();
                }
            }
        }
        public void SetLeftRightVolume(float left, float right)
        {
            leftVol = left;
            rightVol = right;
            UpdateAudioVolume();
        }
        public void SetMute(bool mute)
        {
            muted = mute;
            UpdateAudioVolume();
        }
        /// <summary>
        /// Mute overrides volume: when muted, 0 is sent for both channels, and unmuting restores
        /// the stored left and right values.
        /// </summary>
        private void UpdateAudioVolume()
        {
            lock (this)
            {
                if (player != null)
                {
                    if (muted)
                    {
                        player.SetLeftRightVolume(0, 0);
                    }
                    else
                    {
                        player.SetLeftRightVolume(this.leftVol, this.rightVol);
                    }

                }
            }
        }
        /// <summary>
        /// The holder disposes itself before raising the event, so listeners see it as already
        /// disposed.
        /// </summary>
        private void player_OnPlayerStopped()
        {
            this.Dispose();
            if (OnAudioStopped != null)
            {
                OnAudioStopped(this);
            }
        }

        public bool HasDataToPlay()
        {
            lock (this)
            {
                if (player != null)
                {
                    return player.HasDataToPlay();
                }
                return false;
            }
        }
    }
}
