using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AsyncSocket;
using TurboVUi;
using TurboVUi.RadioControl;
using SelvoRix;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>
        /// A login server on a free loopback port with one account.
        /// </summary>
        class LoginServer : IDisposable
        {
            public SocketListener Listener = new SocketListener(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(3));
            public int Port;
            public SocketConnection Conn;
            /// <summary>
            /// Manual reset, so once a login succeeds the event stays set for any later wait.
            /// </summary>
            public ManualResetEvent LoggedIn = new ManualResetEvent(false);

            public LoginServer(string user, string password)
            {
                RegisterTypes.Init();
                Port = LayerTests.FreePort();
                Listener.RegisterObject<LoginRequest>((conn, msg, data) =>
                {
                    // Both the name and the hash of the expected password must match. Either
                    // mismatch gets INVALID_ACCOUNT and leaves Conn and LoggedIn untouched.
                    bool ok = msg.user == user && msg.SHA256Password == Shared.SHA256.GetAsciiHash(password);
                    // The reply carries client id 42 and server major version 9 whatever the
                    // outcome.
                    conn.SendObject(new LoginReply { response = ok ? LOGIN_REPLY.SUCCESS : LOGIN_REPLY.INVALID_ACCOUNT, user = User.CreateClientId(42, msg.user), serverMajorVersion = 9 });
                    if (ok)
                    {
                        Conn = conn;
                        LoggedIn.Set();
                    }
                });
                // Started only after the handler is registered, so no request can arrive before it
                // exists.
                Listener.Start(Port);
            }

            public void Dispose()
            {
                Listener.Dispose();
            }
        }

        /// <summary>
        /// Builds the main form as Program.Main does and shows it on the windows' UI thread.
        /// </summary>
        static TurboVUi_Solo StartMainForm(CommandLineArgs args)
        {
            TurboVUi_Solo form = null;
            UiThread.Run(() =>
            {
                form = new TurboVUi_Solo(args, null);
                // Reading Handle creates the window handle, which BeginInvoke needs before it can
                // post to the form.
                IntPtr handle = form.Handle;
                // Shown opens the modal connect dialog, so the form is shown after this call returns.
                form.BeginInvoke(new MethodInvoker(form.Show));
            });
            return form;
        }

        static T Field<T>(object owner, string name)
        {
            // Looks up a non-public instance field on the runtime type. A misspelled name yields
            // no field, and GetValue then throws instead of returning a default.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        static T OnUi<T>(Func<T> read)
        {
            T value = default(T);
            // Controls are read only on the UI thread. The closure carries the result back to the
            // calling thread.
            UiThread.Run(() => value = read());
            return value;
        }

        static void WaitFor(Func<bool> condition)
        {
            // Polls every 100 ms for up to 20 seconds. A condition that already holds returns at
            // once, and a timeout fails the test with "timed out".
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void MainFormLogsInFromCommandLineAndMirrorsDisplayAndLeds()
        {
            using (LoginServer server = new LoginServer("alice", "secret"))
            {
                CommandLineArgs args = new CommandLineArgs { address = "127.0.0.1:" + server.Port, username = "alice", password = "secret" };
                TurboVUi_Solo form = StartMainForm(args);
                // The server signals before the client has handled the reply, so the test waits
                // separately for the client to report a connection.
                Assert.True(server.LoggedIn.WaitOne(20000));
                TurboVUi_Gateway_Client client = Field<TurboVUi_Gateway_Client>(form, "client");
                WaitFor(() => client.IsConnected());

                // The messages go out in order: a state change, a two-line display, then the green
                // LED with value 1 and the red LED with value 6.
                server.Conn.SendObject(new RadioStateChangeMsg(true));
                server.Conn.SendObject(new RadioDisplay2Msg(new[]
                {
                    new RadioDisplayLineMsg("ZONE 1", new RadioDisplayStyleMsg(TextSize.Large, TextAlign.Center, RadioDisplayStyleFlagsMsgEnum.Bold)),
                    new RadioDisplayLineMsg("CH 2", new RadioDisplayStyleMsg(TextSize.Small, TextAlign.Right, RadioDisplayStyleFlagsMsgEnum.Invert))
                }));
                server.Conn.SendObject(new IndicatorUpdateMsg(INDICATOR_ID.GREEN_LED, 1));
                server.Conn.SendObject(new IndicatorUpdateMsg(INDICATOR_ID.RED_LED, 6));

                RadioControl radio = Field<RadioControl>(form, "radioControl");
                // Messages are applied asynchronously, so this waits until both the red LED and
                // the line count have changed before reading the lines once.
                WaitFor(() => OnUi(() => radio.LedStatus.RedLedMode == LEDMode.Blink && radio.Display.DisplayText.Length == 2));
                TextDisplayParams[] lines = OnUi(() => radio.Display.DisplayText);
                Assert.Equal("ZONE 1", lines[0].Text);
                Assert.Equal(TextDisplaySize.Large, lines[0].Size);
                Assert.Equal(TextDisplayAlign.Center, lines[0].Align);
                Assert.True(lines[0].Bold);
                Assert.Equal("CH 2", lines[1].Text);
                Assert.True(lines[1].Inverted);
                Assert.Equal(LEDMode.On, OnUi(() => radio.LedStatus.GreenLedMode));
                // No message sets the yellow LED, so it is expected to stay off.
                Assert.Equal(LEDMode.Off, OnUi(() => radio.LedStatus.YellowLedMode));
                Control status = Field<Control>(form, "statusLabel");
                WaitFor(() => OnUi(() => status.Text) == "Connected");

                UiThread.Run(form.Close);
            }
        }

        [Fact]
        public void ProgramStartedWithAValueSwitchLastIgnoresItAndLogsIn()
        {
            using (LoginServer server = new LoginServer("alice", "secret"))
            using (System.Diagnostics.Process program = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono",
                "ObleRoSolo.exe -a 127.0.0.1:" + server.Port + " -u alice -p secret -u") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory }))
            {
                try
                {
                    Assert.True(server.LoggedIn.WaitOne(30000), "the program did not log in");
                }
                finally
                {
                    // The process is killed in finally, so it never outlives the test, whether or
                    // not the login was seen.
                    if (!program.HasExited) program.Kill();
                }
            }
        }

        [Fact]
        public void WrongPasswordLeavesTheDialogWithTheInvalidAccountTextAndCancelEndsTheProgram()
        {
            using (LoginServer server = new LoginServer("alice", "secret"))
            {
                CommandLineArgs args = new CommandLineArgs { address = "127.0.0.1:" + server.Port, username = "alice", password = "wrong" };
                TurboVUi_Solo form = null;
                ManualResetEvent created = new ManualResetEvent(false);
                // Run as Program.Main runs it, so the end of the program's message loop can be seen.
                Thread program = new Thread(() =>
                {
                    form = new TurboVUi_Solo(args, null);
                    form.HandleCreated += (s, e) => created.Set();
                    Application.Run(form);
                });
                // WinForms needs a single-threaded apartment thread for its message loop.
                program.SetApartmentState(ApartmentState.STA);
                program.Start();
                // Invoke needs the form's handle, so nothing is marshalled until HandleCreated has
                // fired.
                Assert.True(created.WaitOne(20000));
                // Runs a read on the program thread through the form and returns its boxed result.
                Func<Func<object>, object> onProgram = read => form.Invoke(read);

                Form dialog = null;
                WaitFor(() =>
                {
                    dialog = (Form)onProgram(() => Application.OpenForms.OfType<ConnectDialog>().FirstOrDefault());
                    return dialog != null && (string)onProgram(() => Field<Control>(dialog, "statusLabel").Text) == "Warning: Invalid username/password";
                });
                // A rejected login leaves the client disconnected while the dialog stays open.
                Assert.False(Field<TurboVUi_Gateway_Client>(form, "client").IsConnected());
                Assert.True((bool)onProgram(() => dialog.Visible));

                // Setting DialogResult on the dialog closes it. The test then expects the program
                // thread's message loop to end within 20 seconds.
                onProgram(() => dialog.DialogResult = DialogResult.Cancel);
                Assert.True(program.Join(20000), "the program did not end");
            }
        }

        [Fact]
        public void GatewayOfAnotherVersionLeavesTheDialogWithTheRequiredVersionWithoutRetrying()
        {
            StandInGateway.Gateway gateway = new StandInGateway.Gateway { LogFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N")), MajorVersion = 8, MinorVersion = 1 };
            int port = LayerTests.FreePort();
            gateway.Start(port, new[] { new UserAccount("alice", "secret", true) });
            TurboVUi_Solo form = StartMainForm(new CommandLineArgs { address = "127.0.0.1:" + port, username = "alice", password = "secret" });
            try
            {
                WaitFor(() => OnUi(() => Application.OpenForms.OfType<ConnectDialog>().Select(d => Field<Control>(d, "statusLabel").Text).FirstOrDefault()) == "Warning: Client version 8.1 required.");
                // Waits three seconds, then expects exactly one INCORRECT_VERSION entry in the
                // gateway log, showing the client made no further attempt in that time.
                Thread.Sleep(3000);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(RadioTests.ReadGatewayLog(gateway), "INCORRECT_VERSION").Cast<object>());
                Assert.False(Field<TurboVUi_Gateway_Client>(form, "client").IsConnected());
            }
            finally
            {
                // ToArray copies the open dialogs, so cancelling and closing them does not change
                // the collection being looped over. The gateway is stopped only after the form is
                // disposed.
                UiThread.Run(() => { foreach (ConnectDialog d in Application.OpenForms.OfType<ConnectDialog>().ToArray()) d.DialogResult = DialogResult.Cancel; });
                WaitFor(() => OnUi(() => form.IsDisposed));
                gateway.Stop();
            }
        }
    }
}
