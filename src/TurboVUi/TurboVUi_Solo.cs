/*
 * Drives the window for one radio session. Events from the gateway client and the HID device
 * arrive off the UI thread, are turned into display lines, LED and signal states, and menu checks,
 * and are pushed to the controls through UIHandler.Instance.Invoke. Mouse and menu input goes the
 * other way, through RadioTransmit (PTT and intercom audio) and the client (zone and channel,
 * power, scan, monitor, emergency, call alert). The form's state is shared between these handlers:
 * leftMouseDown pairs a PTT press with its release, shouldExit stops the test loop, and
 * SetClientSettings copies GlobalClientSettings into the sound, audio and client objects. It also
 * pulls a minute count out of notice text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Shared;
using System.Threading;
using SelvoRix;
using HotkeyLib;
using TurboVUi.RadioControl;
using System.Threading.Tasks;
using ClientSettingsLib;
using HIDLib;
using TurboVUiAudioLib;
using ComponentFactory.Krypton.Toolkit;
using FileLogLib;

namespace TurboVUi
{
    public partial class TurboVUi_Solo : BrandedForm
    {
        /// <summary>
        /// delegate used to push a button with mouse arguments from another thread
        /// </summary>
        private delegate void PushButtonDel(object sender, MouseEventArgs e);

        /// <summary>
        /// This function returns minutes until an activation expires based on the 
        /// message that it gets.  
        /// 
        /// The hardcoded strings should only be used as a backup to know which message
        /// this is that this function is translating. If something should be changed
        /// it would be far easier to change the message here given the style of
        /// responses that the Android and iOS applications use, we could have
        /// changed the message to end differently but it would be far more work than 
        /// modifying the code. I'll mark all of the non-code things that need 
        /// to be in sync with TurboVUi_Gateway_Client so that the change is much much
        /// easier to find.
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        private int getTimeoutMinutesFromMessage(NotifyMessageType messageType, string msg)
        {
            // Fallback result. It is returned unchanged for any other message type, and when the
            // number can't be found in the text.
            int timeoutMinutes = 5;

            switch (messageType)
            {
                // Each case passes the sentence position, the word position, the default of 5 and
                // the exclusive bounds 0 and 60 for where the number sits in that notice.
                case NotifyMessageType.GatewayActivationExpired:
                    timeoutMinutes = GetIntegerFromParagraph(msg, 3, 9, 5, 0, 60);
                    break;
                case NotifyMessageType.DemoTimeout:
                    timeoutMinutes = GetIntegerFromParagraph(msg, 0, 10, 5, 0, 60);
                    break;
                case NotifyMessageType.ExceededMaximumClientLicenses:
                    timeoutMinutes = GetIntegerFromParagraph(msg, 1, 9, 5, 0, 60);
                    break;
            }

            return timeoutMinutes;
        }

        /// <summary>
        /// Splits the paragraph into sentences and then words, and parses the chosen word as an
        /// integer. The parsed value is used only if it lies strictly between minValue and
        /// maxValue. Any missing sentence, missing word, empty token, parse failure or out-of-range
        /// value gives defaultValue. For example, with maxValue 60 a parsed 60 is rejected. A null
        /// paragraph isn't handled.
        /// </summary>
        private int GetIntegerFromParagraph(string paragraphText, int sentenceIndex, int wordIndex, int defaultValue, int minValue, int maxValue)
        {
            int timeoutMinutes = defaultValue;
            // Removing " \n" joins lines, and turning ". " into "." keeps a leading blank out of
            // each sentence. Worked example: "Wait. Retry in 7 min." with sentence 1 and word 2
            // gives the sentences "Wait", "Retry in 7 min" and "". Word 2 is then "7", which is
            // returned because 0 < 7 < 60.
            string[] sentences = paragraphText.Replace(" \n", "").Replace(". ", ".").Split('.');
            if (sentences.Length > sentenceIndex)
            {
                string sentence = sentences[sentenceIndex];
                // The trailing empty item left after the final period lands here and returns the
                // default.
                if (!string.IsNullOrEmpty(sentence))
                {
                    string[] words = sentence.Split(' ');
                    if (words.Length > wordIndex)
                    {
                        string posible = words[wordIndex];
                        if (!string.IsNullOrEmpty(posible))
                        {
                            int intPosible = defaultValue;
							if (
                                int.TryParse(posible, out intPosible) &&
                                intPosible > minValue && intPosible < maxValue)
                            {
                                timeoutMinutes = intPosible;
                            }
                        }
                    }
                }
            }
            return timeoutMinutes;
        }

        #region methods

        /// <summary>
        /// Reapplies the monitor, scan, emergency and channel-type state from the client onto the
        /// menus.
        /// </summary>
        private void ResetGUI()
        {
            UIHandler.Instance.Invoke( new MethodInvoker(() => 
            {

            }));
            UpdateFeatures();
        }

        /// <summary>
        /// Thread safe set button color.
        /// </summary>
        /// <param name="button"></param>
        /// <param name="back"></param>
        /// <param name="border"></param>
        private void SetButtonColor(KryptonButton button, Color back, Color border)
        {
            // Krypton state objects belong to the UI thread, so callers on other threads can use
            // this directly.
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                button.StateNormal.Back.Color1 = back;
                button.StateNormal.Border.Color1 = border;
            }));
        }

        private void hotKeys_OnHotkeyActivated()
        {
            // A hotkey only brings the window forward when the user setting allows it.
            if (ClientSettingsLib.GlobalClientSettings.ClientSettings.VisibleOnHotkey)
            {
                MakeVisible();
            }
        }

        /// <summary>
        /// Forwards the zone and channel IDs picked from a menu item to the client. The menu check
        /// marks change later, when the client raises its zone/channel state event.
        /// </summary>
        void item_OnMenuSelectZoneChannel(ushort zone, ushort chan)
        {
            client.SelectZoneChannel(zone,chan);
        }

        /// <summary>
        /// Converts the radio's display lines into TextDisplayParams off the UI thread, then hands
        /// the finished list to the UI thread. The radio face and the history form each get their
        /// own array from ToArray.
        /// </summary>
        private void client_OnDisplayChange(RadioDisplayLineMsg[] lines)
        {
            List<TextDisplayParams> dispLines = new List<TextDisplayParams>();
            foreach(RadioDisplayLineMsg l in lines)
            {
                TextDisplayParams newDispLine = new TextDisplayParams();
                newDispLine.Text = l.Text;
                // A value that matches none of the checks leaves the field at its default.
                if (l.Style.Size == TextSize.Small) { newDispLine.Size = TextDisplaySize.Small; }
                if (l.Style.Size == TextSize.Medium) { newDispLine.Size = TextDisplaySize.Medium; }
                if (l.Style.Size == TextSize.Large) { newDispLine.Size = TextDisplaySize.Large; }

                if (l.Style.Align == TextAlign.Left) { newDispLine.Align = TextDisplayAlign.Left; }
                if (l.Style.Align == TextAlign.Right) { newDispLine.Align = TextDisplayAlign.Right; }
                if (l.Style.Align == TextAlign.Center) { newDispLine.Align = TextDisplayAlign.Center; }

                // Bold and Inverted are set when their flag bit is present in Style.Flags,
                // whatever other bits are set.
                newDispLine.Bold = (l.Style.Flags & RadioDisplayStyleFlagsMsgEnum.Bold) != RadioDisplayStyleFlagsMsgEnum.None;
                newDispLine.Inverted = (l.Style.Flags & RadioDisplayStyleFlagsMsgEnum.Invert) != RadioDisplayStyleFlagsMsgEnum.None;

                dispLines.Add(newDispLine);
            }

            UIHandler.Instance.Invoke(new MethodInvoker(() =>
                { 
                    this.radioControl.Display.DisplayText = dispLines.ToArray();
                    this.recentHistoryForm.UpdateRadioDisplay(dispLines.ToArray());
                }));
        }

        private void client_OnCallStatusChange(TurboVUi_Gateway_Client client,  CALL_DIRECTION dir, User toUser, User fromUser, uint group, byte priority)
        {
            // Writes the call details to the console. An extra blank line marks the end of a call.
            System.Console.WriteLine(dir.ToString());
            System.Console.WriteLine("TO: " + toUser.ToString());
            System.Console.WriteLine("FROM: " + fromUser.ToString());
            System.Console.WriteLine("GROUP: " + group.ToString());
            System.Console.WriteLine();
            if (dir == CALL_DIRECTION.NONE) { System.Console.WriteLine(); }

            // UpdateFeatures marshals its own UI work, so it is called outside the Invoke below.
            UpdateFeatures();

            // The PTT button caption shows the target of the call, and "Push To Talk" once it ends.
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                SetButtonText(pttButton, dir == CALL_DIRECTION.NONE ? "Push To Talk" : toUser.ToString(), "");
                UpdateCallAlertControls();
            }));
        }

        /// <summary>
        /// A single line is shown when text2 is null or empty; otherwise the two texts are stacked
        /// on two lines.
        /// </summary>
        private void SetButtonText(KryptonButton button, string text1, string text2)
        {
            if (string.IsNullOrEmpty(text2))
            {
                button.Values.Text = text1;
                return;
            }
            button.Values.Text = text1 + "\n" + text2;
        }

        /// <summary>
        /// Starts the alert tone and raises the window for an incoming call alert.
        /// </summary>
        void client_OnCallAlert(TurboVUi_Gateway_Client client, User user)
        {
            TurboVUi_Sounds.StartCallAlert();
            MakeVisible();
        }

        private void client_OnIndicatorUpdate(INDICATOR_ID id, byte value)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
                {
                    UpdateIndicator(id, value);
                }));
        }

        /// <summary>
        /// Maps raw indicator values to LED modes; each LED has its own blink codes. Green: 1 is on
        /// and 8 blinks. Yellow: 1 is on, 3 or 7 blink. Red: 1 is on and 6 blinks. Any other value
        /// turns that LED off. Must run on the UI thread, as client_OnIndicatorUpdate does.
        /// </summary>
        private void UpdateIndicator(INDICATOR_ID id, byte value)
        {
            if (id == INDICATOR_ID.GREEN_LED)
            {
                if(value == 1) { radioControl.LedStatus.GreenLedMode = LEDMode.On; } 
                else if(value == 8) { radioControl.LedStatus.GreenLedMode = LEDMode.Blink; }
                else { radioControl.LedStatus.GreenLedMode = LEDMode.Off; }
            }
            else if (id == INDICATOR_ID.YELLOW_LED)
            {
                if (value == 1) { radioControl.LedStatus.YellowLedMode = LEDMode.On; }
                else if (value == 7 || value == 3) { radioControl.LedStatus.YellowLedMode = LEDMode.Blink; }
                else  { radioControl.LedStatus.YellowLedMode = LEDMode.Off; }
            }
            if (id == INDICATOR_ID.RED_LED)
            {
                if (value == 1) { radioControl.LedStatus.RedLedMode = LEDMode.On; }
                else if (value == 6) { radioControl.LedStatus.RedLedMode = LEDMode.Blink; }
                else  { radioControl.LedStatus.RedLedMode = LEDMode.Off; }
            }
            if (id == INDICATOR_ID.RSSI)
            {
                // The signal level is capped at 5 so it picks an image that exists. Value 3 picks
                // "sig_3.png"; value 9 also picks "sig_5.png".
                string level = (value > 5) ? "5" : value.ToString(); 
                SignalStrength.Image = SignalStrengthImageList.Images["sig_" + level + ".png"];
                SignalStrength.Visible = true;
            }
            else if (id == INDICATOR_ID.DIVIDER_LINE)
            {
                radioControl.Display.ShowDivider = (value == 1);
            }
        }



        /// <summary>
        /// Scan, monitor, power and emergency menu checks are set only from these client events.
        /// Their click handlers just send requests.
        /// </summary>
        void client_OnMonitorStateChange(bool enabled)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                monitorToolStripMenuItem.Checked = enabled;
            }));
        }

        void client_OnScanStateChange(bool enabled)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                scanToolStripMenuItem.Checked = enabled;
            }));
        }

        void client_OnPwrStateChange(XCMP_PWR_LEVEL level)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                // Each power level checks at most one item; a level other than LOW or HIGH clears
                // both.
                lowToolStripMenuItem.Checked = level == XCMP_PWR_LEVEL.LOW;
                highToolStripMenuItem.Checked = level == XCMP_PWR_LEVEL.HIGH;
            }));
        }

        void client_OnEmergencyStateChange(bool enabled)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                emergencyToolStripMenuItem.Checked = enabled;
            }));
        }

        void client_OnEmergencyReceive(TurboVUi_Gateway_Client client, User user)
        {
            // Emergency alerts go to the emergency form controller with this form as owner.
            emergencyFormController.ShowEmergency(user, this);
        }

        /// <summary>
        /// Rebuilds the zone/channel menu from a new zone list, then reruns the state handler with
        /// the client's current zone and channel. That way the new items get their check marks,
        /// which needs the items to exist first.
        /// </summary>
        void client_OnChannelZoneNameUpdate(Zone[] zones)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                this.recentHistoryForm.SetZoneDataSource(new BindingSource(zones, null));
                // Clearing first stops repeated name updates from piling up duplicate zone menus.
                channelToolStripMenuItem.DropDownItems.Clear();
                foreach (Zone z in zones)
                {
                    ZoneToolStripMenuItem zoneItem = new ZoneToolStripMenuItem(z);
                    zoneItem.OnMenuSelectZoneChannel += item_OnMenuSelectZoneChannel;
                    channelToolStripMenuItem.DropDownItems.Add(zoneItem);
                }
                // New menu items are created with default fonts, so the form font is applied again
                // after adding them.
                setFormFont();
            }));

            client_OnChannelZoneStateChange(client.Channel, client.Zone, client.ChannelType);
        }

        /// <summary>
        /// Syncs the history form and the menu checks with the active zone and channel.
        /// </summary>
        void client_OnChannelZoneStateChange(ushort chan, ushort zone, CHANNEL_TYPE type)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                this.recentHistoryForm.setZone(zone);
                this.recentHistoryForm.setChannel(chan);
                foreach (ZoneToolStripMenuItem zoneItem in channelToolStripMenuItem.DropDownItems)
                {
                    zoneItem.Checked = zoneItem.zone.id == zone;
                    // A channel is checked only inside the checked zone. With zone 2 and channel
                    // 5, channel 5 under zone 1 stays unchecked.
                    foreach (ChannelToolStripMenuItem chanItem in zoneItem.DropDownItems)
                        chanItem.Checked = zoneItem.Checked && chanItem.channel.id == chan;
                }
                UpdateCallAlertControls();
            }));

            UpdateFeatures();
        }

        /// <summary>
        /// Reads the current states from the client, not from event arguments, so the menus match
        /// the client even if an event was missed.
        /// </summary>
        private void UpdateFeatures()
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                monitorToolStripMenuItem.Checked = client.MonitorState;
                scanToolStripMenuItem.Checked = client.ScanState;
                emergencyToolStripMenuItem.Checked = client.EmergencyState;
                recentHistoryForm.SetChannelType(client.ChannelType);
            }));
        }

        private void hidDeviceManager_OnButtonStateChange(HIDButtonState buttonState)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                // Plays the mute or unmute cue to match the HID device's mute state.
                if (buttonState.Mute)
                {
                    TurboVUi_Sounds.StartSound(TurboVUi_Sounds.SoundType.MUTE);
                }
                else
                {
                    TurboVUi_Sounds.StartSound(TurboVUi_Sounds.SoundType.UNMUTE);
                }
            }));
        }

        /// <summary>
        /// A left press stops other sounds, plays the key tone on a worker task so the UI isn't
        /// held up, and starts a radio transmission. A right press opens the hotkey menu, but not
        /// while a left-button transmission is in progress.
        /// </summary>
        private void pttButton_MouseDown(object sender, MouseEventArgs e)
        {
            StopAllSounds();
		    if(e.Button == MouseButtons.Left)
			{
                System.Threading.Tasks.Task.Run(() => TurboVUi_Sounds.PlayKey());
                // Set before transmitting so MouseUp knows a transmission was started and must be
                // ended.
                leftMouseDown = true;
                // Analog channels keep this unknown target; only digital channels take a target
                // from the user box.
                User toUser = User.CreateUnknownId();
                /// get from the users selection
                if (client.ChannelType == CHANNEL_TYPE.DIGITAL || client.ChannelType == CHANNEL_TYPE.DIGITALANDANALOG)
                {
                    toUser = userComboBox.SelectedUser;
                    /// check to see if the user is unknown which means we enter a string but do not pick an item which is fine if we have a 
                    /// valid ID but we are allowing the user to send unknown all call as well which are 1-1024
                    if (toUser.id == 0)
                    {
                        // If the typed text doesn't parse, id stays 0. Typing "1024" sends to
                        // radio ID 1024.
                        ulong id = 0;
                        ulong.TryParse(userComboBox.Text, out id);
                        toUser = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, id, "");
                    }
                }

                RadioTransmit.Transmit(AUDIO_DIRECTION.TRANSMIT_RADIO_TO, toUser, null);
			}else if(e.Button == MouseButtons.Right && !leftMouseDown)
			{
                HotkeyMenu.Show(pttButton, e.X, e.Y);
            }
		}

        /// <summary>
        /// Ends the transmission on release of any button, but only if a left press started one.
        /// The flag is then cleared so a second release does nothing.
        /// </summary>
        void pttButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (leftMouseDown)
            {
                leftMouseDown = false;
                //PTT end.
                RadioTransmit.EndTransmit();
            }
        }

        /// <summary>
        /// Used to dispatch messages that are winforms message guaranteed, shouldn't be used to
        /// display graphics.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="prop"></param>
        /// <param name="value"></param>
        public void SetProperty(Control ctrl, string prop, object value)
        {
            // Sets a property by name through reflection. prop must name a public property of
            // ctrl's type, and value must fit its type.
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                ctrl.GetType().GetProperty(prop).SetValue(ctrl, value, null);
            }));
        }

        /// <summary>
        /// Intercom audio has no target user. The button turns red while held.
        /// </summary>
        private void intercomButton_MouseDown(object sender, MouseEventArgs e)
        {
            StopAllSounds();
            if (e.Button == MouseButtons.Left)
            {
                System.Threading.Tasks.Task.Run(() => TurboVUi_Sounds.PlayKey());
                RadioTransmit.Transmit(AUDIO_DIRECTION.INTERCOM, User.CreateUnknownId(), null);
                SetButtonColor(intercomButton, Color.Red, Color.DarkRed);
            }
        }

        private void intercomButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Color.Empty drops the press colors, so the button shows its normal look again.
                SetButtonColor(intercomButton, Color.Empty, Color.Empty);
                RadioTransmit.EndTransmit();
            }
        }


        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShutDown(true);
        }

        /// <summary>
        /// Stores the exit flags before Close so the closing path can read them. shouldExit also
        /// ends the TestingThread loop.
        /// </summary>
        private void ShutDown(bool promptForExit)
        {
                this.promptForExit = promptForExit;
                shouldExit = true;
                Close();
                Thread.Sleep(100);
        }

        #endregion

        #region Tray menu

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The current session is only replaced after the user confirms with OK.
            if (KryptonMessageBox.Show(this, "Disconnect current session?", "Disconnect", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                ShowConnectionDialog(false);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the config form on its About view. Settings are reapplied only on OK, but the
            // font is always refreshed.
            ClientConfigForm clientConfig = new ClientConfigForm();
            clientConfig.StartPosition = FormStartPosition.CenterParent;
            clientConfig.ShowAbout();
            if (clientConfig.ShowDialog(this) == DialogResult.OK)
            {
                SetClientSettings();
            }
            setFormFont();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShutDown(true);
        }

        /// <summary>
        /// Finds which control opened the context menu and gives it a hotkey name by its control
        /// name. A control not in the list gets an empty name.
        /// </summary>
        private void setHotkeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ContextMenuStrip owner = (ContextMenuStrip)((ToolStripMenuItem)sender).Owner;
            string hotkeyName = "";
            Control source = owner.SourceControl ?? pttButton; // PTT shows the menu with Show(control, x, y), which leaves SourceControl unset under Mono
            switch (source.Name)
            {
                case "panel1":
                    hotkeyName = "Menu Button";
                    break;
                case "panel2":
                    hotkeyName = "Left Button";
                    break;
                case "panel3":
                    hotkeyName = "Right Button";
                    break;
                case "panel4":
                    hotkeyName = "Back Button";
                    break;
                case "panel6":
                    hotkeyName = "OK Button";
                    break;
                case "panel7":
                    hotkeyName = "Channel Up";
                    break;
                case "panel8":
                    hotkeyName = "Channel Down";
                    break;
                case "panel9":
                    hotkeyName = "P1";
                    break;
                case "panel10":
                    hotkeyName = "P2";
                    break;
                case "panel11":
                    hotkeyName = "P3";
                    break;
                case "panel12":
                    hotkeyName = "P4";
                    break;
                case "pttButton":
                    hotkeyName = "PTT";
                    break;
                case "intercomButton":
                    hotkeyName = "Intercom";
                    break;
                case "replayButton":
                    hotkeyName = "Replay";
                    break;
            }

            // Binds the hotkey for both press and release, so held buttons such as PTT behave as
            // held.
            hotKeys.SetHotkey(source, HotkeyLib.HOTKEY_EVENTS.MOUSE_UP_DOWN, hotkeyName);
        }

        private void replayButton_Click(object sender, EventArgs e)
        {
            recentHistoryForm.ReplayLastAudioStream();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Restores the window, then centers it on the primary screen.
        /// </summary>
        private void centerWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            // DoEvents and the pause let the restore take effect, so Width and Height are read
            // from the restored window. On a 1920x1080 screen, a 400x600 window goes to (760,
            // 240).
            Application.DoEvents();
            Thread.Sleep(100);
            var width = Screen.PrimaryScreen.Bounds.Width;
            var height = Screen.PrimaryScreen.Bounds.Height;
            var x = (width / 2) - (this.Width / 2);
            var y = (height / 2) - (this.Height / 2);
            this.Location = new Point(x, y);
        }

        #endregion

        #region top menu
        private void changePasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewPasswordForm form = new NewPasswordForm(client);
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog(this);
        }

        private void gatewayConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ServerSettingsForm serverForm = new ServerSettingsForm(client);
            serverForm.StartPosition = FormStartPosition.CenterParent;
            serverForm.ShowDialog(this);
        }

        private void updateLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivationForm activationForm = new ActivationForm(client);
            activationForm.ShowDialog(this);
        }

        private void clientConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the About path, settings are reapplied here whatever the dialog result.
            new ClientConfigForm() { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
            SetClientSettings();
            setFormFont();
        }

        #endregion

        #region preprocessor (client settings)

        /// <summary>
        /// Copies GlobalClientSettings into the form, the sound player, the transmit path and the
        /// client. It runs after each config dialog, so every step must be safe to repeat.
        /// </summary>
        public void SetClientSettings()
        {
            this.TopMost = GlobalClientSettings.ClientSettings.AlwaysOnTop;
            TurboVUi_Sounds.Volume = ClientSettingsLib.GlobalClientSettings.ClientSettings.EffectsVolume;
            TurboVUi_Sounds.SetDeviceId(WaveDeviceLookup.GetOutputDeviceInfo(ClientSettingsLib.GlobalClientSettings.ClientSettings.OutputAudioDevice).DirectSoundId);
            /// this is limited to the range of the wave device
            RadioTransmit.InputDeviceSettings = GlobalClientSettings.ClientSettings.InputDeviceSettings;
            // The list starts with just the configured input device. The helper then returns the
            // list it keeps as existing devices.
            this.MicrophoneDevices = new List<MicrophoneDeviceSoloSettings>();
            MicrophoneDevices.Add(RadioTransmit.InputDeviceSettings);

            MicrophoneDevicesSoloHelper microphoneDevicesSoloHelper = new MicrophoneDevicesSoloHelper();
            MicrophoneDevices = microphoneDevicesSoloHelper.GetExistingMicrophoneDevicesList(MicrophoneDevices.ToArray(), null);

            SelectWaveInDeviceSettingsByMicrophoneDeviceSoloSettings(RadioTransmit.InputDeviceSettings); 

            if (GlobalClientSettings.ClientSettings.EnablePCCrossMute)
            {
                // The cast keeps only the low byte in unchecked context; a CrossMuteID of 300
                // becomes 44. A cross-mute ID of 0 is used when cross-mute is off.
                client.CrossMuteId = (byte)GlobalClientSettings.ClientSettings.CrossMuteID;
            }
            else
            {
                client.CrossMuteId = 0;
            }

            /// Switching between Speex and Wideband 16Khz Audio
            if (TurboVUi_Gateway_Client.AudioFormatCompression != GlobalClientSettings.ClientSettings.AudioFormatCompression)
            {
                TurboVUi_Gateway_Client.AudioFormatCompression = GlobalClientSettings.ClientSettings.AudioFormatCompression;
                if (client != null)
                    client.Disconnect();
            }
        }
        #endregion

        /// <summary>
        /// Loops until shouldExit. Every 10 to 20 seconds it presses PTT, holds it for 2 to 4
        /// seconds and releases it.
        /// </summary>
        private void TestingThread()
        {
            Random random = new Random();
            while (!shouldExit)
            {
                Thread.Sleep(random.Next(10000, 20000));
                int action = random.Next(1, 1);
                if (action == 1)
                {
                    // The handlers touch controls, so Invoke runs them on the form's thread; the
                    // sender is null.
                    this.Invoke(new PushButtonDel(pttButton_MouseDown), new object[] { null, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0) });
                    Thread.Sleep(random.Next(2000, 4000));
                    this.Invoke(new PushButtonDel(pttButton_MouseUp), new object[] { null, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0) });
                }
                if (action == 2)
                {
                    intercomButton_MouseDown(null, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
                    Thread.Sleep(random.Next(2000, 4000));
                    intercomButton_MouseUp(null, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
                }
            }
        }

        private void IndicatorHover_MouseHover(object sender, EventArgs e)
        {
               
        }

        private void textMessagingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            textMessagingForm.Show();
            textMessagingForm.WindowState = FormWindowState.Normal;
        }

        private void activeUsersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            activeUsersForm.StartPosition = FormStartPosition.CenterParent;
            // Centers the users window over this form. A 600x400 form at (100,100) with a 200x100
            // window gives (300, 250).
            activeUsersForm.Location = new Point(this.Location.X + (this.Width - activeUsersForm.Width) / 2, this.Location.Y + (this.Height - activeUsersForm.Height) / 2);
            activeUsersForm.Show();
            activeUsersForm.WindowState = FormWindowState.Normal;
        }

        private void eventHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            recentHistoryForm.Show();
            recentHistoryForm.WindowState = FormWindowState.Normal;
            recentHistoryForm.RefreshItems();
        }

        private void lowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            client.SetPwrState(XCMP_PWR_LEVEL.LOW);
        }

        private void highToolStripMenuItem_Click(object sender, EventArgs e)
        {
            client.SetPwrState(XCMP_PWR_LEVEL.HIGH);
        }

        private void scanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Requests the opposite of the current check. The check itself follows
            // client_OnScanStateChange; monitor and emergency work the same way.
            client.SetScanState(!scanToolStripMenuItem.Checked);
        }

        private void monitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            client.SetMonitorState(!monitorToolStripMenuItem.Checked);
        }

        private void restartRadioToolStripMenuItem_Click(object sender, EventArgs e)
        {
            client.ResetRadio();
        }

        private void emergencyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            client.SetEmergencyState(!emergencyToolStripMenuItem.Checked);
        }

        private void emergencyButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Timer tick that reports connection state. Gateway loss comes before radio loss, and the
        /// clock shows gateway time in local time only while connected.
        /// </summary>
        private void ConnectionStatus_Tick(object sender, EventArgs e)
        {
            if (client != null)
            {
                if (!client.IsConnected())
                {
                    statusLabel.Text = "Not Connected to gateway";
                    statusLabel.StateCommon.ShortText.Color1 = Color.Red;
                }
                else if (!client.IsRadioConnected)
                {
                    statusLabel.Text = "Radio not found";
                    statusLabel.StateCommon.ShortText.Color1 = Color.Red;
                }
                else
                {
                    statusLabel.Text = "Connected";
                    statusLabel.StateCommon.ShortText.Color1 = Color.Green;
                }

                if (client.IsConnected())
                {
                    timeLabel.Text = client.GatewayTime.ToLocalTime().ToLongTimeString();
                }
                else
                {
                    timeLabel.Text = "--:--:--";
                }
            }
        }

        /// <summary>
        /// Call alerts go only to a chosen individual user with a nonzero ID, not to a group. If
        /// the client refuses the alert, an error honk plays.
        /// </summary>
        private void callAlertButton_Click(object sender, EventArgs e)
        {
            User toUser = userComboBox.SelectedUser;
            if (toUser.id != 0 && !toUser.isGroup)
            {
                if (!client.CallAlert(toUser))
                    TurboVUi_Sounds.PlayErrorHonk();
            }
        }

        private void browseHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // OnShow runs before Show, so the form has prepared its content before it becomes
            // visible.
            browseHistoryForm.OnShow();
            browseHistoryForm.Show();
            browseHistoryForm.WindowState = FormWindowState.Normal;
        }
    }
}
