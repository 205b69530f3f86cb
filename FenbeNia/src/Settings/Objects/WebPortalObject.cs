/*
 * Keeps the web portal user e-mail settings as three properties per e-mail kind, one set for a
 * created user and one for an updated user: an enabled flag, a subject and a body. Each property
 * is bound to its own key in the store reached through AppConfig.dc. Flags are cast with
 * CastAsBool and fall back to false; subjects and bodies come from LoadSettingWithDefault with an
 * empty string as the default. Each setter compares against a fresh read through its getter before
 * calling SaveSetting.
 */
using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Web portal user e-mails, sent when a portal user is created or updated.
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class WebPortalObject
    {
        public bool UserCreateEmail_Enabled
        {
            // false is the fallback handed to CastAsBool, so an unset flag reads as off.
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_usercreateemail_enabled", AppConfig.dc), false); }
            set
            {
                if (value != UserCreateEmail_Enabled)
                {
                    // The flag is stored as Convert.ToString writes a bool, "True" or "False".
                    SettingsHelper.SaveSetting("webportal_usercreateemail_enabled", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string UserCreateEmail_Subject
        {
            get { return SettingsHelper.LoadSettingWithDefault("webportal_usercreateemail_subject", "", AppConfig.dc); }
            set
            {
                // String != compares by value, so saving the same text again is skipped.
                if (value != UserCreateEmail_Subject)
                {
                    SettingsHelper.SaveSetting("webportal_usercreateemail_subject", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string UserCreateEmail_Body
        {
            get { return SettingsHelper.LoadSettingWithDefault("webportal_usercreateemail_body", "", AppConfig.dc); }
            set
            {
                if (value != UserCreateEmail_Body)
                {
                    SettingsHelper.SaveSetting("webportal_usercreateemail_body", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool UserUpdatedEmail_Enabled
        {
            // The updated-user flag is read from its own key, independent of the created-user
            // flag.
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_userupdatedemail_enabled", AppConfig.dc), false); }
            set
            {
                if (value != UserUpdatedEmail_Enabled)
                {
                    SettingsHelper.SaveSetting("webportal_userupdatedemail_enabled", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string UserUpdatedEmail_Subject
        {
            get { return SettingsHelper.LoadSettingWithDefault("webportal_userupdatedemail_subject", "", AppConfig.dc); }
            set
            {
                if (value != UserUpdatedEmail_Subject)
                {
                    SettingsHelper.SaveSetting("webportal_userupdatedemail_subject", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string UserUpdatedEmail_Body
        {
            get { return SettingsHelper.LoadSettingWithDefault("webportal_userupdatedemail_body", "", AppConfig.dc); }
            set
            {
                if (value != UserUpdatedEmail_Body)
                {
                    SettingsHelper.SaveSetting("webportal_userupdatedemail_body", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
