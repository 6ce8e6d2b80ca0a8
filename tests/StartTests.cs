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

// The program's UI handler is process-wide, so windows of one test must not run beside another's.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
            public ManualResetEvent LoggedIn = new ManualResetEvent(false);

            public LoginServer(string user, string password)
            {
                TcpListener l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                Port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                Listener.RegisterObject<LoginRequest>((conn, msg, data) =>
                {
                    bool ok = msg.user == user && msg.SHA256Password == Shared.SHA256.GetAsciiHash(password);
                    conn.SendObject(new LoginReply { response = ok ? LOGIN_REPLY.SUCCESS : LOGIN_REPLY.INVALID_ACCOUNT, user = User.CreateClientId(42, msg.user), serverMajorVersion = 9 });
                    if (ok)
                    {
                        Conn = conn;
                        LoggedIn.Set();
                    }
                });
                Listener.Start(Port);
            }

            public void Dispose()
            {
                Listener.Dispose();
            }
        }

        /// <summary>
        /// Builds and runs the main form as Program.Main does, on a UI thread of its own.
        /// </summary>
        static TurboVUi_Solo RunMainForm(CommandLineArgs args, out Thread ui)
        {
            TurboVUi_Solo form = null;
            ManualResetEvent built = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                form = new TurboVUi_Solo(args, null);
                form.HandleCreated += (s, e) => built.Set();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(built.WaitOne(20000));
            return form;
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        static T OnUi<T>(Control control, Func<T> read)
        {
            return (T)control.Invoke(read);
        }

        static void WaitFor(Func<bool> condition)
        {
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
                Thread ui;
                TurboVUi_Solo form = RunMainForm(args, out ui);
                Assert.True(server.LoggedIn.WaitOne(20000));
                TurboVUi_Gateway_Client client = Field<TurboVUi_Gateway_Client>(form, "client");
                WaitFor(() => client.IsConnected());

                server.Conn.SendObject(new RadioStateChangeMsg(true));
                server.Conn.SendObject(new RadioDisplay2Msg(new[]
                {
                    new RadioDisplayLineMsg("ZONE 1", new RadioDisplayStyleMsg(TextSize.Large, TextAlign.Center, RadioDisplayStyleFlagsMsgEnum.Bold)),
                    new RadioDisplayLineMsg("CH 2", new RadioDisplayStyleMsg(TextSize.Small, TextAlign.Right, RadioDisplayStyleFlagsMsgEnum.Invert))
                }));
                server.Conn.SendObject(new IndicatorUpdateMsg(INDICATOR_ID.GREEN_LED, 1));
                server.Conn.SendObject(new IndicatorUpdateMsg(INDICATOR_ID.RED_LED, 6));

                RadioControl radio = Field<RadioControl>(form, "radioControl");
                WaitFor(() => OnUi(form, () => radio.LedStatus.RedLedMode == LEDMode.Blink && radio.Display.DisplayText.Length == 2));
                TextDisplayParams[] lines = OnUi(form, () => radio.Display.DisplayText);
                Assert.Equal("ZONE 1", lines[0].Text);
                Assert.Equal(TextDisplaySize.Large, lines[0].Size);
                Assert.Equal(TextDisplayAlign.Center, lines[0].Align);
                Assert.True(lines[0].Bold);
                Assert.Equal("CH 2", lines[1].Text);
                Assert.True(lines[1].Inverted);
                Assert.Equal(LEDMode.On, OnUi(form, () => radio.LedStatus.GreenLedMode));
                Assert.Equal(LEDMode.Off, OnUi(form, () => radio.LedStatus.YellowLedMode));
                Control status = Field<Control>(form, "statusLabel");
                WaitFor(() => OnUi(form, () => status.Text) == "Connected");

                form.Invoke(new MethodInvoker(() => form.GetType().GetMethod("ShutDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { false })));
                Assert.True(ui.Join(20000), "shutdown ended");
            }
        }

        [Fact]
        public void WrongPasswordLeavesTheDialogWithTheInvalidAccountText()
        {
            using (LoginServer server = new LoginServer("alice", "secret"))
            {
                CommandLineArgs args = new CommandLineArgs { address = "127.0.0.1:" + server.Port, username = "alice", password = "wrong" };
                Thread ui;
                TurboVUi_Solo form = RunMainForm(args, out ui);

                Form dialog = null;
                Control status = null;
                WaitFor(() =>
                {
                    dialog = OnUi(form, () => Application.OpenForms.OfType<ConnectDialog>().FirstOrDefault());
                    status = dialog == null ? null : Field<Control>(dialog, "statusLabel");
                    return status != null && OnUi(form, () => status.Text) == "Warning: Invalid username/password";
                });
                Assert.False(Field<TurboVUi_Gateway_Client>(form, "client").IsConnected());
                Assert.True(OnUi(form, () => dialog.Visible), "dialog visible");

                // Leaving the dialog without logging in ends the program.
                form.Invoke(new MethodInvoker(() => dialog.DialogResult = DialogResult.Cancel));
                for (int i = 0; i < 5 && !ui.Join(1000); i++) Console.WriteLine("DBG disposed=" + form.IsDisposed + " handle=" + form.IsHandleCreated + " dlgs=" + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Visible)) + " state=" + ui.ThreadState + " should=" + Field<bool>(form, "shouldExit"));
                Assert.True(ui.Join(20000), "program ended");
            }
        }
    }
}
