// Stand-in for the WaveLib and WinMM wave-in wrappers (Windows winmm): they list the wave-in devices winmm reports,
// read through NAudio. Here winmm is the native stand-in (stubs/native/winmm.c), which reports none: a device in this
// list would lead the program to NAudio's MMDeviceEnumerator (Core Audio COM), which cannot run under Mono.
using System.Collections.Generic;
using System.Linq;

namespace WaveLib
{
    public class MicController
    {
        public string[] RecordingDeviceNames
        {
            get { return WinMM.WaveIn.Devices.Select(d => d.Name).ToArray(); }
        }
    }
}

namespace WinMM
{
    public class WaveIn
    {
        public string Name { get; private set; }

        public static IEnumerable<WaveIn> Devices
        {
            get
            {
                int count = NAudio.Wave.WaveIn.DeviceCount;
                for (int n = 0; n < count; n++)
                    yield return new WaveIn { Name = NAudio.Wave.WaveIn.GetCapabilities(n).ProductName };
            }
        }
    }
}
