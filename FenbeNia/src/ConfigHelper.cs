/*
 * Reads the installed-module list from the encrypted "modules" row in the Settings table, seeding
 * that row from the Modules app setting when it is missing or empty during a web request. The
 * stored text is decrypted and split on '|' into module names, which IsModuleInstalled searches.
 */
#region

using System;
using System.Configuration;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using FenbeNia.Encryption;

#endregion

namespace FenbeNia
{
    public class ConfigHelper
    {
        public static string[] GetInstalledModules(ZalroniaDataContext dc)
        {
            string val = null;
            var setting = dc.Settings.Where(x => x.Key == "modules").FirstOrDefault();
            // Seeding happens only inside an HTTP request; elsewhere a missing or empty row leaves
            // val null and an empty array is returned.
            if (setting == null)
            {
                if (HttpContext.Current != null)
                {
                    // If the app setting is absent, val is null and a row with a null Value is
                    // saved, so the next call takes the empty-value branch.
                    val = ConfigurationManager.AppSettings["Modules"];
                    dc.Settings.InsertOnSubmit(new Setting
                    {
                        Created = DateTime.Now,
                        CreatedBy = "system generated",
                        LastModified = DateTime.Now,
                        LastModifiedBy = "system generated",
                        Key = "modules",
                        Value = val
                    });
                    dc.SubmitChanges();
                }
            }
            else if (setting != null && string.IsNullOrEmpty(setting.Value))
            {
                if (HttpContext.Current != null)
                {
                    val = ConfigurationManager.AppSettings["Modules"];
                    setting.LastModified = DateTime.Now;
                    setting.LastModifiedBy = "system generated";
                    setting.Key = "modules";
                    setting.Value = val;
                    dc.SubmitChanges();
                }
            }
            else if (setting != null && !string.IsNullOrEmpty(setting.Value))
            {
                val = setting.Value;
            }

            if (!string.IsNullOrEmpty(val))
            {
                // These parameters must match the ones used to encrypt the stored value.
                var PassPhrase = "PASSPHRASE_PLACEHOLDER";
                var SaltValue = "SALT_PLACEHOLDER";
                var HashAlgorithm = "SHA1";
                var PasswordIterations = 4;
                var InitVector = "IV_PLACEHOLDER16"; // must be 16 bytes
                var KeySize = 256;

                var content = RijndaelHelper.Decrypt(val, PassPhrase, SaltValue, HashAlgorithm, PasswordIterations,
                    InitVector, KeySize);
                return content.Split('|');
            }
            else
            {
                return new string[] { };
            }
        }

        public static bool IsModuleInstalled(string module, ZalroniaDataContext dc)
        {
            var mods = GetInstalledModules(dc);
            // Each call reads, and may write, the database; matching is exact and case-sensitive.
            return mods.Contains(module);
        }
    }
}
