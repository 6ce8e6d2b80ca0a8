/*
 * Identifies attached microphones and keeps a per-device settings list for the radio client, plus
 * a small vertical volume slider. GetExistingMicrophoneDevicesList walks every WinMM wave-in
 * device and pairs it with a Core Audio capture endpoint by comparing short name prefixes. It
 * reads the endpoint's vid/pid from a device property and maps that pair to a model enum, which in
 * turn selects a display name and default volume settings. A separate path resolves which wave-in
 * name to record from: a stored preset name is kept while the lookup still finds it, otherwise the
 * system default capture endpoint is matched back to a wave-in name. The helper keeps no state
 * between calls; each method opens its own device enumerator.
 */
using ClientSettingsLib;
using ComponentFactory.Krypton.Toolkit;
using NAudio.CoreAudioApi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TurboVUiAudioLib;
using SelvoRix;
using WaveLib;

namespace TurboVUi
{
    /// <summary>
    /// Stateless helper whose methods are chained by GetExistingMicrophoneDevicesList and
    /// GetMicWaveInName_PresetName_Defaults; every call re-enumerates audio devices, so results
    /// follow the current hardware.
    /// </summary>
    public class MicrophoneDevicesSoloHelper
    {

        /// <summary>
        /// Builds a fresh settings object for a model, so callers can modify it freely. Any enum
        /// value without its own case, including Unknown, gets neutral values: no floor, no
        /// software volume, no boost and a static volume of 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClientSettingsLib.MicrophoneDeviceSoloSettings getDefaultMicrophoneSettingsForDevice(MicrophoneDeviceEnum device)
        {
            var settings = new ClientSettingsLib.MicrophoneDeviceSoloSettings();

            switch (device)
            {
                case MicrophoneDeviceEnum.BuddyDesktopMic:
                    settings.MinMic = 90;
                    settings.UseSoftwareVolumeControl = false;
                    settings.ApplyStaticWindowsMicVolume = false;
                    settings.StaticWindowsMicVolume = 100;

                    settings.AudioBoost = 0;
                    break;
                case MicrophoneDeviceEnum.ETC_VM_1S:
                    settings.MinMic = 1;
                    // windows mic volume applied by software and with default Hardware amp
                    settings.UseSoftwareVolumeControl = true;
                    settings.ApplyStaticWindowsMicVolume = true;
                    settings.StaticWindowsMicVolume = 100;

                    settings.AudioBoost = 11;
                    break;
                case MicrophoneDeviceEnum.WordSentry:
                    settings.MinMic = 1;
                    // windows mic volume applied by software and with default Hardware amp
                    settings.UseSoftwareVolumeControl = true;
                    settings.ApplyStaticWindowsMicVolume = true;
                    settings.StaticWindowsMicVolume = 80;
                    settings.AudioBoost = 5;
                    break;
                default:
                    settings.MinMic = 0;
                    settings.UseSoftwareVolumeControl = false;
                    settings.ApplyStaticWindowsMicVolume = false;
                    settings.StaticWindowsMicVolume = 100;
                    settings.AudioBoost = 0;
                    break;
            }

            return settings;
        }
        /// <summary>
        /// Looks for the default capture endpoint by role, first Communications, then Multimedia,
        /// then Console. Any exception thrown during enumeration is swallowed and turns into a null
        /// result, so callers must handle null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MMDevice getDefaultMultimediaCaptureDevice()
        {
            try
            {
                var deviceEnumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();
                MMDevice mmDevice = deviceEnumerator.GetDefaultAudioEndpoint(NAudio.CoreAudioApi.DataFlow.Capture, Role.Communications);
                if (mmDevice == null)
                {
                    mmDevice = deviceEnumerator.GetDefaultAudioEndpoint(NAudio.CoreAudioApi.DataFlow.Capture, Role.Multimedia);
                    if (mmDevice == null)
                    {
                        mmDevice = deviceEnumerator.GetDefaultAudioEndpoint(NAudio.CoreAudioApi.DataFlow.Capture, Role.Console);
                    }
                }

                return mmDevice;
            }
            catch (Exception ee)
            { }
            return null;
        }
        /// <summary>
        /// Same role fallback as the capture lookup, applied to render (playback) endpoints, and it
        /// also returns null on any exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MMDevice getDefaultMultimediaPlaybackDevice()
        {
            try
            {
                var deviceEnumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();
                MMDevice mmDevice = deviceEnumerator.GetDefaultAudioEndpoint(NAudio.CoreAudioApi.DataFlow.Render, Role.Communications);
                if (mmDevice == null)
                {
                    mmDevice = deviceEnumerator.GetDefaultAudioEndpoint(NAudio.CoreAudioApi.DataFlow.Render, Role.Multimedia);
                    if (mmDevice == null)
                    {
                        mmDevice = deviceEnumerator.GetDefaultAudioEndpoint(NAudio.CoreAudioApi.DataFlow.Render, Role.Console);
                    }
                }

                return mmDevice;
            }
            catch (Exception ee)
            { }
            return null;
        }

