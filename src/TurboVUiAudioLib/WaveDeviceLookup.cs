/*
 * Keeps lists of capture and playback devices found through DirectSound, tags each with its
 * matching WinMM id where one is found, and answers lookups by name. The static constructor fills
 * both lists once, then a Timer refills them right away and every four seconds on a thread-pool
 * thread. Each refill clears and rebuilds a list while holding a lock on it, and readers take the
 * same lock. Names match by case-insensitive substring against DirectSound descriptions. Lookups
 * return an empty DeviceInfo when nothing matches, or null in the OrNull forms.
 */
using SlimDirectSoundAudio;
using SlimDX.DirectSound;
using System;
using System.Collections.Generic;
using System.Threading;
using NAudio.Wave;

namespace TurboVUiAudioLib {
    /// <summary>
    /// The defaults (empty name, WinMMId -1, blank DirectSound id) mark a device that was not
    /// found; callers test the empty Name for that.
    /// </summary>
    public class DeviceInfo {
        public DeviceInfo() {
            Name = "";
            WinMMId = -1;
            DirectSoundId = new DeviceInformation();
        }

        public String Name { get; set; } 
        public int WinMMId { get; set; }
        public DeviceInformation DirectSoundId { get; set; }
    }

    public static class WaveDeviceLookup {
        private static List<DeviceInfo> OutputList = new List<DeviceInfo>();
        private static List<DeviceInfo> InputList = new List<DeviceInfo>();
        private static Timer timer;
        private static String MicrosoftSoundMapperStr = "";

        static WaveDeviceLookup() {
            UpdateDevices(null);
            // Due time 0 makes the first timer refill run at once on another thread, just after
            // the synchronous one above; the static field keeps the timer alive.
            timer = new Timer(UpdateDevices, null, 0, 4000);
        }

        private static void UpdateDevices(Object obj) {
            UpdateInputDevices();
            UpdateOutputDevices();
        }

        public static String MicrosoftSoundMapper {
            get { return MicrosoftSoundMapperStr; }
        }

        private static void UpdateInputDevices() {
            lock (InputList) {
                InputList.Clear();

                foreach (DeviceInformation info in DSRecorder.GetDevices()) {
                    DeviceInfo di = new DeviceInfo();
                    di.Name = info.Description;
                    di.DirectSoundId = info;
                    InputList.Add(di);
                }

                // Starts at -1, the WinMM wave mapper, then walks every real device; a device
                // whose query throws is skipped so the rest still get ids.
                for (int n = -1; n < WaveIn.DeviceCount; n++) {
                    try {
                        WaveInCapabilities wic = WaveIn.GetCapabilities(n);
                        // With no match this returns a fresh empty DeviceInfo, so the id set below
                        // is not kept in the list.
                        DeviceInfo di = GetDeviceInfoFromName(InputList, wic.ProductName);
                        if (di != null) {
                            di.WinMMId = n;
                        }
                        if (n == -1) {
                            // Input and output refills both write this field, and UpdateDevices
                            // runs output second, so the output mapper name is the one that stays.
                            MicrosoftSoundMapperStr = wic.ProductName;
                        }
                    } catch { }
                }
            }
        }
        private static void UpdateOutputDevices() {
            lock (OutputList) {
                OutputList.Clear();

                foreach (DeviceInformation info in DirectSound.GetDevices()) {
                    DeviceInfo di = new DeviceInfo();
                    di.Name = info.Description;
                    di.DirectSoundId = info;
                    OutputList.Add(di);
                }

                for (int n = -1; n < WaveOut.DeviceCount; n++) {
                    try {
                        WaveOutCapabilities woc = WaveOut.GetCapabilities(n);
                        DeviceInfo di = GetDeviceInfoFromName(OutputList, woc.ProductName);
                        if (di != null) {
                            di.WinMMId = n;
                        }
                        if (n == -1) {
                            MicrosoftSoundMapperStr = woc.ProductName;
                        }
                    } catch { }
                }
            }
        }

