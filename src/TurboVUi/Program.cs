/*
 * Sets up a log folder under the machine-wide application data directory, runs a splash screen on
 * a thread of its own, and parses command-line switches into a CommandLineArgs object before
 * running the TurboVUi_Solo main form on the calling thread. Network availability and address
 * events are hooked so that changes get logged, and a lock guards the comparison against the last
 * recorded settings. LogAppSettingsAndNetwork writes a banner with the version text and the first
 * active adapter's details at startup and again from a daily timer that re-arms itself. Errors
 * from the UI thread and from the main form go to the file log, which is flushed on exit.
 */
using FileLogLib;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TurboVUi
{
    static class Program
    {
        /// <summary>
        /// Version banner text built in Main; it must be set before the splash screen is created or
        /// LogAppSettingsAndNetwork runs, since both use it.
        /// </summary>
        private static string versionText = "";
        private static string logDir = "";
        public static SplashScreen splashScreen = null;
        /// <summary>
        /// Network events can arrive on other threads, so this lock keeps one handler's
        /// compare-and-update of lastNetworkSettings from interleaving with another's.
        /// </summary>
        private static object networkCheckLockObject = new object();
        /// <summary>
        /// Adapter text as last written to the log; an address-change event logs only when the new
        /// text differs, so repeated events with unchanged settings stay silent.
        /// </summary>
        private static string lastNetworkSettings = "";
        /// <summary>
        /// Kept in a field so each reset can dispose the previous timer and a live reference always
        /// holds the current one.
        /// </summary>
        public static System.Threading.Timer _timer;

        /// <summary>
        /// Punto de entrada principal para la aplicación.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Main(string[] args)
        {
            logDir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ObleRo Solo"), "Logs");
            // The logger is pointed at the folder first, and the folder is created if absent, so
            // later writes have a target.
            FileLog.Path = logDir;
            if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Covers only exceptions on Windows Forms UI threads; exceptions on other threads,
            // such as the timer callback, are not routed here.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            versionText = string.Format("ObleRo Solo ({0}.{1}.{2})", TurboVUi_Gateway_Client.MajorVersion, TurboVUi_Gateway_Client.MinorVersion, TurboVUi_Gateway_Client.BuildVersion);
            splashScreen = new SplashScreen(versionText);
            // The splash screen gets its own message loop through RunSplashScreen, so it stays
            // responsive while arguments are parsed and the main form is built; as a foreground
            // thread it also keeps the process alive until that loop ends.
            Thread thread = new Thread(RunSplashScreen);
            thread.Start();

            CommandLineArgs cmdLineArgs = new CommandLineArgs();
            // Switches are case-insensitive: -a, -u and -p take the next argument as their value
            // and skip past it (as the last argument, with no value, they are ignored), -test takes
            // none, and anything else is ignored. Example: "-U bob -test" sets username to bob and
            // testing to true.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i].ToLower())
                {
                    case "-a":
                        if (i + 1 < args.Length) cmdLineArgs.address = args[i + 1];
                        i++;
                        break;
                    case "-u":
                        if (i + 1 < args.Length) cmdLineArgs.username = args[i + 1];
                        i++;
                        break;
                    case "-p":
                        if (i + 1 < args.Length) cmdLineArgs.password = args[i + 1];
                        i++;
                        break;
                    case "-test":
                        cmdLineArgs.testing = true;
                        break;
                }
            }

            TurboVUi_Client_Helper helper = new TurboVUi_Client_Helper();

            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);

            // Also records the startup baseline, so the first address-change event logs only if
            // the settings really differ from those at startup.
            LogAppSettingsAndNetwork();

            ResetStartOfDayLogTimer();

            try
            {
                Form mainForm = new TurboVUi_Solo(cmdLineArgs, splashScreen);
                // Blocks until the main form closes; an exception escaping the form's construction
                // or loop is logged rather than rethrown.
                Application.Run(mainForm);
            }
            catch (Exception e)
            {
                FileLog.Error(e.ToString());
            }
            finally
            {
                FileLog.FlushAllFiles();
                // Placed in finally so the splash screen is notified even when the main form
                // fails.
                if (splashScreen != null)
                {
                    splashScreen.FinishedLoading();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable)
            {
                FileLog.Debug("Network connection has been restored.");
            }
            else
            {
                FileLog.Warning("Network connection has been lost.");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            lock (networkCheckLockObject)
            {
                // With no adapter holding an IPv4 address, nothing is logged and the baseline is
                // kept, so a reconnect with the same settings logs nothing.
                if (CheckHasNetworkConnection())
                {
                    string networkSettingsText = GetNetworkSettings();
                    if (lastNetworkSettings != networkSettingsText)
                    {
                        FileLog.Warning("Network address has changed.");
                        FileLog.Debug(networkSettingsText);

                        lastNetworkSettings = networkSettingsText;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LogAppSettingsAndNetwork()
        {
            // Refreshes the baseline on each run, including the daily one, so later change events
            // compare against what the log last showed. It is set under the lock that the
            // address-change handler holds.
            lock (networkCheckLockObject)
            {
                lastNetworkSettings = GetNetworkSettings();
            }

            StringBuilder result = new StringBuilder();
            result.AppendLine("");
            result.AppendLine("******************************************");
            result.AppendLine("   " + versionText);
            result.AppendLine("******************************************");
            result.AppendLine("--- Network Information");
            result.AppendLine(lastNetworkSettings);
            result.AppendLine("******************************************");
            FileLog.Debug(result.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetNetworkSettings()
        {
            StringBuilder result = new StringBuilder();
            result.AppendLine();

            // Only the first adapter in enumeration order that is up, not loopback or tunnel, and
            // not named with a "vEthernet" prefix is reported; with two live adapters, the second
            // never appears.
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            NetworkInterface activeAdapter = null;
            int i;
            for (i = 0; i < adapters.Length; i++)
            {
                if (adapters[i].NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    adapters[i].NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                    adapters[i].OperationalStatus == OperationalStatus.Up &&
                    !adapters[i].Name.StartsWith("vEthernet"))
                {
                    activeAdapter = adapters[i];
                    break;
                }
            }

            if (activeAdapter == null)
            {
                result.AppendLine("!!! No Active Adapter");
            }
            else
            {
                result.AppendLine("Active Network Interface: " + activeAdapter.Name + " - " + activeAdapter.Description);

                IPInterfaceProperties adapterProperties = activeAdapter.GetIPProperties();
                // The DHCP flag is read once and applied to every IPv4 address line of the
                // adapter.
                bool dhcpEnabled = adapterProperties.GetIPv4Properties().IsDhcpEnabled;

                foreach (UnicastIPAddressInformation ip in adapterProperties.UnicastAddresses)
                {
                    // Addresses and gateways are filtered to IPv4, while DNS servers of any
                    // address family are listed.
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (dhcpEnabled)
                        {
                            result.AppendLine("    IP Address: " + ip.Address?.ToString() + " (DHCP)");
                        }
                        else
                        {
                            result.AppendLine("    IP Address: " + ip.Address?.ToString());
                        }

                        result.AppendLine("    Subnet Mask: " + ip.IPv4Mask?.ToString());
                    }
                }
                foreach (GatewayIPAddressInformation gateway in adapterProperties.GatewayAddresses)
                {
                    if (gateway.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        result.AppendLine("    Default Gateway: " + gateway.Address?.ToString());
                    }
                }
                foreach (System.Net.IPAddress dns in adapterProperties.DnsAddresses)
                {
                    result.AppendLine("    DNS Server: " + dns?.ToString());
                }
                // Only the first DHCP server is written.
                if (adapterProperties.DhcpServerAddresses.Count > 0)
                {
                    result.AppendLine("    DHCP Server: " + adapterProperties.DhcpServerAddresses[0]?.ToString());
                }
            }

            return result.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckHasNetworkConnection()
        {
            bool result = false;

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            NetworkInterface activeAdapter = null;
            int i;
            for (i = 0; i < adapters.Length; i++)
            {
                // Uses the same filter as GetNetworkSettings, so "connected" refers to the same
                // adapter that gets logged; the two loops must stay in step.
                if (adapters[i].NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    adapters[i].NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                    adapters[i].OperationalStatus == OperationalStatus.Up &&
                    !adapters[i].Name.StartsWith("vEthernet"))
                {
                    activeAdapter = adapters[i];
                    break;
                }
            }

            if (activeAdapter == null)
            {
                result = false;
            }
            else
            {
                // True only if that adapter has at least one IPv4 unicast address, so an adapter
                // that is up with IPv6 alone counts as no connection.
                IPInterfaceProperties adapterProperties = activeAdapter.GetIPProperties();
                foreach (UnicastIPAddressInformation ip in adapterProperties.UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetStartOfDayLogTimer()
        {
            // calculate time until next timer event
            DateTime now = DateTime.Now;
            // Always targets 00:20 of the next calendar day: called at 14:00 it waits 10h20m,
            // called at 00:10 it waits 24h10m, so today's 00:20 is skipped.
            TimeSpan timeUntilNextTimerEvent = now.Date.AddDays(1).AddMinutes(20) - now;

            // dispose the old timer
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            // create a new timer
            _timer = new System.Threading.Timer(TimerCallback, null, timeUntilNextTimerEvent, TimeSpan.FromDays(1));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TimerCallback(Object o)
        {
            // The daily banner repeats the version and current network details and resets the
            // change baseline.
            LogAppSettingsAndNetwork();

            // reset the start of day timer
            ResetStartOfDayLogTimer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunSplashScreen()
        {
            // Runs the splash screen's message loop on this thread until that form closes.
            Application.Run(splashScreen);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Handling this event keeps Windows Forms from showing its default error dialog; the
            // exception is only logged and the UI thread keeps running.
            FileLog.Error(e.Exception.ToString());
        }
    }
}