        /// <summary>
        /// Returns the first active capture endpoint whose two names, each cut to at most 10
        /// lowercase characters, both appear in the wave-in name. Example: FriendlyName "Microphone
        /// (USB Audio Device)" becomes "microphone" and DeviceFriendlyName "USB Audio Device"
        /// becomes "usb audio ", and both are found in "Microphone (USB Audio Devic". The first
        /// match in enumeration order wins. It returns null when nothing matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MMDevice matchWaveInDevice(string WaveInDeviceName)
        {

            var deviceEnumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();
            MMDeviceCollection mmDevices = deviceEnumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
            MMDevice matchedDevice = null;
            foreach (MMDevice mmDevice in mmDevices)
            {
                // Device friendly names are compared on their first 10 characters only
                var lfriendlyName = mmDevice.FriendlyName.ToLower();
                var lmicDevFriendlyName = mmDevice.DeviceFriendlyName.ToLower();
                // Containment rather than equality lets the match succeed even when the wave-in
                // name is a shortened form of the endpoint name.
                var lwaveInName = WaveInDeviceName.ToLower();
                if (lfriendlyName.Length > 10)
                {
                    lfriendlyName = lfriendlyName.Substring(0, 10);
                }
                if (lmicDevFriendlyName.Length > 10)
                {
                    lmicDevFriendlyName = lmicDevFriendlyName.Substring(0, 10);
                }
                if (lwaveInName.Contains(lfriendlyName) && lwaveInName.Contains(lmicDevFriendlyName))
                {
                    matchedDevice = mmDevice;
                    break;
                }
            }
            return matchedDevice;


        }
        /// <summary>
        /// Scans the endpoint's property store for the one string property with this format id and
        /// property id 2, then parses vid and pid out of it. The loop stops at that property
        /// whether or not parsing succeeds, so the result is null unless it has exactly the
        /// expected shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MMDeviceVidPidMatcher GetDeviceVidPidMatcher(MMDevice matchedDevice)
        {
            MMDeviceVidPidMatcher micvidpid = null;
            Guid deviceIdPropertyFormatId = new Guid("{b3f8fa53-0004-438e-9003-51a46e139bfc}");
            if (matchedDevice != null)
            {
                for (int i = 0; i < matchedDevice.Properties.Count; i++)
                {
                    var p = matchedDevice.Properties[i];
                    string ptype = "";
                    // Reading a property value can throw for some types; a failed read leaves
                    // ptype empty, and the property is skipped.
                    try
                    {
                        ptype = p.Value.GetType().ToString();
                    }
                    catch { }

                    if (ptype == "System.String")
                    {
                        if (p.Key.formatId == deviceIdPropertyFormatId && p.Key.propertyId == 2)
                        {
                            string deviceIdText = p.Value.ToString().ToLower();
                            // Both markers must be present. Otherwise the property holds no ids
                            // and the search ends with a null result.
                            if (deviceIdText.Contains("vid") == false || deviceIdText.Contains("pid") == false)
                            {
                                break;
                            }
                            // After underscores are removed, backslashes and ampersands both
                            // become tab separators. Example: "x\vid_12ab&pid_34cd&mi_00\y&z&w&v"
                            // splits into x, vid12ab, pid34cd, mi00, y, z, w, v, which is eight
                            // parts, giving vid "12ab" and pid "34cd".
                            deviceIdText = deviceIdText.Replace("_", "");
                            deviceIdText = deviceIdText.Replace("\\", "\t");
                            deviceIdText = deviceIdText.Replace("&", "\t");
                            string[] parts = deviceIdText.Split('\t');
                            // Only a string that splits into exactly eight parts is accepted. Any
                            // other count yields null, even though vid and pid were present.
                            if (parts.Length == 8)
                            {
                                var vidstr = parts[1].Replace("vid", "");
                                var pidstr = parts[2].Replace("pid", "");
                                micvidpid = new MMDeviceVidPidMatcher();
                                micvidpid.DeviceVid = vidstr;
                                micvidpid.DevicePid = pidstr;

                                micvidpid.mmDevice = matchedDevice;
                            }
                            break;
                        }
                    }
                }
            }
            return micvidpid;
        }

