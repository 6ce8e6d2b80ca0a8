using System;
using System.IO;

namespace Shared
{
    public class Runtime
    {
        /// <summary>
        /// Use this instead of the .NET's C# API.
        /// On .NET core. OSPlatform.Linux and OSPlatform.Windows
        /// are not available at compile time.
        /// </summary>
        /// <returns></returns>
        public static bool IsLinux()
        {
            return IsWindows() == false;
        }

        public static bool IsWindows()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32S ||
                   os.Platform == PlatformID.Win32Windows ||
                   os.Platform == PlatformID.Win32NT;
        }

        public static bool IsWSL()
        {
            if ( IsLinux() )
            {
                string runTimeIdentifier = "";
                if ( Directory.Exists(Path.Combine("/mnt", "c", "windows")) == true )
                {
                    runTimeIdentifier = "WSL Linux (Windows subsystem for Linux)";
                }
                
                return runTimeIdentifier != "";
            }
            else
            {
                return false;
            }
        }
    }
}
