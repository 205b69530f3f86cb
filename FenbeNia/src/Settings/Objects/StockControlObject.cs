using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Stock control settings.
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class StockControlObject
    {
        public bool DontAllowNegativeStock
        {
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stockdontallownegativestock", AppConfig.dc), false); }
            set
            {
                if (value != DontAllowNegativeStock)
                {
                    SettingsHelper.SaveSetting("stockdontallownegativestock", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
