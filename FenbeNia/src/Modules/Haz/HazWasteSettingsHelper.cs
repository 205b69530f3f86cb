/*
 * Reads and writes haz waste settings through SettingsHelper by string key on a caller-supplied
 * data context. GetSettings fills a Settings object with company code and name plus three haz
 * values, passing a fallback text for each; SaveSettings writes back only the three haz keys.
 * Other Settings members keep their default values in GetSettings.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class Settings
    {
        public string CompanyCode { get; set; }
        public string CompanyName { get; set; }
        public int ResultsPerPage { get; set; }
        public bool HideShowImages { get; set; }
        public int[] WorkingWeekDays { get; set; }
        public DateTime WorkingWeekDateExcluded { get; set; }
        public string SmtpFromDisplayName { get; set; }
        public string SmtpFromAddress { get; set; }
        public bool EnablePostcodeLookup { get; set; }
        public bool AttachTicketsToInvoices { get; set; }
        public string PayService { get; set; }
        public string ReturnStatus { get; set; }
    }

    public sealed class HazWasteSettingsHelper
    {
        public void SaveSettings(Settings setting, ZalroniaDataContext dc)
        {
            // A null PayService makes this first call throw NullReferenceException before any
            // setting is saved.
            SettingsHelper.SaveSetting("hazpaymentservice", setting.PayService.ToString(), dc);
            // An int written here as, say, "25" reads back through Convert.ToInt32 in GetSettings
            // as 25.
            SettingsHelper.SaveSetting("hazresultsperpage", setting.ResultsPerPage.ToString(), dc);
            // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back in any
            // case.
            SettingsHelper.SaveSetting("hazattachticketstoinvoices", setting.AttachTicketsToInvoices.ToString(), dc);
        }

        public Settings GetSettings(ZalroniaDataContext dc)
        {
            Settings setting = new Settings();
            setting.CompanyCode = SettingsHelper.LoadSettingWithDefault("companycode", "", dc);
            setting.CompanyName = SettingsHelper.LoadSettingWithDefault("companyname", "", dc);
            setting.PayService = SettingsHelper.LoadSettingWithDefault("hazpaymentservice", "0", dc);
            // The fallback "20" gives 20; stored text that is not an integer makes Convert.ToInt32
            // throw FormatException.
            setting.ResultsPerPage = Convert.ToInt32(SettingsHelper.LoadSettingWithDefault("hazresultsperpage", "20", dc));
            // The fallback "true" gives true; text other than true or false in any case throws
            // FormatException.
            setting.AttachTicketsToInvoices = Convert.ToBoolean(SettingsHelper.LoadSettingWithDefault("hazattachticketstoinvoices", "true", dc));

            return setting;
        }
    }
}
