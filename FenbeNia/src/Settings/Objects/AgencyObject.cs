using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Agency: waste destinations per product.
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class AgencyObject
    {
        public bool Enabled
        {
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", AppConfig.dc), false); }
            set
            {
                if (value != Enabled)
                {
                    SettingsHelper.SaveSetting("agencyenabled", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
