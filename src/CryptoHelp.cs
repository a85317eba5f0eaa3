/*
 * Encrypts and decrypts whole files with AES, reading each file fully into memory. Both directions
 * go through Transform, so the same password always yields the same key and IV.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BellaZa
{
    /// <summary>The package file's encryption: AES with a key and IV derived from a password.</summary>
    public static class CryptoHelp
    {
        /// <summary>
        /// The same for every call, which lets DecryptFile rebuild the key that EncryptFile used.
        /// </summary>
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("BellaZa package");

        public static void EncryptFile(string inFile, string outFile, string password)
        {
            File.WriteAllBytes(outFile, Transform(File.ReadAllBytes(inFile), password, true));
        }

        public static void DecryptFile(string inFile, string outFile, string password)
        {
            File.WriteAllBytes(outFile, Transform(File.ReadAllBytes(inFile), password, false));
        }

        public static byte[] Transform(byte[] data, string password, bool encrypt)
        {
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, Salt))
            using (Aes aes = Aes.Create())
            {
                // The key and IV come from one derived byte stream: the first 32 bytes form an
                // AES-256 key, and the next 16 form the IV.
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                    return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
