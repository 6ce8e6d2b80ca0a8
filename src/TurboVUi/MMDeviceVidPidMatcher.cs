/*
 * Pairs an NAudio MMDevice with vendor and product ID strings and defines equality on those two
 * IDs alone, so two matchers for the same hardware compare equal even when their device objects
 * differ. Equals also accepts a MicrophoneDeviceSoloSettings and compares its Vid and Pid with
 * this matcher's.
 */
using NAudio;
using NAudio.Wave;
using NAudio.CoreAudioApi;
using NAudio.Wave.SampleProviders;
using NAudio.Wave.Compression;
using System.Windows.Forms;
using System.Media;
using Shared;

namespace TurboVUi
{
    public class MMDeviceVidPidMatcher
    {
        private MMDevice _mmDevice;
        private string _devicePid;
        private string _deviceVid;

        public MMDevice mmDevice { get => _mmDevice; set => _mmDevice = value; }
        public string DevicePid { get => _devicePid; set => _devicePid = value; }
        public string DeviceVid { get => _deviceVid; set => _deviceVid = value; }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (obj is MMDeviceVidPidMatcher)
            {
                MMDeviceVidPidMatcher matcher = (MMDeviceVidPidMatcher)obj;
                // String == compares by value, case-sensitively. The mmDevice reference plays no
                // part in equality.
                return matcher.DeviceVid == this.DeviceVid && matcher.DevicePid == this.DevicePid;
            }

            if (obj is ClientSettingsLib.MicrophoneDeviceSoloSettings)
            {
                ClientSettingsLib.MicrophoneDeviceSoloSettings settings = (ClientSettingsLib.MicrophoneDeviceSoloSettings)obj;
                return settings.Vid == this.DeviceVid && settings.Pid == this.DevicePid;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes "vid.pid", so matchers that are equal by IDs share a hash code. A null ID
            // concatenates as an empty string, so a null ID and an empty ID hash the same.
            return (this.DeviceVid + "." + this.DevicePid).GetHashCode();
        }
    }
}
