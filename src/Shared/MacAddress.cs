/*
 * Wraps a PhysicalAddress that starts as PhysicalAddress.None. It compares and hashes by the
 * underlying address, prints hyphenated hex, and packs the bytes into a ulong.
 */
namespace Shared
{
    using System;
    using System.Net.NetworkInformation;

    public class MacAddress
    {
        private PhysicalAddress mac = PhysicalAddress.None;

        public MacAddress()
        {
        }

        public MacAddress(PhysicalAddress mac)
        {
            if (mac == null)
            {
                throw new ArgumentNullException("mac");
            }

            this.mac = mac;
        }

        public MacAddress(string macStr)
        {
            // Colons become hyphens and letters are upper-cased before parsing, so
            // "0a:1b:2c:3d:4e:5f" is parsed as "0A-1B-2C-3D-4E-5F"; null input throws
            // NullReferenceException.
            macStr = macStr.Replace(':', '-').ToUpper();
            mac = PhysicalAddress.Parse(macStr);
        }

        public override string ToString()
        {
            return BitConverter.ToString(mac.GetAddressBytes());
        }

        public ulong GetMACLong()
        {
            byte[] bytes = mac.GetAddressBytes();
            ulong l = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                // The first byte is least significant: bytes {0x01, 0x02} give 1 + 2*256 = 513.
                l += (ulong)bytes[i] * (ulong)Math.Pow(256, i);
            }

            return l;
        }

        public override bool Equals(object obj)
        {
            MacAddress other = obj as MacAddress;
            if (other == null)
            {
                return false;
            }

            return other.mac.Equals(this.mac);
        }

        public override int GetHashCode()
        {
            return mac.GetHashCode();
        }
    }
}
