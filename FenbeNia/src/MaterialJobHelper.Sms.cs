/*
 * Texts a job's created message. The method checks its inputs and the created-order texting
 * setting, picks the job message or falls back to the order message, fills in the job's fields,
 * and sends the result once to each distinct non-blank number under the order's account and
 * address.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MaterialJobHelper
    {
        /// <summary>
        /// Texts the job created message (MaterialJobCreatedSmsMessage) to the given numbers, when
        /// the texting service is on for created orders or useService forces it.
        /// </summary>
        public static void SendMaterialJobCreatedSMS(MaterialJob job, bool useService, string[] numbers, ZalroniaDataContext dc)
        {
            if (job == null || numbers == null || numbers.Length == 0)
            {
                return;
            }

            if (!useService && !ParseHelper.ParseBool(SettingsHelper.LoadSetting("textingservicesendonordercreated", dc)))
            {
                return;
            }

            string message = SettingsHelper.LoadSetting("MaterialJobCreatedSmsMessage", dc);
            // An empty job message falls back to the order message. Only a null result ends the
            // call, so an empty order message is still substituted and sent.
            if (string.IsNullOrEmpty(message))
            {
                message = SettingsHelper.LoadSetting("MaterialOrderCreatedSmsMessage", dc);
            }
            if (message == null)
            {
                return;
            }

            message = SubstituteMaterialJobFields(message, job, null, dc);

            int? accountId = job.MaterialOrder != null ? job.MaterialOrder.AccountId : null;
            int? addressId = job.MaterialOrder != null ? job.MaterialOrder.AddressId : null;
            // Blank numbers are skipped, and a number listed twice gets one text.
            foreach (string number in numbers.Where(n => !string.IsNullOrWhiteSpace(n)).Distinct())
            {
                SMSHelper.Send(accountId, addressId, message, number, dc);
            }
        }
    }
}
