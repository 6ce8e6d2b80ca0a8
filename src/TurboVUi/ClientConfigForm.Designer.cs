using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TurboVUi
{
    partial class ClientConfigForm
    {
        private System.ComponentModel.IContainer components = null;

        private TabControl tabs;
        private TabPage audioPage, generalPage, gatewaysPage, quickTextPage, aboutPage;
        private ComboBox outputDevice, micDevice, fontSize;
        private CheckBox chkUseSoftwareVolumeControl, chkApplyStaticWindowsMicVolume;
        private NumericUpDown staticWindowsMicVolume, audioBoostCut, minMic, crossMuteId;
        private Label lblAudioBoost, aboutLabel;
        private Panel pnlUseSoftwareVolumeControl;
        private Button btnResetToDefaults, okButton, cancelButton;
        private TrackBar effectsVolume;
        private CheckBox chkAlwaysOnTop, chkVisibleOnCall, chkVisibleOnIntercom, chkVisibleOnHotkey, chkSystemtrayOnClose, chkClearTexts, chkCrossMute;
        private DataGridView aliasGrid;
        private TextBox quickTexts;

        private MMDeviceVidPidMatcher currentDeviceMatcher;
        private List<ClientSettingsLib.MicrophoneDeviceSoloSettings> tempDeviceSetting;
        private bool micChanging, minMicVolumeSettingsUpdating, micVolumeUpdating, initialAmplificationUpdating;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tabs = new TabControl() { Name = "tabs", Dock = DockStyle.Fill };
            audioPage = new TabPage("Audio");
            generalPage = new TabPage("General");
            gatewaysPage = new TabPage("Gateways");
            quickTextPage = new TabPage("Quick Texts");
            aboutPage = new TabPage("About");
            tabs.TabPages.AddRange(new TabPage[] { audioPage, generalPage, gatewaysPage, quickTextPage, aboutPage });

            // Audio
            TableLayoutPanel audio = NewTable(audioPage);
            outputDevice = new ComboBox() { Name = "outputDevice", Width = 260 };
            micDevice = new ComboBox() { Name = "micDevice", Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
            effectsVolume = new TrackBar() { Name = "effectsVolume", Maximum = 100, TickFrequency = 10, Width = 260 };
            minMic = new NumericUpDown() { Name = "minMic", Minimum = 0, Maximum = 99 };
            chkUseSoftwareVolumeControl = new CheckBox() { Name = "chkUseSoftwareVolumeControl", Text = "Use software volume control", AutoSize = true };
            pnlUseSoftwareVolumeControl = new Panel() { Name = "pnlUseSoftwareVolumeControl", Size = new Size(300, 56) };
            chkApplyStaticWindowsMicVolume = new CheckBox() { Name = "chkApplyStaticWindowsMicVolume", Text = "Set Windows microphone volume", AutoSize = true, Location = new Point(0, 2) };
            staticWindowsMicVolume = new NumericUpDown() { Name = "staticWindowsMicVolume", Minimum = 0, Maximum = 100, Width = 60, Location = new Point(210, 0) };
            lblAudioBoost = new Label() { Name = "lblAudioBoost", Text = "Microphone boost (dB):", AutoSize = true, Location = new Point(0, 32) };
            audioBoostCut = new NumericUpDown() { Name = "audioBoostCut", Minimum = -30, Maximum = 30, Width = 60, Location = new Point(210, 30) };
            pnlUseSoftwareVolumeControl.Controls.AddRange(new Control[] { chkApplyStaticWindowsMicVolume, staticWindowsMicVolume, lblAudioBoost, audioBoostCut });
            btnResetToDefaults = new Button() { Name = "btnResetToDefaults", Text = "Restore Defaults", AutoSize = true };
            AddRow(audio, "Output device:", outputDevice);
            AddRow(audio, "Effects volume:", effectsVolume);
            AddRow(audio, "Microphone:", micDevice);
            AddRow(audio, "Minimum mic level:", minMic);
            AddRow(audio, "", chkUseSoftwareVolumeControl);
            AddRow(audio, "", pnlUseSoftwareVolumeControl);
            AddRow(audio, "", btnResetToDefaults);

            // General
            TableLayoutPanel general = NewTable(generalPage);
            chkAlwaysOnTop = NewCheck(general, "chkAlwaysOnTop", "Always on top");
            chkVisibleOnCall = NewCheck(general, "chkVisibleOnCall", "Show the window on a call");
            chkVisibleOnIntercom = NewCheck(general, "chkVisibleOnIntercom", "Show the window on an intercom call");
            chkVisibleOnHotkey = NewCheck(general, "chkVisibleOnHotkey", "Show the window on a hotkey");
            chkSystemtrayOnClose = NewCheck(general, "chkSystemtrayOnClose", "Close to the system tray");
            chkClearTexts = NewCheck(general, "chkClearTexts", "Clear texts when the text window closes");
            chkCrossMute = NewCheck(general, "chkCrossMute", "PC cross mute");
            crossMuteId = new NumericUpDown() { Name = "crossMuteId", Minimum = 1, Maximum = 255 };
            AddRow(general, "Cross mute id:", crossMuteId);
            fontSize = new ComboBox() { Name = "fontSize", DropDownStyle = ComboBoxStyle.DropDownList };
            fontSize.Items.AddRange(new object[] { "Small", "Medium", "Large" });
            AddRow(general, "Font size:", fontSize);

            // Gateways
            aliasGrid = new DataGridView() { Name = "aliasGrid", Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            aliasGrid.Columns.Add("name", "Name");
            aliasGrid.Columns.Add("host", "Address");
            gatewaysPage.Controls.Add(aliasGrid);

            // Quick texts, one per line
            quickTexts = new TextBox() { Name = "quickTexts", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
            quickTextPage.Controls.Add(quickTexts);

            aboutLabel = new Label() { Name = "aboutLabel", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 12f) };
            aboutPage.Controls.Add(aboutLabel);

            okButton = new Button() { Name = "okButton", Text = "OK", Dock = DockStyle.Right };
            cancelButton = new Button() { Name = "cancelButton", Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(3) };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Text = "Client Settings";
            Size = new Size(480, 420);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;

            micDevice.SelectedIndexChanged += micDevice_SelectedIndexChanged;
            minMic.ValueChanged += minMic_ValueChanged;
            chkUseSoftwareVolumeControl.CheckedChanged += chkUseSoftwareVolumeControl_CheckedChanged;
            chkApplyStaticWindowsMicVolume.CheckedChanged += chkApplyStaticWindowsMicVolume_CheckedChanged;
            staticWindowsMicVolume.ValueChanged += staticWindowsMicVolume_ValueChanged;
            audioBoostCut.ValueChanged += audioBoostCut_ValueChanged;
            btnResetToDefaults.Click += btnResetToDefaults_Click;
            okButton.Click += okButton_Click;
        }

        private static TableLayoutPanel NewTable(TabPage page)
        {
            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(6) };
            page.Controls.Add(table);
            return table;
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label() { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
        }

        private static CheckBox NewCheck(TableLayoutPanel table, string name, string text)
        {
            CheckBox check = new CheckBox() { Name = name, Text = text, AutoSize = true };
            AddRow(table, "", check);
            return check;
        }
    }
}
