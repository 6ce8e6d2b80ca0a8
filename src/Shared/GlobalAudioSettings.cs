/*
 * Holds one process-wide AudioSettings, created with its defaults on first use of the class.
 */
using TurboVUi;
using System.Net.Sockets;
using FileLogLib;

namespace Shared
{
    public class GlobalAudioSettings
    {
        public static AudioSettings AudioSettings;
        static GlobalAudioSettings()
        {
            AudioSettings = new AudioSettings();
        }
    }
}
