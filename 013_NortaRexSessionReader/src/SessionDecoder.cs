using System;
using System.Text;
using log4net;

namespace NortaRex.SessionReader
{
    /// <summary>
    /// Helper class used by the SessionReader (VORPA) to decode/decrypt password
    /// </summary>
    class SessionDecoder
    {
        private const int PasswordLength = 500;

        /// <summary>
        /// Used to decrypt the given string
        /// </summary>
        /// <param name="codedString">Encrypted string</param>
        /// <param name="keyValue">Used by the decryption algorithm</param>
        /// <returns></returns>
        public static string DecodeString(string codedString, char keyValue)
        {
            if (codedString == string.Empty)
            {
                return string.Empty;
            }

            var dest = new StringBuilder();
            var src = codedString.ToCharArray();
            for (int i = 0; i < codedString.Length; i += 2)
            {
                char Chi = (char)(((ushort)(src[i] - '0') - ((src[i] > '9') ? 1 : 0) * 7) * 16);
                Chi = (char)(Chi + (ushort)(((ushort)(src[i + 1] - '0')) - ((src[i + 1] > '9') ? 1 : 0) * 7));
                dest.Append(Chi);
            }

            // converting the string back to array
            char[] demessage = dest.ToString().ToCharArray();

            // Decoding. password from string to char array(of 500 length)
            var password = new char[PasswordLength];
            for (int i = 0; i < 499; i++)
            {
                password[i] = (char)((demessage[i * 2] - '0') * 16);
                password[i] += (char)(demessage[i * 2 + 1] - '0');
            }

            // Decoding. password is XORed with decoded value
            var keyValue1 = keyValue;
            for (int i = 0; i < 499; i++)
            {
                password[i] ^= keyValue1;
                keyValue1 = (char)(password[i] ^ keyValue1);
            }

            // Building password value 
            var value = new string(password);
            return value.Substring(0, value.IndexOf('\0'));
        }
    }
}