        /// <summary>
        /// Maps a vid/pid pair to a known model, ignoring case. Most vids also require a specific
        /// pid, but "1773" matches with any pid. Several different pairs map to ETC_VM_1S, and
        /// anything unlisted returns Unknown, which leads to the neutral default settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MicrophoneDeviceEnum getMicDeviceEnumFromVidPid(string vid, string pid)
        {
            MicrophoneDeviceEnum micDevice = MicrophoneDeviceEnum.Unknown;
            switch (vid.ToLower())
            {
                case "1773":
                    micDevice = MicrophoneDeviceEnum.BuddyDesktopMic;
                    break;
                case "8080":
                case "8086":
                    if (pid.ToLower() == "0808")
                    {
                        micDevice = MicrophoneDeviceEnum.ETC_VM_1S;
                    }
                    break;
                case "04b4":
                    if (pid.ToLower() == "f21c")
                    {
                        micDevice = MicrophoneDeviceEnum.ETC_VM_1S;
                    }
                    break;
                case "1204":
                    if (pid.ToLower() == "61980")
                    {
                        micDevice = MicrophoneDeviceEnum.ETC_VM_1S;
                    }
                    break;
                case "1366":
                    if (pid.ToLower() == "0023")
                    {
                        micDevice = MicrophoneDeviceEnum.ETC_VM_1S;
                    }
                    break;
                case "0d8c":
                    if (pid.ToLower() == "0031")
                    {
                        micDevice = MicrophoneDeviceEnum.ETC_VM_1S;
                    }
                    break;
                case "4c4a":
                    if (pid.ToLower() == "4155")
                    {
                        micDevice = MicrophoneDeviceEnum.ETC_VM_1S;
                    }
                    break;
                case "08bb":
                    if (pid.ToLower() == "2902")
                    {
                        micDevice = MicrophoneDeviceEnum.WordSentry;
                    }
                    break;
            }

            return micDevice;
        }
        /// <summary>
        /// Returns "Unknown Device" for any unlisted enum value. fixMicDeviceNameForDisplay treats
        /// that exact text like an empty name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string getDeviceFriendlyName(MicrophoneDeviceEnum deviceEnum)
        {
            string name = "Unknown Device";
            switch (deviceEnum)
            {
                case MicrophoneDeviceEnum.BuddyDesktopMic:
                    // buddy DesktopMic
                    name = "Buddy DesktopMic";
                    break;
                case MicrophoneDeviceEnum.ETC_VM_1S:
                    name = "ETC_VM_1S USB Mic";
                    break;
                case MicrophoneDeviceEnum.WordSentry:
                    name = "WordSentry USB Mic";
                    break;
            }
            return name;

        }
        /// <summary>
        /// Merges the current wave-in devices into an optional starting list and returns the
        /// result. Devices with no matching endpoint are added as entries with empty ids and
        /// neutral settings. Devices whose endpoint has no parsable vid/pid are not added. A new
        /// vid/pid pair gets an entry with its model defaults. An already listed pair only has its
        /// names refreshed, so stored volume settings survive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<MicrophoneDeviceSoloSettings> GetExistingMicrophoneDevicesList(MicrophoneDeviceSoloSettings[] startMicrophoneDevicesList = null, string AudioSettingsPath = null)
        {
            List<MicrophoneDeviceSoloSettings> device_list;
            if (startMicrophoneDevicesList != null)
            {
                // The starting entries are copied into a new list. Entries matched later are
                // updated in place rather than replaced.
                device_list = new List<MicrophoneDeviceSoloSettings>(startMicrophoneDevicesList);
            }
            else
            {
                device_list = new List<MicrophoneDeviceSoloSettings>();
            }


            // Each wave-in name triggers its own endpoint enumeration through matchWaveInDevice,
            // so the cost grows with the number of recording devices.
            foreach (var waveInDev in WinMM.WaveIn.Devices)
            {
                var wavename = waveInDev.Name;
                MMDevice matchedDevice = matchWaveInDevice(wavename);
                if (matchedDevice == null)
                {
                    // still show the WaveInName
                    var AddMicrophoneDev = new MicrophoneDeviceSoloSettings
                    {
                        MicCommonName = "",
                        WaveInDeviceName = wavename,
                        FriendlyName = "",
                        DeviceFriendlyName = "",
                        Vid = "",
                        Pid = "",

                        UseSoftwareVolumeControl = false,
                        ApplyStaticWindowsMicVolume = false,
                        StaticWindowsMicVolume = 100,
                        AudioBoost = 0,
                        MinMic = 0
                    };

                    // A wave-in device already listed (e.g. from the stored list) is not added again.
                    if (!device_list.Any(q => string.IsNullOrEmpty(q.Vid) && q.WaveInDeviceName == wavename))
                        device_list.Add(AddMicrophoneDev);
                }
                else
                {

                    var micvidpid = GetDeviceVidPidMatcher(matchedDevice);

                    if (micvidpid != null)
                    {
                        // Entries are keyed by Vid and Pid only, so two microphones of the same
                        // model share one entry, and the last one processed sets its names.
                        var device_match = device_list.Where(q => q.Vid == micvidpid.DeviceVid && q.Pid == micvidpid.DevicePid).FirstOrDefault();


                        bool dev_handled = false;

                        // The model lookup runs for every matched device, even a known one, so
                        // MicCommonName follows the current vid/pid mapping.
                        MicrophoneDeviceEnum deviceType = getMicDeviceEnumFromVidPid(micvidpid.DeviceVid, micvidpid.DevicePid);
                        string friendlyName = getDeviceFriendlyName(deviceType);
                        if (micvidpid.mmDevice != null)
                        {
                            var defaultSettings = getDefaultMicrophoneSettingsForDevice(deviceType);
                            if (device_match == null)
                            {
                                // start with default settings
                                var AddMicrophoneDev = new MicrophoneDeviceSoloSettings
                                {
                                    MicCommonName = friendlyName,
                                    WaveInDeviceName = wavename,
                                    FriendlyName = micvidpid.mmDevice.FriendlyName,
                                    DeviceFriendlyName = micvidpid.mmDevice.DeviceFriendlyName,
                                    Vid = micvidpid.DeviceVid,
                                    Pid = micvidpid.DevicePid,

                                    UseSoftwareVolumeControl = defaultSettings.UseSoftwareVolumeControl,
                                    ApplyStaticWindowsMicVolume = defaultSettings.ApplyStaticWindowsMicVolume,
                                    StaticWindowsMicVolume = defaultSettings.StaticWindowsMicVolume,
                                    AudioBoost = defaultSettings.AudioBoost,
                                    MinMic = defaultSettings.MinMic
                                };

                                device_list.Add(AddMicrophoneDev);
                                dev_handled = true;
                            }
                        }
                        // Reached when the vid/pid pair was already in the list. Only the identity
                        // and name fields are overwritten; the volume, boost and floor values stay
                        // as stored.
                        if (dev_handled == false)
                        {
                            // just add any new or changed fields to the found microphone
                            device_match.MicCommonName = friendlyName;
                            device_match.WaveInDeviceName = wavename;
                            device_match.FriendlyName = micvidpid.mmDevice.FriendlyName;
                            device_match.DeviceFriendlyName = micvidpid.mmDevice.DeviceFriendlyName;
                        }
                    }

                }
            }

            return device_list;
        }

