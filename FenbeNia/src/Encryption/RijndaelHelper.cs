using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FenbeNia.Encryption
{
    /// <summary>
    /// Symmetric encryption of short texts (card details, private keys, settings) with Rijndael in
    /// CBC mode. The key is derived from a pass phrase and salt; cipher text travels as Base64.
    /// </summary>
    public class RijndaelHelper
    {
        private const string PassPhrase = "PASSPHRASE_PLACEHOLDER";
        private const string SaltValue = "SALT_PLACEHOLDER";
        private const string HashAlgorithm = "SHA1";
        private const int PasswordIterations = 4;
        private const string InitVector = "IV_PLACEHOLDER16"; // must be 16 bytes
        private const int KeySize = 256;

        /// <summary>
        /// Encrypts with the system's own pass phrase. Null or empty text is returned as it is.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return plainText;

            return Encrypt(plainText, PassPhrase, SaltValue, HashAlgorithm, PasswordIterations, InitVector, KeySize);
        }

        /// <summary>
        /// Decrypts text written by Encrypt(string). Null or empty text is returned as it is.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;

            return Decrypt(cipherText, PassPhrase, SaltValue, HashAlgorithm, PasswordIterations, InitVector, KeySize);
        }

        /// <summary>
        /// The init vector must be 16 ASCII characters and keySize 128, 192 or 256 bits. The same
        /// pass phrase, salt, hash algorithm, iterations and vector are needed to decrypt.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations).GetBytes(keySize / 8);

            using (RijndaelManaged symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC })
            using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    cryptoStream.FlushFinalBlock();
                }

                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Text that is not Base64, or was encrypted with other parameters, throws.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations).GetBytes(keySize / 8);

            using (RijndaelManaged symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC })
            using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
            using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            using (StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
