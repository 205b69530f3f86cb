using System;
using System.Security.Cryptography;
using System.Text;

namespace FenbeNia.Encryption
{
    /// <summary>
    /// MD5 digests of short texts (logon tokens with keys), as 32 lowercase hex characters.
    /// </summary>
    public class MD5Helper
    {
        public static string CalculateMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
