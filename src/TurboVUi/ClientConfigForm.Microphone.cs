/*
 * Shows the microphone settings of the current device in the form's controls and copies user edits
 * back into that device's entry in tempDeviceSetting. Numeric values are loaded through helpers
 * that raise a flag, so their ValueChanged handlers skip writing back during the load. User edits
 * go through the handlers. AnyChanges copies every control into the matching entry, and
 * checkDefaultButton enables the reset button when any compared value differs from the device's
 * defaults. The visibility of the software-volume controls follows the two checkboxes.
 */
using System;
using System.Linq;
using ClientSettingsLib;

namespace TurboVUi
{
    public partial class ClientConfigForm : Shared.BrandedForm
    {
        /// <summary>
        /// Only the numeric assignments are guarded by update flags. Setting the checkboxes can
        /// still raise their CheckedChanged handlers, which call AnyChanges, and that call relies
        /// on micChanging to skip. UpdateUseSoftwareVolumeControl runs last so that visibility and
        /// the reset button reflect all the loaded values.
        /// </summary>
        private void ApplyControlSettings(MicrophoneDeviceSoloSettings deviceSettings)
        {
            chkUseSoftwareVolumeControl.Checked = deviceSettings.UseSoftwareVolumeControl;
            // The static volume and the boost are loaded whether or not they are in use, so the
            // values of the device shown before never stay in the controls.
            chkApplyStaticWindowsMicVolume.Checked = deviceSettings.ApplyStaticWindowsMicVolume;
            updateWindowsMicVolume(deviceSettings.StaticWindowsMicVolume);
            updateInitialAmplification(deviceSettings.AudioBoost);

            UpdateMinMicVolumeSettings(deviceSettings.MinMic);
            UpdateUseSoftwareVolumeControl();
        }

        private void UpdateMinMicVolumeSettings(int minMicValue)
        {
            // While the flag is set, minMic_ValueChanged ignores the change, so loading a device
            // is not recorded as an edit and does not re-check the defaults.
            minMicVolumeSettingsUpdating = true;
            minMic.Value = minMicValue;
            minMicVolumeSettingsUpdating = false;
        }

        private void minMic_ValueChanged(object sender, EventArgs e)
        {
            if (!minMicVolumeSettingsUpdating)
            {
                AnyChanges();
                checkDefaultButton();
            }
        }

        /// <summary>
        /// No update flag guards this handler, so it also runs when ApplyControlSettings assigns
        /// Checked and the value actually changes.
        /// </summary>
        private void chkUseSoftwareVolumeControl_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUseSoftwareVolumeControl();
            AnyChanges();
        }

        /// <summary>
        /// Hiding clears visibility only. The values stay in the controls, and AnyChanges still
        /// stores them.
        /// </summary>
        private void UpdateUseSoftwareVolumeControl()
        {
            if (chkUseSoftwareVolumeControl.Checked)
            {
                chkApplyStaticWindowsMicVolume.Visible = true;
                chkApplyStaticWindowsMicVolume.Enabled = true;
                staticWindowsMicVolume.Visible = true;
                chkApplyStaticWindowsMicVolume.Visible = true;
                lblAudioBoost.Visible = true;
                audioBoostCut.Visible = true;
                pnlUseSoftwareVolumeControl.Visible = true;
                // Whether the static volume control is shown follows its own checkbox and not only
                // this panel, so it is set last.
                UpdateForceWindowsMicVolume();
            }
            else
            {
                staticWindowsMicVolume.Visible = false;
                chkApplyStaticWindowsMicVolume.Visible = false;
                lblAudioBoost.Visible = false;
                audioBoostCut.Visible = false;
                pnlUseSoftwareVolumeControl.Visible = false;
            }

            // The reset button is re-evaluated here because this method also runs after loading,
            // where no ValueChanged handler did it.
            checkDefaultButton();
        }

        /// <summary>
        /// Compares against the defaults for the current device, but only the fields the defaults
        /// make relevant. The static volume is compared only when the defaults apply it, and the
        /// boost only when the defaults use software control. For example, if the defaults have
        /// software control off and the box is unchecked, a changed boost leaves the button
        /// disabled unless minMic also differs.
        /// </summary>
        private void checkDefaultButton()
        {
            bool anyDeviates = false;

            MicrophoneDeviceEnum currentDevice = getCurrentDevice();
            MicrophoneDevicesSoloHelper helper = new MicrophoneDevicesSoloHelper();
            MicrophoneDeviceSoloSettings defaultSettings = helper.getDefaultMicrophoneSettingsForDevice(currentDevice);

            if (defaultSettings.UseSoftwareVolumeControl)
            {
                if (!chkUseSoftwareVolumeControl.Checked)
                    anyDeviates = true;

                if (defaultSettings.ApplyStaticWindowsMicVolume)
                {
                    if (!chkApplyStaticWindowsMicVolume.Checked)
                        anyDeviates = true;
                    if (staticWindowsMicVolume.Value != defaultSettings.StaticWindowsMicVolume)
                        anyDeviates = true;
                }
                else
                {
                    if (chkApplyStaticWindowsMicVolume.Checked)
                        anyDeviates = true;
                }

                if (audioBoostCut.Value != defaultSettings.AudioBoost)
                    anyDeviates = true;
            }
            else
            {
                if (chkUseSoftwareVolumeControl.Checked)
                    anyDeviates = true;
            }

            // minMic is compared whatever the software-control settings are.
            if ((int)minMic.Value != defaultSettings.MinMic)
                anyDeviates = true;

            btnResetToDefaults.Enabled = anyDeviates;
        }

