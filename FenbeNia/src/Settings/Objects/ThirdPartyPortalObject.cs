using System;
using Type = Zalronia.Core.External.ThirdPartyPortal.Type;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Third party order portal the system pulls orders from (skip.ie). The password is
    /// stored encrypted and decrypted by the caller.
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class ThirdPartyPortalObject
    {
        public Type Type
        {
            get { return (Type)SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("thirdpartyportaltype", AppConfig.dc), 0); }
            set
            {
                if (value != Type)
                {
                    SettingsHelper.SaveSetting("thirdpartyportaltype", Convert.ToInt32(value).ToString(), AppConfig.dc);
                }
            }
        }

        public string URL
        {
            get { return SettingsHelper.LoadSettingWithDefault("thirdpartyportalurl", "", AppConfig.dc); }
            set
            {
                if (value != URL)
                {
                    SettingsHelper.SaveSetting("thirdpartyportalurl", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string Username
        {
            get { return SettingsHelper.LoadSettingWithDefault("thirdpartyportalusername", "", AppConfig.dc); }
            set
            {
                if (value != Username)
                {
                    SettingsHelper.SaveSetting("thirdpartyportalusername", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string Password
        {
            get { return SettingsHelper.LoadSettingWithDefault("thirdpartyportalpassword", "", AppConfig.dc); }
            set
            {
                if (value != Password)
                {
                    SettingsHelper.SaveSetting("thirdpartyportalpassword", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
