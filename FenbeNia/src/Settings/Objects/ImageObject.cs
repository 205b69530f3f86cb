using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Image uploads: the size limit and the mobile upload quality and format (the same
    /// settings the message server reads).
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class ImageObject
    {
        public int MaxUploadSize
        {
            get { return SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("maxuploadfilesize", AppConfig.dc), 350000); }
            set
            {
                if (value != MaxUploadSize)
                {
                    SettingsHelper.SaveSetting("maxuploadfilesize", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string UploadPercentage
        {
            get { return SettingsHelper.LoadSettingWithDefault("imagemobileuploadpercentage", "80", AppConfig.dc); }
            set
            {
                if (value != UploadPercentage)
                {
                    SettingsHelper.SaveSetting("imagemobileuploadpercentage", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string UploadFormat
        {
            get { return SettingsHelper.LoadSettingWithDefault("imagemobileuploadformat", "jpeg", AppConfig.dc); }
            set
            {
                if (value != UploadFormat)
                {
                    SettingsHelper.SaveSetting("imagemobileuploadformat", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
