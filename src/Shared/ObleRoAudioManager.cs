/*
 * Keeps incoming voice streams by AudioID, sends their PCM packets to AudioOutputProcessing for
 * playback and can also write them to wave files. BeginAudio creates or reuses a PlayerData, lets
 * OnSetAudioProperties subscribers set volume and priority, and opens a writer.
 * AddToPlaybackStream feeds packets in, and EndAudio closes the writer while letting playback
 * drain. A 10-second timer ends streams idle for 5 seconds and removes ended ones once their last
 * packet is 60 seconds old. The stream dictionary is guarded by locking on the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using TurboVUi;
using System.IO;
using System.Diagnostics;
using FileLogLib;

namespace Shared
{
    /// <summary>
    /// State for one stream, shared by the manager and the property subscribers. Output goes to the
    /// default device current when the object is created.
    /// </summary>
    public class PlayerData
    {
        public PlayerData(IAudio audio)
        {
            this.outputDevice = audio.GetDefaultOutputDevice();
        }

        public bool playAudio;
        public bool enabled;
        public PCMAudioFormat audioFormat;
        public Stopwatch lastSeenData = new Stopwatch();
        public long totalBytes = 0;
        /// <summary>
        /// -1 means no packet yet, so packet 0 and later are accepted.
        /// </summary>
        public int lastDataPacket = -1;
        public float leftVol = 1;
        public float rightVol = 1;
        public IOutputAudioDevice outputDevice;
        public Dictionary<string, object> properties = new Dictionary<string, object>();
        /// <summary>
        /// When a second source joins an existing stream in BeginAudio, the lower number wins.
        /// </summary>
        public int priority = 5;
        public AudioInfo AudioInfo = new AudioInfo();
        public User toUser = User.CreateUnknownId();
        public User fromUser = User.CreateUnknownId();
        public object owner;
        public uint fromRadioId;
        public uint pcCrossMuteId;
        public bool isIntercom;
        public bool hasDuplicateFromRadioId;
        public IWaveFileWriter WaveFileWriter;

        /// <summary>
        /// Resets the volume breakdown and both channels to 1 before subscribers add their factors
        /// again.
        /// </summary>
        public void ClearVolumeInfo()
        {
            this.AudioInfo.VolumeDesc.Clear();
            leftVol = 1;
            rightVol = 1;
        }

        /// <summary>
        /// Each factor multiplies both channels and is also recorded. Example: factors 0.5 and 0.8
        /// leave left and right at 0.4.
        /// </summary>
        public void AddVolumeInfo(float vol, VolumeTypeEnum type, string info = "")
        {
            this.AudioInfo.VolumeDesc.Add(new VolumeDesc(vol, type, info));

            leftVol = leftVol * vol;
            rightVol = rightVol * vol;
        }
    }
    public class AudioInfo
    {
        public List<VolumeDesc> VolumeDesc { get; private set; } = new List<VolumeDesc>();
        public string Speaker = "";
        public string DeviceName = "";
        public bool IntercomUsesRadioVol = false;
        public bool IntercomUsesSelectUnselectVol = false;
    }

    public class VolumeDesc
    {
        public VolumeTypeEnum Type { get; private set; }
        public float Volume { get; private set; } = 1;
        public string Info { get; private set; } = "";

        /// <summary>
        /// A percentage, truncated: 0.456 gives 45.
        /// </summary>
        public int VolumeInt
        {
            get { return (int)(this.Volume * 100); }
        }


        public VolumeDesc(float vol, VolumeTypeEnum type, string info = "")
        {
            this.Volume = vol;
            this.Type = type;
            this.Info = info;

        }

    }
    
    public class TurboVUiAudioManager
    {
        public event OnSetAudioPropertiesDel OnSetAudioProperties;
        public event Action<AudioID> OnBeginAudio;

        public AudioOutputProcessing AudioOutputProcessing { get; private set; }

        private IAudio audio;

        public IAudio Audio
        {
            get { return audio; }
            private set { audio = value; }
        }

        private Dictionary<AudioID, PlayerData> hash = new Dictionary<AudioID, PlayerData>();
        private bool saveAudioToFile;
        private string audioLogPath = "";
        private bool Debug;
        private System.Timers.Timer timer;

        public TurboVUiAudioManager(IAudio audio)
        {
            if(audio == null)
            {
                throw new ArgumentNullException("audio");
            }
            this.Audio = audio;
            this.AudioOutputProcessing = new AudioOutputProcessing(audio);
            timer = new System.Timers.Timer(10000);
            timer.Elapsed += timer_Elapsed;
            timer.Start();
        }

        

        public void SaveAudioToDisk(string path)
        {
            if(string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }
            this.saveAudioToFile = true;
            this.audioLogPath = path;
        }

        /// <summary>
        /// A stream with the same source MAC and source stream id but another user id is the same
        /// audio arriving by another path. The first match is returned.
        /// </summary>
        private PlayerData GetCopyOfPreviousAudioStream(AudioID aid)
        {
            lock (this)
            {
                foreach(AudioID audID in hash.Keys)
                {
                    if(audID.SourceMAC == aid.SourceMAC && audID.SourceStreamId == aid.SourceStreamId && audID.SourceUserId != aid.SourceUserId)
                    {
                        return hash[audID];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reuses a matching stream or sets up a new one. On reuse, fresh properties go into a
        /// temporary PlayerData and are adopted only when its priority number is lower: an existing
        /// 5 against a new 3 takes the new volumes and object. Returns null when the id is already
        /// enabled or an error occurs.
        /// </summary>
        public PlayerData BeginAudio(AudioID aid, PCMAudioFormat audioFormat, bool playAudio, object owner, uint crossMuteId, uint fromRadioId, bool isIntercom)
        {
            try
            {

                PlayerData previousStream = this.GetCopyOfPreviousAudioStream(aid);
                if(previousStream != null)
                {
                    //Don't add to the audio manager, but set the properties
                    PlayerData tmp = new PlayerData(this.Audio);
                    if (OnSetAudioProperties != null)
                    {
                        OnSetAudioProperties(tmp);
                    }
                    if(tmp.priority < previousStream.priority)
                    {
                        previousStream.priority = tmp.priority;
                        previousStream.leftVol = tmp.leftVol;
                        previousStream.rightVol = tmp.rightVol;
                        previousStream.owner = owner;
                    }

                    return previousStream;
                }
                else
                {
                    PlayerData pd = this.GetPlayerData(aid, true);
                    if (pd != null && !pd.enabled)
                    {
                        if (Debug)
                        {
                            Console.WriteLine("Start: {0}", aid);
                        }
                        pd.enabled = true;
                        pd.playAudio = playAudio;
                        pd.audioFormat = audioFormat;
                        pd.totalBytes = 0;
                        pd.lastDataPacket = -1;
                        pd.owner = owner;
                        pd.pcCrossMuteId = crossMuteId;
                        pd.fromRadioId = fromRadioId;
                        pd.isIntercom = isIntercom;
                        // pd is already in the dictionary and enabled, so the count includes it; 2
                        // or more means another active stream has the same radio id. Radio id 0
                        // never counts as a duplicate.
                        lock (this)
                        {
                            pd.hasDuplicateFromRadioId = fromRadioId == 0 ? false : hash.Values.Where(d => d.enabled && d.fromRadioId == fromRadioId).Count() >= 2;
                        }
                        // Subscribers run after the stream fields are set, so they can base volume
                        // and priority on them.
                        if (OnSetAudioProperties != null)
                        {
                            OnSetAudioProperties(pd);
                        }
                        if (saveAudioToFile && audioLogPath != "")
                        {
                            
                            if (Directory.Exists(audioLogPath))
                            {
                                try
                                {
                                    var filename = Path.Combine(audioLogPath, aid.ToString() + ".wav");
                                    // The wave file is always mono, at the stream's sample rate
                                    // and bit depth.
                                    pd.WaveFileWriter = this.Audio.CreateWaveFileWriter(filename, ToAudioFormat(audioFormat));
                                }
                                catch (Exception ex)
                                {
                                    FileLog.Error(ex.ToString());
                                }
                            }
                            else
                            {
                                FileLog.Error("Directory does not exist: " + audioLogPath);
                            }

                        }

                        if(OnBeginAudio != null)
                        {
                            OnBeginAudio(aid);
                        }

                        return pd;
                    }
                    else
                    {

                        FileLog.Error("VOIP_AudioManager.BeginAudio(): AudioId already in use.  " + aid);
                    }
                }
            }
            catch (Exception ex)
            {
                FileLog.Error(ex.ToString());
            }
           
            return null;
        }

        private AudioFormat ToAudioFormat(PCMAudioFormat format)
        {
            return AudioFormat.CreatePCM(format.sampleRate, 1, (short)format.bitsPerSample);
        }

        /// <summary>
        /// Drops packets for unknown or ended streams, and repeated or older packets. Playback
        /// takes the bytes as 16-bit mono. lastDataPacket moves on only when audio is played, and
        /// the raw bytes go to the wave file either way.
        /// </summary>
        public PlayerData AddToPlaybackStream(AudioID aid, byte[] buff, int pNum)
        {
            PlayerData pd = GetPlayerData(aid);
            if (pd != null && pd.enabled && pNum > pd.lastDataPacket)
            {
                pd.lastSeenData.Reset();
                pd.lastSeenData.Start();
                pd.totalBytes += buff.Length;
                if (pd.playAudio)
                {
                    short[] data16BitMono = new short[buff.Length / 2];

                    Buffer.BlockCopy(buff, 0, data16BitMono, 0, buff.Length);
                    pd.lastDataPacket = pNum;
                    AudioOutputProcessing.AddAudioData(aid, data16BitMono, pNum, pd.outputDevice, ToAudioFormat(pd.audioFormat), pd.leftVol, pd.rightVol);
                }
                if (saveAudioToFile)
                {
                    try
                    {
                        if (pd.WaveFileWriter != null)
                        {
                            pd.WaveFileWriter.Write(buff);
                        }
                    }
                    catch { }
                }
            }
            return pd;
        }

        /// <summary>
        /// Keeps the entry so totals and properties stay readable, and lets queued playback finish
        /// instead of stopping it. Returns false for an unknown id.
        /// </summary>
        public bool EndAudio(AudioID aid)
        {
            PlayerData pd = GetPlayerData(aid);
            if (pd != null)
            {
                pd.enabled = false;
                if (Debug)
                {
                    Console.WriteLine("Stop: {0}", aid);
                }
                try
                {
                    if (pd.WaveFileWriter != null)
                    {
                        pd.WaveFileWriter.Dispose();
                        pd.WaveFileWriter = null;
                    }
                }
                catch { }

                AudioOutputProcessing.EndAudioStream(aid);
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the property subscribers again for every active stream. Working on a snapshot means
        /// they run without the lock held.
        /// </summary>
        public void AdjustAllAudioStreamData()
        {
            foreach (PlayerData audioStream in this.GetAllPlayers())
            {
                if (audioStream.enabled && OnSetAudioProperties != null)
                {
                    OnSetAudioProperties(audioStream);
                }
            }
        }

        public TimeSpan GetAudioLength(AudioID aid)
        {
            try
            {
                PlayerData pd = GetPlayerData(aid);
                if (pd != null)
                {
                    if (pd.audioFormat != null)
                    {
                        // Milliseconds worked out from the byte count, taking one channel.
                        // Example: 22050 bytes at 16 bits and 11025 Hz give 1000 ms.
                        int milliseconds = (int)((1000 * pd.totalBytes) / (pd.audioFormat.bitsPerSample / 8) / pd.audioFormat.sampleRate);
                        return new TimeSpan(0, 0, 0, 0, milliseconds);
                    }
                }
            }
            catch (Exception)
            {

            }
            return new TimeSpan();
        }

        public PCMAudioFormat GetAudioFormat(AudioID aid)
        {
            PlayerData pd = GetPlayerData(aid);
            if (pd != null)
            {
                return pd.audioFormat;
            }
            return null;
        }

        /// <summary>
        /// Creates the stream entry if needed, so properties can be set before BeginAudio. A later
        /// BeginAudio still finds the entry disabled and sets it up.
        /// </summary>
        public void SetProperty<T>(AudioID aid, string key, T value)
        {
            PlayerData pd = GetPlayerData(aid, true);
            if (pd != null)
            {
                lock (pd.properties)
                {
                    pd.properties[key] = value;
                }
            }
        }

        /// <summary>
        /// Returns default(T) when the stream or key is missing, or when the stored value is of
        /// another type.
        /// </summary>
        public T GetProperty<T>(AudioID aid, string key)
        {
            PlayerData pd = GetPlayerData(aid);
            if (pd != null)
            {
                lock (pd.properties)
                {
                    if (pd.properties.ContainsKey(key))
                    {
                        object tmp = pd.properties[key];
                        if (tmp is T)
                        {
                            return (T)tmp;
                        }
                    }
                }
            }
            return default(T);
        }

        public PlayerData GetPlayerData(AudioID aid)
        {
            return GetPlayerData(aid, false);
        }

        private PlayerData GetPlayerData(AudioID aid, bool createIfNotExists)
        {
            lock (this)
            {
                if (aid != null)
                {
                    if (hash.ContainsKey(aid))
                    {
                        return hash[aid];
                    }
                    else
                    {
                        if (createIfNotExists)
                        {
                            hash[aid] = new PlayerData(this.Audio);
                            hash[aid].lastSeenData.Reset();
                            hash[aid].lastSeenData.Start();

                            return hash[aid];
                        }
                    }
                }
                return null;
            }
        }

        private PlayerData[] GetAllPlayers()
        {
            List<PlayerData> tmp = new List<PlayerData>();
            lock (this)
            {
                foreach (PlayerData data in hash.Values)
                {
                    tmp.Add(data);
                }
            }
            return tmp.ToArray();
        }

        /// <summary>
        /// Ids are collected under the lock and acted on after it is released, because EndAudio
        /// locks again and the dictionary cannot change during enumeration. An active stream is
        /// ended 5 to 15 seconds after its last packet.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                List<AudioID> toRemove = new List<AudioID>();
                List<AudioID> toEnd = new List<AudioID>();
                lock (this)
                {
                    foreach (AudioID aid in this.hash.Keys)
                    {
                        PlayerData data = this.hash[aid];
                        TimeSpan ts = data.lastSeenData.Elapsed;
                        if (data.enabled && ts.TotalSeconds >= 5)
                        {
                            toEnd.Add(aid);     //5 seconds without the timer reset = audio complete, Close file and set enabled to false.
                        }
                        else if (!data.enabled && ts.TotalSeconds >= 60)
                        {
                            toRemove.Add(aid);   //Completely Remove 
                        }
                        else if (ts.Seconds < 0)
                        {
                            toRemove.Add(aid);     //bad data
                        }
                    }
                }
                foreach (AudioID aid in toEnd)
                {
                    this.EndAudio(aid);
                }
                foreach (AudioID aid in toRemove)
                {
                    lock (this)
                    {
                        // A stream that BeginAudio restarted since the scan above is kept.
                        if (hash.ContainsKey(aid) && hash[aid].enabled)
                        {
                            continue;
                        }
                        this.EndAudio(aid);
                        this.hash.Remove(aid);
                    }
                }
            }
            catch (Exception ex)
            {
                FileLog.Error("VOIP_AudioManager.CheckAudio \n" + ex.ToString());
            }
        }

    }
}
