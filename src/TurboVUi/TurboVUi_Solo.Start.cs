/*
 * Builds the program's parts (audio, gateway client, transmit, hotkeys, headset, the view windows),
 * subscribes the client's events, and runs the session: the connect dialog when the form is shown
 * and again when the link drops, the gateway's licence notices, the tray icon and closing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ClientSettingsLib;
using ComponentFactory.Krypton.Toolkit;
using FileLogLib;
using HIDLib;
using HotkeyLib;
using Shared;
using TurboVUiAudioLib;

namespace TurboVUi
{
    public partial class TurboVUi_Solo
    {
        private CommandLineArgs cmdLineArgs;
        /// <summary>
        /// May be null; Shown checks it before closing the splash.
        /// </summary>
        private SplashScreen splashScreen;

        private IAudio audio;
        private TurboVUiAudioManager audioManager;
        private TurboVUi_Gateway_Client client;
        private RadioTransmit RadioTransmit;
        private HotkeyManager hotKeys;
        private HIDDeviceManager hidDeviceManager;
        private EmergencyFormController emergencyFormController;

        private RecentHistoryForm recentHistoryForm;
        private TextMessagingForm textMessagingForm;
        private ActiveUsersForm activeUsersForm;
        private BrowseHistoryForm browseHistoryForm;

        private List<MicrophoneDeviceSoloSettings> MicrophoneDevices;
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Each licence notice replaces this timer, so only the countdown of the latest notice
        /// runs.
        /// </summary>
        private System.Windows.Forms.Timer noticeTimer;

        /// <summary>
        /// Once set, hide-to-tray is bypassed, and no new connect dialog or licence notice is
        /// handled.
        /// </summary>
        private bool shouldExit;
        /// <summary>
        /// When set, closing asks for confirmation; answering No clears both this flag and
        /// shouldExit.
        /// </summary>
        private bool promptForExit;
        private bool leftMouseDown;
        /// <summary>
        /// Holds the text of the latest recognised licence notice, which the timeout popups
        /// display.
        /// </summary>
        private string lastServerMessageSummary = "";
        /// <summary>
        /// Set while the connect dialog is up, so the disconnects it causes do not open another one.
        /// </summary>
        private bool connectionDialogShown;
        /// <summary>
        /// The command-line login fills only the first dialog.
        /// </summary>
        private bool commandLineUsed;

        public TurboVUi_Solo(CommandLineArgs cmdLineArgs, SplashScreen splashScreen)
        {
            this.cmdLineArgs = cmdLineArgs;
            this.splashScreen = splashScreen;

            // Runs first because the code below uses designer controls such as micVUMeter,
            // radioControl and userComboBox.
            InitializeComponent();

            audio = new WindowsAudioAdapter();
            audioManager = new TurboVUiAudioManager(audio);
            // The single audio adapter is shared by the audio manager, the client and
            // RadioTransmit.
            client = new TurboVUi_Gateway_Client(LICENSE_TYPE.TURBOVUI_SOLO, null, "", "", null, audio, audioManager);
            RadioTransmit = new RadioTransmit(client, audio, micVUMeter);
            emergencyFormController = new EmergencyFormController();

            // Each view window gets the same client, so it can handle the client's events for
            // itself.
            recentHistoryForm = new RecentHistoryForm(client);
            textMessagingForm = new TextMessagingForm(client);
            activeUsersForm = new ActiveUsersForm(client);
            browseHistoryForm = new BrowseHistoryForm(client);

            client.OnDisconnect += client_OnDisconnect;
            client.OnNotifyMessage += client_OnNotifyMessage;
            client.OnDisplayChange += client_OnDisplayChange;
            client.OnCallStatusChange += client_OnCallStatusChange;
            client.OnCallAlert += client_OnCallAlert;
            client.OnIndicatorUpdate += client_OnIndicatorUpdate;
            client.OnMonitorStateChange += client_OnMonitorStateChange;
            client.OnScanStateChange += client_OnScanStateChange;
            client.OnPwrStateChange += client_OnPwrStateChange;
            client.OnEmergencyStateChange += client_OnEmergencyStateChange;
            client.OnEmergencyReceive += client_OnEmergencyReceive;
            client.OnChannelZoneNameUpdate += client_OnChannelZoneNameUpdate;
            client.OnChannelZoneStateChange += client_OnChannelZoneStateChange;
            // The end of a call alert stops its sound directly, without going through the form.
            client.OnExitCallAlert += TurboVUi_Sounds.StopCallAlert;
            // After the form's own handlers, so a user the list cannot take does not stop them.
            userComboBox.DispatchSubscriberList.GatewayList.AddClient(client);
            audioManager.OnSetAudioProperties += audioManager_OnSetAudioProperties;
            // Buttons pressed on the mirrored radio go straight to the client.
            radioControl.OnPressButton += client.PressButton;
            // One hotkey menu is shared by the radio control and the intercom and replay buttons.
            radioControl.ContextMenuStrip = intercomButton.ContextMenuStrip = replayButton.ContextMenuStrip = HotkeyMenu;
            micVolume.OnVolumeChange += SetMicVolume;

            hotKeys = new HotkeyManager();
            hotKeys.OnHotkeyActivated += hotKeys_OnHotkeyActivated;
            hidDeviceManager = new HIDDeviceManager();
            hidDeviceManager.OnButtonStateChange += hidDeviceManager_OnButtonStateChange;

            // The tray icon is added to the components container, and its double-click reuses the
            // Open menu handler.
            notifyIcon = new NotifyIcon(components);
            notifyIcon.ContextMenuStrip = SysTrayMenu;
            notifyIcon.Icon = Icon;
            notifyIcon.Text = Text;
            notifyIcon.DoubleClick += openToolStripMenuItem_Click;
        }

        private void TurboVUi_Solo_Load(object sender, EventArgs e)
        {
            // Settings are applied before the volume and fonts that read them.
            SetClientSettings();
            speakerVolume.Volume = GlobalClientSettings.ClientSettings.RadioVolume;
            setFormFont();
            notifyIcon.Visible = true;

            if (cmdLineArgs.testing)
            {
                // The testing thread is a background thread, so it does not keep the process
                // running after the form closes.
                Thread testingThread = new Thread(TestingThread);
                testingThread.IsBackground = true;
                testingThread.Start();
            }
        }

        private void TurboVUi_Solo_Shown(object sender, EventArgs e)
        {
            if (splashScreen != null)
            {
                // The splash closes only once the main window is shown.
                splashScreen.FinishedLoading();
            }
            // The first dialog is opened with reconnect false, so the command-line login can fill
            // it.
            ShowConnectionDialog(false);
        }

        /// <summary>
        /// Closing hides to the tray when that setting is on, unless ShutDown asked for a real exit;
        /// File ▸ Exit asks first.
        /// </summary>
        private void TurboVUi_Solo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hide-to-tray applies only to a close started by the user and only while no real exit
            // is under way.
            if (!shouldExit && e.CloseReason == CloseReason.UserClosing && GlobalClientSettings.ClientSettings.SystemtrayOnClose)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            if (promptForExit && KryptonMessageBox.Show(this, "Are you sure you want to exit?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
            {
                e.Cancel = true;
                shouldExit = false;
                promptForExit = false;
                return;
            }

            // shouldExit is set before Disconnect, so any OnDisconnect raised during the
            // disconnect opens no new connect dialog.
            shouldExit = true;
            notifyIcon.Visible = false;
            StopAllSounds();
            client.Disconnect();
            // A failure to save the settings does not stop the program from closing.
            try
            {
                GlobalClientSettings.ClientSettings.SaveSettings();
            }
            catch
            {
            }
        }

        private void TurboVUi_Solo_Resize(object sender, EventArgs e)
        {
            // With the tray setting on, minimizing hides the window; the tray icon brings it back.
            if (WindowState == FormWindowState.Minimized && GlobalClientSettings.ClientSettings.SystemtrayOnClose)
            {
                Hide();
            }
        }

        /// <summary>
        /// Shows the modal connect dialog on the UI thread. The command line fills the first one and
        /// connects at once when address, user and password are all given; a reconnect reuses the
        /// last login. Cancel ends the program.
        /// </summary>
        private void ShowConnectionDialog(bool reconnect)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so a client thread is not held
                // up while the modal dialog is open.
                BeginInvoke(new ShowConnectionDialogDel(ShowConnectionDialog), reconnect);
                return;
            }
            if (connectionDialogShown || shouldExit)
            {
                return;
            }
            // The flag is set before Disconnect, because an OnDisconnect raised by that call would
            // otherwise try to open a second dialog.
            connectionDialogShown = true;
            try
            {
                client.Disconnect();
                // Clearing the control state stops the display, LEDs and buttons from showing the
                // old session while the dialog is up.
                ClearControlState();

                using (ConnectDialog dialog = new ConnectDialog(client))
                {
                    // A reconnect reuses the client's password and connects automatically.
                    bool connectNow = reconnect;
                    if (reconnect)
                    {
                        dialog.Password = client.Password;
                    }
                    else if (!commandLineUsed)
                    {
                        commandLineUsed = true;
                        // Empty arguments leave the dialog's own values in place. If only the
                        // address and user are given, the fields are filled but connectNow is
                        // false, so the user must still press connect.
                        if (cmdLineArgs.address != "") dialog.Address = cmdLineArgs.address;
                        if (cmdLineArgs.username != "") dialog.Username = cmdLineArgs.username;
                        if (cmdLineArgs.password != "") dialog.Password = cmdLineArgs.password;
                        connectNow = cmdLineArgs.address != "" && cmdLineArgs.username != "" && cmdLineArgs.password != "";
                    }
                    dialog.AutoReconnect = connectNow;

                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        // Cancelling the dialog, on the first connect or on a reconnect, ends the
                        // program.
                        ShutDown(false);
                        return;
                    }
                }
                // These run only after an accepted dialog, so the features and alert controls
                // match the new session.
                UpdateFeatures();
                UpdateCallAlertControls();
            }
            finally
            {
                // The finally block clears the flag even when the dialog is cancelled or something
                // throws.
                connectionDialogShown = false;
            }
        }

        /// <summary>
        /// A dropped link brings the dialog back and reconnects; a trial expiry ends the session.
        /// </summary>
        private void client_OnDisconnect(TurboVUi_Gateway_Client sender, bool trialExpired)
        {
            if (!connectionDialogShown && !shouldExit)
            {
                // An expired trial passes reconnect false, so the dialog neither reuses the
                // password nor reconnects by itself.
                ShowConnectionDialog(!trialExpired);
            }
        }

        private NotifyMessageType getNotifyMessageType(string msg)
        {
            // Matching is case-insensitive and checks in order, so a message containing both
            // "demo" and "activation" counts as a demo timeout. For example, "Maximum client
            // licenses exceeded" gives ExceededMaximumClientLicenses.
            string text = msg.ToLower();
            if (text.Contains("demo"))
            {
                return NotifyMessageType.DemoTimeout;
            }
            if (text.Contains("activation"))
            {
                return NotifyMessageType.GatewayActivationExpired;
            }
            if (text.Contains("maximum") && text.Contains("client"))
            {
                return NotifyMessageType.ExceededMaximumClientLicenses;
            }
            return NotifyMessageType.Unknown;
        }

        /// <summary>
        /// A licence notice gives the minutes left; when they are up its popup shows, then the
        /// program ends (activation) or goes back to the connect dialog (demo, too many clients).
        /// </summary>
        private void client_OnNotifyMessage(TurboVUi_Gateway_Client sender, string msg)
        {
            // Every notice is logged, including those of unknown type that are then ignored.
            FileLog.Debug("Gateway notice: " + msg);
            NotifyMessageType messageType = getNotifyMessageType(msg);
            if (messageType == NotifyMessageType.Unknown || shouldExit)
            {
                return;
            }
            int minutes = getTimeoutMinutesFromMessage(messageType, msg);

            // The timer is created and started through BeginInvoke, so it belongs to the UI thread
            // and its Tick, which shows modal popups, runs there.
            BeginInvoke(new MethodInvoker(() =>
            {
                lastServerMessageSummary = msg;
                if (noticeTimer != null)
                {
                    // Disposing the previous timer cancels its countdown, so a newer notice
                    // replaces an older one instead of adding a second popup.
                    noticeTimer.Dispose();
                }
                noticeTimer = new System.Windows.Forms.Timer(components);
                // The interval is in milliseconds; for example, 15 minutes gives 15 × 60000 =
                // 900000.
                noticeTimer.Interval = minutes * 60000;
                noticeTimer.Tick += (s, a) =>
                {
                    // The timer is stopped before the popup, so the modal box cannot tick again
                    // and show a second copy.
                    noticeTimer.Stop();
                    // Only an activation expiry shuts the program down; a demo timeout and too
                    // many clients both go to the connect dialog.
                    if (messageType == NotifyMessageType.GatewayActivationExpired)
                    {
                        PopupBubbleUnlicensedActivation();
                    }
                    else
                    {
                        PopupBubbleUnlicensedDemo();
                    }
                };
                noticeTimer.Start();
            }));
        }

        private void StopAllSounds()
        {
            TurboVUi_Sounds.StopCallAlert();
            TurboVUi_Sounds.StopEmerg();
        }

        private void setFormFont()
        {
            string fontSize = GlobalClientSettings.ClientSettings.FontSize;
            MenuStrip menu = menuStrip;
            // One font size from the settings is applied to the menu, the button table, the status
            // panel and each of the four view windows, and the status panel's height follows that
            // size.
            FontHelper.SetAllFonts(ref menu, fontSize, 0, 3);
            Control buttons = pttTableLayout;
            FontHelper.SetAllFonts(ref buttons, fontSize, 0, 1);
            Control status = statusPanel;
            FontHelper.SetAllFonts(ref status, fontSize, 0, 1);
            statusPanel.Height = FontHelper.GetPanelHeight(fontSize);
            foreach (Form view in new Form[] { recentHistoryForm, textMessagingForm, activeUsersForm, browseHistoryForm })
            {
                Control window = view;
                FontHelper.SetAllFonts(ref window, fontSize, 0, 4);
            }
        }

        /// <summary>
        /// Records from the stored microphone, or the system default when it is gone, with its
        /// software volume, boost and minimum level.
        /// </summary>
        private void SelectWaveInDeviceSettingsByMicrophoneDeviceSoloSettings(MicrophoneDeviceSoloSettings settings)
        {
            // The stored device name is replaced by the helper's choice, and that choice is
            // written back into settings.
            settings.WaveInDeviceName = new MicrophoneDevicesSoloHelper().GetMicWaveInName_PresetName_Defaults(settings.WaveInDeviceName);
            // These are static on the client class, so they affect every client instance.
            TurboVUi_Gateway_Client.UseSoftwareVolumeControl = settings.UseSoftwareVolumeControl;
            TurboVUi_Gateway_Client.AudioBoost = settings.AudioBoost;
            micVolume.MinVolume = settings.MinMic;
        }

        private void SetMicVolume()
        {
            // The percentage comes only from the slider and is written to a static value on the
            // client class.
            TurboVUi_Gateway_Client.ClientVolumePercent = micVolume.Volume;
        }

        private void userComboBox_OnSelectedItemChange(object sender, EventArgs e)
        {
            UpdateCallAlertControls();
        }

        private void speakerVolume_OnVolumeChange()
        {
            // The volume is saved before the streams are adjusted, because
            // audioManager_OnSetAudioProperties reads it from the settings.
            GlobalClientSettings.ClientSettings.RadioVolume = speakerVolume.Volume;
            audioManager.AdjustAllAudioStreamData();
        }

        /// <summary>
        /// Received audio plays at the speaker volume; zero (muted) silences it.
        /// </summary>
        private void audioManager_OnSetAudioProperties(PlayerData playerData)
        {
            // Clearing first keeps the volume entries from building up each time the properties
            // are set.
            playerData.ClearVolumeInfo();
            playerData.AddVolumeInfo(GlobalClientSettings.ClientSettings.RadioVolume, VolumeTypeEnum.Select);
        }

        /// <summary>
        /// Emergency Revert: the radio goes to channel 2-5 of its zone in emergency, and back to
        /// the current channel when the emergency time is over.
        /// </summary>
        private void EmergencyRevert(ushort revertChan)
        {
            // The zone stays the same, and the return target is the zone and channel current at
            // the moment of the click.
            client.EmergencyRevert(client.Zone, revertChan, EmergencyRevertSeconds, client.Zone, client.Channel);
        }

        private const int EmergencyRevertSeconds = 30;

        private void chan2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EmergencyRevert(2);
        }

        private void chan3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EmergencyRevert(3);
        }

        private void chan4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EmergencyRevert(4);
        }

        private void chan5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EmergencyRevert(5);
        }

        private void technicalSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The using block disposes the support form once its modal dialog closes.
            using (SelvoRix.RemoteSupportForm form = new SelvoRix.RemoteSupportForm())
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog(this);
            }
        }

        private void showConsoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The check mark is toggled here, and the console is then shown or hidden to match it.
            showConsoleToolStripMenuItem.Checked = !showConsoleToolStripMenuItem.Checked;
            if (showConsoleToolStripMenuItem.Checked)
                SelvoRix.ConsoleWindow.Show();
            else
                SelvoRix.ConsoleWindow.Hide();
        }

        /// <summary>
        /// Opens the log folder; where the system cannot open a folder, its path is shown instead.
        /// </summary>
        private void logsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opening the log path with Process.Start lets the system's file browser open it.
                System.Diagnostics.Process.Start(FileLog.Path);
            }
            catch (Exception ex)
            {
                KryptonMessageBox.Show(this, "The log folder could not be opened (" + ex.Message + "). The logs are in:\n" + FileLog.Path, "Logs", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
