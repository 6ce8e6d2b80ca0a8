/*
 * Turns "a.b.c.d" or "a.b.c.d:port" text into an IPEndPoint, using a default port when none is
 * given. TryParse wraps Parse, and IsMulticast tests the first address byte.
 */
using System;
using System.Net;

namespace Shared
{
    public static class IPEndPointParser
    {
        public static bool IsMulticast(IPAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            const int MulticastStartRange = 224;
            const int MulticastEndRange = 239;
            // Checks only the first byte against 224–239, the IPv4 multicast block; IPv6 addresses
            // are judged by that same byte.
            if ((bytes[0] >= MulticastStartRange) && (bytes[0] <= MulticastEndRange))
            {
                return true;
            }
            return false;
        }


        public static IPEndPoint Parse(string str, int defaultPort)
        {
            try
            {
                // Exactly three dots are required, so host names and IPv6 text are rejected before
                // parsing.
                if (str.Split('.').Length != 4)
                {
                    throw new Exception("Invalid IPEndpoint format.");
                }
                string[] split = str.Split(':');
                if (split.Length == 1)
                {
                    return new IPEndPoint(IPAddress.Parse(split[0]), defaultPort);
                }
                else if (split.Length == 2)
                {
                    return new IPEndPoint(IPAddress.Parse(split[0]), Convert.ToInt32(split[1]));
                }
            }
            catch
            {
            }

            throw new Exception("Invalid IPEndpoint format");
        }

        public static bool TryParse(string str, int defaultPort, out IPEndPoint endpoint)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                {
                    endpoint = null;
                    return false;
                }
                endpoint = IPEndPointParser.Parse(str, defaultPort);
                return true;
            }
            catch
            {
                endpoint = null;
                return false;
            }
        }
    }
}
