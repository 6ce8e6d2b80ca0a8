/*
 * Drives the real gateway client class against an in-process gateway that each test instance
 * starts on a free loopback port with one administrator and one ordinary account. The tests cover
 * login, radio and location commands, history audio, upgrades, patch clients, raw object messages
 * and settings calls. Every client a test creates goes into a list, so Dispose can close them all,
 * stop the gateway and delete its per-instance log folder even after a failed assertion. Most
 * waits go through Await, which hooks an event, runs an action and blocks up to eight seconds for
 * the first value. A missing reply therefore shows up as a default value such as null, and the
 * test fails instead of hanging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using StandInGateway;
using TurboVUi;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The gateway client's jobs, through TurboVUi_Gateway_Client as the program joins it, against the stand-in gateway.
    /// </summary>
    public class GatewayTests : IDisposable
    {
        /// <summary>
        /// Upper bound for every wait in this class. When a wait expires, Await returns a default
        /// value and SpinUntil returns false, so the assertions that follow fail rather than block.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(8);
        /// <summary>
        /// The tests expect the gateway to recognise id 1001, so commands on it succeed, and to
        /// reject id 4242, so the same commands on it fail.
        /// </summary>
        static readonly User Radio = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 1001, "");
        static readonly User UnknownRadio = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 4242, "");
        /// <summary>
        /// A new GUID per instance gives each test its own log folder, which Dispose can delete
        /// whole without touching another test's files.
        /// </summary>
        readonly Gateway gateway = new Gateway { LogFolder = Path.Combine(Path.GetTempPath(), "gateway-tests-" + Guid.NewGuid().ToString("N")) };
        /// <summary>
        /// Holds every client created here, including those built directly, so Dispose closes each
        /// one.
        /// </summary>
        readonly List<TurboVUi_Gateway_Client> clients = new List<TurboVUi_Gateway_Client>();
        readonly int port;

        public GatewayTests()
        {
            port = LayerTests.FreePort();
            // The boolean marks the first account as administrator; reboot and gateway-settings
            // calls are expected to be refused for the second account.
            gateway.Start(port, new[] { new UserAccount("admin", "secret", true), new UserAccount("bob", "pw", false) });
        }

        public void Dispose()
        {
            foreach (var c in clients)
                c.Dispose();
            gateway.Stop();
            // Deletion can throw IOException while log files are still held open; that exception
            // is swallowed so cleanup never fails a test.
            try { Directory.Delete(gateway.LogFolder, true); } catch (IOException) { }
        }

        /// <summary>Subscribes, acts, and returns the first value the subscription delivers (default on timeout).</summary>
        static T Await<T>(Action<Action<T>> subscribe, Action act)
        {
            T value = default(T);
            var done = new ManualResetEvent(false);
            // The WaitOne(0) check keeps only the first delivered value, because handlers are
            // never removed and later events from the same subscription must not overwrite it.
            subscribe(v => { if (!done.WaitOne(0)) { value = v; done.Set(); } });
            // The subscription is attached before act runs, so a reply raised quickly or
            // synchronously is not missed.
            act();
            // The result of the wait is ignored: on timeout, value stays default(T), for example
            // null for the nullable and reference types the callers assert on.
            done.WaitOne(Timeout);
            return value;
        }

        TurboVUi_Gateway_Client Login(string user, string pass, out LoginReply reply)
        {
            var client = new TurboVUi_Gateway_Client(LICENSE_TYPE.TURBOVUI_SOLO, new TurboVUiEndPoint(IPAddress.Loopback, port), user, pass, null, null, null);
            clients.Add(client);
            // Connect is passed as the action, so the OnConnect handler is in place before the
            // connection starts.
            reply = Await<LoginReply>(f => client.OnConnect += (c, r) => f(r), client.Connect);
            return client;
        }

        TurboVUi_Gateway_Client Login(string user = "admin", string pass = "secret")
        {
            LoginReply reply;
            var client = Login(user, pass, out reply);
            Assert.Equal(LOGIN_REPLY.SUCCESS_TRIAL, reply.response);
            // A successful login reply is not enough on its own: the gateway's two-zone list and
            // the connected state may arrive after it, so both are polled.
            Assert.True(SpinWait.SpinUntil(() => client.Zones.Length == 2 && client.IsConnected(), Timeout));
            return client;
        }

        [Fact]
        public void LoginAcceptedAsTrialWithClientVersionAndGatewayPushes()
        {
            LoginReply reply;
            var client = Login("admin", "secret", out reply);
            Assert.Equal(LOGIN_REPLY.SUCCESS_TRIAL, reply.response);
            Assert.Equal(TurboVUi_Gateway_Client.MajorVersion, reply.serverMajorVersion);
            Assert.Equal("admin", client.User.name);
            Assert.True(client.User.isClient);
            // The SpinUntil result is not asserted here; if the pushes did not arrive, the name,
            // radio and channel asserts below fail instead.
            SpinWait.SpinUntil(() => client.GatewayName != "" && client.Zones.Length == 2 && client.PCUsers.Length == 1, Timeout);
            Assert.Equal("Stand-in Gateway", client.GatewayName);
            Assert.True(client.IsRadioConnected);
            Assert.Equal("Dispatch", client.ChannelName);
            Assert.True(client.IsConnected());
        }

        [Fact]
        public void LoginWithWrongPasswordIsRefused()
        {
            LoginReply reply;
            var client = Login("bob", "wrong", out reply);
            Assert.Equal(LOGIN_REPLY.INVALID_ACCOUNT, reply.response);
            // A refused login must leave the client disconnected.
            Assert.False(client.IsConnected());
        }

        [Fact]
        public void ZoneChannelChangeComesBackAsStateAndDisplay()
        {
            var client = Login();
            var display = new List<string>();
            // The list is locked because display events may arrive on another thread while the
            // test thread reads the list.
            client.OnDisplayChange += lines => { lock (display) display.Add(string.Join("|", lines.Select(l => l.Text))); };
            // The three event arguments are packed into one Tuple so a single assertion can
            // compare them; selecting zone 2, channel 2 is expected to come back as an analog
            // channel.
            var state = Await<Tuple<ushort, ushort, CHANNEL_TYPE>>(f => client.OnChannelZoneStateChange += (ch, z, t) => f(Tuple.Create(ch, z, t)), () => client.SelectZoneChannel(2, 2));
            Assert.Equal(Tuple.Create((ushort)2, (ushort)2, CHANNEL_TYPE.ANALOG), state);
            Assert.Equal("South", client.ChannelName);
            // Lines are joined with '|', so "South|Zone 2" means the first display line reads
            // South and the second reads Zone 2.
            Assert.True(SpinWait.SpinUntil(() => { lock (display) return display.Any(d => d.StartsWith("South|Zone 2")); }, Timeout));
        }

        [Fact]
        public void PingAndPingDataAreAnswered()
        {
            var client = Login();
            // Ping answers through an event, so null here means no reply arrived within Timeout.
            Assert.NotNull(Await<TimeSpan?>(f => client.OnPingReply += t => f(t), client.Ping));
            // PingData returns the round trip directly; 500 zero bytes must come back within two
            // seconds.
            Assert.True(client.PingData(true, new byte[500]) < TimeSpan.FromSeconds(2));
        }

        [Fact]
        public void RadioCommandsSucceedForKnownRadioAndFailForUnknown()
        {
            var client = Login();
            Assert.True(client.DisableRadio(Radio));
            // The return value of RemoteCheckRadio only says the request went out, while the event
            // carries the radio's answer, which is expected to be false right after DisableRadio.
            var answer = Await<bool?>(f => client.OnRemoteCheckRadioResponse += (u, ok) => f(ok), () => Assert.True(client.RemoteCheckRadio(Radio, Timeout)));
            Assert.False(answer);
            Assert.True(client.EnableRadio(Radio));
            Assert.True(client.RemoteMonitorRadio(Radio));
            // The same command on the unknown id must fail.
            Assert.False(client.EnableRadio(UnknownRadio));
        }

        [Fact]
        public void LocationRequestsCarryTheRadiosState()
        {
            var client = Login();
            var response = Await<ImmediateLocationResponseMsg>(f => client.OnImmediateLocationResponse += (c, m) => f(m), () => Assert.True(client.ImmediateLocationRequest(Radio)));
            Assert.Equal(ImmediateLocationRadioState.Found, response.state);
            Assert.Equal(Radio.id, response.user.id);
            Assert.False(client.ImmediateLocationRequest(UnknownRadio));
            // OnHistoryEventV2 carries every kind of history event, so the filter waits for the
            // first GPS one; the return value of TriggeredLocationRequest is not checked.
            var gps = Await<HistoryEventV2>(f => client.OnHistoryEventV2 += (c, e) => { if (e is GPSHistoryEventV2) f(e); }, () => client.TriggeredLocationRequest(Radio));
            Assert.Equal(Radio.id, gps.user.id);
        }

        [Fact]
        public void RebootGatewayNeedsAnAdministratorAndClosesTheLink()
        {
            var bob = Login("bob", "pw");
            // The ordinary account is refused, and its link stays up.
            Assert.False(bob.RebootGateway());
            var admin = Login();
            // Null would mean the link never closed; the argument itself is expected to be false
            // after a reboot.
            var closed = Await<bool?>(f => admin.OnDisconnect += (c, trial) => f(trial), () => Assert.True(admin.RebootGateway()));
            Assert.False(closed);
        }

        [Fact]
        public void DisconnectClientClosesThatClientsLink()
        {
            var bob = Login("bob", "pw");
            var admin = Login();
            // A non-null value means the targeted client saw its disconnect; the administrator's
            // own link must survive.
            Assert.NotNull(Await<bool?>(f => bob.OnDisconnect += (c, trial) => f(trial), () => admin.DisconnectClient(bob.User)));
            Assert.True(admin.IsConnected());
        }

        [Fact]
        public void UpgradeIsReceivedWholeWithTheAdminPasswordOnly()
        {
            var client = Login();
            // The wrong password is reported through the exception argument of OnUpgradeServer,
            // not through a return value.
            var failure = Await<Exception>(f => client.OnUpgradeServer += (c, p, e) => { if (e != null) f(e); }, () => client.UpgradeServer("wrong", new byte[10], ""));
            Assert.Equal("Invalid Password", failure.Message);
            // A second handler is added while the first stays attached, but the first forwards
            // only errors. This one waits for progress to reach 1 with no error, meaning all
            // 120000 bytes were accepted.
            var done = Await<float?>(f => client.OnUpgradeServer += (c, p, e) => { if (e == null && p >= 1) f(p); }, () => client.UpgradeServer("secret", new byte[120000], "-x"));
            Assert.Equal(1f, done);
        }

        [Fact]
        public void PatchClientLogsInAndJoinsItsPatch()
        {
            // A patch client with id 77 logs in without a user name or password.
            var patch = new TurboVUi_Gateway_Client(new TurboVUiEndPoint(IPAddress.Loopback, port), 77, null, null);
            clients.Add(patch);
            var update = new ManualResetEvent(false);
            ulong patchId = 0;
            // This handler is hooked before Connect, because the patch update is a separate push
            // that follows the login reply.
            patch.OnPatchUpdated += (c, id, ips) => { patchId = id; update.Set(); };
            var reply = Await<LoginReply>(f => patch.OnConnect += (c, r) => f(r), patch.Connect);
            Assert.Equal(LOGIN_REPLY.SUCCESS_TRIAL, reply.response);
            Assert.True(update.WaitOne(Timeout));
            Assert.Equal(77UL, patchId);
        }

        [Fact]
        public void TransmittedCallIsKeptInHistoryAndPlayedBack()
        {
            // AudioFormatCompression is static and shared by every client in the process, so it is
            // saved here and restored in finally.
            var saved = TurboVUi_Gateway_Client.AudioFormatCompression;
            TurboVUi_Gateway_Client.AudioFormatCompression = AudioFormatCompression.OpenGSM;
            try
            {
                var client = Login();
                // TransmitRequest takes its status callback directly, so the subscribe step itself
                // makes the request and the act step is empty; 7 is the transmit id later passed
                // to GetAudioID.
                var granted = Await<TRANSMIT_STATUS_CHANGE?>(f => client.TransmitRequest(AUDIO_DIRECTION.TRANSMIT_RADIO_TO, Radio, 7, (s, r) => f(s)), () => { });
                Assert.Equal(TRANSMIT_STATUS_CHANGE.SUCCESS, granted);
                client.TransmitData(Gateway.Tone(0.5), false);
                // Ending the transmission is expected to produce an audio history event marked as
                // a private transmit, since the call went to one radio.
                var call = Await<HistoryEventV2>(f => client.OnHistoryEventV2 += (c, e) => { if (e is AudioHistoryEventV2) f(e); }, client.EndTransmit);
                Assert.Equal(AUDIOEVENT_DIR.TX_PRIVATE, ((AudioHistoryEventV2)call).audio_dir);

                // Asking for up to 10 events before a time one minute ahead includes the call just
                // made.
                var events = Await<HistoryEvent[]>(f => client.OnGetPreviousHistoryEvents += (e, fwd) => f(e), () => client.GetPreviousHistoryEvents(DateTime.UtcNow.AddMinutes(1), 10, false));
                // Single also asserts that exactly one audio event was returned.
                var audio = events.OfType<AudioHistoryEventV2>().Single();
                // The stored audio id must equal the id the client derives from transmit id 7.
                Assert.Equal(client.GetAudioID(7), audio.audio_id);
                var states = new List<bool>();
                // Every playing state is recorded. The first non-playing state ends the wait, and
                // its position must be 1, meaning playback reached the end.
                var ended = Await<bool?>(f => client.OnHistoryAudioFileStateChange += (playing, pos) => { lock (states) states.Add(playing); if (!playing) f(pos == 1f); }, () => client.PlayAudioHistoryEvent(audio.audio_id, 0));
                Assert.True(ended);
                // Playback must have reported playing before it stopped.
                Assert.True(states[0]);
            }
            finally
            {
                TurboVUi_Gateway_Client.AudioFormatCompression = saved;
            }
        }

        [Fact]
        public void SendObjectAndRegisterObjectReachTheGateway()
        {
            // The client is built directly rather than through Login, so RegisterObject can hook
            // the raw version message before Connect.
            var client = new TurboVUi_Gateway_Client(LICENSE_TYPE.TURBOVUI_SOLO, new TurboVUiEndPoint(IPAddress.Loopback, port), "admin", "secret", null, null, null);
            clients.Add(client);
            var version = Await<ServerConnectVersionMsg>(f => client.RegisterObject<ServerConnectVersionMsg>((c, m) => f(m)), client.Connect);
            Assert.Equal(TurboVUi_Gateway_Client.MajorVersion, version.serverMajorVersion);
            SpinWait.SpinUntil(() => client.IsConnected(), Timeout);
            // SendObjectWait returns the reply object itself, cast to the expected message type; a
            // fresh gateway is expected to hold an empty key.
            var key = client.SendObjectWait(new GetServerSettingsMsg(SERVER_SETTINGS.LICENSE_KEY), Timeout) as ConfigLicenseKeyMsg;
            Assert.Equal("", key.key);
            // A raw channel-up button press is expected to move the radio to channel 2.
            var chan = Await<ushort?>(f => client.OnChannelZoneStateChange += (ch, z, t) => f(ch), () => client.SendObject(new PressButtonMsg(PUI_ID.CHANNEL_UP, PUI_STATE.PRESS)));
            Assert.Equal((ushort)2, chan);
        }

        [Fact]
        public void SettingsCallsAreAnsweredFromTheGatewaysState()
        {
            var bob = Login("bob", "pw");
            // ChangePassword checks the old password first.
            Assert.Equal(SERVER_REPLY.OLD_PASSWORDS_DONT_MATCH, bob.Settings.ChangePassword("nope", "new"));
            Assert.Equal(SERVER_REPLY.SUCCESS, bob.Settings.ChangePassword("pw", "new"));
            Assert.Equal("", bob.Settings.GetLicenseKey());
            // Setting the license key and the gateway settings are refused for the
            // non-administrator.
            Assert.False(bob.Settings.SetLicenseKey("ABCD-1234"));
            Assert.Equal(GatewaySettingsReplyEnum.NOT_ADMIN, bob.Settings.SetGatewaySettings(new SetGatewaySettingsMsg()));
            LoginReply reply;
            // Logging in again with the new password proves the change was stored.
            Login("bob", "new", out reply);
            Assert.Equal(LOGIN_REPLY.SUCCESS_TRIAL, reply.response);
        }
    }
}
