/*
 * Tests the gateway client's messages against a real SocketListener on a loopback port, with no
 * gateway behind it. Loopback starts the listener with a LoginRequest handler that records the
 * request and its connection and answers with a chosen LOGIN_REPLY. It then builds the client,
 * connects it and blocks until OnConnect fires. Each test either registers more handlers on the
 * same listener to answer the client's requests, or pushes messages to the client through the
 * recorded Conn, and then waits on events the client raises. Disposing Loopback disposes the
 * client first, then the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AsyncSocket;
using CustomSerializer;
using ObleRoClient.Serialization;
using TurboVUi;
using Xunit;

namespace Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// A listener on a free loopback port that answers every login with the given reply, and a
        /// gateway client pointed at it.
        /// </summary>
        class Loopback : IDisposable
        {
            public SocketListener Listener = new SocketListener(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(3));
            public TurboVUi_Gateway_Client Client;
            public LoginRequest Request;
            public SocketConnection Conn;
            public LoginReply Reply;
            /// <summary>
            /// Filled by OnLoginReplyChange with the response held at each change; the login test
            /// expects NO_RESPONSE first and then the listener's answer, in that order.
            /// </summary>
            public List<LOGIN_REPLY> ReplyChanges = new List<LOGIN_REPLY>();
            /// <summary>
            /// Set from OnConnect; the constructor blocks on it for up to 5 s and fails the test if
            /// it never fires.
            /// </summary>
            public ManualResetEvent Connected = new ManualResetEvent(false);

            public Loopback(LOGIN_REPLY response)
            {
                int port = LayerTests.FreePort();
                // Registered before Start, so a login arriving right after the listener opens
                // already finds a handler that records Request and Conn.
                Listener.RegisterObject<LoginRequest>((conn, msg, data) =>
                {
                    Request = msg;
                    Conn = conn;
                    // The reply assigns client id 42 under the requested name, which the login
                    // test reads back as Client.User.id.
                    conn.SendObject(new LoginReply { response = response, user = User.CreateClientId(42, msg.user), serverMajorVersion = 9 });
                });
                Listener.Start(port);
                Client = new TurboVUi_Gateway_Client(LICENSE_TYPE.TURBOVUI_SOLO, new TurboVUiEndPoint(IPAddress.Loopback, port), "alice", "secret", null, null, null);
                // Both handlers are attached before Connect, so the login reply cannot arrive
                // before anything observes it.
                Client.OnConnect += (c, reply) => { Reply = reply; Connected.Set(); };
                Client.OnLoginReplyChange += () => ReplyChanges.Add(Client.LoginReply.response);
                Client.Connect();
                // Expects OnConnect for every answer, refused logins included, since the
                // INVALID_ACCOUNT case builds its Loopback the same way.
                Assert.True(Connected.WaitOne(5000));
            }

            public void Dispose()
            {
                Client.Dispose();
                Listener.Dispose();
            }
        }

        [Theory]
        [InlineData(LOGIN_REPLY.SUCCESS, true)]
        [InlineData(LOGIN_REPLY.SUCCESS_TRIAL, true)]
        [InlineData(LOGIN_REPLY.INVALID_ACCOUNT, false)]
        public void LoginOverLoopbackConnectsOnSuccessOrTrial(LOGIN_REPLY response, bool connected)
        {
            using (Loopback lb = new Loopback(response))
            {
                Assert.Equal("alice", lb.Request.user);
                // The password travels as the SHA256 ASCII hash of "secret", not as the plain
                // text.
                Assert.Equal(Shared.SHA256.GetAsciiHash("secret"), lb.Request.SHA256Password);
                Assert.Equal(response, lb.Reply.response);
                Assert.Equal(new[] { LOGIN_REPLY.NO_RESPONSE, response }, lb.ReplyChanges.ToArray());
                Assert.Equal(42ul, lb.Client.User.id);
                Assert.Equal(connected, lb.Client.IsConnected());
            }
        }

        [Fact]
        public void TransmitEndedBeforeItsReplyDoesNotFailTheNextRequest()
        {
            // TransferTimeout is static, so it is saved here and restored in finally to leave
            // other tests on the usual value even if an assert throws.
            int saved = TurboVUi_Gateway_Client.TransferTimeout;
            // With 3000, the first request expires near 3 s, the second, sent at 2 s, is granted
            // near 4 s, and it would itself expire near 5 s.
            TurboVUi_Gateway_Client.TransferTimeout = 3000;
            try
            {
                using (Loopback lb = new Loopback(LOGIN_REPLY.SUCCESS))
                {
                    int requests = 0;
                    // The first request goes unanswered; the second, sent 2 s later, is granted 2 s after it
                    // arrives: after the first request's timeout and before its own.
                    lb.Listener.RegisterObject<RequestToSendAudioMsg>((conn, msg, data) =>
                    {
                        // Only the second request gets an answer; Interlocked keeps the count
                        // right if handler calls overlap.
                        if (Interlocked.Increment(ref requests) != 2) return;
                        Thread.Sleep(2000);
                        conn.SendObject(new RequestToSendAudioReplyMsg(true, 0, msg.audioDir, msg.user, msg.audioId));
                    });
                    User radio = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 1001, "");
                    List<TRANSMIT_STATUS_CHANGE> states = new List<TRANSMIT_STATUS_CHANGE>();
                    lb.Client.TransmitRequest(AUDIO_DIRECTION.TRANSMIT_RADIO_TO, radio, 1, (s, r) => { lock (states) states.Add(s); });
                    // Ending the first transmit before any reply arrives is the case under test:
                    // its later timeout must not reach the second request.
                    lb.Client.EndTransmit();
                    Thread.Sleep(2000);
                    lb.Client.TransmitRequest(AUDIO_DIRECTION.TRANSMIT_RADIO_TO, radio, 2, (s, r) => { lock (states) states.Add(s); });
                    // Waits up to 8 s for the first status reported to either callback.
                    SpinWait.SpinUntil(() => { lock (states) return states.Count > 0; }, 8000);
                    // Exactly one SUCCESS means the ended request reported nothing and the second
                    // was not failed by the first one's timeout.
                    lock (states) Assert.Equal(new[] { TRANSMIT_STATUS_CHANGE.SUCCESS }, states.ToArray());
                }
            }
            finally
            {
                TurboVUi_Gateway_Client.TransferTimeout = saved;
            }
        }

        [Fact]
        public void AudioIdFindsItsStreamAfterRoundTrip()
        {
            RegisterTypes.Init();
            AudioID aid = new AudioID(User.CreateClientId(7, "bob"), 3, 0xA1B2C3D4E5F6);
            Dictionary<AudioID, string> streams = new Dictionary<AudioID, string> { { aid, "stream" } };

            // The round trip through CompactSerializer yields a fresh AudioID, so the asserts
            // below test value equality rather than identity.
            AudioStreamDataMsg back = (AudioStreamDataMsg)CompactSerializer.Deserialize(CompactSerializer.Serialize(new AudioStreamDataMsg(aid, 1, new byte[] { 9 })));

            Assert.NotSame(aid, back.aid);
            // Both == and the dictionary lookup succeed on the copy, so AudioID compares and
            // hashes by its contents; changing only the middle value from 3 to 4 gives a key that
            // is not found.
            Assert.True(back.aid == aid);
            Assert.Equal("stream", streams[back.aid]);
            Assert.False(streams.ContainsKey(new AudioID(User.CreateClientId(7, "bob"), 4, 0xA1B2C3D4E5F6)));
        }

        [Fact]
        public void TopThenBottomDisplayRaisesBothLines()
        {
            using (Loopback lb = new Loopback(LOGIN_REPLY.SUCCESS))
            {
                RadioDisplayLineMsg[] lines = null;
                ManualResetEvent shown = new ManualResetEvent(false);
                lb.Client.OnDisplayChange += l => { lines = l; shown.Set(); };

                // The asserts pair each message's first flag with Invert and its second with Bold,
                // and read size Large back from the primary line.
                lb.Conn.SendObject(new RadioDisplayMsg(DISPLAY_REGION.PRIMARY, "CH 1", false, TextAlign.Center, true, TextSize.Large));
                lb.Conn.SendObject(new RadioDisplayMsg(DISPLAY_REGION.SECONDARY, "ZONE A", true, TextAlign.Left, false, TextSize.Medium));

                Assert.True(shown.WaitOne(5000));
                // Lines come back in region order: primary first, secondary second.
                Assert.Equal(new[] { "CH 1", "ZONE A" }, lines.Select(l => l.Text));
                Assert.Equal(RadioDisplayStyleFlagsMsgEnum.Bold, lines[0].Style.Flags);
                Assert.Equal(RadioDisplayStyleFlagsMsgEnum.Invert, lines[1].Style.Flags);
                Assert.Equal(TextSize.Large, lines[0].Style.Size);
            }
        }

        [Fact]
        public void PreviousHistoryArrivesAsClientEventsOfEachKind()
        {
            using (Loopback lb = new Loopback(LOGIN_REPLY.SUCCESS))
            {
                AudioID aid = new AudioID(User.CreateClientId(5, "carl"), 1, 2);
                // Three events of three kinds go out; only the audio and text events come back as
                // client events, so the GPS one is dropped in conversion.
                GWHistoryEvent[] gw =
                {
                    new GWAudioHistoryEvent { uid = 1, audio_id = aid, event_elaps = TimeSpan.FromSeconds(4), audio_dir = AUDIOEVENT_DIR.RX_GROUP, user = User.CreateClientId(5, "carl"), toUser = User.CreateGroupId(9, "All") },
                    new GWTextHistoryEventV2 { uid = 2, text = "hello", channelName = "CH 1" },
                    new GWGPSHistoryEventV2 { uid = 3, lat = 1 },
                };
                lb.Listener.RegisterObject<GetPreviousHistoryEventsMsg>((conn, msg, data) =>
                    conn.SendObject(new GetPreviousHistoryEventsMsg { searchForward = msg.searchForward, data = DataUtil.Compress(new SerializationHelper().SerializeGWHistory(gw)) }));
                HistoryEvent[] events = null;
                ManualResetEvent got = new ManualResetEvent(false);
                lb.Client.OnGetPreviousHistoryEvents += (e, fwd) => { events = e; got.Set(); };

                lb.Client.GetPreviousHistoryEvents(DateTime.UtcNow, 10, true);

                Assert.True(got.WaitOne(5000));
                Assert.Equal(2, events.Length);
                AudioHistoryEvent audio = Assert.IsType<AudioHistoryEvent>(events[0]);
                Assert.True(audio.audio_id == aid);
                // The elapsed time survives the conversion unchanged.
                Assert.Equal(TimeSpan.FromSeconds(4), audio.event_elaps);
                // A received group call names its caller, not the group.
                Assert.StartsWith("RX Group Call from (" + User.CreateClientId(5, "carl") + ")", audio.GetDetails());
                TextHistoryEventV2 text = Assert.IsType<TextHistoryEventV2>(events[1]);
                Assert.Equal("hello", text.text);
                Assert.Equal("CH 1", text.channelName);
            }
        }

        [Fact]
        public void ScanRequestIsAnsweredAndPushedStateIsKept()
        {
            using (Loopback lb = new Loopback(LOGIN_REPLY.SUCCESS))
            {
                lb.Listener.RegisterObject<ScanStateMsg>((conn, msg, data) =>
                {
                    // data.Reply answers the request itself, which SetScanState returns as true;
                    // the ScanStateMsg after it is a separate push that raises OnScanStateChange.
                    data.Reply(new ServerReplyMsg { reply = SERVER_REPLY.SUCCESS });
                    conn.SendObject(new ScanStateMsg(msg.enabled));
                });
                ManualResetEvent changed = new ManualResetEvent(false);
                lb.Client.OnScanStateChange += e => changed.Set();

                Assert.True(lb.Client.SetScanState(true));
                Assert.True(changed.WaitOne(5000));
                // ScanState holds the enabled value from the pushed message.
                Assert.True(lb.Client.ScanState);
            }
        }
    }
}
