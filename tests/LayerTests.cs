/*
 * Tests the lower layers on their own: the compact serializer's round trip of registered classes,
 * the file-backed settings class, and the socket listener and client pair with replies, timeouts
 * and dropped links. FreePort also gives the gateway and hotkey tests their loopback ports.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AsyncSocket;
using CustomSerializer;
using Xunit;

namespace Tests
{
    public class LayerTests
    {
        /// <summary>
        /// B = 300 does not fit in a byte, so the round trip checks that the whole ushort value
        /// survives.
        /// </summary>
        public enum Kind : ushort { A, B = 300 }

        public class Inner
        {
            [FieldOrder(0)] public DateTime when;
            [FieldOrder(1)] public TimeSpan span;
            [FieldOrder(2)] public Kind kind;
        }

        public class LayerMsg
        {
            /// <summary>
            /// FieldOrder numbers, not the order of declaration, set the serialized order; notSent
            /// has no attribute and is expected back as zero.
            /// </summary>
            [FieldOrder(1)] public string text = "";
            [FieldOrder(0)] public int number;
            public int notSent;
        }

        public class LayerMsgEx : LayerMsg
        {
            /// <summary>
            /// The derived class numbers its own fields from 0 again, and the test checks that both
            /// base and derived fields survive.
            /// </summary>
            [FieldOrder(0)] public byte[] data;
            [FieldOrder(1)] public string[] names;
            [FieldOrder(2)] public Inner inner;
            [FieldOrder(3)] public Inner[] inners;
            [FieldOrder(4)] public Inner none;
        }

        static LayerTests()
        {
            // Ids are registered once per process in the static constructor. They identify the
            // class in the byte stream, which lets Deserialize recreate LayerMsgEx without being
            // given a type.
            CompactSerializer.RegisterType(0xFF01, typeof(LayerMsg));
            CompactSerializer.RegisterType(0xFF02, typeof(LayerMsgEx));
        }

        [Fact]
        public void RegisteredClassWithNestedObjectsArraysAndNullsRoundTrips()
        {
            // A UTC time is used because the test also checks that DateTimeKind survives.
            DateTime when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            LayerMsgEx msg = new LayerMsgEx
            {
                number = -7, text = "hällo", notSent = 5, data = new byte[] { 1, 2, 3 }, names = new[] { "a", null, "" },
                inner = new Inner { when = when, span = TimeSpan.FromMilliseconds(1500), kind = Kind.B },
                inners = new[] { null, new Inner { kind = Kind.B } }
            };

            LayerMsgEx back = (LayerMsgEx)CompactSerializer.Deserialize(CompactSerializer.Serialize(msg));

            Assert.Equal(-7, back.number);
            Assert.Equal("hällo", back.text);
            // The field without the attribute comes back at its default value, not at 5.
            Assert.Equal(0, back.notSent);
            Assert.Equal(new byte[] { 1, 2, 3 }, back.data);
            Assert.Equal(new[] { "a", null, "" }, back.names);
            Assert.Equal(when, back.inner.when);
            Assert.Equal(DateTimeKind.Utc, back.inner.when.Kind);
            Assert.Equal(TimeSpan.FromMilliseconds(1500), back.inner.span);
            Assert.Equal(Kind.B, back.inner.kind);
            Assert.Null(back.inners[0]);
            Assert.Equal(Kind.B, back.inners[1].kind);
            // An unset nested object stays null.
            Assert.Null(back.none);
            // A null array on a fresh object comes back null, not empty.
            Assert.Null(((LayerMsgEx)CompactSerializer.Deserialize(CompactSerializer.Serialize(new LayerMsgEx()))).data);
        }

        public class LayerSettings : FileSettingsSerializer
        {
            public string name = "default";
            public int count = 1;
            public System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();

            public LayerSettings() : base("layer-test-settings") { }
        }

        [Fact]
        public void SettingsPersistPublicFieldsAndKeepDefaultsForMissingOnes()
        {
            // count is saved as 0 and then removed from the file, so loading must keep the
            // constructor default of 1.
            LayerSettings saved = new LayerSettings { name = "saved", count = 0 };
            saved.items.Add("x");
            try
            {
                saved.SaveSettings();
                // The file is rewritten with the count element removed, imitating settings saved
                // before that field existed.
                System.IO.File.WriteAllText(saved.GetFilename(),
                    System.IO.File.ReadAllText(saved.GetFilename()).Replace("<count>0</count>", ""));

                LayerSettings loaded = new LayerSettings();
                // LoadSettings is expected to return true when a file exists and reads.
                Assert.True(loaded.LoadSettings());
                Assert.Equal("saved", loaded.name);
                Assert.Equal(1, loaded.count);
                Assert.Equal(new[] { "x" }, loaded.items);
            }
            finally
            {
                // The settings file is removed even if an assertion failed, so later runs start
                // without it.
                System.IO.File.Delete(saved.GetFilename());
            }
        }

        /// <summary>A loopback port that nothing listens on.</summary>
        internal static int FreePort()
        {
            // Port 0 lets the OS choose a port. The listener stops right away, so the port is only
            // likely to be free, not reserved.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void ListenerAndClientExchangeMessagesAndReplies()
        {
            int port = FreePort();
            SocketListener listener = new SocketListener(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(3));
            LayerMsg atServer = null;
            ManualResetEvent serverGot = new ManualResetEvent(false);
            listener.RegisterObject<LayerMsg>((conn, msg, data) =>
            {
                // The number selects the server's behaviour: 1 gets a reply the sender waits for,
                // 3 gets a reply nobody waits for, 5 is stored for the test, and anything else
                // gets no reply.
                if (msg.number == 1)
                    data.Reply(new LayerMsg { number = 2, text = "reply" });
                else if (msg.number == 3)
                    data.Reply(new LayerMsg { number = 4, text = "unclaimed" });
                else if (msg.number == 5)
                {
                    atServer = msg;
                    serverGot.Set();
                }
            });
            listener.Start(port);

            SocketClient client = new SocketClient();
            int attempts = 0;
            ManualResetEvent attempted = new ManualResetEvent(false);
            // Interlocked counts attempts across threads; the test later expects exactly one.
            client.OnConnectAttempt += c => { Interlocked.Increment(ref attempts); attempted.Set(); };
            LayerMsg atClient = null;
            ManualResetEvent clientGot = new ManualResetEvent(false);
            client.RegisterObject<LayerMsg>((conn, msg, data) => { atClient = msg; clientGot.Set(); });
            try
            {
                client.ConnectAsync(new IPEndPoint(IPAddress.Loopback, port));
                Assert.True(attempted.WaitOne(5000));
                Assert.True(client.IsConnected());

                client.SendObjectToServer(new LayerMsg { number = 5, text = "to server" });
                Assert.True(serverGot.WaitOne(5000));
                Assert.Equal("to server", atServer.text);

                // The waiting send returns the reply matched to this request.
                LayerMsg reply = (LayerMsg)client.SendObjectToServerWait(new LayerMsg { number = 1 }, TimeSpan.FromSeconds(5));
                Assert.Equal("reply", reply.text);
                // Number 9 gets no reply, so the wait ends with null after 300 ms.
                Assert.Null(client.SendObjectToServerWait(new LayerMsg { number = 9 }, TimeSpan.FromMilliseconds(300)));
                // Replies taken by a waiter must not also reach the registered handler.
                Assert.False(clientGot.WaitOne(0));

                // a reply nobody waits for reaches the registered handler
                client.SendObjectToServer(new LayerMsg { number = 3 });
                Assert.True(clientGot.WaitOne(5000));
                Assert.Equal("unclaimed", atClient.text);
                Assert.Equal(1, attempts);
            }
            finally
            {
                client.Dispose();
                listener.Dispose();
            }
        }

        [Fact]
        public void SilentPeerIsDroppedAndFailedConnectIsReported()
        {
            int port = FreePort();
            // Short timeouts let a silent connection be dropped within the eight-second wait
            // below.
            SocketListener listener = new SocketListener(TimeSpan.FromSeconds(1), TimeSpan.FromMilliseconds(300));
            ManualResetEvent dropped = new ManualResetEvent(false);
            string reason = null;
            listener.OnClientDisconnect += (conn, r) => { reason = r; dropped.Set(); };
            listener.Start(port);
            TcpClient silent = new TcpClient();
            try
            {
                // The raw TcpClient connects but never sends, so the listener eventually drops it.
                silent.Connect(IPAddress.Loopback, port);
                Assert.True(dropped.WaitOne(8000));
                Assert.Contains("No data received", reason);
            }
            finally
            {
                silent.Close();
                listener.Dispose();
            }

            SocketClient client = new SocketClient();
            ManualResetEvent attempted = new ManualResetEvent(false);
            bool connected = true;
            client.OnConnectAttempt += c => { connected = c.IsConnected(); attempted.Set(); };
            // Another port with no listener, so the connect is expected to fail, and the attempt
            // event still fires.
            client.ConnectAsync(new IPEndPoint(IPAddress.Loopback, FreePort()));
            Assert.True(attempted.WaitOne(12000));
            Assert.False(connected);
            // Sending on the failed client must not throw, and the waiting variant returns null.
            client.SendObjectToServer(new LayerMsg());
            Assert.Null(client.SendObjectToServerWait(new LayerMsg()));
        }
    }
}
