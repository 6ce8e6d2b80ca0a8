/*
 * Drives the client's WinForms windows through their named controls, each against a local gateway
 * peer. UiThread hosts one STA thread with a message loop: Run executes test code there and
 * rethrows its errors on the caller, and WaitFor pumps the loop while polling. FakeGateway pairs a
 * SocketListener that accepts any login with a client for it, answers requests through handlers
 * tests register, and queues the message types passed to Record. The last tests drive
 * RadioFixture's main form from the test thread, posting menu clicks and polling
 * Application.OpenForms to answer the modal windows those clicks open.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using AsyncSocket;
using ClientSettingsLib;
using ObleRoClient.Serialization;
using Shared;
using TurboVUi;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One thread with a message loop for every window test: UIHandler marshals the client's
    /// events to the first thread that registers, so all windows must live on the same one.
    /// </summary>
    public static class UiThread
    {
        /// <summary>
        /// A control created on the loop thread; Invoke on it runs code on that thread.
        /// </summary>
        static Control marshal;

        static UiThread()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control created = null;
            // The thread registers itself with UIHandler before making any control, then creates
            // the handle, and only then signals ready.
            Thread thread = new Thread(() =>
            {
                UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();
                created = new Control();
                // Reading Handle creates the window handle, which Invoke needs and which binds the
                // control to this thread.
                IntPtr handle = created.Handle;
                ready.Set();
                // No main form is given, so the loop runs for the life of the process.
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            // Background, so the loop does not keep the test process alive after the tests end.
            thread.IsBackground = true;
            thread.Start();
            // The constructor blocks until marshal can be used.
            ready.WaitOne();
            marshal = created;
        }

        public static void Run(Action action)
        {
            Exception error = null;
            // Invoke blocks until the action ends; the exception is caught on the UI thread so it
            // never reaches the loop, then rethrown here with its original stack so xUnit reports
            // the real failure.
            marshal.Invoke(new MethodInvoker(() => { try { action(); } catch (Exception e) { error = e; } }));
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Keeps the loop running until the condition holds (or 5 s pass).</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            // When called from code already on the UI thread, a plain wait would starve the loop;
            // DoEvents handles posted work, such as client events marshalled by UIHandler, between
            // 10 ms checks.
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }

    /// <summary>A gateway peer on a SocketListener: accepts the login, records what it receives.</summary>
    public sealed class FakeGateway : IDisposable
    {
        public SocketListener Listener = new SocketListener(TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(3));
        public ConcurrentQueue<object> Received = new ConcurrentQueue<object>();
        public TurboVUi_Gateway_Client Client;

        public FakeGateway()
        {
            // A free loopback port per instance, so each test gets its own listener.
            int port = LayerTests.FreePort();
            Listener.Start(port);
            // Every login succeeds, with client id 1 under the requested user name.
            Listener.RegisterObject<LoginRequest>((c, m, a) => c.SendObject(new LoginReply() { response = LOGIN_REPLY.SUCCESS, user = User.CreateClientId(1, m.user) }));
            // No audio objects are passed; these tests exercise windows only.
            Client = new TurboVUi_Gateway_Client(LICENSE_TYPE.TURBOVUI_SOLO, new TurboVUiEndPoint(IPAddress.Loopback, port), "dispatcher", "secret", null, null, null);
        }

        public void Record<T>()
        {
            // Each message of type T is queued for Got to read later.
            Listener.RegisterObject<T>((c, m, a) => Received.Enqueue(m));
        }

        public void Connect()
        {
            Client.Connect();
            // Waits through WaitFor, so when called inside UiThread.Run the loop keeps pumping
            // until the client reports connected.
            Assert.True(UiThread.WaitFor(() => Client.IsConnected()));
        }

        public void Send(object msg)
        {
            // Goes to every connection, which in these tests is the one client.
            Listener.SendObjectToAll(msg);
        }

        /// <summary>
        /// A snapshot; messages arriving later are not in it.
        /// </summary>
        public T[] Got<T>() => Received.OfType<T>().ToArray();

        public void Dispose()
        {
            // Client first, then the listener, so the client leaves before its peer closes.
            Client.Disconnect();
            Client.Dispose();
            Listener.Dispose();
        }
    }

    public class FormsTests
    {
        /// <summary>
        /// Searches all nested controls; Single throws when the name is missing or used twice.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        static void Click(Control form, string name)
        {
            Button button = Find<Button>(form, name);
            // CanSelect is false for a disabled or hidden button, and PerformClick then does
            // nothing, so a click the user could not make fails here instead.
            Assert.True(button.CanSelect);
            button.PerformClick();
        }

        /// <summary>
        /// Each form checked here reports outcomes in a label named statusLabel.
        /// </summary>
        static string Status(Control form) => Find<Label>(form, "statusLabel").Text;

        [Fact]
        public void ChangePassword_WrongOldPasswordIsReported_RightOneChangesIt()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                // Only the old password "secret" is accepted; any other gets
                // OLD_PASSWORDS_DONT_MATCH.
                gw.Listener.RegisterObject<ChangePasswordMsg>((c, m, a) => a.Reply(new ServerReplyMsg() { reply = m.oldpass == "secret" ? SERVER_REPLY.SUCCESS : SERVER_REPLY.OLD_PASSWORDS_DONT_MATCH }));
                UiThread.Run(() =>
                {
                    using (NewPasswordForm form = new NewPasswordForm(gw.Client))
                    {
                        // Pumps the UI loop until logged in, so the form's request and reply below
                        // go through a live session.
                        gw.Connect();
                        form.Show();
                        Find<TextBox>(form, "oldPassword").Text = "wrong";
                        Find<TextBox>(form, "newPassword").Text = Find<TextBox>(form, "confirmPassword").Text = "better";
                        Click(form, "okButton");
                        Assert.Equal("The old password is not correct.", Status(form));

                        Find<TextBox>(form, "oldPassword").Text = "secret";
                        Click(form, "okButton");
                        Assert.Equal("The password was changed.", Status(form));
                        // DialogResult OK tells whoever showed the form that the change succeeded.
                        Assert.Equal(DialogResult.OK, form.DialogResult);
                    }
                });
            }
        }

        [Fact]
        public void ChangePassword_MismatchedConfirmationIsNotSent()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                // Recording means any ChangePasswordMsg the form sends would show up in Got.
                gw.Record<ChangePasswordMsg>();
                UiThread.Run(() =>
                {
                    using (NewPasswordForm form = new NewPasswordForm(gw.Client))
                    {
                        gw.Connect();
                        form.Show();
                        Find<TextBox>(form, "oldPassword").Text = "secret";
                        Find<TextBox>(form, "newPassword").Text = "better";
                        Find<TextBox>(form, "confirmPassword").Text = "bettr";
                        Click(form, "okButton");
                        Assert.Equal("The new passwords do not match.", Status(form));
                    }
                });
                // Gives any sent message time to reach the listener before checking that none
                // came.
                Thread.Sleep(200);
                Assert.Empty(gw.Got<ChangePasswordMsg>());
            }
        }

        [Fact]
        public void GatewaySettings_AreReadAndAccountsWrittenBack()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                // Both handlers share this object: reads return it and saves replace its accounts,
                // so the last assert sees what the form sent.
                GatewaySettingsMsg stored = new GatewaySettingsMsg() { RadioIp = "192.0.2.5", RadioId = 4001, accounts = new[] { new UserAccount("admin", "pw", true) } };
                gw.Listener.RegisterObject<GetGatewaySettingsMsg>((c, m, a) => a.Reply(stored));
                gw.Listener.RegisterObject<SetGatewaySettingsMsg>((c, m, a) => { stored.accounts = m.accounts; a.Reply(new GatewaySettingsReplyMsg(GatewaySettingsReplyEnum.SUCCESS)); });
                UiThread.Run(() =>
                {
                    using (ServerSettingsForm form = new ServerSettingsForm(gw.Client))
                    {
                        gw.Connect();
                        form.Show();
                        // The general list shows each setting as a row of name and value.
                        Assert.Contains(Find<ListView>(form, "general").Items.Cast<ListViewItem>(), i => i.Text == "RadioIp" && i.SubItems[1].Text == "192.0.2.5");
                        DataGridView accounts = Find<DataGridView>(form, "accounts");
                        Assert.Equal("admin", accounts.Rows[0].Cells[0].Value);
                        // A new grid row of user name, password and a flag, as a user would enter
                        // it.
                        accounts.Rows.Add("operator", "pw2", false);
                        Click(form, "saveButton");
                        Assert.Equal("The gateway settings were saved.", Status(form));
                    }
                });
                // Saving sends the whole account list: the loaded row first, then the added one.
                Assert.Equal(new[] { "admin", "operator" }, stored.accounts.Select(u => u.user));
            }
        }

        [Fact]
        public void License_ShowsTheGatewaysKeyAndItsRefusal()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                // The key shown comes from the reply to GetServerSettingsMsg.
                gw.Listener.RegisterObject<GetServerSettingsMsg>((c, m, a) => a.Reply(new ConfigLicenseKeyMsg("KEY-ON-GATEWAY")));
                // Every activation is refused, so the form must show the refusal text.
                gw.Listener.RegisterObject<ConfigLicenseKeyMsg>((c, m, a) => a.Reply(new ServerReplyMsg() { reply = SERVER_REPLY.FAILURE }));
                UiThread.Run(() =>
                {
                    using (ActivationForm form = new ActivationForm(gw.Client))
                    {
                        gw.Connect();
                        form.Show();
                        Assert.Equal("KEY-ON-GATEWAY", Find<TextBox>(form, "currentKey").Text);
                        Find<TextBox>(form, "newKey").Text = "ANY-KEY";
                        Click(form, "activateButton");
                        Assert.Equal("The gateway refused the licence key.", Status(form));
                    }
                });
            }
        }

        [Fact]
        public void ClientSettings_OkSavesAndCancelLeavesThem()
        {
            // The global settings are shared by all tests, so the old values are kept and restored
            // in finally.
            ClientSettings settings = GlobalClientSettings.ClientSettings;
            bool before = settings.AlwaysOnTop;
            string fontBefore = settings.FontSize;
            try
            {
                UiThread.Run(() =>
                {
                    using (ClientConfigForm form = new ClientConfigForm())
                    {
                        form.Show();
                        Find<CheckBox>(form, "chkAlwaysOnTop").Checked = !before;
                        // Cancel must discard the checkbox change.
                        Click(form, "cancelButton");
                    }
                    Assert.Equal(before, settings.AlwaysOnTop);

                    using (ClientConfigForm form = new ClientConfigForm())
                    {
                        form.Show();
                        Find<CheckBox>(form, "chkAlwaysOnTop").Checked = !before;
                        Find<ComboBox>(form, "fontSize").SelectedItem = "Large";
                        Click(form, "okButton");
                        Assert.Equal(DialogResult.OK, form.DialogResult);
                    }
                });
                // OK writes through to the global object and to the settings file.
                Assert.Equal(!before, settings.AlwaysOnTop);
                Assert.Contains("<FontSize>Large</FontSize>", System.IO.File.ReadAllText(settings.GetFilename()));
            }
            finally
            {
                // Restored and saved, so the file on disk ends up with the values from before the
                // test.
                settings.AlwaysOnTop = before;
                settings.FontSize = fontBefore;
                settings.SaveSettings();
            }
        }

        [Fact]
        public void About_ShowsTheVersion()
        {
            UiThread.Run(() =>
            {
                using (ClientConfigForm form = new ClientConfigForm())
                {
                    // Called before Show; the About tab must still be selected once the form
                    // appears.
                    form.ShowAbout();
                    form.Show();
                    Assert.Equal("About", Find<TabControl>(form, "tabs").SelectedTab.Text);
                    Assert.Contains("9.3.22", form.Controls.Find("aboutLabel", true)[0].Text);
                }
            });
        }

        static ListView History(Form form) => Find<ListView>(form, "historyList");

        [Fact]
        public void RecentHistory_ShowsArrivingCallsAndReplaysTheLast()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                gw.Record<HistoryAudioFileStartMsg>();
                // One AudioID serves both events and is checked against the replay request.
                AudioID aid = new AudioID(User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 100, "Truck 1"), 7, 0xABCDEF);
                UiThread.Run(() =>
                {
                    using (RecentHistoryForm form = new RecentHistoryForm(gw.Client))
                    {
                        gw.Connect();
                        form.Show();
                        // uid 5 identifies the call; this first event adds a row.
                        gw.Send(new GWAudioHistoryEvent() { uid = 5, timestamp = DateTime.UtcNow, user = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 100, "Truck 1"), audio_dir = AUDIOEVENT_DIR.RX_GROUP, audio_id = aid });
                        Assert.True(UiThread.WaitFor(() => History(form).Items.Count == 1));
                        Assert.Equal("RX Group Call", History(form).Items[0].SubItems[3].Text);
                        Assert.Equal("speaker.gif", History(form).Items[0].ImageKey);

                        // The same call reported again when it ends updates its row.
                        gw.Send(new GWAudioHistoryEvent() { uid = 5, timestamp = DateTime.UtcNow, audio_dir = AUDIOEVENT_DIR.RX_GROUP, audio_id = aid, event_elaps = TimeSpan.FromSeconds(12.34) });
                        // 12.34 s is shown with one decimal, as 12.3s.
                        Assert.True(UiThread.WaitFor(() => History(form).Items[0].SubItems[3].Text.EndsWith("(12.3s)")));
                        Assert.Equal(1, History(form).Items.Count);

                        // Replaying the newest row must ask the gateway for that call's audio.
                        form.ReplayLastAudioStream();
                    }
                });
                // Runs on the test thread after Run returns; the request crosses the socket and is
                // queued by Record.
                Assert.True(UiThread.WaitFor(() => gw.Got<HistoryAudioFileStartMsg>().Length == 1));
                Assert.True(gw.Got<HistoryAudioFileStartMsg>()[0].aid.IsEqualTo(aid));
            }
        }

        [Fact]
        public void BrowseHistory_FetchesAPageAndAsksForEarlierOnes()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                DateTime t0 = DateTime.UtcNow.AddHours(-2);
                // A custom handler instead of Record, because the request must be answered; it
                // queues the request itself so Got sees it.
                gw.Listener.RegisterObject<GetPreviousHistoryEventsMsg>((c, m, a) =>
                {
                    gw.Received.Enqueue(m);
                    // A start later than t0 + 1 min gets two events (t0 and t0 + 5 min); anything
                    // earlier gets none. The first request starts at about now and gets the page;
                    // the earlier request starts at t0, not after t0 + 1 min, so it gets an empty
                    // reply.
                    GWHistoryEvent[] events = m.start > t0.AddMinutes(1)
                        ? new GWHistoryEvent[] { new GWTextHistoryEvent() { uid = 1, timestamp = t0, text = "first" }, new GWCallAlertHistoryEvent() { uid = 2, timestamp = t0.AddMinutes(5) } }
                        : new GWHistoryEvent[0];
                    // The answer is the same message type, with the events serialized and
                    // compressed into data.
                    c.SendObject(new GetPreviousHistoryEventsMsg(m.start, m.count, m.searchForward, null, false) { data = DataUtil.Compress(new SerializationHelper().SerializeGWHistory(events)) });
                });
                UiThread.Run(() =>
                {
                    using (BrowseHistoryForm form = new BrowseHistoryForm(gw.Client))
                    {
                        gw.Connect();
                        form.OnShow();
                        form.Show();
                        Assert.True(UiThread.WaitFor(() => History(form).Items.Count == 2));
                        Assert.EndsWith("first", History(form).Items[0].SubItems[3].Text);
                        Assert.Equal("Received Call Alert", History(form).Items[1].SubItems[3].Text);

                        Click(form, "earlierButton");
                        // The label reports the empty page, and the two rows stay as they were.
                        Assert.True(UiThread.WaitFor(() => Find<Label>(form, "pageLabel").Text == "No earlier events"));
                        Assert.Equal(2, History(form).Items.Count);
                    }
                });
                // Index 1 is the second request, the one the earlier button sent.
                GetPreviousHistoryEventsMsg earlier = gw.Got<GetPreviousHistoryEventsMsg>()[1];
                // The earlier page starts at the oldest shown event, t0; ToUniversalTime compares
                // in UTC whatever kind the received date has.
                Assert.Equal(t0, earlier.start.ToUniversalTime());
                // searchForward false: the search runs back from start.
                Assert.False(earlier.searchForward);
            }
        }

        [Fact]
        public void TextMessaging_SendsAndShowsAcknowledgedAndReceivedTexts()
        {
            using (RadioFixture fx = new RadioFixture())
            {
                // RadioFixture's connect dialog must be gone before the windows are driven.
                NoModalWindow();
                TextMessagingForm form = RadioTests.Get<TextMessagingForm>(fx.Form, "textMessagingForm");
                // The fixture's gateway delivers a text from radio 1001, which must open the
                // window with a tab for that id.
                fx.Gateway.Command("text 1001 need help at gate 3");
                Assert.True(RadioTests.Until(() => form.Visible && form.Controls.Find("tab_1001", true).Length == 1));
                UserTabPage page = null, unknown = null;
                string[] texts = { "on my way", "at the gate", "all clear", "back at base" };
                UiThread.Run(() =>
                {
                    page = Find<UserTabPage>(form, "tab_1001");
                    // Row 0 is the received text; column 2 holds its text.
                    Assert.Equal("need help at gate 3", page.Body.Items[0].SubItems[2].Text);
                    foreach (string text in texts)
                    {
                        Find<TextBox>(page, "input").Text = text;
                        Click(page, "sendButton");
                    }
                    // A radio id the gateway does not know, typed and opened.
                    Find<TurboVUi_User_Combobox>(form, "userComboBox").Text = "4242";
                    Click(form, "openButton");
                    unknown = Find<UserTabPage>(form, "tab_4242");
                    Find<TextBox>(unknown, "input").Text = "anyone there";
                    Click(unknown, "sendButton");
                });
                // Sending to an id the gateway does not know must end with the Failed status in
                // column 3.
                Assert.True(RadioTests.Until(() => unknown.Body.Items[0].SubItems[3].Text == TMSBody.Failed));
                // The received row plus four sent rows, each acknowledged as Delivered.
                Assert.True(RadioTests.Until(() => page.Body.Items.Count == 5 && page.Body.Items.Cast<ListViewItem>().Skip(1).All(i => i.SubItems[3].Text == TMSBody.Delivered)));
                // Sent rows keep the order they were sent in.
                Assert.Equal(texts, page.Body.Items.Cast<ListViewItem>().Skip(1).Select(i => i.SubItems[2].Text).ToArray());
            }
        }

        [Fact]
        public void TextMessaging_ClosingClearsTextsWhenTheSettingSaysSo()
        {
            ClientSettings settings = GlobalClientSettings.ClientSettings;
            bool before = settings.ClearTextsOnWindowClose;
            // Forced on for the test and restored in finally without saving, so only the in-memory
            // value changes.
            settings.ClearTextsOnWindowClose = true;
            try
            {
                using (FakeGateway gw = new FakeGateway())
                    UiThread.Run(() =>
                    {
                        using (TextMessagingForm form = new TextMessagingForm(gw.Client))
                        {
                            gw.Connect();
                            // The radio id has an empty name; the tab is named after the id 100.
                            gw.Send(new ReceiveTextMsg(User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 100, ""), "hello", DateTime.UtcNow));
                            Assert.True(UiThread.WaitFor(() => form.Controls.Find("tab_100", true).Length == 1));
                            // With the setting on, Close hides the window without disposing it and
                            // removes the conversation tabs.
                            form.Close();
                            Assert.False(form.IsDisposed);
                            Assert.False(form.Visible);
                            Assert.Empty(form.Controls.Find("tab_100", true));
                        }
                    });
            }
            finally
            {
                settings.ClearTextsOnWindowClose = before;
            }
        }

        [Fact]
        public void ActiveUsers_ListsLoggedInClientsUntilTheyLogOut()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                // Another console user; the same object later reports it gone.
                PCUserEx other = new PCUserEx(User.CreateClientId(2, "console2"), DateTime.UtcNow, "PC-2", "anna", new[] { "192.0.2.7" }, 5);
                UiThread.Run(() =>
                {
                    using (ActiveUsersForm form = new ActiveUsersForm(gw.Client))
                    {
                        gw.Connect();
                        form.Show();
                        ListView users = Find<ListView>(form, "userList");
                        gw.Send(new PCUserExAvailableMsg(other, true));
                        Assert.True(UiThread.WaitFor(() => users.Items.Count == 1));
                        Assert.Equal("Logged in", users.Items[0].SubItems[2].Text);
                        Assert.Equal(TurboVUi_Client_Helper.GetUserImageIndex(false), users.Items[0].ImageIndex);

                        // Unavailable lists the users leaving, so their rows are removed.
                        gw.Send(new PCUserExUnavailableMsg() { users = new[] { other } });
                        Assert.True(UiThread.WaitFor(() => users.Items.Count == 0));
                    }
                });
            }
        }

        [Fact]
        public void SubscriberList_KeepsAClientUsersEmergencyWhenItsCallAlertArrives()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                DispatchCore.UserManager.GatewaySubscriberList list = new DispatchCore.UserManager.GatewaySubscriberList(true);
                // AddClient links the list to the client before connecting, so it sees the
                // messages that follow.
                list.AddClient(gw.Client);
                gw.Connect();
                User console = User.CreateClientId(2, "console2");
                // An emergency from a client user, followed below by a call alert from the same
                // user.
                gw.Send(new EmergencyReceiveMsg() { user = console });
                Assert.True(UiThread.WaitFor(() => list.GetAllUserStatus().Any(s => s.HasEmergency)));
                gw.Send(new CallAlertMsg(console));
                Assert.True(UiThread.WaitFor(() => list.GetAllUserStatus().Any(s => s.HasCallAlert)));
                // Single: both messages land on one status entry, and the later call alert must
                // not clear the emergency flag.
                Assert.True(list.GetAllUserStatus().Single().HasEmergency);
            }
        }

        [Fact]
        public void RadioFace_KeysPressTheRadiosButtons()
        {
            using (FakeGateway gw = new FakeGateway())
            {
                gw.Record<PressButtonMsg>();
                UiThread.Run(() =>
                {
                    using (TurboVUi.RadioControl.RadioControl radio = new TurboVUi.RadioControl.RadioControl())
                    {
                        gw.Connect();
                        // The face's button event goes straight to the client, which sends a
                        // PressButtonMsg to the gateway.
                        radio.OnPressButton += gw.Client.PressButton;
                        // panel6 is the key whose messages are expected as OK_SELECT below.
                        Control ok = radio.Controls.Find("panel6", true).Single();
                        // OnMouseDown and OnMouseUp are protected, so reflection raises them as a
                        // real left-button press and release at point 5,5 would.
                        MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                        MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                        down.Invoke(ok, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                        up.Invoke(ok, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                    }
                });
                // One message for the press and one for the release.
                Assert.True(UiThread.WaitFor(() => gw.Got<PressButtonMsg>().Length == 2));
                // The fake gateway handles each message on its own task, so arrival order is not kept.
                Assert.Equal("OK_SELECT PRESS, OK_SELECT RELEASE", string.Join(", ", gw.Got<PressButtonMsg>().Select(m => m.id + " " + m.state).OrderBy(t => t)));
            }
        }

        // ---- the main form logged into the stand-in gateway (RadioFixture): its menus and session

        static T On<T>(Func<T> read)
        {
            T value = default(T);
            // Reads on the UI thread and hands the value back to the test thread.
            UiThread.Run(() => value = read());
            return value;
        }

        /// <summary>Clicks a menu item of the main form as the user does; a modal window it opens stays up.</summary>
        static void ClickLater(TurboVUi_Solo form, string item)
        {
            ToolStripItem menuItem = RadioTests.Get<ToolStripItem>(form, item);
            // BeginInvoke only posts the click, so Run returns at once; a modal window the click
            // opens runs its own loop on the UI thread while the test thread goes on to answer it.
            UiThread.Run(() => form.BeginInvoke(new MethodInvoker(menuItem.PerformClick)));
        }

        /// <summary>Waits until no modal window is up (the fixture's connect dialog closes after the login).</summary>
        static void NoModalWindow()
        {
            // Form.Modal is true for forms shown with ShowDialog.
            Assert.True(RadioTests.Until(() => !Application.OpenForms.Cast<Form>().Any(f => f.Modal)));
        }

        static T Opened<T>() where T : Form
        {
            T form = null;
            // The first open form of that type, polled until one appears.
            Assert.True(RadioTests.Until(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault()) != null));
            return form;
        }

        /// <summary>Answers the modal message box with this caption.</summary>
        static void Answer(string caption, DialogResult answer, int seconds = 10)
        {
            Form box = null;
            // Matched by caption among modal forms; seconds widens the wait for slower cases.
            Assert.True(RadioTests.Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Text == caption)) != null, seconds));
            Answer(box, answer);
        }

        /// <summary>Closes a modal window with this answer (again if it was given before the window's loop began).</summary>
        static void Answer(Form window, DialogResult answer)
        {
            Assert.True(RadioTests.Until(() =>
            {
                // No longer in OpenForms means the window closed, which ends the wait.
                if (!Application.OpenForms.Cast<Form>().Contains(window))
                    return true;
                // Setting DialogResult on a form shown modally ends its dialog loop.
                window.DialogResult = answer;
                return false;
            }));
        }

        [Fact]
        public void Session_ClosesToTheTrayExitAsksAndDisconnectBringsTheConnectDialog()
        {
            ClientSettings settings = GlobalClientSettings.ClientSettings;
            bool before = settings.SystemtrayOnClose;
            // With this setting, Close only hides the main form and the session stays connected.
            settings.SystemtrayOnClose = true;
            try
            {
                using (RadioFixture fx = new RadioFixture())
                {
                    TurboVUi_Solo form = fx.Form;
                    NoModalWindow();
                    UiThread.Run(form.Close);
                    Assert.False(On(() => form.Visible));
                    Assert.True(fx.Client.IsConnected());
                    // The open menu item brings the hidden form back.
                    UiThread.Run(RadioTests.Get<ToolStripItem>(form, "openToolStripMenuItem").PerformClick);
                    Assert.True(On(() => form.Visible));

                    ClickLater(form, "exitToolStripMenuItem");
                    // Answering No to the exit prompt keeps the main form alive.
                    Answer("ObleRo Solo", DialogResult.No);
                    NoModalWindow();
                    Assert.False(On(() => form.IsDisposed));

                    ClickLater(form, "connectToolStripMenuItem");
                    // Answering OK to the disconnect prompt drops the session and brings up the
                    // connect dialog.
                    Answer("Disconnect", DialogResult.OK);
                    ConnectDialog dialog = Opened<ConnectDialog>();
                    Assert.True(RadioTests.Until(() => !fx.Client.IsConnected()));
                    // Cancelling the connect dialog while disconnected ends the main form.
                    Answer(dialog, DialogResult.Cancel);
                    Assert.True(RadioTests.Until(() => form.IsDisposed));
                }
            }
            finally
            {
                settings.SystemtrayOnClose = before;
            }
        }

        [Fact]
        public void Session_DemoNoticeShowsItsPopupWhenItsMinutesAreUpThenTheConnectDialog()
        {
            using (RadioFixture fx = new RadioFixture())
            {
                NoModalWindow();
                // The gateway sends a notice naming a 2-minute limit; the form starts a timer for
                // it.
                fx.Gateway.Command("notify This gateway runs in demo mode, this session ends after 2 minutes.");
                System.Windows.Forms.Timer timer = null;
                Assert.True(RadioTests.Until(() => (timer = RadioTests.Get<System.Windows.Forms.Timer>(fx.Form, "noticeTimer")) != null));
                // 120000 ms is the notice's 2 minutes.
                Assert.Equal(120000, On(() => timer.Interval));
                // The two minutes pass.
                MethodInfo tick = typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance);
                // OnTick is protected; invoking it by reflection fires the timer without waiting,
                // and it is posted with BeginInvoke so the popup's modal loop does not block Run.
                UiThread.Run(() => fx.Form.BeginInvoke(new MethodInvoker(() => tick.Invoke(timer, new object[] { EventArgs.Empty }))));
                Answer("Demo Trial License Timeout", DialogResult.OK);
                ConnectDialog dialog = Opened<ConnectDialog>();
                Assert.True(RadioTests.Until(() => !fx.Client.IsConnected()));
                Answer(dialog, DialogResult.Cancel);
                Assert.True(RadioTests.Until(() => fx.Form.IsDisposed));
            }
        }

        [Fact]
        public void Settings_ClientOkAppliesTheFontSizeToTheWindows()
        {
            ClientSettings settings = GlobalClientSettings.ClientSettings;
            string before = settings.FontSize;
            try
            {
                using (RadioFixture fx = new RadioFixture())
                {
                    NoModalWindow();
                    ClickLater(fx.Form, "clientConfigToolStripMenuItem");
                    ClientConfigForm config = Opened<ClientConfigForm>();
                    UiThread.Run(() =>
                    {
                        Find<ComboBox>(config, "fontSize").SelectedItem = "Large";
                        Click(config, "okButton");
                    });
                    TextMessagingForm texts = RadioTests.Get<TextMessagingForm>(fx.Form, "textMessagingForm");
                    // Large gives an 18 pt font on the text window's conversations control.
                    Assert.True(RadioTests.Until(() => Find<Control>(texts, "conversations").Font.Size == 18f));

                    // A text arriving before the window was ever shown opens it, in the large font.
                    fx.Gateway.Command("text 1001 large print");
                    Assert.True(RadioTests.Until(() => texts.Visible && texts.Controls.Find("tab_1001", true).Length == 1));
                    Assert.Equal(18f, On(() => Find<UserTabPage>(texts, "tab_1001").Body.Font.Size));
                }
            }
            finally
            {
                // Restored and saved, so the font choice does not carry into other tests or the
                // settings file.
                settings.FontSize = before;
                settings.SaveSettings();
            }
        }

        [Fact]
        public void Help_TechnicalSupportReportsTheFailedDownload()
        {
            using (RadioFixture fx = new RadioFixture())
            {
                NoModalWindow();
                ClickLater(fx.Form, "technicalSupportToolStripMenuItem");
                SelvoRix.RemoteSupportForm support = Opened<SelvoRix.RemoteSupportForm>();
                try
                {
                    UiThread.Run(() =>
                    {
                        // Mono posts WinForms async completions through the first thread that made a control, which
                        // may be another test's ended thread: the download reports from a pool thread instead.
                        SynchronizationContext context = SynchronizationContext.Current;
                        SynchronizationContext.SetSynchronizationContext(null);
                        Click(support, "launchButton");
                        SynchronizationContext.SetSynchronizationContext(context);
                    });
                    // No network here: the download fails and a message box says so.
                    Answer("", DialogResult.OK, 30);
                    // The button text returns to its idle label once the failed download is
                    // reported.
                    Assert.True(RadioTests.Until(() => Find<Button>(support, "launchButton").Text == "Launch Remote Support"));
                }
                finally
                {
                    // Closed on the UI thread even when an assert fails, so the form does not stay
                    // open into other tests.
                    UiThread.Run(support.Close);
                }
            }
        }
    }
}
