/*
 * Exercises the hotkey manager by feeding it synthetic low-level keyboard messages, and exercises
 * the main window by reading its private fields through reflection. The first two tests check that
 * a modifier gates a binding, and that repeated key-downs press a control only once while the
 * key-up releases and clicks it. The window test starts a gateway and logs in from command-line
 * arguments. It then binds keys to push-to-talk and intercom through the context menu and the key
 * dialog, and reads the gateway log to see audio streams begin and end. The headset test raises
 * mute button changes and searches the recorded speaker output for each expected sound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using ClientSettingsLib;
using DSPUtility;
using HIDLib;
using HotkeyLib;
using NAudio.Wave;
using StandInGateway;
using TurboVUi;
using Xunit;

namespace Tests
{
    public class HotkeyTests
    {
        /// <summary>
        /// Standard Win32 message codes, used both as hook input and as messages sent to windows.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_CONTEXTMENU = 0x007B;

        private static void Key(HotkeyManager hotKeys, int message, Keys key)
        {
            // Only the virtual-key code is filled in; every other hook field stays zero.
            keyboardHookStruct lParam = new keyboardHookStruct { vkCode = (int)key };
            hotKeys.CheckHotkey(0, message, ref lParam);
        }

        private static List<string> Watch(Control control)
        {
            // Mouse events are recorded as text, so a single array comparison checks both which
            // events fired and their order.
            List<string> seen = new List<string>();
            control.MouseDown += (s, e) => seen.Add("down " + e.Button);
            control.MouseUp += (s, e) => seen.Add("up " + e.Button);
            return seen;
        }

        [Fact]
        public void CtrlCombinationOnlyMatchesWithCtrlHeld()
        {
            HotkeyManager hotKeys = new HotkeyManager();
            Button button = new Button();
            List<string> seen = Watch(button);
            // The first flag of KeyCmd is expected to require Ctrl, as the assertions below show.
            hotKeys.SetHotkey(new KeyCmd(Keys.F5, true, false, false), button, HOTKEY_EVENTS.MOUSE_UP_DOWN, "PTT");

            Key(hotKeys, WM_KEYDOWN, Keys.F5);
            Key(hotKeys, WM_KEYUP, Keys.F5);
            // F5 without Ctrl must not touch the control.
            Assert.Empty(seen);

            // Ctrl goes through the same hook as a key-down before F5, so the manager sees it
            // held; the left Ctrl key counts.
            Key(hotKeys, WM_KEYDOWN, Keys.LControlKey);
            Key(hotKeys, WM_KEYDOWN, Keys.F5);
            Assert.Equal(new[] { "down Left" }, seen);
        }

        [Fact]
        public void RegisteredHotkeyPressesReleasesAndClicksTheControl()
        {
            HotkeyManager hotKeys = new HotkeyManager();
            int activated = 0;
            hotKeys.OnHotkeyActivated += () => activated++;
            Button button = new Button();
            List<string> seen = Watch(button);
            button.Click += (s, e) => seen.Add("click");
            hotKeys.SetHotkey(new KeyCmd(Keys.Space, false, false, false), button, HOTKEY_EVENTS.MOUSE_UP_DOWN, "PTT");

            Key(hotKeys, WM_KEYDOWN, Keys.Space);
            // The second key-down stands for keyboard auto-repeat and must not press the control
            // again.
            Key(hotKeys, WM_KEYDOWN, Keys.Space);
            Assert.Equal(new[] { "down Left" }, seen);
            Key(hotKeys, WM_KEYUP, Keys.Space);
            // Released, a button is clicked as by the mouse (Replay acts on its Click).
            Assert.Equal(new[] { "down Left", "up Left", "click" }, seen);
            // The event fires once for the whole press and release.
            Assert.Equal(1, activated);
        }

        static T Field<T>(object owner, string name)
        {
            // A wrong field name gives a null FieldInfo and then a NullReferenceException, which
            // surfaces as a test error.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 200 times at 50 ms intervals, about ten seconds in all, then evaluates
            // the condition once more so the result reflects the final state.
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            return condition();
        }

        [Fact]
        public void SetHotkeyOnPttAndIntercomTransmitsWhileTheKeyIsHeldAndRaisesTheWindow()
        {
            Gateway gateway = new Gateway { LogFolder = Path.Combine(Path.GetTempPath(), "hotkey-tests-" + Guid.NewGuid().ToString("N")) };
            int port = LayerTests.FreePort();
            gateway.Start(port, new[] { new UserAccount("alice", "secret", true) });
            // Each call reads the whole gateway log again, so it sees lines written since the last
            // check.
            Func<string, bool> logged = text => RadioTests.ReadGatewayLog(gateway).Contains(text);
            TurboVUi_Solo form = null;
            try
            {
                // Built and shown as Program.Main does; the command line logs it in.
                UiThread.Run(() =>
                {
                    form = new TurboVUi_Solo(new CommandLineArgs { address = "127.0.0.1:" + port, username = "alice", password = "secret" }, null);
                    // Reading Handle creates the window handle on the UI thread, which BeginInvoke
                    // needs before it can queue Show.
                    IntPtr handle = form.Handle;
                    form.BeginInvoke(new MethodInvoker(form.Show));
                });
                Assert.True(WaitFor(() => Field<TurboVUi_Gateway_Client>(form, "client").IsConnected()));
                HotkeyManager hotKeys = Field<HotkeyManager>(form, "hotKeys");

                // The right-click menu (opened on the control, or on PTT when none) ▸ Set Hotkey, then the key in the dialog.
                Action<Control, string, Keys> setHotkey = (control, name, key) =>
                {
                    UiThread.Run(() =>
                    {
                        if (control != null)
                        {
                            // An lParam of -1 marks WM_CONTEXTMENU as coming from the keyboard, so
                            // no mouse position is used. WndProc is protected, so it is invoked
                            // through reflection.
                            Message menu = Message.Create(control.Handle, WM_CONTEXTMENU, control.Handle, (IntPtr)(-1));
                            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { menu });
                        }
                        // The click is queued rather than run inline, so UiThread.Run returns and
                        // the test thread can look for the dialog the click opens.
                        form.BeginInvoke(new MethodInvoker(Field<ToolStripMenuItem>(form, "setHotkeyToolStripMenuItem").PerformClick));
                    });
                    SetHotkeyForm dialog = null;
                    // The dialog is found by type among the open forms and captured for the steps
                    // below.
                    Assert.True(WaitFor(() => (dialog = Application.OpenForms.OfType<SetHotkeyForm>().FirstOrDefault()) != null));
                    UiThread.Run(() =>
                    {
                        Assert.Equal("Press the key for " + name, dialog.Controls[0].Text);
                        // The key code travels in wParam; the dialog is expected to take the key
                        // and close itself.
                        Message m = Message.Create(dialog.Handle, WM_KEYDOWN, (IntPtr)key, IntPtr.Zero);
                        dialog.PreProcessMessage(ref m);
                    });
                    Assert.True(WaitFor(() => dialog.IsDisposed));
                };
                setHotkey(null, "PTT", Keys.F8);

                // VisibleOnHotkey is a global setting, so it is restored right after the key
                // press. The form is hidden first, so the test can see it being raised.
                bool visibleOnHotkey = GlobalClientSettings.ClientSettings.VisibleOnHotkey;
                GlobalClientSettings.ClientSettings.VisibleOnHotkey = true;
                UiThread.Run(() => { form.Hide(); Key(hotKeys, WM_KEYDOWN, Keys.F8); });
                GlobalClientSettings.ClientSettings.VisibleOnHotkey = visibleOnHotkey;
                Assert.True(form.Visible);
                Assert.True(WaitFor(() => logged("-> AudioStreamBeginMsg")));
                // The pause shows that the stream stays open while the key is held, rather than
                // ending by itself.
                Thread.Sleep(300);
                Assert.False(logged("-> AudioStreamEndMsg"));
                UiThread.Run(() => Key(hotKeys, WM_KEYUP, Keys.F8));
                Assert.True(WaitFor(() => logged("-> AudioStreamEndMsg")));

                // A right-click on Intercom opens the same menu on it; its hotkey holds an intercom call.
                setHotkey(Field<Control>(form, "intercomButton"), "Intercom", Keys.F9);
                UiThread.Run(() => Key(hotKeys, WM_KEYDOWN, Keys.F9));
                Assert.True(WaitFor(() => logged("transmit INTERCOM") && logged("-> AudioStreamBeginMsg")));
                // Lines are counted because the push-to-talk call has already written one end
                // line.
                Func<int> ends = () => RadioTests.ReadGatewayLog(gateway).Split('\n').Count(line => line.Contains("-> AudioStreamEndMsg"));
                Thread.Sleep(300);
                // Only the earlier push-to-talk end is present while the intercom key is still
                // down.
                Assert.Equal(1, ends());
                UiThread.Run(() => Key(hotKeys, WM_KEYUP, Keys.F9));
                // Releasing the intercom key adds the second end line.
                Assert.True(WaitFor(() => ends() == 2));
            }
            finally
            {
                if (form != null)
                    UiThread.Run(form.Close);
                gateway.Stop();
                try { Directory.Delete(gateway.LogFolder, true); } catch (IOException) { }
            }
        }

        static byte[] Pcm(Stream wav)
        {
            // Disposing the reader and the passed stream together means the caller hands over
            // ownership of the stream.
            using (wav)
            using (WaveFileReader reader = new WaveFileReader(wav))
            {
                byte[] data = new byte[reader.Length];
                // The result is trimmed to the number of bytes Read actually returned.
                return data.Take(reader.Read(data, 0, data.Length)).ToArray();
            }
        }

        static short[] Samples(byte[] pcm)
        {
            // Pairs of bytes become 16-bit samples in machine byte order; an odd trailing byte is
            // dropped.
            short[] s = new short[pcm.Length / 2];
            Buffer.BlockCopy(pcm, 0, s, 0, s.Length * 2);
            return s;
        }

        [Fact]
        public void HeadsetMuteButtonPlaysTheMuteAndUnmuteSounds()
        {
            TurboVUi_Solo form = null;
            // The form is built with empty arguments, so it never logs in; only its headset
            // handling is used.
            UiThread.Run(() => form = new TurboVUi_Solo(new CommandLineArgs(), null));
            HIDDeviceManager headset = Field<HIDDeviceManager>(form, "hidDeviceManager");
            // The manager's private delegate is fetched so the test can raise a button change as
            // the device would.
            OnButtonStateChangeDel buttonStateChange = Field<OnButtonStateChangeDel>(headset, "OnButtonStateChange");
            ResourceManager resources = new ResourceManager("TurboVUiAudioLib.Properties.Resources", typeof(TurboVUi_Sounds).Assembly);
            TurboVUi_Sounds.Volume = 1;
            // Pressing mute is expected to play ding2, and releasing it to play ding1.
            foreach (var c in new[] { new { mute = true, sound = "ding2" }, new { mute = false, sound = "ding1" } })
            {
                // The expected samples are the resource sound after the same
                // AudioUtil.NormalizeAudio step with 16.
                short[] expected = Samples(AudioUtil.NormalizeAudio(Pcm(resources.GetStream(c.sound)), 16));
                // A new speaker file for each case keeps the earlier sound's output out of this
                // search.
                string speaker = AudioTests.UseNewSpeakerFile();

                buttonStateChange(new HIDButtonState { Mute = c.mute });

                short[] played = new short[0];
                WaitFor(() => (played = AudioTests.ReadSamples(speaker)).Length >= expected.Length);
                // Every offset where the expected samples could fit is tried. With 10 samples
                // played and 4 expected, offsets 0 to 6 are checked. Math.Max keeps the range
                // empty, instead of negative, when fewer samples were played.
                Assert.Contains(Enumerable.Range(0, Math.Max(0, played.Length - expected.Length + 1)), i => played.Skip(i).Take(expected.Length).SequenceEqual(expected));
            }
            UiThread.Run(form.Dispose);
        }
    }
}
