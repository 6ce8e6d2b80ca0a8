/*
 * Fills the options dialog from ClientSettingsLib.GlobalClientSettings.ClientSettings, and on OK
 * writes every control back and saves. Microphone settings are edited per device. The combo box
 * holds one item per entry of tempDeviceSetting. Selecting an item points currentDeviceMatcher at
 * that device and reloads the microphone controls through ApplyControlSettings. The handlers in
 * the microphone partial then store edits into the matching entry. The shared micChanging flag
 * stops AnyChanges from storing anything while controls are being loaded rather than edited.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TurboVUiAudioLib;
using Shared;

namespace TurboVUi
{
    public partial class ClientConfigForm : BrandedForm
    {
        /// <summary>
        /// Combo box entry wrapping one microphone's settings; the list shows whatever ToString
        /// returns.
        /// </summary>
        public class MicrophoneDeviceComboItem
        {
            /// <summary>
            /// This is the same object that sits in tempDeviceSetting, so values stored there by
            /// AnyChanges are the values okButton_Click later hands to InputDeviceSettings.
            /// </summary>
            public ClientSettingsLib.MicrophoneDeviceSoloSettings MicDeviceSettings { get; set; }

            public MicrophoneDeviceComboItem(ClientSettingsLib.MicrophoneDeviceSoloSettings micDeviceSettings)
            {
                this.MicDeviceSettings = micDeviceSettings;
            }

            public override string ToString()
            {
                if (this.MicDeviceSettings != null)
                {
                    // The literal "Unknown Device" counts as no friendly name, so the WaveIn
                    // device name is shown instead.
                    if (!string.IsNullOrEmpty(this.MicDeviceSettings.MicCommonName) && this.MicDeviceSettings.MicCommonName != "Unknown Device")
                    {
                        return this.MicDeviceSettings.MicCommonName;
                    }
                    else
                    {
                        return this.MicDeviceSettings.WaveInDeviceName;
                    }
                }
                else
                {
                    // A null settings entry still needs visible text, so it shows as "--".
                    return "--";
                }
            }
        }

        public ClientConfigForm()
        {
            // The flag is set before InitializeComponent and cleared only at the end, so no change
            // event raised while the controls are filled stores anything into tempDeviceSetting.
            // That includes the device selection below.
            micChanging = true;
            InitializeComponent();
            ClientSettingsLib.ClientSettings settings = ClientSettingsLib.GlobalClientSettings.ClientSettings;
            aboutLabel.Text = string.Format("ObleRo Solo\nVersion {0}.{1}.{2}", TurboVUi_Gateway_Client.MajorVersion, TurboVUi_Gateway_Client.MinorVersion, TurboVUi_Gateway_Client.BuildVersion);

            foreach (DeviceInfo device in WaveDeviceLookup.GetOutputDevices())
                outputDevice.Items.Add(device.Name);
            outputDevice.Text = settings.OutputAudioDevice;
            // The setting is a fraction and is scaled to 0 to 100. For example 0.75 becomes 75,
            // and 1.3 becomes 130, which is clamped to 100. The cast truncates, so 0.756 becomes
            // 75.
            effectsVolume.Value = Math.Max(0, Math.Min(100, (int)(settings.EffectsVolume * 100)));

            // The list holds copies, so edits reach the stored settings only through OK.
            tempDeviceSetting = new MicrophoneDevicesSoloHelper().GetExistingMicrophoneDevicesList(new[] { new ClientSettingsLib.MicrophoneDeviceSoloSettings(settings.InputDeviceSettings) });
            currentDeviceMatcher = new MMDeviceVidPidMatcher() { DeviceVid = settings.InputDeviceSettings.Vid, DevicePid = settings.InputDeviceSettings.Pid };
            foreach (ClientSettingsLib.MicrophoneDeviceSoloSettings device in tempDeviceSetting)
                micDevice.Items.Add(new MicrophoneDeviceComboItem(device));
            // FirstOrDefault gives null when no entry has the stored vendor and product id, which
            // leaves nothing selected. A match raises micDevice_SelectedIndexChanged, which loads
            // that device's values into the microphone controls.
            micDevice.SelectedItem = micDevice.Items.Cast<MicrophoneDeviceComboItem>().FirstOrDefault(item => IsCurrentDevice(item.MicDeviceSettings));

            chkAlwaysOnTop.Checked = settings.AlwaysOnTop;
            chkVisibleOnCall.Checked = settings.VisibleOnCall;
            chkVisibleOnIntercom.Checked = settings.VisibleOnIntercom;
            chkVisibleOnHotkey.Checked = settings.VisibleOnHotkey;
            chkSystemtrayOnClose.Checked = settings.SystemtrayOnClose;
            chkClearTexts.Checked = settings.ClearTextsOnWindowClose;
            chkCrossMute.Checked = settings.EnablePCCrossMute;
            // The value is clamped to 1 through 255 before assignment, so a stored 0 shows as 1
            // and a stored 300 as 255.
            crossMuteId.Value = Math.Max(1, Math.Min(255, settings.CrossMuteID));
            // A stored size that is not one of the list's items falls back to "Small".
            fontSize.SelectedItem = fontSize.Items.Contains(settings.FontSize) ? settings.FontSize : "Small";
            foreach (ClientSettingsLib.ServerAlias alias in settings.aliases)
                aliasGrid.Rows.Add(alias.name, alias.host);
            quickTexts.Lines = settings.quickTextStrings.ToArray();
            micChanging = false;
        }

        public void ShowAbout()
        {
            tabs.SelectedTab = aboutPage;
        }

        private void micDevice_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The previous flag value is saved and restored rather than cleared. A selection made
            // during the constructor therefore leaves micChanging set until the constructor itself
            // clears it.
            ClientSettingsLib.MicrophoneDeviceSoloSettings device = ((MicrophoneDeviceComboItem)micDevice.SelectedItem).MicDeviceSettings;
            bool wasChanging = micChanging;
            micChanging = true;
            // The matcher must change before ApplyControlSettings, because checkDefaultButton
            // inside it looks up the defaults for getCurrentDevice.
            currentDeviceMatcher = new MMDeviceVidPidMatcher() { DeviceVid = device.Vid, DevicePid = device.Pid };
            ApplyControlSettings(device);
            micChanging = wasChanging;
        }

        private void btnResetToDefaults_Click(object sender, System.EventArgs e)
        {
            // While the defaults are applied, only the checkbox handlers reach AnyChanges. The
            // volume, boost and minimum level go through guarded setters whose handlers skip it.
            // The call after this is what stores the full set of defaults into the device's entry.
            ApplyControlSettings(new MicrophoneDevicesSoloHelper().getDefaultMicrophoneSettingsForDevice(getCurrentDevice()));
            AnyChanges();
        }

        /// <summary>
        /// Writes the dialog into the global client settings and saves them; the caller applies
        /// them when the dialog returns OK.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            ClientSettingsLib.ClientSettings settings = ClientSettingsLib.GlobalClientSettings.ClientSettings;
            settings.OutputAudioDevice = outputDevice.Text;
            // Reverses the scaling in the constructor: a slider value of 75 is stored as 0.75.
            settings.EffectsVolume = effectsVolume.Value / 100f;
            // With nothing selected, the stored input device is left as it was.
            if (micDevice.SelectedItem != null)
                settings.InputDeviceSettings = ((MicrophoneDeviceComboItem)micDevice.SelectedItem).MicDeviceSettings;
            settings.AlwaysOnTop = chkAlwaysOnTop.Checked;
            settings.VisibleOnCall = chkVisibleOnCall.Checked;
            settings.VisibleOnIntercom = chkVisibleOnIntercom.Checked;
            settings.VisibleOnHotkey = chkVisibleOnHotkey.Checked;
            settings.SystemtrayOnClose = chkSystemtrayOnClose.Checked;
            settings.ClearTextsOnWindowClose = chkClearTexts.Checked;
            settings.EnablePCCrossMute = chkCrossMute.Checked;
            settings.CrossMuteID = (int)crossMuteId.Value;
            settings.FontSize = (string)fontSize.SelectedItem;
            // Skips the grid's blank new-row line and any row without a name. A missing host
            // becomes an empty string, because Convert.ToString turns null into empty.
            settings.aliases = aliasGrid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow && row.Cells[0].Value != null)
                .Select(row => new ClientSettingsLib.ServerAlias(row.Cells[0].Value.ToString(), System.Convert.ToString(row.Cells[1].Value))).ToList();
            // Lines that are empty or only whitespace are dropped; the kept lines are stored
            // untrimmed.
            settings.quickTextStrings = quickTexts.Lines.Where(line => line.Trim().Length > 0).ToList();
            settings.SaveSettings();
            // Setting DialogResult on a form shown modally closes it.
            DialogResult = DialogResult.OK;
        }

        private bool IsCurrentDevice(ClientSettingsLib.MicrophoneDeviceSoloSettings settings)
        {
            // With no current device matcher nothing counts as current; otherwise both vendor and
            // product id must match.
            return this.currentDeviceMatcher != null && settings.Vid == this.currentDeviceMatcher.DeviceVid && settings.Pid == this.currentDeviceMatcher.DevicePid;
        }
    }
}
