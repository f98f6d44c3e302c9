/*
 * Passes string encryption and decryption straight through to DataDB.DESencrypt, so callers in
 * DB.BU and DataDB write and read the same ciphertext.
 */
namespace DB.BU
{
    /// <summary>
    /// TripleDES加解密,交给DataDB.DESencrypt(同一实现,密钥取自设置TripleDesKey/TripleDesIV)
    /// </summary>
    public static class DESencrypt
    {
        public static string Encrypt_DES(string str)
        {
            return DataDB.DESencrypt.Encrypt_DES(str);
        }

        public static string Decrypt_DES(string str)
        {
            return DataDB.DESencrypt.Decrypt_DES(str);
        }
    }
}
