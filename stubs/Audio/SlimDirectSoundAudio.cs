// Stand-in for SlimDirectSoundAudio, the DirectSound player/recorder library (Windows only, not served).
// One output device: it mixes the started players at the program's sample rate, in real time, and appends what it
// plays (16-bit mono) to the WAV file named by OBLERO_SPEAKER_WAV (nothing is written when it is unset).
// One input device: it delivers, at the real rate and in the requested buffers, the samples of the WAV file named by
// OBLERO_MIC_WAV, then silence (only silence when it is unset).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using SlimDX.DirectSound;
using SlimDX.Multimedia;

namespace SlimDirectSoundAudio
{
    public interface INotificationManager { }
    public class DedicatedThreadNotificationManager : INotificationManager { }
    public class ThreadPoolNotificationManager : INotificationManager
    {
        public static readonly ThreadPoolNotificationManager Instance = new ThreadPoolNotificationManager();
    }

    public delegate void PlayerStopped(DSPlayer player);
    public delegate void OnRecordDataDel(byte[] data);

    public static class StandInDevices
    {
        public const string SpeakerWavVariable = "OBLERO_SPEAKER_WAV";
        public const string MicWavVariable = "OBLERO_MIC_WAV";
        public static readonly DeviceInformation Output = new DeviceInformation { Description = "Stand-in Speaker" };
        public static readonly DeviceInformation Input = new DeviceInformation { Description = "Stand-in Microphone" };

        /// <summary>PCM bytes (8 or 16 bit, any channel count) to mono 16-bit samples.</summary>
        internal static short[] ToSamples(byte[] data, WaveFormat f)
        {
            int bytes = f.BitsPerSample / 8, ch = Math.Max((int)f.Channels, 1);
            if (bytes != 1 && bytes != 2) throw new NotSupportedException("PCM 8 or 16 bit only");
            short[] s = new short[data.Length / (bytes * ch)];
            for (int i = 0; i < s.Length; i++)
            {
                int sum = 0;
                for (int c = 0; c < ch; c++)
                {
                    int o = (i * ch + c) * bytes;
                    sum += bytes == 1 ? (data[o] - 128) << 8 : BitConverter.ToInt16(data, o);
                }
                s[i] = (short)(sum / ch);
            }
            return s;
        }

        internal static byte[] FromSamples(short[] s, WaveFormat f)
        {
            int bytes = f.BitsPerSample / 8, ch = Math.Max((int)f.Channels, 1);
            byte[] data = new byte[s.Length * bytes * ch];
            for (int i = 0; i < s.Length; i++)
                for (int c = 0; c < ch; c++)
                {
                    int o = (i * ch + c) * bytes;
                    if (bytes == 1) data[o] = (byte)((s[i] >> 8) + 128);
                    else { data[o] = (byte)s[i]; data[o + 1] = (byte)(s[i] >> 8); }
                }
            return data;
        }
    }

    /// <summary>The output device: a clock thread that pulls the due samples from every started player.</summary>
    static class OutputDevice
    {
        static readonly int Rate = Shared.GlobalAudioSettings.AudioSettings.SamplesPerSecond;
        static readonly List<DSPlayer> players = new List<DSPlayer>();
        static Thread thread;
        static string wavPath;
        static System.IO.FileStream file;
        static NAudio.Wave.WaveFileWriter wav;

        internal static void Add(DSPlayer p)
        {
            lock (players)
            {
                if (!players.Contains(p)) players.Add(p);
                if (thread == null)
                {
                    thread = new Thread(Run) { IsBackground = true, Name = "Stand-in output device" };
                    thread.Start();
                }
            }
        }

        internal static void Remove(DSPlayer p)
        {
            lock (players) players.Remove(p);
        }

