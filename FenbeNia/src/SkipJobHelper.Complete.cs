/*
 * Completes a skip job and then runs the follow-on work in a fixed order: the status and
 * completion time are saved and logged, the order's rental is charged, the web portal is sent the
 * job, the customer is texted and the handheld is told the new status. The status is saved before
 * any rental charge, so a later call for the same job sees it complete and returns.
 */
using System;
using System.Linq;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        // Completes the job (its ticket is the transaction given), then charges the order's
        // rental as the settings say: for the order's active quantity, daily rent to the job's
        // date, or all rent up to it. The customer is texted and the portal and handhelds told
        // where they are on.
        public static void Complete(long jobId, long? transactionId, bool useJobCompletionForRentD, bool useJobCompletionForRentAll, string rentDDayAllowance, bool rentalIncludeExcAsStart,
            string user, int? companyId, bool retrieveCompanyViaOutletForSkip, bool rentalIncludeWandLandServiceAsStart, bool trackOrderQtyMultiplier, bool sendTextOnComplete, bool webPortalEnabled,
            ZalroniaDataContext dc, ZalroniaMessageContext mc, ZalroniaStoreDataContext dcImage)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            // A job already complete returns at once, so a repeat call never charges rent twice.
            if (job == null || job.Status == (int)JobStatusType.Complete)
            {
                return;
            }

            // Rent is charged to the job's date, or today when it has none, with the time dropped.
            DateTime jobDate = (GetJobDate(job) ?? DateTime.Today).Date;
            job.Status = (int)JobStatusType.Complete;
            if (string.IsNullOrEmpty(job.TimeComplete))
            {
                // An existing completion time is kept; otherwise now is stored in the sortable "s"
                // form, date then time.
                job.TimeComplete = DateTime.Now.ToString("s");
            }
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            SkipOrder order = job.SkipOrder;
            LoggedDataHelper.Log(LogAction.Updated, string.Format("Skip ticket no {0} completed{1}", job.TicketNo, transactionId.HasValue ? string.Format(", transaction {0}", transactionId) : ""),
                order != null ? order.AccountId : null, order != null ? order.AddressId : null, job.Id.ToString(), LogType.SkipJob, user, dc);

            if (order != null)
            {
                // The quantity-tracking charge replaces both other rental options, which are then
                // ignored.
                if (trackOrderQtyMultiplier)
                {
                    SkipRentalHelper.GenerateRentalChargeForTrackOrderQty(job, user, dc, dcImage);
                }
                else
                {
                    if (useJobCompletionForRentD)
                    {
                        // The tracker is created, filled and closed in that order around the daily
                        // charge.
                        int trackerId = SkipRentalHelper.CreateTracker(jobDate, false, user, dc);
                        SkipRentalHelper.GenerateJobCompletionRentalRentD(trackerId, order.Id, job.Id, order.RentalDayAllowance.ToNullInt32(), jobDate, rentDDayAllowance, user, dc, dcImage);
                        SkipRentalHelper.CompleteRun(trackerId, user, dc);
                    }
                    if (useJobCompletionForRentAll)
                    {
                        // With both flags set the daily charge runs first, and its flag is passed
                        // on to this run.
                        SkipRentalHelper.GenerateRentalCharges(jobDate, useJobCompletionForRentD, rentalIncludeExcAsStart, order.Id, false, user, companyId, retrieveCompanyViaOutletForSkip, "", rentalIncludeWandLandServiceAsStart, dc, dcImage);
                    }
                }

                // The portal is sent the job only when it is enabled and the order's account is
                // web-enabled.
                if (webPortalEnabled && order.Account != null && order.Account.WebEnabled)
                {
                    WebPortalHelper.SendSkipJob(job.Id, user, false, dc);
                }
            }

            // The text goes out even for a job with no order.
            if (sendTextOnComplete)
            {
                SendSkipJobCompleteSMS(job, dc);
            }

            if (IsJobOnMobile(job))
            {
                ExternalMQSkipHelper.SendUpdateStatus(job.Id, user, dc, mc);
            }
        }
    }
}
