/*
 * Encoding of the fields of the .jsr user file (user name, level and password). The text is
 * taken as UTF-8 and XORed with a key stream of HMAC-SHA256 blocks of the key, block counter as
 * message; the result is written as upper-case hex. So one input and key always give the same
 * text, an empty input gives an empty text, and the output is safe in an XML attribute. Decrypting
 * text that is not hex leaves the output unchanged and returns false instead of throwing.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Solnolia.JetUserManagementEncryption
{
    public static class Encryption
    {
        public enum CryptDirectionType
        {
            Encrypt,
            Decrypt
        }

        public static bool StringCrypt(string strInput, string strKey, ref string strOutput, CryptDirectionType eDirection)
        {
            byte[] data;
            if (eDirection == CryptDirectionType.Encrypt)
            {
                data = Encoding.UTF8.GetBytes(strInput ?? string.Empty);
            }
            else if (!TryParseHex(strInput, out data))
            {
                return false;
            }

            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(strKey ?? string.Empty)))
            {
                byte[] keyStream = null;
                for (int i = 0; i < data.Length; i++)
                {
                    int nBlock = i / 32;
                    if (i % 32 == 0)
                    {
                        keyStream = hmac.ComputeHash(new byte[] { (byte)nBlock, (byte)(nBlock >> 8), (byte)(nBlock >> 16), (byte)(nBlock >> 24) });
                    }
                    data[i] ^= keyStream[i % 32];
                }
            }

            strOutput = (eDirection == CryptDirectionType.Encrypt) ? BitConverter.ToString(data).Replace("-", string.Empty) : Encoding.UTF8.GetString(data);
            return true;
        }

        private static bool TryParseHex(string strHex, out byte[] data)
        {
            data = null;
            if (strHex == null || strHex.Length % 2 != 0)
            {
                return false;
            }
            byte[] result = new byte[strHex.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                if (!byte.TryParse(strHex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result[i]))
                {
                    return false;
                }
            }
            data = result;
            return true;
        }
    }
}
