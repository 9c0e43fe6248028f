/*
 * Turns a string into a 32-character key: the text is encoded as ASCII, hashed with MD5, and each
 * of the 16 hash bytes is written as hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace LicenseManager.TORBEVIKClientUsage.Helpers
{
    public static class HashGenerator
    {
        /// <summary>
        /// Creates an MD5 hash of the input
        /// </summary>
        public static string CreateMD5Hash(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte [] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte [] hash = md5.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 pads each byte to two uppercase hex digits, so 0x0A becomes "0A" and every
                // result has the same length.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