        /// <summary>
        /// Tries each role in the given order and returns the first default capture endpoint found.
        /// Unlike the public lookups it catches nothing, so an enumeration failure propagates to
        /// the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MMDevice GetDefaultMicMMDevice(Role[] roleSequence)
        {
            var deviceEnumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();
            MMDevice result = null;

            for (int i = 0; i < roleSequence.Length; i++)
            {
                var mmDevice = deviceEnumerator.GetDefaultAudioEndpoint(NAudio.CoreAudioApi.DataFlow.Capture, roleSequence[i]);
                if (mmDevice != null)
                {
                    result = mmDevice;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Applies the same 10-character lowercase prefix rule as matchWaveInDevice, in the
        /// opposite direction: it searches a list of wave-in names for the first one containing
        /// both prefixes. It returns an empty string when none does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetNameMatchFromList(string[] deviceNames, string friendlyName, string deviceFriendlyName)
        {
            var lfriendlyName = friendlyName.ToLower();
            var lmicDevFriendlyName = deviceFriendlyName.ToLower();
            if (lfriendlyName.Length > 10)
            {
                lfriendlyName = lfriendlyName.Substring(0, 10);
            }
            if (lmicDevFriendlyName.Length > 10)
            {
                lmicDevFriendlyName = lmicDevFriendlyName.Substring(0, 10);
            }
            string inputDevice = "";
            foreach (string waveInDeviceName in deviceNames)
            {
                var lWaveInName = waveInDeviceName.ToLower();
                if (lWaveInName.Contains(lfriendlyName) && lWaveInName.Contains(lmicDevFriendlyName))
                {
                    inputDevice = waveInDeviceName;
                    break;
                }
            }
            return inputDevice;
        }

        /// <summary>
        /// Resolves the system default microphone to a recording device name by trying the
        /// Communications, Multimedia and Console roles in turn. The result is an empty string when
        /// there is no default endpoint or when no recording name matches it. An exception from the
        /// endpoint lookup is not caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDefaultMicWaveInName()
        {
            string inputDevice = "";
            var micController = new WaveLib.MicController();

            MMDevice DefaultMicMMDevice = GetDefaultMicMMDevice(new Role[] { Role.Communications, Role.Multimedia, Role.Console });
            if (DefaultMicMMDevice != null)
            {
                inputDevice = GetNameMatchFromList(micController.RecordingDeviceNames, DefaultMicMMDevice.FriendlyName, DefaultMicMMDevice.DeviceFriendlyName);
            }


            return inputDevice;
        }


        /// <summary>
        /// Resolves the preset name with the fallback rules of
        /// GetMicWaveInName_PresetName_Defaults, then looks up the device info for the name that
        /// results.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceInfo GetMicDevInfo_PresetName_Defaults(string selectedPresetWaveInName)
        {
            return WaveDeviceLookup.GetInputDeviceInfo(GetMicWaveInName_PresetName_Defaults(selectedPresetWaveInName));
        }

/// <summary>
/// Keeps the preset name while the lookup still returns info with a real WinMM id. When the info is
/// missing or its id is -1, the current system default name is used instead, which may be an empty
/// string. If resolving the default throws, the preset name is returned unchanged.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMicWaveInName_PresetName_Defaults(string selectedPresetWaveInName)
        {
            string inputDevice = selectedPresetWaveInName;
            // This lookup sits outside the try block, so an exception here reaches the caller.
            var DevInfo = WaveDeviceLookup.GetInputDeviceInfo(inputDevice);
            try
            {
                if (DevInfo == null || DevInfo.WinMMId == -1)
                {
                    // update the default device to the new system default device.
                    inputDevice = GetDefaultMicWaveInName();
                }
                else
                {
                    return inputDevice;
                }
            }
            catch (Exception e)
            {
                inputDevice = selectedPresetWaveInName;
                // bail out with original version if we encounter an error:
            }

            return inputDevice;
        }

        /// <summary>
        /// Picks a label of at most 10 characters. MicCommonName is used unless it is empty or
        /// "Unknown Device"; otherwise the endpoint FriendlyName is used. The three known model
        /// names are shortened first. Examples: "ETC_VM_1S USB Mic" becomes "ETC Mic", and a
        /// FriendlyName "Microphone (USB Audio Device)" becomes "Microphone".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string fixMicDeviceNameForDisplay( ClientSettingsLib.MicrophoneDeviceSoloSettings selectedMicrophone )
        {
            string fixedName = "";
            if (string.IsNullOrEmpty(selectedMicrophone.MicCommonName) == false &&
                selectedMicrophone.MicCommonName != "Unknown Device")
            {
                fixedName = selectedMicrophone.MicCommonName;
            } else
            {
                fixedName = selectedMicrophone.FriendlyName;
            }
            // These cases must match the strings returned by getDeviceFriendlyName exactly, or the
            // long name is simply truncated.
            switch (fixedName)
            {
                case "ETC_VM_1S USB Mic":
                    fixedName = "ETC Mic";
                    break;
                case "Buddy DesktopMic":
                    fixedName = "Buddy Mic";
                    break;
                case "WordSentry USB Mic":
                    fixedName = "WordSentry";
                    break;
            }

            if (fixedName.Length > 10)
            {
                fixedName = fixedName.Substring(0, 10);
            }

            return fixedName;

        }

    }




    /// <summary>
    /// Vertical track bar with a 0 to 100 scale that reports volume as a fraction from 0 to 1. A
    /// settable floor raises the track bar minimum, and listeners subscribe through OnVolumeChange.
    /// </summary>
    public class MicVolumeCtrl : UserControl
    {
        /// <summary>
        /// The single delegate behind OnVolumeChange. Both the Volume setter and the track bar's
        /// ValueChanged handler invoke it.
        /// </summary>
        MethodInvoker volumeChanged;
        private IContainer components;
        private int minVol;

        private KryptonPanel kryptonPanel1;
        private KryptonTrackBar trackBar;

        public event MethodInvoker OnVolumeChange
        {
            [MethodImpl(MethodImplOptions.NoInlining)] add => volumeChanged += value;
            [MethodImpl(MethodImplOptions.NoInlining)] remove => volumeChanged -= value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MicVolumeCtrl()
        {
            InitializeComponent();
            // The size set by the designer becomes the smallest allowed size, so layout can grow
            // the slider but never shrink it.
            MinimumSize = Size;
        }

        /// <summary>
        /// Apply a floor to the minimum Microphone Volume
        /// </summary>
        public int MinVolume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return minVol; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The value is clamped to 0 through 99 so the track bar minimum stays below its
                // maximum of 100. Examples: -5 becomes 0 and 150 becomes 99.
                minVol = value;
                if (minVol < 0)
                {
                    minVol = 0;
                }
                else if (minVol >= 99)
                {
                    minVol = 99;
                }
                trackBar.Minimum = minVol;
            }
        }

        public float Volume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Converts the 0 to 100 track position into a fraction, so a position of 90 reads
                // as 0.9.
                return ((float)trackBar.Value / 100);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The fraction is converted to a track position within the current minimum and
                // maximum. Listeners are notified only when that position actually changes, so
                // setting the same volume again raises nothing.
                var pos = TrackbarHelper.GetTrackbarValueFromPercent(trackBar.Minimum, trackBar.Maximum, value);
                if (trackBar.Value != pos)
                {
                    // ValueChanged is held off while the track moves, so listeners hear this once.
                    trackBar.ValueChanged -= trackBar_ValueChanged;
                    trackBar.Value = pos;
                    trackBar.ValueChanged += trackBar_ValueChanged;
                    if (volumeChanged != null)
                    {
                        volumeChanged();
                    }
                }
            }
        }


