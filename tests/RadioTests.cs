using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ClientSettingsLib;
using ComponentFactory.Krypton.Toolkit;
using NAudio.Wave;
using StandInGateway;
using TurboVUi;
using Xunit;

namespace Tests
{
    /// <summary>The stand-in gateway and the main form logged into it, as the program starts with -a/-u/-p.</summary>
    public sealed class RadioFixture : IDisposable
    {
        /// <summary>
        /// A fresh folder under the temp path for each fixture, so tx-*.wav files and gateway.log
        /// from other runs never mix in.
        /// </summary>
        public readonly Gateway Gateway = new Gateway { LogFolder = Path.Combine(Path.GetTempPath(), "radio-tests-" + Guid.NewGuid().ToString("N")) };
        public readonly TurboVUi_Solo Form;
        public readonly TurboVUi_Gateway_Client Client;
        public readonly int Port;

        public RadioFixture()
        {
            Port = LayerTests.FreePort();
            // alice is the account the form logs in with; no test here logs in as bob.
            Gateway.Start(Port, new[] { new UserAccount("alice", "secret", true), new UserAccount("bob", "pw", false) });
            // Set before the form is built, pointing at a freshly written 3 s tone.
            Environment.SetEnvironmentVariable("OBLERO_MIC_WAV", RadioTests.Tone(3));
            CommandLineArgs args = new CommandLineArgs { address = "127.0.0.1:" + Port, username = "alice", password = "secret" };
            TurboVUi_Solo form = null;
            UiThread.Run(() =>
            {
                form = new TurboVUi_Solo(args, null);
                // Reading Handle creates the window handle, which BeginInvoke needs; Show is then
                // posted to the form's own message loop.
                IntPtr handle = form.Handle;
                form.BeginInvoke(new MethodInvoker(form.Show));
            });
            Form = form;
            // The client is a private field of the form, so it is taken by reflection.
            Client = RadioTests.Get<TurboVUi_Gateway_Client>(Form, "client");
            // Two zones and a connected radio show that the gateway's configuration has loaded,
            // not only the login.
            Assert.True(RadioTests.Until(() => Client.IsConnected() && Client.Zones.Length == 2 && Client.IsRadioConnected));
        }

        public void Dispose()
        {
            // The form closes on the UI thread before the gateway stops; the variable is cleared
            // so later test classes do not pick up the tone.
            UiThread.Run(Form.Close);
            Gateway.Stop();
            Environment.SetEnvironmentVariable("OBLERO_MIC_WAV", null);
        }
    }

    /// <summary>Jobs 8-19: the radio operated from the main window against the stand-in gateway.</summary>
    public class RadioTests : IClassFixture<RadioFixture>
    {
        readonly RadioFixture fx;
        readonly TurboVUi_Solo form;
        readonly TurboVUi_Gateway_Client client;

        public RadioTests(RadioFixture fx)
        {
            this.fx = fx;
            form = fx.Form;
            client = fx.Client;
            // Every test starts on the first (digital) channel of an idle, connected radio.
            if (client.Zone != 1 || client.Channel != 1)
                client.SelectZoneChannel(1, 1);
            // Waits for the radio to settle too, since an earlier test may have restarted it or
            // left a call running.
            Assert.True(Until(() => client.Zone == 1 && client.Channel == 1 && client.IsRadioConnected && client.CallDirection == CALL_DIRECTION.NONE));
            // Clears the target so every test begins at Unknown.
            On(() => Get<TurboVUi_User_Combobox>(form, "userComboBox").SelectedUser = User.CreateUnknownId());
        }

        /// <summary>
        /// Reads a private instance field by name; a misspelt name leaves GetField with null and
        /// fails with NullReferenceException.
        /// </summary>
        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        T Ui<T>(string field) => Get<T>(form, field);

        /// <summary>
        /// Runs read through UiThread.Run and hands back the value it captured, so controls are
        /// only read on the UI thread.
        /// </summary>
        static T On<T>(Func<T> read)
        {
            T value = default(T);
            UiThread.Run(() => value = read());
            return value;
        }

        static void On(Action act) => UiThread.Run(act);

