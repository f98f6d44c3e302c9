/*
 * Turns text into TripleDES ciphertext written as uppercase hex, and back again. Encrypt_DES
 * encrypts the UTF-16 bytes and prints each byte as two hex digits. Decrypt_DES parses those
 * pairs, decrypts them and decodes UTF-16. Both read the key and IV from configuration on each
 * call.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DataDB
{
    /// <summary>
    /// TripleDES加解密(Unicode文本,十六进制密文),同 AutoSetPrice.asprice.Encrypt_DES/Decrypt_DES;
    /// 密钥和向量取自 appSettings 的 TripleDesKey/TripleDesIV (base64)
    /// </summary>
    public static class DESencrypt
    {
        public static string Decrypt_DES(string str)
        {
            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
            int index = 0;
            byte[] bytes = new byte[str.Length / 2];
            for (index = 0; index < (str.Length / 2); index++)
            {
                // Base-16 parse: a non-hex pair throws FormatException, and with an odd length the
                // last character is dropped by the integer division.
                int num2 = Convert.ToInt32(str.Substring(index * 2, 2), 0x10);
                bytes[index] = (byte)num2;
            }
            provider.Key = Convert.FromBase64String(ConfigurationManager.AppSettings["TripleDesKey"]);
            provider.IV = Convert.FromBase64String(ConfigurationManager.AppSettings["TripleDesIV"]);
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Write);
            stream2.Write(bytes, 0, bytes.Length);
            // FlushFinalBlock removes the padding and throws CryptographicException when the input
            // is not whole blocks or the padding is wrong.
            stream2.FlushFinalBlock();
            return Encoding.Unicode.GetString(stream.ToArray());
        }

        public static string Encrypt_DES(string str)
        {
            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            provider.Key = Convert.FromBase64String(ConfigurationManager.AppSettings["TripleDesKey"]);
            provider.IV = Convert.FromBase64String(ConfigurationManager.AppSettings["TripleDesIV"]);
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(), CryptoStreamMode.Write);
            stream2.Write(bytes, 0, bytes.Length);
            stream2.FlushFinalBlock();
            StringBuilder builder = new StringBuilder();
            foreach (byte num in stream.ToArray())
            {
                // Example: "A" gives the UTF-16 bytes 41 00, padded to one 8-byte block, so 16 hex
                // characters come out.
                builder.AppendFormat("{0:X2}", num);
            }
            return builder.ToString();
        }
    }
}
