/*
 * Holds the client's stored preferences, publishes one shared instance, and defines server aliases
 * and microphone settings. GlobalClientSettings builds a ClientSettings in its static constructor
 * and calls LoadSettings on it right away. As a result, the first access to
 * GlobalClientSettings.ClientSettings yields an instance on which the inherited loader has already
 * run. ClientSettings.LoadSettings then resets the host of the built-in demo alias to its fixed
 * value. MicrophoneDeviceSoloSettings is held in ClientSettings.InputDeviceSettings and has a copy
 * constructor for duplicating a device selection.
 */
using System.Collections.Generic;
using CustomSerializer;
using System.Xml.Serialization;
using TurboVUi;

namespace ClientSettingsLib
{
    public class GlobalClientSettings
    {
        static public ClientSettings ClientSettings;

        /// <summary>
        /// Runs once, before the first use of this class, so every reader shares the same loaded
        /// instance.
        /// </summary>
        static GlobalClientSettings()
        {
            ClientSettings = new ClientSettings();
            ClientSettings.LoadSettings();
        }
    }

    public class ServerAlias
    {
        public string name;
        public string host;

        /// <summary>
        /// Leaves both fields null.
        /// </summary>
        public ServerAlias() { }

        public ServerAlias(string name, string host)
        {
            this.name = name;
            this.host = host;
        }
    }

    public class ClientSettings : FileSettingsSerializer
    {
        public MicrophoneDeviceSoloSettings InputDeviceSettings;
        public string OutputAudioDevice;
        public bool AlwaysOnTop;
        public bool VisibleOnCall;
        public bool VisibleOnIntercom;
        public bool VisibleOnHotkey;
        public bool SystemtrayOnClose;
        public bool SetPrivateCallOnRecv;
        public string lastuser;
        public string lastaddress;
        public float PCVolume;
        public float RadioVolume;
        public float EffectsVolume;
        public bool ClearTextsOnWindowClose;
        public bool EnablePCCrossMute;
        public int CrossMuteID;
        public int UserAvailTimeoutMins;
        public List<ServerAlias> aliases;
        public List<string> quickTextStrings;
        public AudioFormatCompression AudioFormatCompression;
        public string FontSize;

        /// <summary>
        /// Sets the defaults, then adds the demo alias; these are the values in effect for anything
        /// the loader does not set.
        /// </summary>
        public ClientSettings()
        {
            InputDeviceSettings = new MicrophoneDeviceSoloSettings();
            OutputAudioDevice = "";
            lastuser = "demo";
            lastaddress = "Public Demo Gateway";
            PCVolume = 0.50F;
            RadioVolume = 1.0F;
            EffectsVolume = 0.3F;
            CrossMuteID = 1;
            UserAvailTimeoutMins = 10;
            aliases = new List<ServerAlias>();
            quickTextStrings = new List<string>();
            AudioFormatCompression = AudioFormatCompression.OpenGSM;
            FontSize = "Small";

            //Configure defaults
            aliases.Add(new ServerAlias("Public Demo Gateway", "203.0.113.10"));
        }

        /// <summary>
        /// Declared with new, so a call made through a FileSettingsSerializer reference runs the
        /// base loader and skips the alias reset below.
        /// </summary>
        public new bool LoadSettings()
        {
            bool r = base.LoadSettings();

            // Every alias with the demo name, duplicates included, gets the built-in host back
            // whatever was saved; other aliases keep their hosts.
            foreach (ServerAlias alias in aliases)
            {
                if (alias.name == "Public Demo Gateway")
                {
                    alias.host = "203.0.113.10";
                }
            }

            // Passes the base loader's result through unchanged.
            return r;
        }
    }

    public class MicrophoneDeviceSoloSettings : FileSettingsSerializer
    {
        public string MicCommonName;
        public string WaveInDeviceName;
        
        public string FriendlyName;
        public string DeviceFriendlyName;
        public string Vid;
        public string Pid;

        public bool UseSoftwareVolumeControl;
        public bool ApplyStaticWindowsMicVolume;
        public int StaticWindowsMicVolume;
        public int AudioBoost;

        public int MinMic;

        /// <summary>
        /// Strings start empty rather than null, and StaticWindowsMicVolume starts at 100; the
        /// other numbers and flags keep their zero and false defaults.
        /// </summary>
        public MicrophoneDeviceSoloSettings()
        {
            MicCommonName = "";
            WaveInDeviceName = "";

            FriendlyName = "";
            DeviceFriendlyName = "";
            Vid = "";
            Pid = "";

            StaticWindowsMicVolume = 100;

        }

        /// <summary>
        /// Sets the same defaults as the parameterless constructor, then overwrites every field
        /// from copy; a null copy throws NullReferenceException.
        /// </summary>
        public MicrophoneDeviceSoloSettings(MicrophoneDeviceSoloSettings copy)
        {
            MicCommonName = "";
            WaveInDeviceName = "";

            FriendlyName = "";
            DeviceFriendlyName = "";
            Vid = "";
            Pid = "";

            StaticWindowsMicVolume = 100;

            this.MicCommonName = copy.MicCommonName;
            this.WaveInDeviceName = copy.WaveInDeviceName;

            this.FriendlyName = copy.FriendlyName;
            this.DeviceFriendlyName = copy.DeviceFriendlyName;
            this.Vid = copy.Vid;
            this.Pid = copy.Pid;

            this.UseSoftwareVolumeControl = copy.UseSoftwareVolumeControl;
            this.ApplyStaticWindowsMicVolume = copy.ApplyStaticWindowsMicVolume;
            this.StaticWindowsMicVolume = copy.StaticWindowsMicVolume;
            this.AudioBoost = copy.AudioBoost;
            this.MinMic = copy.MinMic;
        }
    }
}