        /// <summary>
        /// Evaluates the condition on the UI thread every 50 ms; returns true as soon as it holds,
        /// or false once the seconds have passed, leaving the assert to the caller.
        /// </summary>
        public static bool Until(Func<bool> condition, int seconds = 10)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!On(condition))
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Invokes a protected handler such as OnMouseDown directly with a left click at (5, 5), so
        /// buttons react as to a real press without mouse input.
        /// </summary>
        static void Mouse(Control c, string method)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        /// <summary>A WAV file of an 8000-peak 440 Hz tone, the microphone's input.</summary>
        public static string Tone(int seconds)
        {
            // A new file each call; 11025 Hz, 16-bit mono. Each float sample is 8000 / 32768 of
            // full scale, so the 16-bit peak is near 8000, and 3 seconds give 33075 samples.
            string path = Path.Combine(Path.GetTempPath(), "radio-mic-" + Guid.NewGuid() + ".wav");
            using (WaveFileWriter w = new WaveFileWriter(path, new WaveFormat(11025, 16, 1)))
                for (int i = 0; i < 11025 * seconds; i++)
                    w.WriteSample((float)(8000 * Math.Sin(2 * Math.PI * 440 * i / 11025) / 32768));
            return path;
        }

        static bool SamePixels(Image a, Image b)
        {
            Bitmap x = new Bitmap(a), y = new Bitmap(b);
            // Compares the top-left 16×16 pixels: i runs 0 to 255 with x = i % 16 and y = i / 16,
            // so i = 17 checks (1, 1). Both images need at least that size.
            return Enumerable.Range(0, 256).All(i => x.GetPixel(i % 16, i / 16) == y.GetPixel(i % 16, i / 16));
        }

        /// <summary>
        /// Casting to int before Math.Abs avoids the OverflowException Math.Abs throws on
        /// short.MinValue; an empty array gives 0 because Max would throw.
        /// </summary>
        static int Peak(short[] s) => s.Length == 0 ? 0 : s.Max(v => Math.Abs((int)v));

        string GatewayLog() => ReadGatewayLog(fx.Gateway);