        /// <summary>
        /// Returns the first entry in list order whose name contains the query, ignoring case; for
        /// example "speakers" matches "Speakers (USB Audio)".
        /// </summary>
        private static DeviceInfo GetDeviceInfoFromName(List<DeviceInfo> devList, String name, bool emptyWhenMissing = true) {
            if (name == null) {
                throw new ArgumentNullException("Device name cannot be null");
            }
            lock (devList) {
                foreach (DeviceInfo di in devList) {
                    if (di.Name.ToLower().Contains(name.ToLower())) {
                        return di;
                    }
                }
            }
            if (emptyWhenMissing) {
                return new DeviceInfo();
            }
            return null;
        }

        public static bool HasOutputDevice(String name) {
            if (name == null) {
                throw new ArgumentNullException("Name cannot be null.");
            }
            // For the mapper name the answer is true only when the list holds more than one entry.
            if (name.ToLower() == MicrosoftSoundMapperStr.ToLower()) {
                // Read under the lock, so a refill by the timer is never seen half done.
                lock (OutputList) {
                    return (OutputList.Count > 1);
                }
            }
            // An empty Name means the lookup fell back to the empty DeviceInfo.
            return !String.IsNullOrEmpty(GetDeviceInfoFromName(OutputList, name).Name);
        }

        public static bool HasInputDevice(String name) {
            if (name == null) {
                throw new ArgumentNullException("Name cannot be null.");
            }
            if (name.ToLower() == MicrosoftSoundMapperStr.ToLower()) {
                lock (InputList) {
                    return (InputList.Count > 1);
                }
            }
            return !String.IsNullOrEmpty(GetDeviceInfoFromName(InputList, name).Name);
        }

        public static DeviceInfo GetOutputDeviceInfo(String name) {
            if (name == null) {
                throw new ArgumentNullException("Name cannot be null.");
            }
            return GetDeviceInfoFromName(OutputList, name);
        }

        public static DeviceInfo GetOutputDeviceInfoOrNull(String name) {
            if (name == null) {
                throw new ArgumentNullException("Name cannot be null.");
            }
            return GetDeviceInfoFromName(OutputList, name, false);
        }

        public static DeviceInfo GetInputDeviceInfo(String name) {
            if (name == null) {
                throw new ArgumentNullException("Name cannot be null.");
            }
            return GetDeviceInfoFromName(InputList, name);
        }

        public static DeviceInfo GetInputDeviceInfoOrNull(String name) {
            if (name == null) {
                throw new ArgumentNullException("Name cannot be null.");
            }
            return GetDeviceInfoFromName(InputList, name, false);
        }

        /// <summary>
        /// Returns the DirectSound id of the first entry with this WinMM id, else a new blank one;
        /// asking for -1 can also hit an entry that never got a WinMM id.
        /// </summary>
        public static DeviceInformation GetDirectSoundOutputFromWinMM(int winMMId) {
            lock (OutputList) {
                foreach (DeviceInfo di in OutputList) {
                    if (di.WinMMId == winMMId) {
                        return di.DirectSoundId;
                    }
                }
                return new DeviceInformation();
            }
        }

        /// <summary>
        /// A null name throws from GetDeviceInfoFromName, and an unknown name gives -1.
        /// </summary>
        public static int GetOutputDeviceId(String name) {
            return GetDeviceInfoFromName(OutputList, name).WinMMId;
        }

        public static int GetInputDeviceId(String name) {
            return GetDeviceInfoFromName(InputList, name).WinMMId;
        }

        public static bool DoesDeviceExist(String name) {
            if(name == null) {
                throw new ArgumentNullException("Name cannot be null.");
            }
            DeviceInfo di = GetInputDeviceInfo(name);
            DeviceInfo doi = GetOutputDeviceInfo(name);

            // True when the name matches in either the input or the output list.
            return !String.IsNullOrEmpty(di.Name) || !String.IsNullOrEmpty(doi.Name);
        }

        public static DeviceInfo[] GetOutputDevices() {
            lock (OutputList) {
                // Copies under the lock so callers get a consistent snapshot; a later refill
                // builds new DeviceInfo objects, so the copy keeps the old ones.
                return OutputList.ToArray();
            }
        }

        public static DeviceInfo[] GetInputDevices() {
            lock (InputList) {
                return InputList.ToArray();
            }
        }
    }
}
