/*
 * Exposes five ready-mixed concrete order defaults as properties over the settings store reached
 * through AppConfig.dc, each tied to one fixed key and one fallback. A getter loads the raw string
 * and casts it with SettingsHelper, passing the fallback. A setter first calls its own getter, so
 * every set costs one read and, only when the value differs, one SaveSetting of
 * Convert.ToString(value).
 */
using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Ready-mixed concrete order defaults.
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class RMCObject
    {
        public int PriceCalculationDecimalPlace
        {
            // 2 is the fallback handed to CastAsInt for this key.
            get { return SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rmcpricecalculationdecimalplace", AppConfig.dc), 2); }
            set
            {
                // The comparison reads the stored value again through the getter, so setting 3
                // when "3" is stored writes nothing.
                if (value != PriceCalculationDecimalPlace)
                {
                    SettingsHelper.SaveSetting("rmcpricecalculationdecimalplace", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public decimal Margin
        {
            get { return SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("rmcmargin", AppConfig.dc), 0M); }
            set
            {
                if (value != Margin)
                {
                    SettingsHelper.SaveSetting("rmcmargin", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string DefaultLoadSize
        {
            // Unlike the numeric settings, the load size stays a string, and "6" is the default
            // given to LoadSettingWithDefault.
            get { return SettingsHelper.LoadSettingWithDefault("rmcdefaultloadsize", "6", AppConfig.dc); }
            set
            {
                if (value != DefaultLoadSize)
                {
                    SettingsHelper.SaveSetting("rmcdefaultloadsize", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public decimal? DefaultQty
        {
            // The fallback handed to CastAsDecimal is 0, not null.
            get { return SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("rmcdefaultqty", AppConfig.dc), (decimal?)0M); }
            set
            {
                if (value != DefaultQty)
                {
                    // A null value is saved as an empty string, since Convert.ToString returns
                    // string.Empty for null.
                    SettingsHelper.SaveSetting("rmcdefaultqty", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool OrderItemOutletRequired
        {
            // false is the fallback handed to CastAsBool for this flag.
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcorderitemoutletrequired", AppConfig.dc), false); }
            set
            {
                if (value != OrderItemOutletRequired)
                {
                    SettingsHelper.SaveSetting("rmcorderitemoutletrequired", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
