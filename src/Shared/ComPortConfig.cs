/*
 * Reads the voice and data port names from ComPortConfig.dat, a path resolved against the current
 * directory, once at construction and exposes them read-only. A missing file makes the constructor
 * throw.
 */
namespace Shared
{
    using System;
    using System.IO;

    public class ComPortConfig
    {
        private string _voicePort;
        /// <summary>
        /// Stays null when no usable line starting with "voice" is found.
        /// </summary>
        public string VoicePort { get { return _voicePort; } }

        private string _dataPort;
        public string DataPort { get { return _dataPort; } }

        public ComPortConfig()
        {
            GetComPortConfig();
        }

        private void GetComPortConfig()
        {
            if (!File.Exists("ComPortConfig.dat"))
            {
                throw new Exception("ComPortConfig.dat does not exist.");
            }

            string[] lines = File.ReadAllLines("ComPortConfig.dat");

            foreach (string s in lines)
            {
                if (s.StartsWith("voice"))
                {
                    try
                    {
                        string[] line = s.Split('=');
                        // Only a line with a single '=' and a non-blank value counts: "voice =
                        // COM3 " gives "COM3", while "voice=" or "voice=a=b" is ignored. A later
                        // matching line overrides an earlier one.
                        if (line.Length == 2 && !string.IsNullOrEmpty(line[1].Trim()))
                        {
                            _voicePort = line[1].Trim();
                        }
                    }
                    catch
                    {
                    }
                }
                else if (s.StartsWith("data"))
                {
                    try
                    {
                        string[] line = s.Split('=');
                        if (line.Length == 2 && !string.IsNullOrEmpty(line[1].Trim()))
                        {
                            _dataPort = line[1].Trim();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
