using System.Windows.Forms;
using TurboVUiAudioLib;
using Shared;
using TurboVUi_Client;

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

        private bool IsCurrentDevice(ClientSettingsLib.MicrophoneDeviceSoloSettings settings)
        {
            // With no current device matcher nothing counts as current; otherwise both vendor and
            // product id must match.
            return this.currentDeviceMatcher != null && settings.Vid == this.currentDeviceMatcher.DeviceVid && settings.Pid == this.currentDeviceMatcher.DevicePid;
        }
    }
}