        static void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long done = 0;
            while (true)
            {
                Thread.Sleep(10);
                try
                {
                    DSPlayer[] list;
                    lock (players) list = players.ToArray();
                    if (list.Length == 0)
                    {
                        clock.Restart();
                        done = 0;
                        continue;
                    }
                    long target = (long)(clock.Elapsed.TotalSeconds * Rate);
                    int n = (int)(target - done), used = 0;
                    done = target;
                    int[] acc = new int[n];
                    foreach (DSPlayer p in list) used = Math.Max(used, p.Mix(acc, Rate));
                    if (used > 0) Append(acc, used);
                    foreach (DSPlayer p in list) p.AfterTick();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Stand-in output device: " + e.Message);
                }
            }
        }

        static void Append(int[] acc, int count)
        {
            string path = Environment.GetEnvironmentVariable(StandInDevices.SpeakerWavVariable);
            if (path != wavPath)
            {
                if (wav != null) wav.Dispose();
                wav = null;
                wavPath = path;
                if (!string.IsNullOrEmpty(path))
                {
                    file = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                    wav = new NAudio.Wave.WaveFileWriter(file, new NAudio.Wave.WaveFormat(Rate, 16, 1));
                }
            }
            if (wav == null) return;
            short[] s = new short[count];
            for (int i = 0; i < count; i++) s[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, acc[i]));
            wav.WriteSamples(s, 0, count);
            wav.Flush();
            file.Flush();
        }
    }

    public abstract class DSPlayer : IDisposable
    {
        protected readonly WaveFormat format;
        protected float volume = 1;
        private double due;
        private short current;

        protected DSPlayer(WaveFormat format)
        {
            this.format = format;
        }

        /// <summary>Next mono 16-bit sample at the player's own rate, or false when it has none now.</summary>
        internal abstract bool Next(out short sample);
        internal abstract void AfterTick();

        /// <summary>Adds up to acc.Length device samples (nearest-sample rate change); returns how many it had.</summary>
        internal int Mix(int[] acc, int rate)
        {
            double step = format.SamplesPerSecond / (double)rate;
            for (int i = 0; i < acc.Length; i++)
            {
                due += step;
                while (due >= 1)
                {
                    if (!Next(out current))
                    {
                        due = 0;
                        return i;
                    }
                    due -= 1;
                }
                acc[i] += (int)(current * volume);
            }
            return acc.Length;
        }

        public virtual void Dispose()
        {
            OutputDevice.Remove(this);
        }
    }

    public class DSStreamPlayer : DSPlayer
    {
        public event PlayerStopped OnPlayerStopped;
        private readonly Queue<short> queue = new Queue<short>();
        private volatile bool stopWhenEmpty;

        /// <summary>
        /// The device, bufferCount, bufferLen and notificationManager arguments are ignored here.
        /// Written data goes to the stub's single mixing thread rather than to a DirectSound
        /// secondary buffer on the chosen device.
        /// </summary>
        public DSStreamPlayer(DeviceInformation device, WaveFormat format, int bufferCount, TimeSpan bufferLen, INotificationManager notificationManager)
            : base(format)
        {
        }

        public void Start()
        {
            OutputDevice.Add(this);
        }

        public void Write(byte[] data)
        {
            short[] s = StandInDevices.ToSamples(data, format);
            lock (queue) foreach (short v in s) queue.Enqueue(v);
        }

        public bool HasDataToPlay()
        {
            lock (queue) return queue.Count > 0;
        }

        public void StopWhenEmpty()
        {
            stopWhenEmpty = true;
        }

        public void SetLeftRightVolume(float left, float right)
        {
            // Left and right are averaged into one linear gain on the mono mix, so any balance
            // between them is lost. DirectSound itself sets volume in hundredths of a decibel,
            // with a separate pan.
            volume = (left + right) / 2;
        }

        internal override bool Next(out short sample)
        {
            lock (queue)
            {
                sample = 0;
                if (queue.Count == 0) return false;
                sample = queue.Dequeue();
                return true;
            }
        }

        internal override void AfterTick()
        {
            if (stopWhenEmpty && !HasDataToPlay())
            {
                stopWhenEmpty = false;
                OutputDevice.Remove(this);
                if (OnPlayerStopped != null) OnPlayerStopped(this);
            }
        }
    }

    public class DSWavePlayer : DSPlayer
    {
        private readonly short[] samples;
        private readonly ManualResetEvent finished = new ManualResetEvent(true);
        private int pos;
        private bool playing, looping;

        /// <summary>
        /// The device argument is ignored, and the whole sound is converted to mono 16-bit samples
        /// up front.
        /// </summary>
        public DSWavePlayer(DeviceInformation device, byte[] pcmData, WaveFormat format)
            : base(format)
        {
            samples = StandInDevices.ToSamples(pcmData, format);
        }

        public float Volume
        {
            get { return volume; }
            set { volume = value; }
        }

        public void Play() { Begin(false); }
        public void PlayLooping() { Begin(true); }

        public void PlayAndWait(TimeSpan wait)
        {
            Begin(false);
            finished.WaitOne(wait);
        }

        private void Begin(bool loop)
        {
            lock (samples)
            {
                pos = 0;
                looping = loop;
                playing = true;
                finished.Reset();
            }
            OutputDevice.Add(this);
        }

        public void Stop()
        {
            lock (samples) playing = false;
            OutputDevice.Remove(this);
            finished.Set();
        }

        internal override bool Next(out short sample)
        {
            lock (samples)
            {
                if (playing && looping && pos >= samples.Length) pos = 0;
                sample = 0;
                if (!playing || pos >= samples.Length) return false;
                sample = samples[pos++];
                return true;
            }
        }

        internal override void AfterTick()
        {
            bool end;
            lock (samples) end = !looping && pos >= samples.Length;
            if (end) Stop();
        }

        public override void Dispose()
        {
            Stop();
        }
    }

    public class DSRecorder : IDisposable
    {
        public event OnRecordDataDel OnRecordData;
        private readonly WaveFormat format;
        private readonly TimeSpan bufferLen;
        private object run;

        /// <summary>
        /// Only format and bufferLen are used, and the device, bufferCount and notificationManager
        /// arguments are ignored. Data is produced on the stub's own thread rather than by a
        /// DirectSound capture buffer.
        /// </summary>
        public DSRecorder(DeviceInformation device, WaveFormat format, int bufferCount, TimeSpan bufferLen, INotificationManager notificationManager)
        {
            this.format = format;
            this.bufferLen = bufferLen;
        }

        public static IEnumerable<DeviceInformation> GetDevices()
        {
            return new[] { StandInDevices.Input };
        }

        public void Start()
        {
            if (run != null) return;
            short[] source = new short[0];
            int sourceRate = format.SamplesPerSecond;
            string path = Environment.GetEnvironmentVariable(StandInDevices.MicWavVariable);
            if (!string.IsNullOrEmpty(path))
                using (var reader = new NAudio.Wave.WaveFileReader(path))
                {
                    byte[] data = new byte[reader.Length];
                    reader.Read(data, 0, data.Length);
                    var f = reader.WaveFormat;
                    source = StandInDevices.ToSamples(data, new WaveFormat { BitsPerSample = (short)f.BitsPerSample, Channels = (short)f.Channels });
                    sourceRate = f.SampleRate;
                }
            object token = run = new object();
            new Thread(() => Record(token, source, sourceRate / (double)format.SamplesPerSecond)) { IsBackground = true, Name = "Stand-in input device" }.Start();
        }

        private void Record(object token, short[] source, double step)
        {
            int frames = (int)(bufferLen.TotalSeconds * format.SamplesPerSecond);
            Stopwatch clock = Stopwatch.StartNew();
            double pos = 0;
            for (long k = 1; run == token; k++)
            {
                int wait = (int)(k * bufferLen.TotalMilliseconds - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
                if (run != token) break;
                short[] s = new short[frames];
                for (int i = 0; i < frames; i++, pos += step)
                    s[i] = (int)pos < source.Length ? source[(int)pos] : (short)0;
                OnRecordDataDel handler = OnRecordData;
                if (handler != null) handler(StandInDevices.FromSamples(s, format));
            }
        }

        public void Stop()
        {
            run = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
