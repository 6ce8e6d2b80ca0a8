/*
 * Checks the client's audio paths by playing to and recording from WAV files named by environment
 * variables: UseNewSpeakerFile points OBLERO_SPEAKER_WAV at a fresh temp file, and OBLERO_MIC_WAV
 * names a file the input stream reads. ReadSamples turns a written file back into 16-bit samples,
 * and Tone makes a repeatable signal to compare against. One test feeds a stream over a local
 * socket acting as the gateway, one plays an effect sound, and one reads the mic file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AsyncSocket;
using NAudio.Wave;
using Shared;
using TurboVUi;
using TurboVUiAudioLib;
using Xunit;

namespace Tests
{
    public class AudioTests
    {
        /// <summary>Points the stand-in speaker at a new WAV file and returns its path.</summary>
        internal static string UseNewSpeakerFile()
        {
            // A GUID in the name gives each call its own file, so samples written by another test
            // or run are not read back.
            string path = Path.Combine(Path.GetTempPath(), "speaker-" + Guid.NewGuid() + ".wav");
            Environment.SetEnvironmentVariable("OBLERO_SPEAKER_WAV", path);
            return path;
        }

        internal static short[] ReadSamples(string path)
        {
            // No file yet means nothing was written; an empty array lets the polling and length
            // checks run without throwing.
            if (!File.Exists(path)) return new short[0];
            // FileShare.ReadWrite allows opening the file while the output may still hold it open
            // for writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (WaveFileReader reader = new WaveFileReader(fs))
            {
                byte[] data = new byte[reader.Length];
                int n = reader.Read(data, 0, data.Length);
                // With n = 8821 bytes, s gets 4410 samples and n & ~1 copies 8820 bytes, dropping
                // the odd trailing byte.
                short[] s = new short[n / 2];
                Buffer.BlockCopy(data, 0, s, 0, n & ~1);
                return s;
            }
        }

        static short[] Tone(int count)
        {
            // Sine of amplitude 8000 shifted by 100, so values stay in -7900..8100 and the first
            // sample is 100, not 0, which keeps the IndexOf search below from matching zero-valued
            // silence.
            return Enumerable.Range(0, count).Select(i => (short)(8000 * Math.Sin(i * 0.07) + 100)).ToArray();
        }

        [Fact]
        public void ReceivedStreamReachesOutputDeviceAsPcm()
        {
            string speaker = UseNewSpeakerFile();
            TurboVUiAudioManager manager = new TurboVUiAudioManager(new WindowsAudioAdapter());
            ManualResetEvent finished = new ManualResetEvent(false);
            manager.AudioOutputProcessing.OnAudioStreamFinishedPlaying += id => finished.Set();

            int port = LayerTests.FreePort();
            SocketConnection server = null;
            ManualResetEvent connected = new ManualResetEvent(false);
            short[] sent = Tone(4400);
            SocketListener listener = new SocketListener(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(3));
            try
            {
                // Runs when the client logs in: it keeps the server side of the connection for
                // pushing audio and replies success so OnConnect fires.
                listener.RegisterObject<LoginRequest>((conn, msg, data) =>
                {
                    server = conn;
                    conn.SendObject(new LoginReply { response = LOGIN_REPLY.SUCCESS, user = User.CreateClientId(42, msg.user), serverMajorVersion = 9 });
                });
                listener.Start(port);
                TurboVUi_Gateway_Client client = new TurboVUi_Gateway_Client(LICENSE_TYPE.TURBOVUI_SOLO, new TurboVUiEndPoint(IPAddress.Loopback, port), "alice", "secret", null, manager.Audio, manager);
                client.OnConnect += (c, reply) => connected.Set();
                client.Connect();
                // server is assigned before the reply goes out, so it is set once this wait
                // succeeds.
                Assert.True(connected.WaitOne(5000));

                AudioID aid = new AudioID(User.CreateClientId(7, "bob"), 1, 2);
                // The stream is announced as 11025 Hz, 16-bit, uncompressed PCM, matching the raw
                // Tone bytes that follow.
                server.SendObject(new AudioStreamBeginMsg(aid, new PCMAudioFormat(11025, 16, AudioFormatCompression.NONE), AudioStreamType.RX, User.CreateUnknownId(), User.CreateClientId(7, "bob"), 0, 0));
                for (int p = 0; p < 4; p++)
                {
                    // 4400 samples are 8800 bytes, so each of the four packets carries 2200 bytes
                    // (1100 samples); BlockCopy offsets count bytes, so packet p starts at p *
                    // 2200.
                    byte[] data = new byte[sent.Length / 2];
                    Buffer.BlockCopy(sent, p * data.Length, data, 0, data.Length);
                    server.SendObject(new AudioStreamDataMsg(aid, (ushort)p, data));
                }
                server.SendObject(new AudioStreamEndMsg(aid));

                Assert.True(finished.WaitOne(5000));
                client.Dispose();
            }
            finally
            {
                listener.Dispose();
            }
            short[] played = ReadSamples(speaker);
            // The file may hold other samples before the stream, so the comparison starts where
            // the first sent sample (100) appears.
            int start = Array.IndexOf(played, sent[0]);
            Assert.True(start >= 0);
            Assert.Equal(sent, played.Skip(start).Take(sent.Length));
        }

        [Fact]
        public void EffectSoundPlaysThroughTurboVUiSounds()
        {
            string speaker = UseNewSpeakerFile();
            // Full volume, since the peak check below expects samples above 8000.
            TurboVUi_Sounds.Volume = 1;

            TurboVUi_Sounds.StartSound(TurboVUi_Sounds.SoundType.ERROR);

            int length = -1;
            // Polls every 100 ms for at most 40 rounds (about 4 s) and stops once the file has
            // samples and its length did not change between two reads, meaning playback stopped
            // growing it.
            for (int i = 0; i < 40 && (length <= 0 || length != ReadSamples(speaker).Length); i++)
            {
                length = ReadSamples(speaker).Length;
                Thread.Sleep(100);
            }
            short[] played = ReadSamples(speaker);
            // More than 1000 samples with a peak above 8000 show an audible sound was written, not
            // silence.
            Assert.True(played.Length > 1000);
            Assert.True(played.Max(s => Math.Abs((int)s)) > 8000);
        }

        [Fact]
        public void InputDeliversMicFileSamplesInOrder()
        {
            short[] recorded = Tone(5000);
            string mic = Path.Combine(Path.GetTempPath(), "mic-" + Guid.NewGuid() + ".wav");
            // Mono 16-bit at 11025 Hz, the format the input stream is created with below, so the
            // bytes can be compared directly.
            using (WaveFileWriter w = new WaveFileWriter(mic, new WaveFormat(11025, 16, 1)))
                w.WriteSamples(recorded, 0, recorded.Length);
            Environment.SetEnvironmentVariable("OBLERO_MIC_WAV", mic);

            List<byte[]> buffers = new List<byte[]>();
            ManualResetEvent enough = new ManualResetEvent(false);
            IAudioInputStream input = new WindowsAudioAdapter().GetDefaultInputDevice()
                .CreateInputStream(AudioFormat.CreatePCM(11025, 1, 16), GlobalAudioSettings.AudioSettings.BufferLen);
            // OnData may run on another thread, so the list is locked; the event fires at the
            // third buffer, and more may be added before Dispose.
            input.OnData += data => { lock (buffers) { buffers.Add(data); if (buffers.Count == 3) enough.Set(); } };
            input.Start();
            Assert.True(enough.WaitOne(5000));
            input.Dispose();
            // Cleared so later input streams in the process do not read this file.
            Environment.SetEnvironmentVariable("OBLERO_MIC_WAV", null);

            // Three buffers give 6615 samples: the first 5000 must equal the tone and the
            // remaining 1615 must be zero, so the file's end is followed by silence.
            byte[] all = buffers.Take(3).SelectMany(b => b).ToArray();
            short[] samples = new short[all.Length / 2];
            Buffer.BlockCopy(all, 0, samples, 0, all.Length);
            // 4410 bytes is 2205 samples, 200 ms at 11025 Hz; this relies on the global BufferLen
            // giving that size.
            Assert.All(buffers.Take(3), b => Assert.Equal(4410, b.Length));
            Assert.Equal(recorded, samples.Take(recorded.Length));
            Assert.All(samples.Skip(recorded.Length), s => Assert.Equal(0, s));
        }
    }
}
