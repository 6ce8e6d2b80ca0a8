using System;
using System.Collections.Generic;
using System.Net;

namespace Shared
{
    public interface ISystem
    {
        MacAddress GetMacAddress();
        ulong GetUniqueDeviceID();
        IPAddress[] GetLocalAddresses();
        TurboVUi.NetworkInfo GetEthernetNetworkSettings();
        bool SetEthernetNetworkSettings(TurboVUi.NetworkInfo net);
        bool ValidateNetworkSettings(TurboVUi.NetworkInfo net, bool throwExceptionIfInvalid);
        TurboVUi.NetworkInfo[] GetMototrboRadioNetworks();
        void RestartSystem();
        bool SetUtcDateTime(DateTime utcTime);
        void UpdateMototrboRoutingTable(int cai, int groupCai,
            IPAddress radioInterfaceIp, IPAddress radioIp);
        void UpdateOsInfo();
        string GetOsLicenseStatus();
        string GetOsVersion();
        string GetOsProductName();
        string GetMotherboardProduct();
        string GetMotherboardVersion();

        string GetSystemUpdateState();
        DateTime GetSystemUpdateLastInstallationSuccessDate();
        DateTime GetSystemUpdateLastSearchSuccessDate();
        bool IsSystemUpdateEnabled();
        int GetSystemUpdateAvailableUpdates();
        void DownloadAndInstallUpdatesAsync();
        
        List<string> GetUsbVolumeLabels();
        List<string> GetUsbMountPoints();

        /// <summary>
        /// Uses arguments to execute a file on the dispatcher in place of itself.
        /// 
        /// This will self terminate.
        /// </summary>
        /// <param name="upgradeFile">A .exe/batch file/bash script that contain self contained upgrade steps.</param>
        void UpgradeGatewayServerSoftware(string upgradeFile, string arguments);
        
        bool StartSambaLogs();
        bool StartFileWebServer();

        SystemStats GetSystemStats();
        TimeSpan GetSystemUptime();

        /// <summary>
        /// Enumerates all firewall exceptions
        /// </summary>
        /// <param name="requiredFirewallRules">All firewall that needs to be verified.</param>
        /// <returns>List of firewall rules enabled/not found</returns>
        FirewallStatus CheckFirewallStatus(FirewallRuleItem[] requiredFirewallRules);
        void ResetFirewall();
        bool Beep();
 
        /// <summary>
        /// Sets all OS NIC information relating to MOTOTRBO platform.
        /// Dependant based on local NIC information from the OS.
        /// </summary>
        /// <param name="net">Radio MOTOTRBO Network info.</param>
        /// <returns></returns>
        bool SetStaticMOTOTRBOInterfaces(TurboVUi.RadioNetworkInfo[] net);

        bool RenameDeprecatedMOTOTRBONetworkInterfaces();

        /// <summary>
        /// Returns NIC rules that relate to the MOTOTRBO platform.
        /// </summary>
        /// <returns></returns>
        TurboVUi.RadioNetworkInfo[] GetStaticMOTOTRBOInterfaces();

        IPrecisionTimer GetPrecisionTimer(TimeSpan interval);
    }
}
