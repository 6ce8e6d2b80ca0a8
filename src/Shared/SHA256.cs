using System;
using System.Text;

namespace Shared
{
    public class SHA256
    {
        public static string GetAsciiHash(string password)
        {
            using (System.Security.Cryptography.SHA256Managed shaM = new System.Security.Cryptography.SHA256Managed())
            {
                // Convert the input string to a byte array and compute the hash.
                System.Text.ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
                byte[] data = shaM.ComputeHash(encoder.GetBytes(password));
                return encoder.GetString(data);
            }
        }
    }
}
