/*
 * Turns text into hex and back with AES under one key and IV fixed in the class, so the same text
 * always gives the same hex. Encrypt takes the UTF-8 bytes through CreateAes and writes the result
 * as uppercase hex. Decrypt reverses each step and reports through DecryptReturn why a text could
 * not be read instead of throwing.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace LMAgent
{
    /// <summary>
    /// The cipher of the .LMA launch file and of the values inside it: UTF-8 text encrypted with
    /// AES and written as hex text, two hex digits a byte.
    /// </summary>
    public static class LMAFileCrypto
    {
        public enum DecryptReturn
        {
            Success,
            InputStringLengthIsNotEven,
            ImproperInputStringEncryption
        }

        private static readonly byte[] abKey =
        {
            0x1E, 0xA9, 0x62, 0x35, 0xF2, 0x34, 0xE2, 0x7A, 0x52, 0xF7, 0x0A, 0x8D, 0x6F, 0xB7, 0x3A, 0xA4,
            0x61, 0xE1, 0x78, 0x18, 0x84, 0xF6, 0x0B, 0x1C, 0x83, 0x32, 0x1C, 0xAA, 0x02, 0xCB, 0x5D, 0xD5
        };

        private static readonly byte[] abIV =
        {
            0x61, 0x0B, 0xF4, 0x38, 0xC2, 0x7D, 0x19, 0xA5, 0x4E, 0xE7, 0x93, 0x06, 0xBC, 0x52, 0x2F, 0xD8
        };

        public static DecryptReturn Decrypt(string strInput, out string strOutput)
        {
            strOutput = "";
            // Line ends around the text, as a file saved with a final newline has, are not part of it.
            string strHex = strInput.Trim('\r', '\n');
            // Two digits make a byte, so an odd count such as "ABC" stops here; an empty text
            // passes this check and comes back as empty output with Success.
            if (strHex.Length % 2 != 0)
            {
                return DecryptReturn.InputStringLengthIsNotEven;
            }
            if (strHex.Length == 0)
            {
                return DecryptReturn.Success;
            }

            byte[] abData = new byte[strHex.Length / 2];
            for (int i = 0; i < abData.Length; ++i)
            {
                // Hex digits in either case are read; a pair like "ZZ" fails here before any
                // decryption.
                if (!byte.TryParse(strHex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out abData[i]))
                {
                    return DecryptReturn.ImproperInputStringEncryption;
                }
            }

            try
            {
                using (Aes aes = CreateAes())
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // Aes.Create defaults to CBC with PKCS7 padding, so data that is not whole
                    // 16-byte blocks, or whose padding does not check out, throws
                    // CryptographicException.
                    strOutput = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(abData, 0, abData.Length));
                }
            }
            catch (CryptographicException)
            {
                return DecryptReturn.ImproperInputStringEncryption;
            }
            return DecryptReturn.Success;
        }

        public static string Encrypt(string strInput)
        {
            byte[] abData = Encoding.UTF8.GetBytes(strInput);
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                // Dropping BitConverter's dashes leaves two digits a byte; for example, 5 input
                // bytes pad to one 16-byte block, which gives 32 hex digits.
                return BitConverter.ToString(encryptor.TransformFinalBlock(abData, 0, abData.Length)).Replace("-", "");
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = abKey;
            aes.IV = abIV;
            return aes;
        }
    }
}
