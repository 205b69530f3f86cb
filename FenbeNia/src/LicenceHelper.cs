/*
 * Keeps the Android device licence count as an encrypted setting rather than plain text. The count
 * is encrypted or decrypted with a fixed passphrase, the lowercased company code and the same
 * fixed options in both methods. Reading and saving must therefore agree on every parameter.
 */
using System;
using FenbeNia.Encryption;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class LicenceHelper
    {
        private const string androidLicencePassPhrase = "ANDROID_LICENCE_PASSPHRASE";

        #region " Mobile "

        public static int GetAndroidLicenceCount(ZalroniaDataContext dc)
        {
            // Any exception while loading, decrypting or parsing gives 0 licences instead of
            // reaching the caller.
            try
            {
                var Android_Licences = SettingsHelper.LoadSetting("AndroidDeviceLicences", dc);
                // A missing company code becomes an empty string, so ToLower never sees null.
                var Company_Code = (SettingsHelper.LoadSetting("companycode", dc) ?? "").ToLower();
                var dec = RijndaelHelper.Decrypt(Android_Licences, androidLicencePassPhrase, Company_Code, "SHA1", 4, "INIT_VECTOR_HERE", 256);
                return int.Parse(dec);
            }
            catch
            {
                return 0;
            }
        }

        public static void SaveAndroidLicences(int licences, String passPhrase, ZalroniaDataContext dc)
        {
            // The count is written only when the caller gives the matching passphrase; otherwise
            // nothing is saved and the call throws.
            if (passPhrase == androidLicencePassPhrase)
            {
                var Company_Code = (SettingsHelper.LoadSetting("companycode", dc) ?? "").ToLower();
                string enc = RijndaelHelper.Encrypt(licences.ToString(), passPhrase, Company_Code, "SHA1", 4, "INIT_VECTOR_HERE", 256);
                SettingsHelper.SaveSetting("AndroidDeviceLicences", enc, dc);
            }
            else
            {
                throw new UnauthorizedAccessException("The specified password does not match.");
            }
        }

        #endregion
    }
}
