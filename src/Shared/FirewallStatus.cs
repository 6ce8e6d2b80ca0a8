/*
 * Plain result holders for a firewall check: operating system, firewall presence and name, raw
 * output and error state, plus an array of per-port rule items.
 */
using System;

namespace Shared
{
    public class FirewallStatus
    {
        public string OperatingSystem;
        public bool HasFirewall;
        public string FirewallName;
        public string rawResults;
        public bool isError;
        public bool needsFirewallReset;
        public string errorMessage;

        public FirewallRuleItem[] FirewallRules;
    }

    public class FirewallRuleItem
    {
        public string description;
        public int port;
        public bool isValid;

        /// <summary>
        /// These four flags start true until a caller clears them.
        /// </summary>
        public bool isAnyWhere = true;
        public bool isAllow = true;
        public bool forUDP = true;
        public bool forTCP = true;
    }
}
