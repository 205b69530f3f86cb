using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        // Texts the job's numbers: the account/address override number once, where either SMS
        // flag of the order is set, else the orderer and the contact (one text a number).
        private static void SendJobSMS(SkipJob job, string body, ZalroniaDataContext dc)
        {
            SkipOrder order = job.SkipOrder;
            if (order == null || string.IsNullOrEmpty(body))
            {
                return;
            }

            string overrideMobile = ContactHelper.CheckForOverrideMobileTel(order.AccountId, order.AddressId, ModuleType.Skip, dc);
            if (!string.IsNullOrEmpty(overrideMobile) && (order.OrderedBySMSSend || order.ContactSMSSend))
            {
                SMSHelper.Send(order.AccountId, order.AddressId, body, overrideMobile, dc);
                return;
            }

            HashSet<string> numbers = new HashSet<string>();
            if (order.OrderedBySMSSend && !string.IsNullOrWhiteSpace(order.OrderedByTel))
            {
                numbers.Add(order.OrderedByTel.Trim());
            }
            if (order.ContactSMSSend && !string.IsNullOrWhiteSpace(order.ContactTel))
            {
                numbers.Add(order.ContactTel.Trim());
            }
            foreach (string number in numbers)
            {
                SMSHelper.Send(order.AccountId, order.AddressId, body, number, dc);
            }
        }

        // The message is SkipJobAssignedSmsMessage, with @eta the eta given. No message set, no
        // text.
        static partial void SendSkipJobAssignedSMS(SkipJob job, string eta, ZalroniaDataContext dc)
        {
            string body = SubstituteSkipJobFields(SettingsHelper.LoadSetting("SkipJobAssignedSmsMessage", dc), job, null, 0, eta, dc);
            SendJobSMS(job, body, dc);
        }

        // The message is SkipJobCompleteSmsMessage. No message set, no text.
        static partial void SendSkipJobCompleteSMS(SkipJob job, ZalroniaDataContext dc)
        {
            string body = SubstituteSkipJobFields(SettingsHelper.LoadSetting("SkipJobCompleteSmsMessage", dc), job, null, 0, "", dc);
            SendJobSMS(job, body, dc);
        }

        // The caller checks textingservicesendonjobhandheldonroute. No message set, no text.
        public static void SendSkipJobHandheldOnRouteSMS(SkipJob job, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return;
            }
            string body = SubstituteSkipJobFields(SettingsHelper.LoadSetting("SkipJobHandheldOnRouteSmsMessage", dc), job, null, 0, "", dc);
            SendJobSMS(job, body, dc);
        }

        // Texts the numbers given; with none, the order's numbers. Unless forced, only where
        // textingservicesendonjobcreated is on.
        public static void SendSkipJobCreatedSMS(SkipJob job, bool force, string[] numbers, ZalroniaDataContext dc)
        {
            if (job == null || (!force && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobcreated", dc), false)))
            {
                return;
            }

            string body = SubstituteSkipJobFields(SettingsHelper.LoadSetting("SkipJobCreatedSmsMessage", dc), job, null, 0, "", dc);
            if (string.IsNullOrEmpty(body))
            {
                return;
            }

            if (numbers != null && numbers.Length > 0)
            {
                int? accountId = job.SkipOrder != null ? job.SkipOrder.AccountId : null;
                int? addressId = job.SkipOrder != null ? job.SkipOrder.AddressId : null;
                foreach (string number in numbers.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()).Distinct())
                {
                    SMSHelper.Send(accountId, addressId, body, number, dc);
                }
            }
            else
            {
                SendJobSMS(job, body, dc);
            }
        }
    }
}