        /// <summary>Reads the gateway's log while it may append to it (a plain read would make its append fail).</summary>
        internal static string ReadGatewayLog(Gateway gateway)
        {
            // FileShare.ReadWrite lets this open coexist with the gateway's writer; FileMode.Open
            // throws if gateway.log has not been created yet.
            using (StreamReader r = new StreamReader(new FileStream(Path.Combine(gateway.LogFolder, "gateway.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return r.ReadToEnd();
        }

        string PttText() => Ui<KryptonButton>("pttButton").Values.Text;

        /// <summary>Holds PTT for about a second; returns the caption it showed while keyed.</summary>
        string HoldPtt()
        {
            KryptonButton ptt = Ui<KryptonButton>("pttButton");
            On(() => Mouse(ptt, "OnMouseDown"));
            // The caption leaves "Push To Talk" once the call is keyed, which proves the press
            // took effect before the hold starts.
            Assert.True(Until(() => PttText() != "Push To Talk"));
            Thread.Sleep(1000);
            string caption = On(PttText);
            On(() => Mouse(ptt, "OnMouseUp"));
            // Waits for the release to finish so the next call starts idle.
            Assert.True(Until(() => PttText() == "Push To Talk"));
            return caption;
        }

        /// <summary>Holds PTT; returns the caption it showed and, in sent, the audio the gateway recorded of it.</summary>
        string HoldPtt(out short[] sent)
        {
            // Counted before keying so the new recording can be told apart by count.
            int files = Directory.GetFiles(fx.Gateway.LogFolder, "tx-*.wav").Length;
            string caption = HoldPtt();
            Assert.True(Until(() => Directory.GetFiles(fx.Gateway.LogFolder, "tx-*.wav").Length == files + 1));
            // The newest file by write time is this call's recording.
            string wav = Directory.GetFiles(fx.Gateway.LogFolder, "tx-*.wav").OrderBy(File.GetLastWriteTimeUtc).Last();
            // More than half a second at 11025 Hz is over 5512 samples; the file may still be
            // filling when it first appears.
            Assert.True(Until(() => AudioTests.ReadSamples(wav).Length > 11025 / 2));
            sent = AudioTests.ReadSamples(wav);
            return caption;
        }

        [Fact]
        public void MirroredRadio_SignalPictureShowsTheLevelAndDividerFollows()
        {
            PictureBox signal = Ui<PictureBox>("SignalStrength");
            // One at a time: the gateway's messages may be handled out of order.
            fx.Gateway.Command("indicator DIVIDER_LINE 0");
            Assert.True(Until(() => !Ui<TurboVUi.RadioControl.RadioControl>("radioControl").Display.ShowDivider));
            fx.Gateway.Command("indicator RSSI 2");
            // sig_2.png from the form's image list is the picture expected for level 2; comparing
            // pixels avoids depending on which Image instance is shown.
            Assert.True(Until(() => signal.Visible && SamePixels(signal.Image, Ui<ImageList>("SignalStrengthImageList").Images["sig_2.png"])));
            // Both indicators are set back to auto for the other tests that share this fixture.
            fx.Gateway.Command("indicator RSSI auto");
            fx.Gateway.Command("indicator DIVIDER_LINE auto");
        }

        [Fact]
        public void ChannelMenu_ListsTheZonesAndPickingAChannelMovesTheRadio()
        {
            ToolStripMenuItem menu = Ui<ToolStripMenuItem>("channelToolStripMenuItem");
            // The channel menu holds one item per zone, each with that zone's channels beneath it.
            Assert.Equal(new[] { "Zone 1", "Zone 2" }, On(() => menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            ToolStripMenuItem zone2 = On(() => (ToolStripMenuItem)menu.DropDownItems[1]);
            Assert.Equal(new[] { "North", "South", "Events" }, On(() => zone2.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));

            // Index 1 of zone 2 is "South", its channel 2.
            On(() => zone2.DropDownItems[1].PerformClick());
            Assert.True(Until(() => client.Zone == 2 && client.Channel == 2 && zone2.Checked && ((ToolStripMenuItem)zone2.DropDownItems[1]).Checked
                && Ui<TurboVUi.RadioControl.RadioControl>("radioControl").Display.DisplayText[0].Text == "South"));
            // Zone 1's item loses its check once zone 2 is picked.
            Assert.False(On(() => ((ToolStripMenuItem)menu.DropDownItems[0]).Checked));
        }

        [Fact]
        public void RadioMenu_ChecksFollowTheRadio_PowerRevertAndReboot()
        {
            ToolStripMenuItem scan = Ui<ToolStripMenuItem>("scanToolStripMenuItem"), low = Ui<ToolStripMenuItem>("lowToolStripMenuItem"),
                high = Ui<ToolStripMenuItem>("highToolStripMenuItem"), emergency = Ui<ToolStripMenuItem>("emergencyToolStripMenuItem");
            // The checks follow the radio's reported state rather than the click, hence the wait
            // with Until.
            On(() => scan.PerformClick());
            On(() => low.PerformClick());
            Assert.True(Until(() => scan.Checked && low.Checked && !high.Checked));

            // Emergency Revert ▸ Chan 3: the radio goes to channel 3 of its zone in emergency.
            On(() => Ui<ToolStripMenuItem>("chan3ToolStripMenuItem").PerformClick());
            Assert.True(Until(() => client.Channel == 3 && emergency.Checked));
            client.EmergencyRevert(1, 1, 1, 1, 1); // ends it in a second instead of after the menu's 30 s
            Assert.True(Until(() => client.Channel == 1 && !emergency.Checked));

            On(() => Ui<ToolStripMenuItem>("restartRadioToolStripMenuItem").PerformClick());
            Assert.True(Until(() => !client.IsRadioConnected));
            // The reboot first drops the radio, then it returns with scan and emergency cleared;
            // low power is undone afterwards by picking high.
            Assert.True(Until(() => client.IsRadioConnected && !scan.Checked && !emergency.Checked));
            On(() => high.PerformClick());
            Assert.True(Until(() => high.Checked && !low.Checked));
        }

        [Fact]
        public void FrontPanelKeys_PressTheRadiosButtons()
        {
            // "panel7" is searched among radioControl's descendants and Single fails if it is
            // missing or repeated; from channel 1 one press should give channel 2.
            Control channelUp = On(() => Ui<Control>("radioControl").Controls.Find("panel7", true).Single());
            On(() => Mouse(channelUp, "OnMouseDown"));
            On(() => Mouse(channelUp, "OnMouseUp"));
            Assert.True(Until(() => client.Channel == 2));
            // Front-panel keys carry the form's hotkey menu as their context menu.
            Assert.Same(Ui<ContextMenuStrip>("HotkeyMenu"), On(() => channelUp.ContextMenuStrip));
        }

        [Fact]
        public void PushToTalk_SendsTheMicrophoneToThePickedOrTypedRadio()
        {
            TurboVUi_User_Combobox combo = Ui<TurboVUi_User_Combobox>("userComboBox");
            string speaker = AudioTests.UseNewSpeakerFile();
            // Picking by name makes radio 1002 the target.
            On(() => combo.SelectByNameOrId("Unit 1002"));

            short[] sent;
            // While keyed, the caption shows the target's id and name.
            Assert.Equal("1002 Unit 1002", HoldPtt(out sent));
            Assert.True(Until(() => GatewayLog().Contains("audio from alice")));
            // The tone peaks near 8000, so above 6000 means the microphone reached the gateway
            // almost unscaled.
            Assert.True(Peak(sent) > 6000);
            // The speaker file was taken before keying, so any sound in it played during this
            // call.
            Assert.True(Peak(AudioTests.ReadSamples(speaker)) > 1000, "the key sound did not play");

            // A typed id that names no listed radio is called as typed.
            On(() => { combo.Text = "4242"; combo.SelectByNameOrId(combo.Text); });
            Assert.Equal("4242", HoldPtt());
        }

        [Fact]
        public void PushToTalk_OnAnAnalogChannelCallsTheDefault()
        {
            // Channel 3 of zone 1 is analog, where the target combo is hidden.
            client.SelectZoneChannel(1, 3);
            Assert.True(Until(() => client.ChannelType == CHANNEL_TYPE.ANALOG && !Ui<Control>("userComboBox").Visible));
            // With no target on an analog channel, the keyed caption reads "Unknown".
            Assert.Equal("Unknown", HoldPtt());
        }

        [Fact]
        public void Intercom_TransmitsAnIntercomCallAndTheButtonIsRedWhileKeyed()
        {
            KryptonButton intercom = Ui<KryptonButton>("intercomButton");
            On(() => Mouse(intercom, "OnMouseDown"));
            // Read without Until, so the red must already be set when the press is handled.
            Assert.Equal(Color.Red, On(() => intercom.StateNormal.Back.Color1));
            // The log line shows an intercom call reached the gateway with no target picked.
            Assert.True(Until(() => GatewayLog().Contains("transmit INTERCOM to Unknown by alice")));
            Thread.Sleep(500);
            On(() => Mouse(intercom, "OnMouseUp"));
            Assert.Equal(Color.Empty, On(() => intercom.StateNormal.Back.Color1));
            // Only the last "audio from alice" line counts, since earlier tests log their own; "
            // ends: " marks that stream as closed.
            Assert.True(Until(() => GatewayLog().Split('\n').Last(t => t.Contains("audio from alice")).Contains(" ends: ")));
        }

        [Fact]
        public void Receive_ACallPlaysAtTheSpeakerVolumeAndShowsOnThePttButton()
        {
            string speaker = AudioTests.UseNewSpeakerFile();
            // The gateway plays a one-second tone from 1001; the caption shows the call's group.
            fx.Gateway.Command("call 1001 tone 1");
            Assert.True(Until(() => PttText() == "1 All Units"));
            // Waiting for 8000 samples lets enough of the call land before its peak is taken.
            Assert.True(Until(() => PttText() == "Push To Talk" && AudioTests.ReadSamples(speaker).Length >= 8000));
            int full = Peak(AudioTests.ReadSamples(speaker));
            Assert.True(full > 4000);

            VolumeCtrl volume = Ui<VolumeCtrl>("speakerVolume");
            try
            {
                On(() => volume.Volume = 0.5f);
                speaker = AudioTests.UseNewSpeakerFile();
                fx.Gateway.Command("call 1001 tone 1");
                Assert.True(Until(() => client.CallDirection == CALL_DIRECTION.NONE && AudioTests.ReadSamples(speaker).Length >= 8000));
                // Half volume should roughly halve the peak: with full at 6000 the accepted range
                // is 2400 to 3600.
                Assert.InRange(Peak(AudioTests.ReadSamples(speaker)), full * 0.4, full * 0.6);
            }
            finally
            {
                // Restores full volume for the other tests sharing the form.
                On(() => volume.Volume = 1);
            }
        }

        [Fact]
        public void Replay_PlaysTheLastCallAgain()
        {
            fx.Gateway.Command("call 1003 tone 1");
            Assert.True(Until(() => client.CallDirection == CALL_DIRECTION.RX));
            Assert.True(Until(() => client.CallDirection == CALL_DIRECTION.NONE));
            // A short pause so playback of the call itself is over before the new speaker file is
            // taken, leaving that file to the replay alone.
            Thread.Sleep(300);
            string speaker = AudioTests.UseNewSpeakerFile();
            On(() => Ui<KryptonButton>("replayButton").PerformClick());
            Assert.True(Until(() => AudioTests.ReadSamples(speaker).Length >= 8000));
            Assert.True(Peak(AudioTests.ReadSamples(speaker)) > 4000);
        }

        [Fact]
        public void CallAlert_OnlyForAPickedRadio_SentAndARefusalHonks()
        {
            TurboVUi_User_Combobox combo = Ui<TurboVUi_User_Combobox>("userComboBox");
            KryptonButton alert = Ui<KryptonButton>("callAlertButton");
            // Disabled while the target is Unknown, as the constructor leaves it.
            Assert.False(On(() => alert.Enabled));
            On(() => combo.SelectByNameOrId("Unit 1002"));
            Assert.True(On(() => alert.Enabled));
            On(() => alert.PerformClick());
            Assert.Contains("call alert to 1002 Unit 1002: sent", GatewayLog());

            // While the radio restarts the gateway refuses the alert.
            client.ResetRadio();
            Assert.True(Until(() => !client.IsRadioConnected));
            string speaker = AudioTests.UseNewSpeakerFile();
            On(() => alert.PerformClick());
            Assert.Contains("call alert to 1002 Unit 1002: failed", GatewayLog());
            Assert.True(Until(() => Peak(AudioTests.ReadSamples(speaker)) > 1000), "no error honk");
            // Waits for the radio to return so following tests start connected.
            Assert.True(Until(() => client.IsRadioConnected));
        }

        [Fact]
        public void IncomingCallAlert_SoundsAndRaisesTheWindowUntilExited()
        {
            // Hidden first, so becoming visible proves the alert raised the window.
            On(() => form.Hide());
            string speaker = AudioTests.UseNewSpeakerFile();
            fx.Gateway.Command("alert 1001");
            Assert.True(Until(() => form.Visible));
            Assert.True(Until(() => AudioTests.ReadSamples(speaker).Length > 11025), "the alert sound does not go on");
            client.ForceExitCallAlert();
            Thread.Sleep(200);
            // Counted 200 ms after the exit and again 500 ms later; equal counts mean the sound
            // has stopped.
            int stopped = AudioTests.ReadSamples(speaker).Length;
            Thread.Sleep(500);
            Assert.Equal(stopped, AudioTests.ReadSamples(speaker).Length);
        }

        [Fact]
        public void Emergency_OneWindowPerUserWithTheAlarmUntilTheLastIsClosed()
        {
            string speaker = AudioTests.UseNewSpeakerFile();
            fx.Gateway.Command("emergency 1001");
            fx.Gateway.Command("emergency 1002");
            // The repeated 1001 emergency must not open a second window for that user.
            fx.Gateway.Command("emergency 1001");
            Func<EmergencyForm[]> windows = () => Application.OpenForms.OfType<EmergencyForm>().ToArray();
            Assert.True(Until(() => windows().Length == 2));
            // The pause gives the duplicate time to arrive, so a third window would be caught.
            Thread.Sleep(500);
            Assert.Equal(new ulong[] { 1001, 1002 }, On(() => windows().Select(w => w.User.id).OrderBy(i => i).ToArray()));
            Assert.True(Peak(AudioTests.ReadSamples(speaker)) > 1000);

            // Acknowledging one emergency leaves the alarm sounding for the other.
            On(() => windows().Single(w => w.User.id == 1001).Close());
            Thread.Sleep(200);
            int sounding = AudioTests.ReadSamples(speaker).Length;
            // At least 4000 more samples after the first close show the alarm still playing for
            // 1002.
            Assert.True(Until(() => AudioTests.ReadSamples(speaker).Length > sounding + 4000));

            On(() => windows().Single().Close());
            Thread.Sleep(200);
            // Same stop check as for the incoming call alert.
            int stopped = AudioTests.ReadSamples(speaker).Length;
            Thread.Sleep(500);
            Assert.Equal(stopped, AudioTests.ReadSamples(speaker).Length);
        }

        [Fact]
        public void TargetCombo_ListsTheGatewaysRadiosAndGroupsAndEnterPicksATypedNameOrId()
        {
            TurboVUi_User_Combobox combo = Ui<TurboVUi_User_Combobox>("userComboBox");
            string[] gateways = { "(Default)", "1 All Units", "1001 Unit 1001", "1002 Unit 1002", "1003 Unit 1003" };
            // Items arrive from the gateway, so wait for at least five.
            Assert.True(Until(() => combo.Items.Count >= 5));
            // Subset allows extra entries besides the gateway's own.
            Assert.Subset(new HashSet<string>(On(() => combo.Items.Cast<object>().Select(i => i.ToString()).ToArray())), new HashSet<string>(gateways));
            Func<string, ulong> enter = typed => On(() =>
            {
                combo.Text = typed;
                // Enter is simulated by calling OnKeyPress with '\r'.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { new KeyPressEventArgs('\r') });
                return combo.SelectedUser.id;
            });
            // Typed in lower case, yet it still picks "Unit 1002".
            Assert.Equal((ulong)1002, enter("unit 1002"));
            // A typed id picks the item with that id, not group 1 whose id it starts with.
            Assert.Equal((ulong)1003, enter("1003"));
        }

        [Fact]
        public void Volumes_SpeakerMuteSilencesMicVolumeAndItsMinimumReachTransmitAndTheMeterMoves()
        {
            VolumeCtrl speakerVolume = Ui<VolumeCtrl>("speakerVolume");
            MicVolumeCtrlWrapper micVolume = Ui<MicVolumeCtrlWrapper>("micVolume");
            MicrophoneDeviceSoloSettings mic = GlobalClientSettings.ClientSettings.InputDeviceSettings;
            // Both settings are saved so finally can restore them for the other tests sharing the
            // form.
            bool software = mic.UseSoftwareVolumeControl;
            int minimum = mic.MinMic;
            try
            {
                // Double-clicking the speaker slider's first child mutes it, seen as RadioVolume
                // 0.
                On(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(speakerVolume.Controls[0], new object[] { EventArgs.Empty }));
                Assert.Equal(0f, GlobalClientSettings.ClientSettings.RadioVolume);
                string speaker = AudioTests.UseNewSpeakerFile();
                fx.Gateway.Command("call 1001 tone 1");
                Assert.True(Until(() => client.CallDirection == CALL_DIRECTION.RX));
                Assert.True(Until(() => client.CallDirection == CALL_DIRECTION.NONE && AudioTests.ReadSamples(speaker).Length >= 8000));
                // With the speaker muted, the received call writes only silence.
                Assert.Equal(0, Peak(AudioTests.ReadSamples(speaker)));

                On(() => micVolume.Volume = 0.5f);
                // ClientVolumePercent follows the mic slider to within two decimals.
                Assert.Equal(0.5f, TurboVUi_Gateway_Client.ClientVolumePercent, 2);

                // Software volume with a minimum of 50 %: the slider at the bottom sends the microphone at about sqrt(0.5).
                mic.UseSoftwareVolumeControl = true;
                mic.MinMic = 50;
                // SetClientSettings applies the changed microphone settings before the slider
                // drops to 0.
                On(() => { form.SetClientSettings(); micVolume.Volume = 0; });
                short[] sent;
                HoldPtt(out sent);
                // sqrt(0.5) × 8000 ≈ 5657, inside 3500 to 7000.
                Assert.InRange(Peak(sent), 3500, 7000);

                // The meter's level calculator is a private field of micVUMeter.
                CalculateAudioLevel meter = Get<CalculateAudioLevel>(Ui<Shared.MiniVUMeter>("micVUMeter"), "levelCalculator");
                KryptonButton ptt = Ui<KryptonButton>("pttButton");
                On(() => Mouse(ptt, "OnMouseDown"));
                // The release waits for the call's TX status, so its NONE cannot be handled before it.
                Assert.True(Until(() => meter.GetAverageGraph() > 0 && client.CallDirection == CALL_DIRECTION.TX));
                On(() => Mouse(ptt, "OnMouseUp"));
            }
            finally
            {
                mic.UseSoftwareVolumeControl = software;
                mic.MinMic = minimum;
                // Reapplies the restored settings and full volumes on the UI thread.
                On(() => { form.SetClientSettings(); speakerVolume.Volume = 1; micVolume.Volume = 1; });
            }
        }
    }
}