        /// <summary>
        /// Forwards user and programmatic slider moves to the OnVolumeChange subscribers, with no
        /// arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            if (volumeChanged != null)
            {
                volumeChanged();
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            trackBar = new ComponentFactory.Krypton.Toolkit.KryptonTrackBar();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(trackBar);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Location = new Point(0, 0);
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.Padding = new Padding(10);
            kryptonPanel1.Size = new Size(41, 134);
            kryptonPanel1.TabIndex = 0;
            // 
            // trackBar
            // 
            trackBar.Dock = DockStyle.Fill;
            trackBar.DrawBackground = true;
            trackBar.Location = new Point(10, 10);
            trackBar.Margin = new Padding(0);
            trackBar.Maximum = 100;
            trackBar.Name = "trackBar";
            trackBar.Orientation = Orientation.Vertical;
            trackBar.Padding = new Padding(10);
            trackBar.Size = new Size(21, 114);
            trackBar.TabIndex = 0;
            trackBar.TickStyle = TickStyle.None;
            trackBar.VolumeControl = true;
            trackBar.ValueChanged += trackBar_ValueChanged;
            // 
            // MicVolumeCtrl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(kryptonPanel1);
            Name = "MicVolumeCtrl";
            Size = new Size(41, 134);
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            kryptonPanel1.PerformLayout();
            ResumeLayout(false);

        }
    }

}
