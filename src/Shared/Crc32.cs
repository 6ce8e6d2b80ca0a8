/*
 * Computes the standard reflected CRC-32 with polynomial 0xEDB88320, using a 256-entry table that
 * the static constructor builds once before first use.
 */
namespace Shared
{
    public class Crc32
    {
        private static uint[] table;

        static Crc32()
        {
            uint poly = 0xEDB88320;
            table = new uint[256];

            uint temp = default(uint);
            for (int i = 0; i < table.Length; ++i)
            {
                temp = (uint)i;
                // Each byte value gets eight shift steps, and the polynomial is XORed in whenever
                // a 1 bit drops off the low end.
                for (int j = 8; j > 0; --j)
                {
                    if ((temp & 1) == 1)
                    {
                        temp = (temp >> 1) ^ poly;
                    }
                    else
                    {
                        temp >>= 1;
                    }
                }
                table[i] = temp;
            }
        }

        public static uint ComputeChecksum(byte[] bytes)
        {
            // Starts from all ones and inverts at the end, so an empty array yields 0.
            uint crc = 0xffffffff;

            for (int i = 0; i < bytes.Length; i++)
            {
                byte index = (byte)(((crc) & 0xff) ^ bytes[i]);
                crc = (crc >> 8) ^ table[index];
            }

            return ~crc;
        }
    }
}
