/*
 * Applies a disposal outlet chosen on a handheld to a skip job. If neither the job's server status
 * nor its mobile status is Deleted, Cancelled or WeighbridgeComplete, and the outlet id exists,
 * the job's tipping outlet is switched and saved. Otherwise the reason is logged. Each change or
 * refusal is collected as text in a StringBuilder and written once to the job's skip-hire data
 * log, along with the order's account and address.
 */
using System;
using System.Linq;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using FenbeNia.Messaging;
using Common = FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    internal class ChangeDisposalOutletMessageProcessor
    {
        /// <summary>
        /// These are nullable ints, so Contains compares directly against the nullable Status and
        /// StatusMobile. A null status matches nothing and therefore never blocks the change.
        /// </summary>
        static readonly int?[] prohibitedStatuses = new int?[] { (int)JobStatusType.Deleted, (int)JobStatusType.Cancelled, (int)JobStatusType.WeighbridgeComplete };

        internal static void Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet(Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet message, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            StringBuilder sb = new StringBuilder();
            string logText = string.Format("Changing disposal outlet on Skip TicketNumber {0})", message.TicketNumber);
            WelteBexLogHelper.Log.Info(logText);

            var skip = message.skipJob;
            int? accountID = null;
            int? addressID = null;

            if (skip != null)
            {
                // Both status fields are checked, so a prohibited value in either one blocks the
                // change.
                if (!prohibitedStatuses.Contains(skip.Status) && !prohibitedStatuses.Contains(skip.StatusMobile))
                {
                    // Handheld driver submitted a disposal outlet.
                    var outlet = dc.Outlets.SingleOrDefault(o => o.Id == message.DisposalOutletId);

                    // if disposal outlet from hand held is valid, change skip tipps outlet on server
                    if (outlet != null)
                    {
                        // An outlet that is already set is only logged, and nothing is added to
                        // the data log text for it.
                        if (outlet.Id != skip.TippOutletId)
                        {

                            // This looks up the current outlet's code only for logging. "None" is
                            // used when the job has no outlet or the id matches no row.
                            string oldTipDescription = dc.Outlets.Where(o => o.Id == skip.TippOutletId).Select(o => o.Code).SingleOrDefault() ?? "None";

                            logText = string.Format("Handheld changed TippOutletId from {0} ({1}) to {2} ({3}).", skip.TippOutletId, oldTipDescription, outlet.Id, outlet.Code);
                            WelteBexLogHelper.Log.Info(logText);
                            sb.AppendLine(logText);

                            skip.TippOutletId = outlet.Id;

                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("TippOutletId already set to '{0}'.", outlet.Id);
                        }
                    }
                    else
                    {
                        logText = string.Format("Unable to set TippOutletId on SkipJob. Outlet Id '{0}' does not exist.", message.DisposalOutletId);
                        WelteBexLogHelper.Log.Warn(logText);
                        sb.AppendLine(logText);
                    }


                    // This is called whether or not the outlet changed. When nothing changed, this
                    // method has left nothing pending.
                    dc.SubmitChanges();

                }
                else
                {
                    string status = Enum.GetName(typeof(JobStatusType), skip.Status);
                    logText = string.Format("The SkipJob is currently in the status {0} ({1}). The message cannot be processed if the job is WeighbridgeComplete Cancelled or Deleted. This message has been ignored to ensure outlet is not changed inappropriately.",
                        skip.StatusMobile, status);
                    WelteBexLogHelper.Log.Info(logText);
                    sb.AppendLine(logText);
                }

                // SkipOrder may be null, which leaves both ids null in the log entry.
                accountID = skip.SkipOrder?.AccountId;
                addressID = skip.SkipOrder?.AddressId;

                // The entry is written for both applied and refused changes. For an unchanged
                // outlet the text is empty.
                Common.LoggedDataHelper.Log(LogAction.UPDATE, sb.ToString(), accountID, addressID, skip.Id.ToString(), LogType.SKIP_HIRE, message.DeviceIdentifier, dc, false);

            }
            else
            {
                //If jobId doesnt exist.
                logText = string.Format("SkipJobId {0} does not exist. Unable to update disposal outlet.", message.SkipJobId);
                // With no job there is nothing to attach a data log entry to, so only the
                // application log records this case.
                WelteBexLogHelper.Log.Info(logText);
                sb.AppendLine(logText);
            }
        }
    }
}
