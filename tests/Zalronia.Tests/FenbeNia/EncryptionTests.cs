/*
 * Checks RijndaelHelper through its one-argument calls, which must give Base64 text that decrypts
 * back. It also checks the full overload, where changing only the third text argument must stop
 * the text reading back.
 */
using System;
using FenbeNia.Encryption;
using Xunit;

namespace Zalronia.Tests.FenbeNia
{
    public class EncryptionTests
    {
        [Fact]
        public void StoredCardDetailsAreBase64CipherTextThatDecryptsBack()
        {
            var stored = RijndaelHelper.Encrypt("4111 1111 1111 1111");

            Assert.NotEqual("4111 1111 1111 1111", stored);
            Assert.NotEmpty(Convert.FromBase64String(stored));
            Assert.Equal("4111 1111 1111 1111", RijndaelHelper.Decrypt(stored));
            // Null passes through Decrypt as null, and empty text encrypts to empty text rather
            // than to cipher text.
            Assert.Null(RijndaelHelper.Decrypt(null));
            Assert.Equal("", RijndaelHelper.Encrypt(""));
        }

        [Fact]
        public void TextEncryptedUnderOneCompanySaltDoesNotReadBackUnderAnother()
        {
            var enc = RijndaelHelper.Encrypt("25", "PASSPHRASE", "companya", "SHA1", 4, "INIT_VECTOR_HERE", 256);

            Assert.Equal("25", RijndaelHelper.Decrypt(enc, "PASSPHRASE", "companya", "SHA1", 4, "INIT_VECTOR_HERE", 256));

            string other;
            // A mismatched argument can fail the padding check and throw, or it can decrypt to
            // other text; both outcomes count as not reading back.
            try
            {
                other = RijndaelHelper.Decrypt(enc, "PASSPHRASE", "companyb", "SHA1", 4, "INIT_VECTOR_HERE", 256);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                other = null;
            }
            Assert.NotEqual("25", other);
        }
    }
}
