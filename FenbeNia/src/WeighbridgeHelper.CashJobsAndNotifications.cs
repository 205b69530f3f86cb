/*
 * Lists and checks weighbridge jobs through a shared LINQ data context. It builds cash-sale rows
 * with status links, tests whether a job's items allow part loads, reads completion flags from
 * settings, and raises time-on-site notifications. The notification pass reads several settings
 * and stops early if any is off, missing or invalid. For each vehicle weighed only once and past
 * the threshold, it sends one notification per configured user and stamps the item so later runs
 * skip it. Changes are submitted once, at the end, and only if at least one item was stamped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Each null argument switches its filter off, so passing all nulls returns every undeleted
        /// cash sale. The date range includes fromDate and excludes toDate. Rows are ordered newest
        /// created first.
        /// </summary>
        public static List<JobHelper.GenericCashSaleItem> GetWeighbridgeCashJobs(int? accId, int? addId, DateTime? fromDate, DateTime? toDate, int? paymentTypeId, ZalroniaDataContext dc)
        {
            string ticketType = "Weighbridge";
            // The payment type is resolved to its text name because jobs store it as text in
            // PaymentOutType. If no row matches, First throws and the empty catch leaves this as
            // "", so the filter then matches only jobs whose PaymentOutType is "".
            string paymentType = "";            
            if (paymentTypeId != null)
            {
                try
                {
                    PaymentType pt = dc.PaymentTypes.First(x => x.Id == paymentTypeId);
                    paymentType = pt.Type;
                }
                catch
                {

                }
            }

            // PaymentTotalValue sums only non-deleted payments. PaymentType takes the type of the
            // first non-deleted payment, or null when there is none. StatusUrl uses the same
            // ticket text as TicketNo.
            List<JobHelper.GenericCashSaleItem> jobs = dc.WeighbridgeJobs.Where(a => (accId != null ? a.AccountId == accId : true) && (addId != null ? a.AddressId == addId : true) && (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date < toDate : true)
            && (paymentTypeId != null ? a.PaymentOutType == paymentType : true)
            && a.CashSale == true && a.Deleted == false).OrderByDescending(a => a.Created).Select(a => new JobHelper.GenericCashSaleItem
            {
                Id = a.Id,
                AccountId = a.AccountId,
                Account = a.AccountId != null ? a.Account.AccountNo : "",
                AddressName = a.AddressName,
                AddressLine1 = a.Address1,
                TicketNo = a.TicketNo != null ? a.TicketNo.ToString() : "",
                DateIn = a.Date,
                PriceValue = a.PaymentTotal,
                StatusId = a.Status,
                StatusUrl = GetStatusUrl(a.Status, a.TicketNo != null ? a.TicketNo.ToString() : ""),
                TypeIn = a.Type,
                TicketType = ticketType,
                PaymentTotalValue = a.Payments.Where(p => p.Deleted == false).Select(p => p.Value).Sum(),
                PaymentType = a.Payments.Where(p => p.Deleted == false).Select(p => p.PaymentType.Type).FirstOrDefault()
            }).ToList();

            return jobs;
        }

        /// <summary>
        /// Returns false as soon as any non-deleted item has a unit of sale with
        /// ChargeWeighbridgePartLoad set to false. Items without a unit of sale never block a part
        /// load, and a job with no items returns true.
        /// </summary>
        public static bool JobCanAcceptPartLoad(long weighbridgeJobId, ZalroniaDataContext dc)
        {
            return dc.WeighbridgeJobItems.Where(a => a.WeighbridgeJobId == weighbridgeJobId && a.Deleted == false && a.UnitOfSale != null && a.UnitOfSale.ChargeWeighbridgePartLoad == false).Select(a => a.Id).Any() ? false : true;
        }

        /// <summary>
        /// Only a Pending status links to the transactions page with the ticket number; for
        /// example, Pending with ticket 123 gives "...Transactions.aspx?ticketNo=123". A null
        /// status or any other status links to the weighbridge page.
        /// </summary>
        public static string GetStatusUrl(int? statusId, string ticketNo)
        {
            if (statusId != null)
            {
                if (statusId.Value == (int)JobStatusType.Pending)
                    return "/Transactions/Transactions.aspx?ticketNo=" + ticketNo;
            }

            return "/Modules/Weighbridge/Weighbridge.aspx";
        }

        /// <summary>
        /// Each flag reads one setting by key and casts it to bool, with a default passed per flag.
        /// Only AutoCreateTradeDisposal and RetrieveCompanyViaOutletForWeighbridge default to true.
        /// </summary>
        public static WeighbridgeCompleteSettings GetWeighbridgeCompleteSettings(ZalroniaDataContext dc)
        {
            WeighbridgeCompleteSettings settings = new WeighbridgeCompleteSettings
            {
                ExtendedLogging = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc), false),
                SaveBankDetailsOnComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wssavebankdetailsoncomplete", dc), false),
                AppendPvtNotesToJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbappendprivatenotestojobs", dc), false),
                PurchasingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false),
                AllowMaterialAddItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowmaterialadditems", dc), false),
                SyncWeighbridgeItemsWithRMCItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbsyncweighbridgeitemswithrmcitems", dc), false),
                RMCAutoCompleteFromWeighbridge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcautocompletefromweighbridge", dc), false),
                AutoCreateTradeDisposal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocreatetradedisposalentry", dc), true),
                StockControlEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stockenable", dc), false),
                StockControlUseLoadNetWeight = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stockcontrol__useloadnetweight", dc), false),
                RetrieveCompanyViaOutletForWeighbridge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforweighbridge", dc), true),
            };

            return settings;
        }

        public static void SendWaitingTimeNotifications(ZalroniaDataContext dc, string caller)
        {
            // The whole pass does nothing unless notifications are enabled.
            if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
                return;

            string thresholdSetting = SettingsHelper.LoadSetting("weighbridgetimeonsitenotificationtime", dc);
            if (string.IsNullOrEmpty(thresholdSetting))
                return;
            int waitingTimeThreshold;
            // The threshold is in minutes and must parse as a positive integer; an empty,
            // non-numeric, zero or negative value ends the pass.
            if (!int.TryParse(thresholdSetting, out waitingTimeThreshold))
                return;
            if (waitingTimeThreshold <= 0)
                return;

            //Get our users
            List<string> users = StringHelper.ConvertToList(SettingsHelper.LoadSetting("weighbridgetimeonsitenotificationusers", dc), ',');
            if (users == null || !users.Any())
                return; // without users, we can't notify anyone            
            // A single timestamp serves as the cutoff base, the notification time and the sent
            // stamp, so all three agree.
            var now = DateTime.Now;

            // Selects non-deleted items not yet notified on which exactly one of gross or tare is
            // weighed, and that weighing is older than the threshold. For example, with a
            // 30-minute threshold at 10:00, a gross-only item weighed at 9:20 qualifies, but one
            // weighed at 9:40 does not. Items with both weights set have finished and are
            // excluded.
            var jobItems = dc.WeighbridgeJobItems
                .Where(a => a.Deleted == false
                    && a.TimeOnSiteNotificationSent == null
                    // Only true while vehicle is on-site longer than the threshold:
                    && (
                        // Show if ONLY gross is set (no tare) and gross time is past the threshold
                        (a.GrossWeight != null && a.TareWeight == null && a.GrossWeightDateTime != null
                            ? a.GrossWeightDateTime < now.AddMinutes(-waitingTimeThreshold)
                            : false)
                        // OR show if ONLY tare is set (no gross) and tare time is past the threshold
                        || (a.GrossWeight == null && a.TareWeight != null && a.TareWeightDateTime != null
                            ? a.TareWeightDateTime < now.AddMinutes(-waitingTimeThreshold)
                            : false)
                    )
                );

            bool didSomething = false;

            foreach (var item in jobItems)
            {
                // Build vehicle reg, ticket no, driver and time on site
                string vehicleReg = (item.WeighbridgeJob != null && item.WeighbridgeJob.Vehicle != null
                                     && !string.IsNullOrWhiteSpace(item.WeighbridgeJob.Vehicle.Registration))
                                     ? item.WeighbridgeJob.Vehicle.Registration
                                     : "Unknown";
                string ticketNo = (item.WeighbridgeJob != null && item.WeighbridgeJob.TicketNo.HasValue)
                                   ? item.WeighbridgeJob.TicketNo.ToString()
                                   : "Unknown";
                string driverName = (item.WeighbridgeJob != null
                                     && item.WeighbridgeJob.Vehicle != null
                                     && item.WeighbridgeJob.Vehicle.Driver != null
                                     && !string.IsNullOrWhiteSpace(item.WeighbridgeJob.Vehicle.Driver.Name))
                                     ? item.WeighbridgeJob.Vehicle.Driver.Name
                                     : "Unknown";
                // Prefers the tare time and falls back to the gross time. This is the time of the
                // single weighing, not a duration.
                string timeOnSiteStr = (item.TareWeightDateTime ?? item.GrossWeightDateTime).ToString(); // Use tare time if set, else gross

                // Build the notification text
                string title = $"Vehicle Reg: {vehicleReg} has been on site for more then {waitingTimeThreshold} minutes";

                var sb = new StringBuilder();
                // The body is an HTML table. Registration and driver name are HTML-encoded; the
                // ticket number and time are formatted values and are not encoded.
                sb.Append("Time On Site Notification:<br/><br/>");
                sb.Append("<table class='genericTable'>");
                sb.Append($"<tr><td>Vehicle Reg: </td><td>{HttpUtility.HtmlEncode(vehicleReg)} has been on site for more then {waitingTimeThreshold} minutes</td></tr>");
                sb.Append($"<tr><td>Ticket No</td><td>{ticketNo}</td></tr>");
                sb.Append($"<tr><td>Driver</td><td>{HttpUtility.HtmlEncode(driverName)}</td></tr>");
                sb.Append($"<tr><td>Time on site</td><td>{timeOnSiteStr}</td></tr>");
                sb.Append("</table>");
                string message = sb.ToString();

                // Save notification for each recipient
                foreach (var user in users)
                {
                    // Each item gives one notification per entry in the users list, all sharing
                    // the same title, body and time.
                    NotificationHelper.Add(
                        NotificationType.WeighbridgeTimeOnSiteNotification,
                        null,
                        now,
                        title,
                        message,
                        user,
                        caller,
                        dc
                    );
                }

                // Record that we have now sent the notification
                item.TimeOnSiteNotificationSent = now;
                // Setting the stamp makes the item fail the TimeOnSiteNotificationSent == null
                // test on later runs, so it is notified only once.
                didSomething = true;
            }

            if (didSomething)
            {
                // All stamps are saved in one submit. When no item qualified, nothing is
                // submitted.
                dc.SubmitChanges();
            }            
        }
    }
}
