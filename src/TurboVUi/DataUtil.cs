/*
 * Compresses and restores whole byte arrays in memory with GZip; Decompress reverses Compress.
 */
using System.IO;
using System.IO.Compression;

namespace TurboVUi
{
    /// <summary>
    /// GZip compression of whole buffers.
    /// </summary>
    public static class DataUtil
    {
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The GZip stream is disposed before ms.ToArray because disposing writes its final
                // block and footer. Reading ms earlier would give incomplete output.
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
                    gz.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            using (GZipStream gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                gz.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