        private string getCurrentDeviceFriendlyName()
        {
            MicrophoneDeviceEnum currentDevice = getCurrentDevice();

            MicrophoneDevicesSoloHelper helper = new MicrophoneDevicesSoloHelper();
            return helper.getDeviceFriendlyName(currentDevice);
        }

        /// <summary>
        /// Returns Unknown when no device matcher is set. Otherwise it maps the matcher's VID and
        /// PID through the helper.
        /// </summary>
        private MicrophoneDeviceEnum getCurrentDevice()
        {
            MicrophoneDeviceEnum currentDevice = MicrophoneDeviceEnum.Unknown;
            if (currentDeviceMatcher != null)
            {
                MicrophoneDevicesSoloHelper helper = new MicrophoneDevicesSoloHelper();
                currentDevice = helper.getMicDeviceEnumFromVidPid(currentDeviceMatcher.DeviceVid, currentDeviceMatcher.DevicePid);
            }

            return currentDevice;
        }

        /// <summary>
        /// The visibility update comes before the default check and the save, so all three see the
        /// new checked state.
        /// </summary>
        private void chkApplyStaticWindowsMicVolume_CheckedChanged(object sender, EventArgs e)
        {
            UpdateForceWindowsMicVolume();
            checkDefaultButton();
            AnyChanges();
        }

        private void UpdateForceWindowsMicVolume()
        {
            if (chkApplyStaticWindowsMicVolume.Checked)
            {
                staticWindowsMicVolume.Visible = true;
                staticWindowsMicVolume.Enabled = true;
            }
            else
            {
                staticWindowsMicVolume.Visible = false;
                staticWindowsMicVolume.Enabled = false;
            }
        }

        private void staticWindowsMicVolume_ValueChanged(object sender, EventArgs e)
        {
            if (!micVolumeUpdating)
            {
                // The value is written back under micVolumeUpdating, so the assignment cannot
                // re-enter this handler.
                int micVolume = (int)staticWindowsMicVolume.Value;
                updateWindowsMicVolume(micVolume);
                checkDefaultButton();
                AnyChanges();
            }
        }

        private void updateWindowsMicVolume(int micVolume)
        {
            micVolumeUpdating = true;
            staticWindowsMicVolume.Value = micVolume;
            micVolumeUpdating = false;
        }

        private void audioBoostCut_ValueChanged(object sender, EventArgs e)
        {
            if (!initialAmplificationUpdating)
            {
                // Handled the same way as the static volume, with initialAmplificationUpdating
                // preventing re-entry when the value is written back.
                int initialAmplification = (int)audioBoostCut.Value;
                updateInitialAmplification(initialAmplification);
                checkDefaultButton();
                AnyChanges();
            }
        }

        private void updateInitialAmplification(int initialAmplification)
        {
            initialAmplificationUpdating = true;
            audioBoostCut.Value = initialAmplification;
            initialAmplificationUpdating = false;
        }

        /// <summary>
        /// Does nothing while micChanging is set. Otherwise it overwrites all five fields of the
        /// first entry whose VID and PID match the current device, including fields whose controls
        /// are hidden. If no entry matches, the edit is not stored anywhere.
        /// </summary>
        private void AnyChanges()
        {
            if (!micChanging)
            {
                MicrophoneDeviceSoloSettings setting = tempDeviceSetting.Where(bi => bi.Vid == currentDeviceMatcher.DeviceVid && bi.Pid == currentDeviceMatcher.DevicePid).FirstOrDefault();

                if (setting != null)
                {
                    setting.UseSoftwareVolumeControl = chkUseSoftwareVolumeControl.Checked;
                    setting.ApplyStaticWindowsMicVolume = chkApplyStaticWindowsMicVolume.Checked;
                    setting.StaticWindowsMicVolume = (int)staticWindowsMicVolume.Value;

                    setting.AudioBoost = (int)audioBoostCut.Value;

                    setting.MinMic = (int)minMic.Value;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose. base.Dispose runs
            // in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
