using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Sends text messages through the provider the texting settings name (smsprovidertype,
    /// textingserviceurl, textingserviceuser, textingservicepass, textingservicemsgfrom). Nothing is
    /// sent while textingserviceenable is off, or without a number, a message or a gateway url.
    /// </summary>
    public class SMSHelper
    {
        /// <summary>
        /// The account and address say whom the text is for; they go into the log line when the
        /// gateway refuses it. Returns whether the gateway took the message.
        /// </summary>
        public static bool Send(int? accountId, int? addressId, string message, string number, ZalroniaDataContext dc)
        {
            if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingserviceenable", dc), false)
                || string.IsNullOrWhiteSpace(message) || string.IsNullOrWhiteSpace(number))
            {
                return false;
            }

            string url = SettingsHelper.LoadSetting("textingserviceurl", dc);
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            SMSProviderType provider = SMSProviderType.SmsBroadcast;
            string providerSetting = SettingsHelper.LoadSetting("smsprovidertype", dc);
            if (!string.IsNullOrWhiteSpace(providerSetting))
            {
                Enum.TryParse(providerSetting.Trim(), true, out provider);
            }

            string to = new string(number.Where(c => char.IsDigit(c) || c == '+').ToArray());
            Dictionary<string, string> fields = new Dictionary<string, string>();
            string user = SettingsHelper.LoadSetting("textingserviceuser", dc) ?? "";
            string password = SettingsHelper.LoadSetting("textingservicepass", dc) ?? "";
            string from = SettingsHelper.LoadSetting("textingservicemsgfrom", dc) ?? "";

            switch (provider)
            {
                case SMSProviderType.TextMarketer:
                    fields.Add("username", user);
                    fields.Add("password", password);
                    fields.Add("to", to);
                    fields.Add("message", message);
                    fields.Add("orig", from);
                    break;

                default:
                    fields.Add("username", user);
                    fields.Add("password", password);
                    fields.Add("to", to);
                    fields.Add("from", from);
                    fields.Add("message", message);
                    break;
            }

            string request = url.Trim() + (url.Contains("?") ? "&" : "?") + string.Join("&", fields.Select(f => f.Key + "=" + HttpUtility.UrlEncode(f.Value)));

            try
            {
                string response;
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    response = client.DownloadString(request) ?? "";
                }

                // SmsBroadcast answers "OK: number: ref" or "BAD:"/"ERROR:"; TextMarketer answers
                // "SUCCESS" or "FAILED"; a refusal is logged.
                if (response.StartsWith("BAD", StringComparison.OrdinalIgnoreCase)
                    || response.StartsWith("ERROR", StringComparison.OrdinalIgnoreCase)
                    || response.IndexOf("FAILED", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    LogHelper.LogErrorTo4Net(string.Format("SMSHelper.Send() account {0}, address {1}, to {2}: {3}", accountId, addressId, to, response));
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SMSHelper.Send() account {0}, address {1}, to {2}: {3}", accountId, addressId, to, ex.Message));
                return false;
            }
        }
    }
}
