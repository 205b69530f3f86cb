/*
 * Imports jobs from the Solderia feed into SolderiaJob rows and turns them into local skip orders
 * and skip jobs. InsertUnscheduledJobs adds unseen BookingRefs and refreshes unaccepted ones, then
 * raises website notifications. Users then accept, reject, query, transfer or revert each job
 * through the public methods, which return a SolderiaResponseOut that the page-header helpers
 * display. For most movement types, accepting maps the movement code to a JobType with GetJobType
 * and either creates an order or reuses one whose SolderiaRef equals the job's ExternaRef2; the
 * external accept call follows. Every method works on the caller's ZalroniaDataContext and most
 * submit changes themselves, so any edits already pending on that context are saved along with
 * them.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.Core.Modules;
using Zalronia.Core.Modules.Skip;
using Zalronia.Core.Solderia;
using Zalronia.DataBase;
using FenbeNia.Lookups;
using FenbeNia.Modules.Skips;
using FenbeNia.External.Solderia;
using RenbeTix;
using ZalroniaStoreDatabase;
using System.Data.Linq.SqlClient;
using FenbeNia.Models.Modules;
using System.Text.RegularExpressions;
using System.Text;
using FenbeNia.Prices;
using Core = Zalronia.Core;

namespace FenbeNia.Solderia
{
    /// <summary>
    /// Static helper with nested result and row types. It keeps no static fields, so all shared
    /// state lives in the data context passed to each method.
    /// </summary>
    public class SolderiaHelper
    {
        #region Unscheduled Jobs

        #region Insert

        /// <summary>
        /// Takes one batch from the feed and returns how many jobs in it were new. New jobs are
        /// queued for insert and logged. Known BookingRefs are only refreshed while not yet
        /// accepted, so an accepted job keeps the values it had when it was accepted. Notifications
        /// are built before the final SubmitChanges. A refresh that submits inside the loop also
        /// saves the inserts queued before it.
        /// </summary>
        public static int InsertUnscheduledJobs(string createdBy, List<SolderiaJob> unscheduledJobs, ZalroniaDataContext dc)
        {
            // Holds only the jobs queued for insert in this call. Its count is the return value,
            // and it decides which notifications are sent.
            List<SolderiaJob> newJobs = new List<SolderiaJob>();

            foreach (var job in unscheduledJobs)
            {
                // BookingRef is the identity of a feed job. The check runs against the database
                // and does not filter on Deleted, so a job removed with MarkSolderiaJobAsDeleted
                // is never imported again.
                if (!dc.SolderiaJobs.Any(a => a.BookingRef == job.BookingRef))
                {
                    // Queued, not yet saved. The job becomes a row at the next SubmitChanges on
                    // dc, which may be the one inside CheckForAndApplyUpdates for a later job in
                    // this same loop.
                    dc.SolderiaJobs.InsertOnSubmit(job);
                    newJobs.Add(job);

                    LogHelper.Log(LogAction.NEW_RECORD, "Created Solderia Job: " + job.BookingRef, job.AccountId, null, job.BookingRef, LogType.SKIP, dc);
                    continue;
                }

                //Job already exists, get the one from the database and check for changes, only if it's not accepted already
                var existingJob = dc.SolderiaJobs.Where(a => a.BookingRef == job.BookingRef).FirstOrDefault();
                // A rejected job that was never accepted still takes updates here, because only
                // Accepted stops the refresh. The lookup above also ignores Deleted, so a
                // soft-deleted job that was never accepted is refreshed too.
                if (existingJob.Accepted == false)
                {
                    // existingJob is the tracked database row and job is the detached feed copy.
                    // Values flow from the feed copy onto the tracked row, and the feed copy is
                    // never inserted.
                    CheckForAndApplyUpdates(existingJob, job, createdBy, dc);
                }
            }

            // Runs even when newJobs is empty. With zero jobs, SendWebsiteNotifications takes its
            // per-job branch and loops zero times, so nothing is raised.
            SendWebsiteNotifications(newJobs, createdBy, dc);
			// Saves the queued inserts. Jobs that were not already flushed by a refresh inside the
			// loop reach the database only through this call.
			dc.SubmitChanges();

            // This counts queued jobs, not rows confirmed as saved. There is no try here, so if
            // SubmitChanges throws, the exception reaches the caller instead of a count.
            return newJobs.Count();
        }

        /// <summary>
        /// Copies feed values onto a stored job, one field at a time, and logs the names of the
        /// fields that changed. For example: "Updated Solderia Job B1 - Address1, Price". Postcode,
        /// notes, contacts, ETA and movement code are not compared, so the feed never refreshes
        /// them.
        /// </summary>
        private static void CheckForAndApplyUpdates(SolderiaJob job, SolderiaJob updatedJob, string user, ZalroniaDataContext dc)
        {
            //Track if any changes are made, if they are then mark the flag as updated on in the database
            bool updateMade = false;
            // Labels are recorded in the order the fields are checked. Some labels differ from the
            // property names: DeliveryPrice is logged as Price, ProductId as Product, WasteTypeId
            // as WasteType and OutletId as Outlet.
            List<string> changedFields = new List<string>();

            // For strings, != compares by value. For the nullable numeric fields below it is
            // lifted, so null against null counts as unchanged, while null against a value counts
            // as a change and overwrites the stored value.
            if (job.AddressName != updatedJob.AddressName)
            {
                job.AddressName = updatedJob.AddressName;
                updateMade = true;
                changedFields.Add("AddressName");
            }
            if (job.Address1 != updatedJob.Address1)
            {
                job.Address1 = updatedJob.Address1;
                updateMade = true;
                changedFields.Add("Address1");
            }
            if (job.Address2 != updatedJob.Address2)
            {
                job.Address2 = updatedJob.Address2;
                updateMade = true;
                changedFields.Add("Address2");
            }
            if (job.Address3 != updatedJob.Address3)
            {
                job.Address3 = updatedJob.Address3;
                updateMade = true;
                changedFields.Add("Address3");
            }
            if (job.Address4 != updatedJob.Address4)
            {
                job.Address4 = updatedJob.Address4;
                updateMade = true;
                changedFields.Add("Address4");
            }
            // Example: stored 120.00 and feed 135.00. DeliveryPrice becomes 135.00 and 'Price'
            // joins the list. A feed price of null would also overwrite a stored price.
            if (job.DeliveryPrice != updatedJob.DeliveryPrice)
            {
                job.DeliveryPrice = updatedJob.DeliveryPrice;
                updateMade = true;
                changedFields.Add("Price");
            }
            if (job.SurchargeAmountOver != updatedJob.SurchargeAmountOver)
            {
                job.SurchargeAmountOver = updatedJob.SurchargeAmountOver;
                updateMade = true;
                changedFields.Add("SurchargeAmountOver");
            }
            if (job.Surcharge != updatedJob.Surcharge)
            {
                job.Surcharge = updatedJob.Surcharge;
                updateMade = true;
                changedFields.Add("Surcharge");
            }
            if (job.ProductId != updatedJob.ProductId)
            {
                job.ProductId = updatedJob.ProductId;
                updateMade = true;
                changedFields.Add("Product");
            }
            if (job.WasteTypeId != updatedJob.WasteTypeId)
            {
                job.WasteTypeId = updatedJob.WasteTypeId;
                updateMade = true;
                changedFields.Add("WasteType");
            }
            if (job.OutletId != updatedJob.OutletId)
            {
                job.OutletId = updatedJob.OutletId;
                updateMade = true;
                changedFields.Add("Outlet");
            }
            // The date values are compared in full. A shift in the time part alone therefore
            // counts as a change and is copied over.
            if (job.Date != updatedJob.Date)
            {
                job.Date = updatedJob.Date;
                updateMade = true;
                changedFields.Add("Date");
            }

            // When every compared field matches, nothing is logged, no audit field is touched and
            // no submit happens.
            if (updateMade)
            {
                // Aggregate throws on an empty sequence. updateMade only becomes true after at
                // least one label was added, so the list always has an entry here. A single label
                // is used as it is, with no separator.
                string action = "Updated Solderia Job " + job.BookingRef + " - " + changedFields.Aggregate((i, j) => i + ", " + j);
                LogHelper.Log(LogAction.EDIT_RECORD, action, job.AccountId, null, job.BookingRef, LogType.SKIP, dc);
                // LastUpdatedByAPI is what the detail panels show as 'Last Update From API',
                // through SolderiaJobExtraInfo.LastApiUpdate.
                job.LastUpdatedByAPI = DateTime.Now;
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = user;
                // This submit saves everything pending on dc, including any jobs queued for insert
                // earlier in the same InsertUnscheduledJobs loop.
                dc.SubmitChanges();
            }
        }

        #endregion

        #region Accepting/Rejecting/Querying

        #region Accept

        /// <summary>
        /// Moves a skip job and its feed job onto another order with the same Solderia reference.
        /// The target must be non-deleted, not status 4, and either without an account or on the
        /// configured Solderia account. Every refusal is logged and returned as Success = false;
        /// nothing throws.
        /// </summary>
        public static SolderiaResponseOut TransferSkipJobToNewOrder(string orderno, string ticketno, string reason, string username, ZalroniaDataContext dc)
        {
            // The ticket number is the lookup key. CreateJob sets a feed-created skip job's
            // TicketNo to the feed BookingRef, so for those jobs the booking reference works here
            // too.
            var skipJob = dc.SkipJobs.Where(a => a.TicketNo == ticketno).FirstOrDefault();

            if (skipJob == null)
            {
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Skip Job '"+ticketno + "' was not found - TransferSkipJobToNewOrder()",null,null, ticketno, LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Error = "Skip Job '" + ticketno + "' was not found" };
            }

            // SolderiaJob is the feed row linked to this skip job. Without it there is no
            // ExternaRef2 to match against the target order.
            if (skipJob.SolderiaJob == null)
            {
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Skip Job " + ticketno + " has no associated Solderia Job - TransferSkipJobToNewOrder()", null,null, ticketno, LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Error = "Skip Job " + ticketno + " has no associated Solderia Job" };
            }

            // When several active orders share the number and reference, only the first row the
            // query returns is used.
            var order = dc.SkipOrders.Where(a=>a.Deleted == false && a.OrderNo == orderno && a.SolderiaRef == skipJob.SolderiaJob.ExternaRef2 && a.Status != 4).FirstOrDefault();

            if(order == null)
            {
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Active Skip Order with Order Number '"+orderno +"' and SolderiaRef '"+skipJob.SolderiaJob.ExternaRef2 + "' was not found - TransferSkipJobToNewOrder()", null, null, null, LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Error = "Skip Order with Order Nober: " + orderno + " was not found" };
            }

            if (skipJob.SolderiaJob.ExternaRef2 != order.SolderiaRef)
            {
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Skip Order "+orderno+" has different Solderia Reference ("+order.SolderiaRef+") to Skip Job " + ticketno + " (" + skipJob.SolderiaJob.ExternaRef2 + ") - TransferSkipJobToNewOrder()", order.AccountId, order.AddressId, order.Id.ToString(), LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Error = "Skip Order " + orderno + " has different Solderia Reference ("+order.SolderiaRef+") to Solderia Job associated to Skip Job " + ticketno + " (" + skipJob.SolderiaJob.ExternaRef2 + ")" };
            }

            string solderiaAccountCode = SettingsHelper.LoadSetting("solderia_accountcode", dc);

            if (order.AccountId != null && order.Account.AccountNo != solderiaAccountCode)
            {
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Account of Skip Order "+orderno+" is not "+solderiaAccountCode+" - TransferSkipJobToNewOrder()", order.AccountId, order.AddressId, order.Id.ToString(), LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Error = "Account of Skip Order " + orderno + " is not " + solderiaAccountCode };
            }

            // Captured before the links move. Once the assignments below run, skipJob.SkipOrder
            // points at the new order. The old number is used only in the log and the returned
            // message.
            var oldOrderNo = skipJob.SkipOrder.OrderNo;

            // Both sides are repointed so that the feed job and the skip job keep naming the same
            // order. ChangeAcceptedJobToUnscheduled later reads the order through the feed job,
            // and AcceptJob's order link uses the feed job's SkipOrderId.
            skipJob.SolderiaJob.SkipOrder = order;
            skipJob.SkipOrder = order;

            // Saved before the success log and response. A failed submit throws out of the method
            // before anything reports success.
            dc.SubmitChanges();

            LogHelper.Log(LogAction.EDIT_RECORD, "Skip Job " + ticketno + " and associated Solderia Job successfully moved from Skip Order "+oldOrderNo +" to " + orderno + " - Reason: "+reason, order.AccountId, order.AddressId, skipJob.Id.ToString(), LogType.SKIP, dc);

            return new SolderiaResponseOut { Success = true, Message = "Skip Job " + ticketno + " and associated Solderia Job successfully moved from Skip Order " + oldOrderNo + " to " + orderno};
        }
        #endregion

        #region Revert Accepted
        /// <summary>
        /// Undoes an acceptance so the feed job returns to the unscheduled list. It only proceeds
        /// while the linked skip job is Pending and not on a vehicle schedule. Each failure is
        /// thrown as an Exception, and the catch at the end turns it into Success = false with the
        /// message as Error, so callers never see the exception. deleteSkipOrder is only allowed
        /// together with deleteSkipJob.
        /// </summary>
        public static SolderiaResponseOut ChangeAcceptedJobToUnscheduled(string bookingRef, bool deleteSkipJob, bool deleteSkipOrder, string username, ZalroniaDataContext dc)
        {
            try
            {
                // The single & evaluates both sides. Only the combination that keeps the job but
                // deletes the order is refused; the other three combinations go on.
                if (!deleteSkipJob & deleteSkipOrder)
                {
                    throw new Exception("Can't delete Skip Order and NOT delete Skip Job");
                }

                var solderiaJob = dc.SolderiaJobs.Where(a => a.BookingRef == bookingRef).FirstOrDefault();
                if (solderiaJob == null)
                {
                    LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Solderia Job not found with booking reference " + bookingRef, null, null, bookingRef, LogType.SKIP, dc);
                    throw new Exception("Solderia Job not found with booking reference " + bookingRef);
                }

                // Charge-type acceptances also set Accepted but never link a SkipJob. They pass
                // this check and end at the 'Skip job not found' step further down.
                if (!solderiaJob.Accepted)
                {
                    LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Solderia Job with booking reference " + bookingRef + " not accepted" + bookingRef, null, null, bookingRef, LogType.SKIP, dc);
                    throw new Exception("Solderia Job with booking reference " + bookingRef + " not accepted");
                }

                if (solderiaJob.SkipJobId != null)
                {
                    // A job that is already allocated to a vehicle schedule, or has moved past
                    // Pending, stays accepted. Control then falls past this block to the status
                    // error.
                    if (solderiaJob.SkipJob.VehicleScheduleId == null && solderiaJob.SkipJob.Status == (int)JobStatusType.Pending)
                    {
                        StringBuilder s = new StringBuilder();
                        s.AppendLine("Solderia Job " + bookingRef + " successfully reverted.");

                        // Kept in locals because the next lines clear the feed job's links, while
                        // the order and job are still needed for the checks and deletes that
                        // follow.
                        var skipJob = solderiaJob.SkipJob;
                        var skipOrder = solderiaJob.SkipOrder;

                        solderiaJob.SkipJob = null;
                        solderiaJob.SkipOrder = null;
                        // Clearing Accepted and its audit fields puts the job back into the
                        // unscheduled count. It also lets AcceptJob take it again, because
                        // AcceptJob only selects jobs with Accepted == false.
                        solderiaJob.Accepted = false;
                        solderiaJob.AcceptedTime = null;
                        solderiaJob.AcceptedBy = null;
                        solderiaJob.LastModified = DateTime.Now;
                        solderiaJob.LastModifiedBy = username;

                        //If skip order has no other solderia jobs then remove reference
                        if (!HasOtherSolderiaJobsOnSkipOrder(skipJob))
                        {
                            // Clearing SolderiaRef stops later accepts for the same external
                            // reference from matching this order. AcceptJob finds orders by
                            // SolderiaRef.
                            skipOrder.SolderiaRef = null;
                            skipOrder.LastModified = DateTime.Now;
                            skipOrder.LastModifiedBy = username;
                            // AppendLine adds a line break after a string that already starts with
                            // Environment.NewLine. Entries in the returned message are therefore
                            // separated by a blank line.
                            s.AppendLine(string.Format("{0}Skip order " + skipOrder.Id.ToString()+ " has no more Solderia jobs attached.", Environment.NewLine));
                        }

                        if (deleteSkipJob)
                        {
                            // DeleteJob gets a fresh store context. Its result object, not an
                            // exception, reports whether the job was deleted and why not.
                            var info = SkipJobHelper.DeleteJob(skipJob.Id, null, null, username, dc, new ZalroniaStoreDataContext(), false);

                            if (info.IsDeleted)
                            {
                                s.AppendLine(string.Format("{0}Skip job " + skipJob.Id.ToString() + " was deleted.", Environment.NewLine));
                                LogHelper.Log(LogAction.DELETED_RECORD, "Skip job " + skipJob.Id.ToString() + " was deleted", skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SKIP, dc);
                            }

                            // The order is deleted only when the job was actually deleted and the
                            // caller asked for both.
                            if (info.IsDeleted & deleteSkipOrder)
                            {
                                SkipOrderHelper.DeleteSkipOrder(skipOrder.Id, username, dc, new ZalroniaSchedulerDataContext());

                                // Success is judged by reading skipOrder.Deleted after the call,
                                // not by a return value. A refused order delete is only noted in
                                // the message and does not throw.
                                if (skipOrder.Deleted)
                                {
                                    s.AppendLine(string.Format("{0}Skip order " + skipOrder.Id.ToString() + " was deleted.", Environment.NewLine));
                                    LogHelper.Log(LogAction.DELETED_RECORD, "Skip order " + skipOrder.Id.ToString() + " was deleted", skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipOrder.Id.ToString(), LogType.SKIP, dc);
                                }
                                else
                                {
                                    s.AppendLine(string.Format("{0}Skip order " + skipOrder.Id.ToString() + " was NOT deleted.", Environment.NewLine));
                                }
                            }
                            else
                            {
                                // Reached when the job delete failed. The throw goes to the catch
                                // at the end, so the caller gets Success = false with this text as
                                // Error.
                                if (!info.IsDeleted)
                                {
                                    LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Deleting Skip job " + skipJob.Id.ToString() + " failed: " + info.Message, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, bookingRef, LogType.SKIP, dc);
                                    throw new Exception("Deleting Skip job " + skipJob.Id.ToString() + " failed: " + info.Message);
                                }
                            }
                        }
                        // A single submit saves the reverted feed job, the cleared SolderiaRef and
                        // any changes the delete helpers left on dc.
                        dc.SubmitChanges();

                        return new SolderiaResponseOut { Success = true, Message = s.ToString() };
                    }

                    // Reached when the linked skip job is on a vehicle schedule or no longer
                    // Pending.
                    LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Solderia job " + bookingRef + " cannot be reverted to unscheduled because of it's current status", null, null, bookingRef, LogType.SKIP, dc);
                    throw new Exception("Solderia job " + bookingRef + " cannot be reverted to unscheduled because of it's current status");
                }

                // Reached when the feed job is accepted but has no linked skip job, as with
                // charge-type acceptances.
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Skip job not found for reconony job " + bookingRef, null, null, bookingRef, LogType.SKIP, dc);
                throw new Exception("Skip job not found");
            }
            catch (Exception ex)
            {
                return new SolderiaResponseOut { Success = false, Error = ex.Message };
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Soft-deletes a feed job by id. The lookup does not filter on Deleted, so an
        /// already-deleted job is marked again. An id with no row leaves job null, the first
        /// property access throws, and the catch returns Success = false. On failure the reason is
        /// carried in Message, not Error.
        /// </summary>
        public static SolderiaResponseOut MarkSolderiaJobAsDeleted(int id, string username, ZalroniaDataContext dc)
        {
            try
            {
                var job = dc.SolderiaJobs.Where(a => a.Id == id).FirstOrDefault();
                job.Deleted = true;
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = username;
                dc.SubmitChanges();

                // The log runs after the submit, so a failed save leaves no 'REMOVED' entry.
                LogHelper.Log(LogAction.EDIT_RECORD, username + " REMOVED Solderia Job " + job.BookingRef, null, null, job.BookingRef, LogType.SKIP, dc);

                return new SolderiaResponseOut { Success = true,Message= "Successfully Removed" };
            }
            catch(Exception ex)
            {
                return new SolderiaResponseOut { Success = false, Message = "Unexpected Error: " + ex.Message };
            }

        }
        #endregion

        /// <summary>
        /// Links an order to a Solderia reference by order number, among non-deleted orders.
        /// Returns false only when the order belongs to an account other than the configured
        /// Solderia account. If no order is found, nothing changes and it still returns true. Any
        /// previous reference is logged before it is overwritten.
        /// </summary>
        public static bool SetSolderiaRefOnOrder(string orderno, string solderiaref, string username, ZalroniaDataContext dc)
        {
            var order = dc.SkipOrders.Where(a => a.OrderNo == orderno && a.Deleted == false).FirstOrDefault();

            if(order != null)
            {
                if(order.AccountId != null && order.Account.AccountNo != SettingsHelper.LoadSetting("solderia_accountcode", dc))
                {
                    LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Solderia Ref "+solderiaref +" was not set on Skip Order "+ order.OrderNo + ": Incorrect Account", order.AccountId, order.AddressId, order.Id.ToString(), LogType.SKIP, dc);
                    return false;
                }

                // The old value is logged only when there was one; null and empty both count as
                // none.
                if(!string.IsNullOrEmpty(order.SolderiaRef))
                {
                    LogHelper.Log(LogAction.EDIT_RECORD, string.Format("Skip Order {0} Solderia ref changing from '{1}' to '{2}'", orderno, order.SolderiaRef, solderiaref), order.AccountId, order.AddressId, order.Id.ToString(), LogType.SKIP, dc);
                }

                // From now on AcceptJob picks this order for later movements whose ExternaRef2
                // equals solderiaref, as long as the order is not deleted and not status 3.
                order.SolderiaRef = solderiaref;
                dc.SubmitChanges();

                LogHelper.Log(LogAction.EDIT_RECORD, string.Format("Skip Order {0} Solderia ref changed to '{1}'", orderno, solderiaref), order.AccountId, order.AddressId, order.Id.ToString(), LogType.SKIP, dc);

            }

            return true;
        }

        /// <summary>
        /// Removes an order's Solderia link. The reference becomes an empty string, not null.
        /// AcceptJobViaOutstandingTickets treats both as unlinked. Always returns true, even when
        /// no order matches.
        /// </summary>
        public static bool UnlinkSolderiaRefOnOrder(string orderno, string username, ZalroniaDataContext dc)
        {
            var order = dc.SkipOrders.Where(a => a.OrderNo == orderno && a.Deleted == false).FirstOrDefault();

            if (order != null)
            {
                // Logged before the change so that the message still carries the old reference.
                LogHelper.Log(LogAction.EDIT_RECORD, string.Format("Link between Skip Order {0} and Solderia ref {1} was removed", orderno, order.SolderiaRef), null,null, order.Id.ToString(), LogType.SKIP, dc);
                order.SolderiaRef = string.Empty;
                dc.SubmitChanges();
            }

            return true;
        }

        /// <summary>
        /// Clears the query state on a non-deleted feed job. A null id matches no row, so the
        /// failure texts show 'NULL' in place of the id. Unlike QueryJob, no email is sent when a
        /// query is lifted.
        /// </summary>
        public static SolderiaResponseOut RemoveQueryFromJob(int? solderiaJobId, string username, ZalroniaDataContext dc)
        {
            var job = dc.SolderiaJobs.Where(a => a.Deleted == false && a.Id == solderiaJobId).FirstOrDefault();
            if (job == null)
            {
                return LogAndRespondFail("Failed to remove query from solderia job with id of " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL"), solderiaJobId != null ? solderiaJobId.Value.ToString() : null, "Failed to remove query from solderia Job. Id " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL") + " was not found.", dc);
            }

            // Both fields are cleared together. QueryMessage is what QueryJob's email body shows,
            // so it is reset as well.
            job.InQuery = false;
            job.QueryMessage = null;

            dc.SubmitChanges();

            LogHelper.Log(LogAction.EDIT_RECORD, "Removed query from solderia job " + job.BookingRef, null, null, job.Id.ToString(), LogType.SKIP, dc);

            return new SolderiaResponseOut { Success = true, Message = "Successfully removed query from " + job.BookingRef };
        }

        /// <summary>
        /// Puts a non-deleted feed job into query and sends a query email holding the job table and
        /// the message. Success is true once the flag is saved, even if the email fails. The
        /// email's Message is appended to the result's Message and its Error is passed through
        /// unchanged.
        /// </summary>
        public static SolderiaResponseOut QueryJob(int? solderiaJobId, string username, string querymessage,string companyName,string companyPhone, ZalroniaDataContext dc)
        {
            var job = dc.SolderiaJobs.Where(a => a.Deleted == false && a.Id == solderiaJobId).FirstOrDefault();
            if (job == null)
            {
                return LogAndRespondFail("Failed to query solderia job with id of " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL"), solderiaJobId != null ? solderiaJobId.Value.ToString() : null, "Failed to query Solderia Job with id of " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL"), dc);
            }

            job.InQuery = true;
            // Tabs, line feeds and carriage returns each become one space. For example 'a\r\nb' is
            // stored as 'a  b', with two spaces.
            job.QueryMessage = Regex.Replace(querymessage, @"\t|\n|\r", " ");

            // Saved before the email body is built, because the body reads job.QueryMessage.
            dc.SubmitChanges();

            LogHelper.Log(LogAction.EDIT_RECORD, "Solderia job " + job.BookingRef + " is in query", null, null, solderiaJobId != null ? solderiaJobId.Value.ToString() : null, LogType.SKIP, dc);

            // The final argument true selects the 'Queried by' and 'Queried at' rows and the query
            // message in the body.
            var resp = FenbeNia.External.Solderia.ExternalSolderiaHelper.SendRejectQueryEmail(username, "QUERY - Solderia job " + job.BookingRef, GetQueryOprRejectJobEmailBody(job, username,companyName,companyPhone, dc, true), dc);

            return new SolderiaResponseOut { Success = true, Message = "Successfully Queried " + job.BookingRef + ". "+resp.Message, Error = resp.Error};
        }
        #endregion

        #region Page Header Messages

        /// <summary>
        /// Maps a response to a header message. Success picks the style, an empty Message becomes
        /// null, and Error is not shown by this variant.
        /// </summary>
        public static PageHeaderMessageVM GetPageHeaderMessage(SolderiaResponseOut response)
        {
            return new PageHeaderMessageVM
            {

                Message = !String.IsNullOrEmpty(response.Message) ? response.Message : null,
                Type = response.Success ? PageHeaderMessageType.Success : PageHeaderMessageType.Error
            };
        }

        /// <summary>
        /// Same as GetPageHeaderMessage, but always styled as success whatever Success holds.
        /// </summary>
        public static PageHeaderMessageVM GetPageHeaderMessageInfo(SolderiaResponseOut response)
        {
            return new PageHeaderMessageVM
            {

                Message = !String.IsNullOrEmpty(response.Message) ? response.Message : null,
                Type = PageHeaderMessageType.Success
            };
        }

        /// <summary>
        /// Shows Error instead of Message and is always styled as an error.
        /// </summary>
        public static PageHeaderMessageVM GetPageHeaderMessageFail(SolderiaResponseOut response)
        {
            return new PageHeaderMessageVM
            {
                Message = !String.IsNullOrEmpty(response.Error) ? response.Error : null,
                Type = PageHeaderMessageType.Error
            };
        }
        #endregion

        #region Updates

        /// <summary>
        /// True when the skip job's order has another non-deleted job with a linked feed job. The
        /// job passed in is excluded by Id, so its own link does not count. The order's jobs are
        /// read through the navigation property.
        /// </summary>
        private static bool HasOtherSolderiaJobsOnSkipOrder(SkipJob skipJob)
        {
            return skipJob.SkipOrder.SkipJobs.Any(a=>!a.Deleted && a.Id != skipJob.Id && a.SolderiaJob != null);
        }

        /// <summary>
        /// Applies a newly saved third-party mapping to waiting feed jobs. The same
        /// ThirdPartyLookup string is tested against both the product code and the waste-type code,
        /// and each field is filled only while empty, so existing mappings are never overwritten.
        /// Example: a job with ThirdPartyWasteType 'X', no WasteTypeId and a product already set
        /// gets WasteTypeId = WS5Id and keeps its product.
        /// </summary>
        public static void UpdateProductAndWasteTypeForSolderiaJobs(int WS5Id, string ThirdPartyLookup, string user, ZalroniaDataContext dc)
        {
            // The query narrows to non-deleted jobs that carry the code and lack at least one of
            // the two values. The checks inside the loop decide which of the two fields to fill.
            var solderiaJobs = dc.SolderiaJobs.Where(a => a.Deleted == false && (a.ThirdPartyProduct == ThirdPartyLookup || a.ThirdPartyWasteType == ThirdPartyLookup) && (a.Product == null || a.WasteTypeId == null));

            foreach (var job in solderiaJobs)
            {
                if (job.ProductId == null && job.ThirdPartyProduct == ThirdPartyLookup)
                {
                    job.ProductId = WS5Id;
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                }

                if (job.WasteTypeId == null && job.ThirdPartyWasteType == ThirdPartyLookup)
                {
                    job.WasteTypeId = WS5Id;
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                }
            }
            // One submit at the end covers every job changed in the loop.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Fills SicCodeId on non-deleted jobs without one, when the leading code of the
        /// description equals the lookup. The database filter is only a substring match, so the
        /// loop checks the leading code again, ignoring case. With lookup '123', a description
        /// '12345 Text' passes the filter but fails the check, while '123 Text' matches.
        /// </summary>
        public static void UpdateSicCodeForSolderiaJobs(int WS5Id, string ThirdPartyLookup, string user, ZalroniaDataContext dc)
        {
            var solderiaJobs = dc.SolderiaJobs.Where(a => a.Deleted == false && a.SicCodeDescription.Contains(ThirdPartyLookup) && !a.SicCodeId.HasValue);

            foreach (var job in solderiaJobs)
            {
                if (SolderiaHelper.ExtractSicCodeFromDescription(job.SicCodeDescription).ToLower() == ThirdPartyLookup.ToLower())
                {
                    job.SicCodeId = WS5Id;
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                }
            }
            dc.SubmitChanges();
        }

        /// <summary>
        /// Fills EWCCodeId on every non-deleted job whose raw EWC code equals the lookup exactly
        /// and which has no mapped id yet. Unlike the SIC version, there is no second check inside
        /// the loop.
        /// </summary>
        public static void UpdateEWCCodeForSolderiaJobs(int WS5Id, string ThirdPartyLookup, string user, ZalroniaDataContext dc)
        {
            var solderiaJobs = dc.SolderiaJobs.Where(a => a.Deleted == false && a.EWCCodeFromSolderia == ThirdPartyLookup && !a.EWCCodeId.HasValue);

            foreach (var job in solderiaJobs)
            {
                job.EWCCodeId = WS5Id;
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = user;
            }
            dc.SubmitChanges();
        }

        #endregion

        #region Stats
        /// <summary>
        /// Counts are returned as strings for display. Closed means rejected, or linked to a skip
        /// job whose status is Complete. The conditional form lets the query handle jobs that have
        /// no skip job.
        /// </summary>
        public static string GetTotalClosedJobs(ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false && (a.Rejected == true || (a.SkipJob != null ? a.SkipJob.Status == (int)JobStatusType.Complete : false))).Count().ToString();
        }

        /// <summary>
        /// Open means accepted and not yet Complete. Accepted jobs with no skip job, such as
        /// charge-type acceptances, always count as open.
        /// </summary>
        public static string GetTotalOpenJobs(ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false && (a.Accepted == true && (a.SkipJob != null ? a.SkipJob.Status != (int)JobStatusType.Complete : true))).Count().ToString();
        }

        /// <summary>
        /// All non-deleted feed jobs, in any state.
        /// </summary>
        public static string GetTotalJobs(ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false).Count().ToString();
        }

        public static string GetTotalAcceptedJobs(ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false && a.Accepted == true).Count().ToString();
        }

        public static string GetTotalRejectedJobs(ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false && a.Rejected == true).Count().ToString();
        }

        /// <summary>
        /// Neither accepted nor rejected. Jobs in query are included.
        /// </summary>
        public static string GetTotalUnscheduledJobs(ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false && (a.Rejected == false && a.Accepted == false)).Count().ToString();
        }
        #endregion

        #region Update Solderia Job Db Info

        /// <summary>
        /// Retries the third-party lookup for every non-deleted job that lacks a product or a waste
        /// type. numUpdates counts fields filled, not jobs, so one job can add 2. Each code whose
        /// field was not filled on this pass is listed once in Error. An empty Error means every
        /// field was filled.
        /// </summary>
        public static SolderiaResponseOut UpdateSolderiaJobProducts(string user, ZalroniaDataContext dc)
        {
            var solderiaJobs = dc.SolderiaJobs.Where(a => a.Deleted == false && (a.Product == null || a.WasteTypeId == null));

            // Count() runs the query. An empty set returns success before any lookup is attempted.
            if (solderiaJobs == null || solderiaJobs.Count() == 0)
                return new SolderiaResponseOut { Success = true, Message = "No Updates Required", };

            List<string> noThirdPartyLookup = new List<string>();

            int numUpdates = 0;
            foreach (var job in solderiaJobs)
            {
                // The nullable result is checked below: null is handled as no mapping for this
                // code.
                var rJobProductId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(job.ThirdPartyProduct, LookupType.Product, dc);
                if (rJobProductId != null && job.ProductId == null)
                {
                    job.ProductId = rJobProductId;
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;

                    numUpdates++;
                }
                else
                {
                    // The Contains check keeps each code once, so ten jobs with the same unmapped
                    // code add it a single time.
                    if (!noThirdPartyLookup.Contains(job.ThirdPartyProduct))
                    {
                        noThirdPartyLookup.Add(job.ThirdPartyProduct);
                    }
                }

                var rJobWasteTypeId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(job.ThirdPartyWasteType, LookupType.Product, dc);
                if (rJobWasteTypeId != null && job.WasteTypeId == null)
                {
                    job.WasteTypeId = rJobWasteTypeId;
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;

                    numUpdates++;
                }
                else
                {
                    if (!noThirdPartyLookup.Contains(job.ThirdPartyWasteType))
                    {
                        noThirdPartyLookup.Add(job.ThirdPartyWasteType);
                    }
                }
            }
            dc.SubmitChanges();

            // String.Join gives, for example, 'No Third Party Lookup for: A, B'. Error is an empty
            // string, not null, when the list is empty.
            return new SolderiaResponseOut { Success = true, Message = "Number of updates: " + numUpdates, Error = noThirdPartyLookup.Count() > 0 ? "No Third Party Lookup for: " + String.Join(", ", noThirdPartyLookup) : "" };
        }
        #endregion

        #region Status updates to API

        /// <summary>
        /// Loads the non-deleted skip job by id and passes it, with the other arguments, to the
        /// SkipJob overload.
        /// </summary>
        public static SolderiaResponseOut SendStatusUpdate(long skipjobid, SolderiaStatusCode type, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage = null, bool testMode = false) 
        {
            var job = dc.SkipJobs.Where(a => a.Deleted == false && a.Id == skipjobid).FirstOrDefault();

            return SendStatusUpdate(job, type, user, dc, dcImage, testMode);

        }

        /// <summary>
        /// Sends one status update to the partner for a skip job linked to a feed job. The job must
        /// have a SolderiaJob. Status codes without a case here are not sent and return a failure.
        /// </summary>
        public static SolderiaResponseOut SendStatusUpdate(SkipJob job, SolderiaStatusCode type, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage = null, bool testMode = false)
        {
            // Four statuses are supported. Each case builds its own parameters and returns the
            // external call's result directly, so the initial empty instance is replaced before
            // use.
            SolderiaUpdateParams rp = new SolderiaUpdateParams();

            switch (type)
            {
                // ServiceProviderEta, and DriverEta in the next case, carry the moment of sending,
                // not a planned arrival.
                case SolderiaStatusCode.AllocatedToDriver:
                    rp = new SolderiaUpdateParams
                    {
                        TicketNo = job.SolderiaJob.BookingRef,
                        Status = "Allocated to driver",
                        ServiceProviderEta = DateTime.Now,
                        StatusCode = type,
                        TestMode = testMode
                    };

                    return ExternalSolderiaHelper.SendUpdateJobDetails(job, rp, user, dc);

                case SolderiaStatusCode.EnRoute:
                    rp = new SolderiaUpdateParams
                    {
                        TicketNo = job.SolderiaJob.BookingRef,
                        Status = "En Route",
                        DriverEta = DateTime.Now,
                        StatusCode = type,
                        TestMode = testMode
                    };

                    return ExternalSolderiaHelper.SendUpdateJobDetails(job, rp, user, dc);

                case SolderiaStatusCode.WeightRequired:
                    rp = new SolderiaUpdateParams
                    {
                        TicketNo = job.SolderiaJob.BookingRef,
                        Status = "Weight required",
                        StatusCode = type,
                        TestMode = testMode
                    };

                    return ExternalSolderiaHelper.SendUpdateJobDetails(job, rp, user, dc);

                // A missing weight and a missing tip ticket are both sent as the string '0'.
                // PodReference is the local ticket number. The off-site date and time are the
                // moment of sending, written as year-month-day and 24-hour hours:minutes, such as
                // '14:05'.
                case SolderiaStatusCode.ServiceComplete:
                    rp = new SolderiaUpdateParams
                    {
                        TicketNo = job.SolderiaJob.BookingRef,
                        Status = "Service Complete",
                        PodReference = job.TicketNo,
                        NetWeight = job.TippQty != null ? job.TippQty.ToString() : "0",
                        TipTicketNo = !String.IsNullOrEmpty(job.TippTicketNo) ? job.TippTicketNo : "0",
                        MobileTimeOffSiteDate = DateTime.Now.Date.ToString("yyyy-MM-dd"),
                        MobileTimeOffSiteTime = DateTime.Now.ToString("HH:mm"),
                        StatusCode = type,
                        TestMode = testMode,
                    };

                    return ExternalSolderiaHelper.SendUpdateJobDetails(job, rp, user, dc);
                // Enum.GetName returns the member name, or null for a value outside the enum,
                // which leaves the parentheses in the error empty.
                default:
                    return new SolderiaResponseOut() { Success = false, Error = "Resend Failed: Match for Solderia status code (" + Enum.GetName(typeof(SolderiaStatusCode), type) + ") wasn't found" };
            }

        }

        #endregion

        #region Job Website Notifications
        /// <summary>
        /// Targets come from a comma-separated setting. Up to five new jobs each get one detailed
        /// notification; six or more get a single summary with the count. An empty list raises
        /// nothing, because 0 takes the per-job branch and loops zero times.
        /// </summary>
        private static void SendWebsiteNotifications(List<SolderiaJob> notificationList, string user, ZalroniaDataContext dc)
        {
            var targets = StringHelper.ConvertToList(SettingsHelper.LoadSetting("solderiausernotification", dc), ',');

            if (notificationList.Count() <= 5)
            {
                foreach (var job in notificationList)
                {
                    CreateMultipleNotifications(job, user, targets, dc);
                }
            }
            else
            {
                CreateTotalNotification(notificationList.Count(), user, targets, dc);
            }
        }

        /// <summary>
        /// Builds the HTML body for one new job. Address, product and booking ref are HTML-encoded.
        /// The product falls back to the raw feed code when no local product is mapped, and the
        /// waste line appears only when a waste type is mapped. The booking ref is also passed to
        /// NotificationHelper.Add, together with the title and targets.
        /// </summary>
        private static void CreateMultipleNotifications(SolderiaJob job, string user, List<string> targets, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<div>");
            sb.AppendLine("Address: " + HttpUtility.HtmlEncode(job.AddressName) + ", " + HttpUtility.HtmlEncode(job.Address1) + ", " + HttpUtility.HtmlEncode(job.Postcode));
            sb.AppendLine("</br>");

            sb.AppendLine("Product: " + HttpUtility.HtmlEncode(job.Product != null ? job.Product.Code : job.ThirdPartyProduct));
            sb.AppendLine("</br>");

            if (job.WasteTypeId != null)
            {
                sb.AppendLine("Waste: " + ProductHelper.GetProductCodesFromIdString(job.WasteTypeId.ToString(), dc));
                sb.AppendLine("</br>");
            }

            sb.AppendLine("Booking Ref: " + HttpUtility.HtmlEncode(job.BookingRef));
            sb.AppendLine("</br></br>");

            sb.AppendLine("<a href='/Solderia/OutstandingJobs/OutstandingJobs'>Outstanding Jobs</a>");
            sb.AppendLine("</div>");

            NotificationHelper.Add(NotificationType.SolderiaJobReceived, job.BookingRef, null, "New Solderia Job Received", sb.ToString(), targets, user, dc);
        }

        /// <summary>
        /// Summary form used above five jobs. It passes an empty string where the per-job form
        /// passes the booking ref, and the body shows only the count.
        /// </summary>
        private static void CreateTotalNotification(int count, string user, List<string> targets, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<div>");
            sb.AppendLine(count.ToString() + " new Solderia Jobs have been added.");
            sb.AppendLine("</br></br>");

            sb.AppendLine("<a href='/Solderia/OutstandingJobs/OutstandingJobs'>Outstanding Jobs</a>");
            sb.AppendLine("</div>");

            NotificationHelper.Add(NotificationType.SolderiaJobReceived, "", null, "New Solderia Jobs Received", sb.ToString(), targets, user, dc);

        }
        #endregion
        #endregion

        /// <summary>
        /// Accepts a feed job. Charge-type movements are only flagged as accepted. Deliveries
        /// always get a new order and job. Other types are added to an existing open order with the
        /// same Solderia reference. Deleted and already-accepted jobs are refused. The partner is
        /// told of the acceptance only after the local link is saved.
        /// </summary>
        public static SolderiaResponseOut AcceptJob(int? solderiaJobId, SolderiaSettingParams param, ZalroniaDataContext dc)
        {
            // Because Accepted == false is part of the query, a second accept of the same id fails
            // here instead of creating a second order or job.
            SolderiaJob job = dc.SolderiaJobs.Where(a => a.Deleted == false && a.Id == solderiaJobId && a.Accepted == false).FirstOrDefault();
            if (job == null)
            {
                return LogAndRespondFail("Failed to accept solderia job with id of " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL"), solderiaJobId != null ? solderiaJobId.Value.ToString() : null, "Failed to accept Solderia Job with id of " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL"), dc);
            }

            // Charge codes map to -1 in GetJobType, so they have to be handled here, before any
            // order logic runs.
            if (IfAdditionalMovementType(job.MovementCode))
            {
                job.Accepted = true;
                job.AcceptedTime = DateTime.Now;
                job.AcceptedBy = param.Username;

                // The flag is saved before the external call, so a failed call still leaves the
                // job accepted locally. The result is logged but not checked.
                dc.SubmitChanges();

                var resp = ExternalSolderiaHelper.SendAcceptJob(job.BookingRef, dc);

                // The account and address here are only used to attach the log entry.
                // GetOrCreateAddress can still create an address on the Solderia account as a side
                // effect.
                int? accountId = AccountHelper.GetAccountIdFromAccountNo(SettingsHelper.LoadSetting("solderia_accountcode", dc), dc, false);
                var address = GetOrCreateAddress(accountId, job, param.Username, dc);

                LogHelper.Log(resp.LogAction, resp.Message, accountId, address.Id, job.BookingRef, LogType.SKIP, dc);

                return new SolderiaResponseOut { Success = true, Message = "Successfully marked " + job.BookingRef + " as accepted" };
            }

            // An unmapped code gives -1 and reaches the else branch. With no candidate order it
            // fails as not a delivery; with candidates, FindNextValidSkipOrder builds no allowed
            // list for -1 and returns null.
            int jobType = GetJobType(job.MovementCode);
            SkipOrder order = null;
            long? newJobId = null;

            // A delivery always gets a new order, even when an order with the same SolderiaRef
            // exists. CreateOrder stamps the new order with the job's ExternaRef2, so later
            // movements can find it.
            if (jobType == (int)JobType.Delivery)
            {
                order = CreateOrder(param.Username, job, param.CompanyId, param.DefaultTimeType, dc);
                newJobId = CreateJob(param.Username, order, job, param.DefaultVatRate, param.DefaultTimeType, dc);
            }
            else
            {
                // Candidate orders are non-deleted, not status 3, and carry this job's ExternaRef2
                // as their SolderiaRef.
                var skipOrders = dc.SkipOrders.Where(a => a.Deleted == false && a.Status != 3 && a.SolderiaRef == job.ExternaRef2);

                // With no candidate order, only a Wait & Load can start an order of its own, and
                // only when AcceptOneOffWaitAndLoads is set. Every other type fails here.
                if (skipOrders == null || skipOrders.Count() == 0)
                {
                    if (jobType == (int)JobType.WaitNLoad)
                    {
                        if (param.AcceptOneOffWaitAndLoads)
                        {
                            order = CreateOrder(param.Username, job, param.CompanyId, param.DefaultTimeType, dc);
                            newJobId = CreateJob(param.Username, order, job, param.DefaultVatRate, param.DefaultTimeType, dc);
                        }
                        else
                        {
                            LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Failed to make Skip order because job is not of type delivery: " + job.BookingRef, null, null, job.ExternaRef2, LogType.SKIP, dc);
                            return new SolderiaResponseOut { Success = false, Error = "No Skip Order was found with Solderia Reference '" + job.ExternaRef2 + "' and Job is not of type Delivery" };
                        }
                    }
                    else
                    {
                        LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Failed to make Skip order because job is not of type delivery: " + job.BookingRef, null, null, job.ExternaRef2, LogType.SKIP, dc);
                        return new SolderiaResponseOut { Success = false, Error = "No Skip Order was found with Solderia Reference '" + job.ExternaRef2 + "' and Job is not of type Delivery" };
                    }
                }
                else
                {
                    // Picks the first candidate whose latest job on or before the movement date
                    // has an allowed type. FindNextValidSkipOrder logs its own reason before
                    // returning null.
                    order = FindNextValidSkipOrder(skipOrders, jobType, job.BookingRef,job.Date, job.ExternaRef1, param, dc);
					if (order != null)
					{
						newJobId = CreateJob(param.Username, order, job, param.DefaultVatRate, param.DefaultTimeType, dc);
					}
					else
                    {
						LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Failed to create " + job.BookingRef + " of type " + Enum.GetName(typeof(JobType), jobType) + ". Can't find order with valid last job type.", null, null, job.ExternaRef2, LogType.SKIP, dc);
						return new SolderiaResponseOut
						{
							Success = false,
							Error = "Failed to create " + job.BookingRef + " of type " + Enum.GetName(typeof(JobType), jobType) + ". Can't find order with valid last job type."
						};
					}

				}
            }

			// The order exists in both branches. A new order was already submitted by CreateOrder,
			// so it stays saved even if job creation returned no id.
			if (newJobId != null)
			{
				// This sets SkipOrderId on the feed job. The success message below builds its
				// order link from job.SkipOrderId, so this call must come first.
				AssociateSkipOrderandSkipJobToSolderiaJob(newJobId, job, order.AddressId, param.Username, order.Id, dc);
                // The response is not checked. Its LogAction and Message go straight to the log,
                // and the method still reports success.
                var resp = ExternalSolderiaHelper.SendAcceptJob(job.BookingRef, dc);
				LogHelper.Log(resp.LogAction, resp.Message, order.AccountId, order.AddressId, job.BookingRef, LogType.SKIP, dc);
			}
            else
            {
                LogHelper.Log(LogAction.UNEXPECTED_ERROR,"Failed to make Skip job for Order No: " + order.OrderNo, order.AccountId, order.AddressId, job.BookingRef, LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Error = "Failed to make Skip job for Order No: " + order.OrderNo };
            }

			// Message is HTML with two links: the order screen, using the feed job's SkipOrderId,
			// and the outstanding tickets page, filtered by the URL-encoded booking ref.
			return new SolderiaResponseOut
            {
                Success = true,
				Message = "<div> Successfully created " + Enum.GetName(typeof(JobType), jobType) + " Job " + HttpUtility.HtmlEncode(job.BookingRef) + "</div>" + "<a id='orderButton1' style='margin: 10px;' target='_blank' class='LargeBtn2 hypReturn' href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId=" + job.SkipOrderId + "'>Order</a>" + "<a id='outstandingTicketsButton1' style='margin: 10px;' target='_blank' class='LargeBtn2 hypReturn' href='/Modules/Skip/SkipTickets3.aspx?ticketno=" + HttpUtility.UrlEncode(job.BookingRef) + "&unscheduled=true'>Outstanding Tickets</a>"
            };
        }

		/// <summary>
		/// Finds the outlet for a supplier code in a config string of comma-separated entries. Each
		/// entry is an outlet code followed by pipe-separated supplier codes. Example:
		/// 'OA|S1|S2,OB|S3' with 'S2' splits the first entry to OA, S1, S2; S2 is in the part after
		/// the outlet code, so the id for outlet code 'OA' is returned. The first matching entry
		/// wins. No match, or a blank config, gives null.
		/// </summary>
		public static int? GetOutletIdFromSolderiaSupplierCode(string supplierCode,string SupplierCodeOutletConfigString, ZalroniaDataContext dc)
		{
			if(!string.IsNullOrWhiteSpace(SupplierCodeOutletConfigString))
			{
				// outlet code|supplier code|supplier code,outlet code|supplier code,etc...
				List<string> SupplierCodeOutletConfigSplit = SupplierCodeOutletConfigString.Split(',').ToList();
				foreach(string SupplierCodeOutletConfig in SupplierCodeOutletConfigSplit)
				{
					List<string> SupplierCodeOutletConfigSplit2 = SupplierCodeOutletConfig.Split('|').ToList();
					// GetRange(1, Count - 1) skips the outlet code. An entry with no pipe gives an
					// empty range and never matches. Items are not trimmed, so ' S2' does not
					// equal 'S2', and the comparison is case-sensitive.
					if(SupplierCodeOutletConfigSplit2.GetRange(1, SupplierCodeOutletConfigSplit2.Count - 1).Contains(supplierCode))
					{
						return OutletHelper.GetOutletIdFromCode(SupplierCodeOutletConfigSplit2[0], dc);
					}
				}
			}

			return null;

		}

		#region Update Methods
		/// <summary>
		/// Chooses an existing order for a non-delivery movement by looking at which job type came
		/// last before the movement's date. Each candidate order's jobs are read newest first. Jobs
		/// dated after the movement are passed over, and the first job on or before it decides: an
		/// allowed type returns that order, any other type moves on to the next candidate. When
		/// nothing matches, it logs why and returns null.
		/// </summary>
		private static SkipOrder FindNextValidSkipOrder(IQueryable<SkipOrder> skipOrders, int jobType, string bookingRef, DateTime? newSolderiaJobDate, string externalRef, SolderiaSettingParams param, ZalroniaDataContext dc)
        {
            //Get last valid job attached to order
            //Delivery date must be >= last job date

            #region Get Lists for Valid Last Job
            List<int> validLastJob = new List<int>();

            // Allowed previous job types per movement type. A type with no case, such as -1,
            // leaves the list empty, so nothing matches. Example: an Exchange may follow a
            // Delivery, Exchange or Reposition, and also a Service when AcceptExchangeAfterService
            // is set.
            switch (jobType)
            {
                case (int)Core.Modules.Skip.JobType.Exchange:
                case (int)Core.Modules.Skip.JobType.Collection:
                case (int)Core.Modules.Skip.JobType.Reposition:

                    validLastJob = new List<int> { (int)Core.Modules.Skip.JobType.Delivery, (int)Core.Modules.Skip.JobType.Exchange, (int)Core.Modules.Skip.JobType.Reposition };

                    if (jobType == (int)Core.Modules.Skip.JobType.Collection && param.AcceptCollectionAfterService)
                    {
                        validLastJob.Add((int)Core.Modules.Skip.JobType.Service);
                    }

                    if (jobType == (int)Core.Modules.Skip.JobType.Exchange && param.AcceptExchangeAfterService)
                    {
                        validLastJob.Add((int)Core.Modules.Skip.JobType.Service);
                    }

                    break;

                // By default a Wait & Load may follow a Collection or another Wait & Load. The two
                // settings widen this to Delivery and Exchange.
                case (int)Core.Modules.Skip.JobType.WaitNLoad:

                    validLastJob = new List<int> { (int)Core.Modules.Skip.JobType.Collection, (int)Core.Modules.Skip.JobType.WaitNLoad };

                    if (param.AcceptWaitNLoadAfterDelivery)
                    {
                        validLastJob.Add((int)Core.Modules.Skip.JobType.Delivery);
                    }

                    if (param.AcceptWaitNLoadAfterExchange)
                    {
                        validLastJob.Add((int)Core.Modules.Skip.JobType.Exchange);
                    }

                    break;

                case (int)Core.Modules.Skip.JobType.Service:
                    validLastJob = new List<int> { (int)Core.Modules.Skip.JobType.Delivery, (int)Core.Modules.Skip.JobType.Reposition, (int)Core.Modules.Skip.JobType.WaitNLoad };
                    break;
            }
            #endregion

            skipOrders.OrderBy(a => a.Date);
            // Holds the type of the last deciding job seen across all candidate orders. It is used
            // only in the failure log.
            int? lastjobtype = null;
            foreach (var order in skipOrders)
            {
                // Deleted and cancelled jobs are ignored. A job on a vehicle schedule is ordered
                // by the schedule date, otherwise by its own date. Equal dates fall back to the
                // higher Id first.
                var orderjobs = dc.SkipJobs.Where(a => a.Deleted == false && a.OrderId == order.Id && a.Status != (int)JobStatusType.Cancelled).OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.Id);
                foreach (var orderjob in orderjobs)
                {
                    // The job date is cut to the day, so a job earlier on the same day as the
                    // movement counts as on or before it. A job with neither a schedule date nor
                    // its own date is passed over.
                    DateTime? lastordjobdate = orderjob.VehicleSchedule != null && orderjob.VehicleSchedule.Date != null ? orderjob.VehicleSchedule.Date.Value.Date : (orderjob.Date != null ? orderjob.Date.Value.Date : (DateTime?)null);
                    // Example: a Collection dated the 10th, with an Exchange on the 12th and a
                    // Delivery on the 5th. The Exchange is passed over, the Delivery decides, and
                    // since Delivery is allowed the order is returned. A null movement date never
                    // compares true, so no job decides.
                    if (lastordjobdate != null && lastordjobdate <= newSolderiaJobDate)
                    {
                        if (validLastJob.Contains(orderjob.Type))
                        {
                            return order;
                        }

                        lastjobtype = orderjob.Type;
                        // break ends the order at its first dated job on or before the movement.
                        // Older jobs on the same order are never looked at.
                        break;
                    }

                }
            }

            // A null lastjobtype means no candidate had a job on or before the movement date. The
            // log reports that case as 'Date is before first job'.
            LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Failed to create " + bookingRef + " of type " + Enum.GetName(typeof(JobType), jobType) + ". " + (lastjobtype != null ? "Because previous job is of type " + Enum.GetName(typeof(JobType), (int)lastjobtype) : "Date is before first job on Skip Order"), null, null, externalRef, LogType.SKIP, dc);
            return null;
        }
		#endregion

		#region Undo Rejected job
		/// <summary>
		/// Returns a rejected feed job to new by clearing the four rejection fields. LastModified
		/// is left as it was. The id must name a non-deleted job. A job that is not marked rejected
		/// gives Success = false and nothing changes.
		/// </summary>
		public static SolderiaResponseOut UndoRejectedJob(int id, ZalroniaDataContext dc)
        {
            var job = dc.SolderiaJobs.Where(a=>a.Deleted == false && a.Id == id).FirstOrDefault();

            if (!job.Rejected)
            {
                return new SolderiaResponseOut { Success = false, Error = "Job "+job.BookingRef + " isn't marked as rejected" };
            }

            job.Rejected = false;
            job.RejectedBy = null;
            job.RejectedTime = null;
            job.RejectedReason = null;
            dc.SubmitChanges();

            LogHelper.Log(LogAction.EDIT_RECORD, "Changed Solderia job " + job.BookingRef + " from rejected to new - Rejected, Rejected By and Rejected Time all reset", job.AccountId, null, job.BookingRef, LogType.SKIP, dc);

            // Success with no Message, so GetPageHeaderMessage gives a null message in the success
            // style.
            return new SolderiaResponseOut{ Success = true};
        }
        #endregion

        #region Create
        /// <summary>
        /// Builds and saves a new skip order from a feed job on the configured Solderia account.
        /// The feed job must have a Product, because its Id is read directly. The order number is
        /// the contract number, and the customer order number is "ContractNo/BookingRef", for
        /// example "C100/B7". SolderiaRef is set so later movements for the same reference find
        /// this order.
        /// </summary>
        private static SkipOrder CreateOrder(string username, SolderiaJob job, int? companyid, string defaultTimeType, ZalroniaDataContext dc)
        {
            // The feed ETA becomes a time slot id (Item1) and a time type (Item2). See
            // CreateTimeInfoForSolderiaOrder for the ETA forms.
            var timeInfo = CreateTimeInfoForSolderiaOrder(job.ETA,defaultTimeType,job,dc);

            // Most values are copied straight from the feed job. The orderer's email and phone
            // come from settings, not from the feed, and a blank or whitespace site email is
            // replaced by a default from settings.
            var order = new SkipOrder()
            {
                OrderedBy = job.OrderedBy,
                OrderedByEmail = SettingsHelper.LoadSetting("solderia_orderbydefaultemail", dc),
                OrderedByTel = SettingsHelper.LoadSetting("solderia_orderbydefaulttel", dc),
                Created = DateTime.Now,
                CreatedBy = username,
                OrderNo = job.ContractNo,
                LastModified = DateTime.Now,
                LastModifiedBy = username,
                ProductId = job.Product.Id,
                WasteTypeId = job.WasteTypeId,
                SicCodeOverrideId = job.SicCodeId,
				EWCCodeId = job.EWCCodeId,
				ShortNotes = job.ShortNotes,
				Notes = job.Notes,
				NotesPrivate = job.PrivateNotes,
				CustOrderNo = job.ContractNo + "/" + job.BookingRef,
				ContactName = job.SiteContact,
				ContactEmail = String.IsNullOrEmpty(job.SiteContactEmail) || String.IsNullOrWhiteSpace(job.SiteContactEmail) ? SettingsHelper.LoadSetting("solderia_sitecontactdefaultemail", dc) : job.SiteContactEmail,
				ContactTel = job.SiteContactPhone,
                DeliveryPrice = job.DeliveryPrice,
                TimeSlotId = timeInfo.Item1,
                TimeType = timeInfo.Item2,
                DeliveryAddressName = job.AddressName,
                DeliveryAddressLine1 = job.Address1,
                DeliveryAddressLine2 = job.Address2,
                DeliveryAddressLine3 = job.Address3,
                DeliveryAddressLine4 = job.Address4,
                DeliveryAddressPostcode = job.Postcode,
                OutletId = job.OutletId != null ? job.OutletId : OutletHelper.GetDefaultSkipOrderOutletId(companyid, dc),
                Date = job.Date,
                AreaId = AreaPostcodeHelper.GetAreaIdFromPostcode(job.Postcode, dc),
				CreatedUserDate = job.OrderDate,
				TonnageCharge = job.Surcharge != null && job.Surcharge.Value > 0 && job.SurchargeAmountOver != null && job.SurchargeAmountOver.Value >= 0 ? true : false,
				TonnageChargeValue = job.Surcharge,
                TonnageOverTNS = job.SurchargeAmountOver,
                SolderiaRef = job.ExternaRef2
            };

			// The account is set after the initializer, because the address, contact, SIC code,
			// zone and sales rep below all depend on it.
			order.AccountId = AccountHelper.GetAccountIdFromAccountNo(SettingsHelper.LoadSetting("solderia_accountcode", dc), dc, false);
            // Addresses are reused when account, address name, first line and postcode match.
            // Repeat deliveries to the same site therefore share one address.
            var address = GetOrCreateAddress(order.AccountId, job, username, dc);
            order.AddressId = address.Id;

			// A contact is made on the address from the order's site contact values, and its Id is
			// stored on the order.
			var contact = ContactHelper.CreateUpdateContact(null, order.AddressId, "", "", order.ContactName, order.ContactTel, "", order.ContactEmail, null, username, dc);
			order.ContactId = contact.Id;
            order.SicCode = address.SicCode;
			// The postcode's zone is used when there is one. The address's zone is the fallback.
			var zoneId = ZonePostcodeHelper.GetZoneIdFromPostcode(job.Postcode, dc);
			order.ZoneId = zoneId != null ? zoneId : address.ZoneId;
			order.SalesRep = address.SalesRep;
			dc.SkipOrders.InsertOnSubmit(order);
            // Submitted now so that order.Id exists for the log below and for CreateJob, which
            // passes it on as OrderId.
            dc.SubmitChanges();

            LogHelper.Log(LogAction.NEW_RECORD, "Skip Order Created From Solderia - Solderia Reference: " + order.SolderiaRef + " Order Number: " + order.OrderNo, order.AccountId, order.AddressId, order.Id.ToString(), LogType.SKIP, dc);

            return order;
        }

        /// <summary>
        /// Creates one skip job for a feed movement on a given order and returns the id from
        /// SkipJobHelper.CreateUpdateJobBase. It first writes the movement's price and tonnage
        /// terms onto the order, each with its own submit, because the job price is then read back
        /// from the order by job type. VAT is added only when the order's rate is above zero. The
        /// skip job's ticket number is the feed BookingRef.
        /// </summary>
        public static long? CreateJob(string username, SkipOrder order, SolderiaJob job, decimal? defaultvatrate, string defaultTimeType, ZalroniaDataContext dc)
        {
			const int VAT_CALC_DIVISOR = 100;

			// The order matters: the price has to be on the order before GetJobPriceFromOrder
			// reads it below.
			order = UpdateOrderJobTypePrices(order, job, dc);
			order = UpdateOrderTonnageCharge(order, job, dc);

			var timeInfo = CreateTimeInfoForSolderiaOrder(job.ETA, defaultTimeType,job, dc);
			var createUpdateJobParams = new SkipJobHelper.CreateUpdateJobParams
            {
                AccountId = order.AccountId,
                OrderId = order.Id,
                TicketNo = job.BookingRef,
                DateDue = job.Date.ToString(),
                TypeId = GetJobType(job.MovementCode),
                TimeSlotId = timeInfo.Item1,
                TimeType = timeInfo.Item2,
                ShortNotes = job.ShortNotes,
                Notes = job.Notes,
                PrivateNotes = job.PrivateNotes,
				CustomerOrderNo = job.ContractNo + "/" + job.BookingRef,
				OrderedBy = username,
                SiteContact = job.SiteContact,
                SiteMobile = job.SiteContactPhone
            };

			// The job price is the order's price for this job type, for example ExchangePrice for
			// an Exchange. UpdateOrderJobTypePrices has just set that price from the feed.
			var jobPrice = new PriceHelper.PriceResultSmall()
			{
				Value = SkipJobHelper.GetJobPriceFromOrder(createUpdateJobParams.TypeId, order, false, false, false)
			};

			// The rate is worked out from the order, with defaultvatrate also passed to the
			// helper.
			var vatRate = Skip_VATHelper.GetVATRate_ForSkipOrder(order, defaultvatrate, dc);

			// A rate of zero or less leaves PayVat unset, so no VAT is charged on the job.
			if (vatRate > 0)
			{
				// VAT is price / 100 * rate, rounded to 2 places with halves rounded away from
				// zero. Example: price 85.50 at rate 20 gives 17.10, and the total below becomes
				// 102.60.
				createUpdateJobParams.PayVat =
					Math.Round(
						Convert.ToDecimal(jobPrice.Value / VAT_CALC_DIVISOR * vatRate),
						2,
						MidpointRounding.AwayFromZero
						);
			}

			createUpdateJobParams.PayNet = jobPrice.Value;
			// The total is net plus VAT, both taken from the parameters set just above.
			createUpdateJobParams.PayTotal = createUpdateJobParams.PayNet + createUpdateJobParams.PayVat;

			return SkipJobHelper.CreateUpdateJobBase(createUpdateJobParams, username, dc, null, false);
        }

        /// <summary>
        /// Copies the movement's tonnage surcharge terms onto the order, overwriting any earlier
        /// terms. Example: Surcharge 25 with SurchargeAmountOver 0 sets TonnageCharge true.
        /// Surcharge 0, or a null threshold, sets it false while the values are still copied.
        /// </summary>
        private static SkipOrder UpdateOrderTonnageCharge(SkipOrder order, SolderiaJob job, ZalroniaDataContext dc)
        {
			order.TonnageCharge = job.Surcharge != null && job.Surcharge.Value > 0 && job.SurchargeAmountOver != null && job.SurchargeAmountOver.Value >= 0;
			order.TonnageChargeValue = job.Surcharge;
			order.TonnageOverTNS = job.SurchargeAmountOver;
			dc.SubmitChanges();

            return order;
        }

        /// <summary>
        /// The feed carries a single price, DeliveryPrice, for every movement type. It is written
        /// to the order column that matches the movement's job type. Example: code 'EX' maps to
        /// Exchange, so ExchangePrice takes the feed price. Service and unmapped types change no
        /// price, but the submit still runs.
        /// </summary>
        private static SkipOrder UpdateOrderJobTypePrices(SkipOrder order, SolderiaJob solderiaJob, ZalroniaDataContext dc)
        {
            var jobType = (JobType)GetJobType(solderiaJob.MovementCode);

            switch (jobType)
            {
                case JobType.Delivery:
                    order.DeliveryPrice = solderiaJob.DeliveryPrice;
                    break;
                case JobType.Collection:
                    order.CollectionPrice = solderiaJob.DeliveryPrice;
                    break;
                case JobType.Exchange:
                    order.ExchangePrice = solderiaJob.DeliveryPrice;
                    break;
                case JobType.WaitNLoad:
                    order.WaitandLoadPrice = solderiaJob.DeliveryPrice;
                    break;
                case JobType.Reposition:
                    order.RepositionPrice = solderiaJob.DeliveryPrice;
                    break;
            }

			dc.SubmitChanges();

            return order;
        }
        #endregion

        #region Outstanding Jobs
        /// <summary>
        /// Links a skip job that already exists to the feed job with the same BookingRef, then
        /// tells the partner it is accepted. The feed job must be neither accepted nor rejected. An
        /// order already linked to a different Solderia reference is refused. The movement code
        /// must belong to the skip job's type. All outcomes report through Message, with "\n"
        /// separators.
        /// </summary>
        public static SolderiaResponseOut AcceptJobViaOutstandingTickets(SkipJob job, string bookingRef, string username, ZalroniaDataContext dc)
        {
            try
            {
                var solderiaJob = dc.SolderiaJobs.Where(a => a.Deleted == false && a.BookingRef == bookingRef && a.Accepted == false && a.Rejected == false).FirstOrDefault();

                if (solderiaJob != null)
                {
                    // An order with no reference can take any feed job. An order that already has
                    // one only takes feed jobs with the same ExternaRef2.
                    if (!string.IsNullOrEmpty(job.SkipOrder.SolderiaRef))
                    {
                        if (job.SkipOrder.SolderiaRef != solderiaJob.ExternaRef2)
                        {
                            LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Skip Order is linked to another Solderia Order that doesn't match " + bookingRef, job.SkipOrder.AccountId, job.SkipOrder.AddressId,  job.TicketNo, LogType.SKIP, dc);
                            return new SolderiaResponseOut { Success = false, Message = "Link to Solderia Job was UNSUCCESSFUL \n Skip Order is linked to another Solderia Order that doesn't match " + bookingRef };
                        }
                    }

                    // The skip job's type is turned back into its movement codes. For example, an
                    // Exchange skip job accepts only 'EA' or 'EX'.
                    var solderiaJobTypeCodeSet = GetSolderiaJobTypeCodeSet(job.Type);

                    if (!solderiaJobTypeCodeSet.Contains(solderiaJob.MovementCode))
                    {
                        LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Solderia Job isn't of the correct job type - " + Enum.GetName(typeof(JobType), GetJobType(solderiaJob.MovementCode)) + " instead of " + Enum.GetName(typeof(JobType), job.Type), job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.TicketNo, LogType.SKIP, dc);
                        return new SolderiaResponseOut
                        {
                            Success = false,
                            Message = "Link was UNSUCCESSFUL \n Solderia Job isn't of the correct job type \n Found "
                            + Enum.GetName(typeof(JobType), GetJobType(solderiaJob.MovementCode))
                            + " instead of " + Enum.GetName(typeof(JobType), job.Type)
                        };
                    }

                    // Stamping the order with the reference lets AcceptJob put later feed
                    // movements for the same ExternaRef2 on this order.
                    job.SkipOrder.SolderiaRef = solderiaJob.ExternaRef2;
                    // The submit inside this call also saves the SolderiaRef set just above.
                    AssociateSkipOrderandSkipJobToSolderiaJob(job.Id, solderiaJob, job.SkipOrder.AddressId, username, job.SkipOrder.Id, dc);
                    var resp = FenbeNia.External.Solderia.ExternalSolderiaHelper.SendAcceptJob(solderiaJob.BookingRef, dc);

                    LogHelper.Log(resp.LogAction, resp.Message, job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.TicketNo, LogType.SKIP, dc);
                    // Both log entries reuse the external response's LogAction, so the entry for
                    // the user's action is logged under the same action as the call result.
                    LogHelper.Log(resp.LogAction, username + " attached Solderia job " + solderiaJob.BookingRef + " to Skip job "+job.TicketNo + " via OutstandingTickets", job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.TicketNo, LogType.SKIP, dc);

                    return new SolderiaResponseOut
                    {
                        Success = true,
                        Message = "Link to Solderia Job was SUCCESSFUL \n Booking Reference: " + solderiaJob.BookingRef + " \n Contract Number: " + solderiaJob.ContractNo + " \n Movement Item: " + solderiaJob.MovementItem
                    };
                }

                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Failed to find Solderia Job that is not Accepted or Rejected", job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.TicketNo, LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Message = "Link was UNSUCCESSFUL \n Failed to find Solderia Job that is not Accepted or Rejected" };
            }
            catch (Exception ex)
            {
                // The failure is logged against the order's reference at the moment of the
                // exception, and its text goes into Message, as with every other outcome here.
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Failed to attach Skip Job " + job.TicketNo + " to a Solderia Job: " + ex.Message, job.SkipOrder.AccountId, job.SkipOrder.AddressId,job.SkipOrder.SolderiaRef, LogType.SKIP, dc);
                return new SolderiaResponseOut { Success = false, Message = "Link was UNSUCCESSFUL \n Failed to attach Skip Job " + job.TicketNo + " to a Solderia Job: " +ex.Message };
            }
        }
        #endregion

        #region Reject/Query
        /// <summary>
        /// Marks an open feed job as rejected and sends a reject email. Only non-deleted jobs that
        /// are neither accepted nor rejected qualify. Any exception becomes Success = false with
        /// its text in Error. As with QueryJob, a failed email still returns Success = true, with
        /// the email's Error passed through.
        /// </summary>
        public static SolderiaResponseOut RejectJob(int? solderiaJobId, string username, string reason, string companyName, string companyPhone, ZalroniaDataContext dc)
        {
            try
            {
                SolderiaJob job = dc.SolderiaJobs.Where(a => a.Deleted == false && a.Id == solderiaJobId && a.Accepted == false && a.Rejected == false).FirstOrDefault();

                if (job == null)
                {
                    return LogAndRespondFail("Failed to reject solderia job with id of " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL"), solderiaJobId != null ? solderiaJobId.Value.ToString() : null, "Failed to reject Solderia Job with id of " + (solderiaJobId != null ? solderiaJobId.Value.ToString() : "NULL"), dc);
                }

                job.Rejected = true;
                // An empty reason leaves RejectedReason as it is stored.
                if (!string.IsNullOrEmpty(reason)) job.RejectedReason = reason;
                job.RejectedBy = username;
                job.RejectedTime = DateTime.Now;
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = username;
                // Saved before the email body is built. The body reads RejectedTime and
                // RejectedBy, which are set just above.
                dc.SubmitChanges();

                // Used only to attach the log entry to the Solderia account.
                var accountId = AccountHelper.GetAccountIdFromAccountNo(SettingsHelper.LoadSetting("solderia_accountcode", dc), dc, false);

                LogHelper.Log(LogAction.EDIT_RECORD, "Solderia Job " + job.BookingRef + " has been rejected", accountId, null, job.BookingRef, LogType.SKIP, dc);

                var resp = FenbeNia.External.Solderia.ExternalSolderiaHelper.SendRejectQueryEmail(username, "REJECTED - Solderia job " + job.BookingRef, GetQueryOprRejectJobEmailBody(job,username,companyName,companyPhone, dc, false), dc);

                return new SolderiaResponseOut { Success = true, Message = "Successfully Rejected " + job.BookingRef + ". " + resp.Message, Error = resp.Error };
            }
            catch (Exception ex)
            {
                return new SolderiaResponseOut { Success = false, Error = "Failed to Reject - " + ex.Message };
            }
        }

        /// <summary>
        /// Builds the HTML email body: a styled table of job details, then the query or reject
        /// rows, the message, and the company name and phone. User text is HTML-encoded. The job
        /// needs a Product, because its Code is read directly. IsQuery chooses between the query
        /// rows, stamped with the current time, and the reject rows, which use the stored rejection
        /// time. Both branches close the table.
        /// </summary>
        private static string GetQueryOprRejectJobEmailBody(SolderiaJob job,string username, string companyName,string companyPhone, ZalroniaDataContext dc, bool IsQuery = false)
        {
            string msg = "<style>table { border-collapse:collapse; }td, tr, th { padding:5px;border: 1px solid #dddddd;text-align: left;vertical-align: top; }</style>" +
                "</br>" +
                "<table>" +
                "<tr>" +
                "<th>Contract Number</th>" +
                "<td>" + HttpUtility.HtmlEncode(job.ContractNo) + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Item Number</th>" +
                "<td>" + HttpUtility.HtmlEncode(job.MovementItem) + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Booking Reference</th>" +
                "<td>" + HttpUtility.HtmlEncode(job.BookingRef) + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Job Type</th>" +
                "<td>" + Enum.GetName(typeof(JobType), GetJobType(job.MovementCode)) + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Outlet</th>" +
                "<td>" + (job.Outlet != null ? job.Outlet.Code : "") + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Location</th>" +
                "<td>" + (job.Outlet != null && job.Outlet.Location != null ? job.Outlet.Location.Description : "") + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Address Name</th>" +
                "<td>" + HttpUtility.HtmlEncode(job.AddressName) + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Address</th>" +
                "<td>" + AddressHelper.JoinAddressFields(new string[] { HttpUtility.HtmlEncode(job.Address1), HttpUtility.HtmlEncode(job.Address2), HttpUtility.HtmlEncode(job.Address3), HttpUtility.HtmlEncode(job.Address4), HttpUtility.HtmlEncode(job.Postcode) }, "</br>") + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Product</th>" +
                "<td>" + job.Product.Code + "</td>" +
                "</tr>" +
                "<tr>" +
                "<th>Waste Type</th>" +
                "<td>" + ProductHelper.GetProductCode(job.WasteTypeId, dc) + "</td>" +
                "</tr>";

            if (IsQuery)
            {
                // Times are written as month/day/year followed by 24-hour time.
                msg += "<tr><th>Queried by</th><td>" + HttpUtility.HtmlEncode(username) + "</td></tr><tr><th>Queried at</th><td>" + DateTime.Now.ToString("MM/dd/yyyy HH:mm") + "</td></tr></table>" +
                    "</br><b>Query Message:</b></br>" + HttpUtility.HtmlEncode(job.QueryMessage) + "</br></br>";
            }
            else
            {
                msg += "<tr><th>Rejected at</th><td>" + (job.RejectedTime != null?job.RejectedTime.Value.ToString("MM/dd/yyyy HH:mm"):"") + "</td></tr><tr><th>Rejected by</th ><td>" + HttpUtility.HtmlEncode(job.RejectedBy) + "</td></tr></table>" +
                    "</br><b>Reject Message:</b></br>" + HttpUtility.HtmlEncode(job.RejectedReason) + "</br></br>";
            }

            // These are plain newlines inside HTML, which collapses them to spaces when rendered.
            msg += "\n\n" + companyName + "\n" + companyPhone;

            return msg;
        }
        #endregion

        #region Helper Methods
        
        #region Job Type

        /// <summary>
        /// Maps a feed movement code to a JobType value, or -1 for anything unmapped, including
        /// charge-type codes. This must stay in step with GetSolderiaJobTypeCodeSet and
        /// GetMovementJobTypeName.
        /// </summary>
        public static int GetJobType(string type)
        {
            switch (type)
            {
                case "SI":
                case "SN":
                case "SX":
                    return (int)JobType.Delivery;
                case "EA":
                case "EX":
                    return (int)JobType.Exchange;
                case "OC":
                case "OH":
                case "SA":
                    return (int)JobType.Collection;
                case "RE":
                    return (int)JobType.Reposition;
                case "WL":
                    return (int)JobType.WaitNLoad;
				case "LA":
					return (int)JobType.Service;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The inverse of GetJobType: it gives the movement codes for a JobType value. Any other
        /// value gives an empty array, so no code matches.
        /// </summary>
        private static string[] GetSolderiaJobTypeCodeSet(int type)
        {
            switch (type)
            {
                case (int)JobType.Delivery:
                    return new string[] { "SI", "SN", "SX" };
                case (int)JobType.Exchange:
                    return new string[] { "EA", "EX" };
                case (int)JobType.Collection:
                    return new string[] { "OC", "OH", "SA" };
                case (int)JobType.Reposition:
                    return new string[] { "RE" };
                case (int)JobType.WaitNLoad:
                    return new string[] { "WL" };
				case (int)JobType.Service:
					return new string[] { "LA" };
				default:
                    return new string[] { };
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// The charge-type codes. AcceptJob only flags these as accepted, and the row model lets
        /// them be actioned without a waste type. Each of them maps to -1 in GetJobType.
        /// </summary>
        private static bool IfAdditionalMovementType(string movementCode)
        {
            switch (movementCode)
            {
                case "WJ":
                case "RN":
                case "PE":
                case "IM":
                case "WT":
				case "TR":
					return true;
                default:
                    return false;
            }
        }
        
		/// <summary>
		/// Reuses an address on the account that matches name, first line and postcode. Otherwise
		/// it creates one with the next address number and the job's SIC code, and adds it to the
		/// account. accountid must be non-null whenever a new address is needed, since .Value is
		/// read.
		/// </summary>
		private static Address GetOrCreateAddress(int? accountid, SolderiaJob job, string username, ZalroniaDataContext dc)
        {
            var existingAddress = AddressHelper.AddressExists(accountid, job.AddressName, job.Address1, job.Postcode, dc);
            if (existingAddress == null)
            {
                var address = AddressHelper.CreateUpdateAddress(null, accountid, job.AddressName, SettingsHelper.GetNextAddressNo(dc).ToString(), job.Address1, job.Address2, "", job.Address3, job.Address4, job.Postcode, "", "", "", job.SicCodeId != null ? SicCodeHelper.GetSicCodeFromId(job.SicCodeId.Value, dc) : "", job.SicCodeId != null ? job.SicCodeId.ToString() : "", username, dc);
                AccountAddressHelper.AddAddressToAccount(address.Id, accountid.Value, true, username, dc);

                return address;
            }
            else
            {
                return existingAddress;
            }
        }
        #endregion

        #region Job Accepted Helper
        /// <summary>
        /// Records an acceptance: it sets the feed job's order and skip job ids, the Accepted flag
        /// and the audit fields, then saves and logs. When skipOrderId is null, the first
        /// non-deleted order with the job's ExternaRef2 is used instead. Both calls in this class
        /// pass an order id.
        /// </summary>
        private static void AssociateSkipOrderandSkipJobToSolderiaJob(long? skipJobId, SolderiaJob job, int? addressId, string username, long? skipOrderId, ZalroniaDataContext dc)
        {
            if (skipOrderId == null)
            {
                var skiporderid = dc.SkipOrders.Where(a => a.Deleted == false && a.SolderiaRef == job.ExternaRef2).Select(a => a.Id).FirstOrDefault();

                job.SkipOrderId = skiporderid;
            }
            else
            {
                job.SkipOrderId = skipOrderId;
            }

            // These are the fields that ChangeAcceptedJobToUnscheduled clears when it reverts an
            // acceptance.
            job.SkipJobId = skipJobId;
            job.Accepted = true;
            job.AcceptedTime = DateTime.Now;
            job.AcceptedBy = username;
            dc.SubmitChanges();

            LogHelper.Log(LogAction.EDIT_RECORD, "Solderia Job " + job.BookingRef + " has been accepted", job.AccountId, addressId, job.BookingRef, LogType.SKIP, dc);
        }

		#endregion

		#endregion

		#region Solderia Jobs Detials Html
		/// <summary>
		/// A flat view of one feed job for the detail panels and for JobData. Times and dates are
		/// preformatted strings, 'HH:mm' and 'dd/MM/yyyy', and are empty when the source value is
		/// null. The bools record whether each step happened.
		/// </summary>
		public class SolderiaJobExtraInfo
        {
            public int Id { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            public string Address4 { get; set; }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string PrivateNotes { get; set; }
            public string SiteContact { get; set; }
            public string SiteContactEmail { get; set; }
            public string SiteContactPhone { get; set; }
            public string AcceptedTime { get; set; }
            public string AcceptedBy { get; set; }
            public string RejectedTime { get; set; }
            public string RejectedBy { get; set; }
            /// <summary>
            /// Skip job id as text. It is empty when the feed job has no skip job, because ToString
            /// on a null nullable gives an empty string.
            /// </summary>
            public string SkipJobId { get; set; }
            public string Postcode { get; set; }
            public string AssignTime { get; set; }
            public string EnRouteTime { get; set; }
            public string MobileCompleteTime { get; set; }
            public string CompleteTime { get; set; }
            public string AssignDate { get; set; }
            public string EnRouteDate { get; set; }
            public string MobileCompleteDate { get; set; }
            public string CompleteDate { get; set; }
            public string AcceptedDate { get; set; }
            public string RejectedDate { get; set; }
            public string BookingRef { get; set; }
            public bool Accepted { get; set; }
            public bool Rejected { get; set; }
            public bool Completed { get; set; }
            public bool AssignedTimeReceived { get; set; }
            public bool EnRouteTimeReceived { get; set; }
            public bool MobileCompleteTimeReceived { get; set; }
            public bool CompleteTimeReceived { get; set; }
            public string AssignedTime { get; set; }
            public bool Assigned { get; set; }
            public bool EnRoute { get; set; }
            public bool MobileCompleted { get; set; }

            /// <summary>
            /// True when the linked skip job has a vehicle schedule, and false when there is no
            /// skip job.
            /// </summary>
            public bool SkipJobAssignedToVehicle { get; set; }
            public bool SkipJobAtLeastEnroute { get; set; }
            public bool SkipJobAtLeastMobileCompleted { get; set; }

            /// <summary>
            /// Name of the linked skip job's status, or empty when there is no skip job.
            /// </summary>
            public string Status { get; set; }

            public string CompleteLastSentTime { get; set; }
            public string CompleteLastSentDate { get; set; }

            public string RejectedReason { get; set; }

            public string SicCode { get; set; }
            public string EWC { get; set; }
            public string SicCodeDescription { get; set; }
            public string EWCCodeFromSolderia { get; set; }
            public string MovementItem { get; set; }
            /// <summary>
            /// Leading code of SicCodeDescription. The outstanding view uses it to prefill the
            /// lookup link.
            /// </summary>
            public string SicCodeWithoutDes { get; set; }

            /// <summary>
            /// Last feed refresh as 'dd/MM/yyyy HH:mm', or empty.
            /// </summary>
            public string LastApiUpdate { get; set; }
        }

        /// <summary>
        /// Shared result type. Success plus Message or Error suit the page-header helpers; html and
        /// JobData are filled only by GetExtraSolderiaJobInfo.
        /// </summary>
        public class SolderiaResponseOut
        {
            public bool Success { get; set; }
            public string html { get; set; }
            public string Error { get; set; }
            public string Message { get; set; }
            public SolderiaJobExtraInfo JobData { get; set; }
        }

        /// <summary>
        /// Options for accepting a job. Username goes into the audit fields, CompanyId picks the
        /// default outlet, and DefaultVatRate and DefaultTimeType are fallbacks. The Accept flags
        /// widen which previous job types FindNextValidSkipOrder allows.
        /// </summary>
        public class SolderiaSettingParams
        {
            public string Username { get; set; }
            public int? CompanyId { get; set; }
            public decimal? DefaultVatRate { get; set; }
            /// <summary>
            /// Converted with Convert.ToInt16 when used, so it must hold a number.
            /// </summary>
            public string DefaultTimeType { get; set; }
            public bool AcceptWaitNLoadAfterDelivery { get; set; }
            public bool AcceptWaitNLoadAfterExchange { get; set; }
            /// <summary>
            /// When set, a Wait &amp; Load with no matching order gets a new order of its own.
            /// </summary>
            public bool AcceptOneOffWaitAndLoads { get; set; }
            public bool AcceptExchangeAfterService { get; set; }
            public bool AcceptCollectionAfterService { get; set; }
        }

        /// <summary>
        /// Builds SolderiaJobExtraInfo for a non-deleted feed job and renders it as HTML, in the
        /// admin view or the outstanding view depending on adminDetails. Both the HTML and the data
        /// are returned. A missing or deleted id gives Success = false.
        /// </summary>
        public static SolderiaResponseOut GetExtraSolderiaJobInfo(int id, ZalroniaDataContext dc, bool adminDetails = false)
        {
            var rj = GetSolderiaJobFromId(id, dc);
            if (rj == null)
            {
                return new SolderiaResponseOut { Success = false, Error = "Couldn't find job with ID: " + id.ToString() };
            }
            SolderiaJobExtraInfo rji = new SolderiaJobExtraInfo
            {
                Id = rj.Id,
                Address1 = rj.Address1,
                Address2 = rj.Address2,
                Address3 = rj.Address3,
                Address4 = rj.Address4,
                Postcode = rj.Postcode,
                Status = rj.SkipJob != null ? Enum.GetName(typeof(JobStatusType), rj.SkipJob.Status) : "",
                ShortNotes = rj.ShortNotes,
                Notes = rj.Notes,
                PrivateNotes = rj.PrivateNotes,
                SiteContact = rj.SiteContact,
                SiteContactEmail = rj.SiteContactEmail,
                SiteContactPhone = rj.SiteContactPhone,
                SicCode = rj.SicCode != null ? rj.SicCode.Code : "",
                SicCodeWithoutDes = SolderiaHelper.ExtractSicCodeFromDescription(rj.SicCodeDescription),
                SicCodeDescription = rj.SicCodeDescription,
                EWC = rj.EWCCode != null ? rj.EWCCode.Code : "",
                EWCCodeFromSolderia = rj.EWCCodeFromSolderia,
                MovementItem = rj.MovementItem,
                AcceptedTime = rj.AcceptedTime != null ? rj.AcceptedTime.Value.ToString("HH:mm") : "",
                AcceptedDate = rj.AcceptedTime != null ? rj.AcceptedTime.Value.ToString("dd/MM/yyyy") : "",
                AcceptedBy = rj.AcceptedBy,
                Accepted = rj.Accepted,
                RejectedTime = rj.RejectedTime != null ? rj.RejectedTime.Value.ToString("HH:mm") : "",
                RejectedDate = rj.RejectedTime != null ? rj.RejectedTime.Value.ToString("dd/MM/yyyy") : "",
                RejectedBy = rj.RejectedBy,
                Rejected = rj.Rejected,
                RejectedReason = rj.RejectedReason,
                SkipJobId = rj.SkipJobId.ToString(),
                AssignTime = rj.AssignedTime != null ? rj.AssignedTime.Value.ToString("HH:mm") : "",
                AssignDate = rj.AssignedTime != null ? rj.AssignedTime.Value.ToString("dd/MM/yyyy") : "",
                Assigned = rj.AssignedTime != null,
                SkipJobAssignedToVehicle = rj.SkipJob != null ? rj.SkipJob.VehicleScheduleId != null : false,
                EnRouteTime = rj.EnRouteTime != null ? rj.EnRouteTime.Value.ToString("HH:mm") : "",
                EnRouteDate = rj.EnRouteTime != null ? rj.EnRouteTime.Value.ToString("dd/MM/yyyy") : "",
                EnRoute = rj.EnRouteTime != null,
                SkipJobAtLeastEnroute = rj.SkipJob != null ? rj.SkipJob.Status == (int)JobStatusType.EnRoute || rj.SkipJob.Status == (int)JobStatusType.Complete || rj.SkipJob.Status == (int)JobStatusType.MobileComplete : false,
                MobileCompleteTime = rj.MobileCompleteTime != null ? rj.MobileCompleteTime.Value.ToString("HH:mm") : "",
                MobileCompleteDate = rj.MobileCompleteTime != null ? rj.MobileCompleteTime.Value.ToString("dd/MM/yyyy") : "",
                MobileCompleted = rj.MobileCompleteTime != null,
                SkipJobAtLeastMobileCompleted = rj.SkipJob != null ? rj.SkipJob.Status == (int)JobStatusType.MobileComplete || rj.SkipJob.Status == (int)JobStatusType.Complete : false,
                CompleteTime = rj.CompleteTime != null ? rj.CompleteTime.Value.ToString("HH:mm") : "",
                CompleteDate = rj.CompleteTime != null ? rj.CompleteTime.Value.ToString("dd/MM/yyyy") : "",
                Completed = rj.CompleteTime != null,
                CompleteLastSentTime = rj.CompleteMessageLastSentTime != null ? rj.CompleteMessageLastSentTime.Value.ToString("HH:mm") : "",
                CompleteLastSentDate = rj.CompleteMessageLastSentTime != null ? rj.CompleteMessageLastSentTime.Value.ToString("dd/MM/yyyy") : "",
                BookingRef = rj.BookingRef,
                AssignedTimeReceived = rj.AssignedTimeReceived,
                EnRouteTimeReceived = rj.EnRouteTimeReceived,
                MobileCompleteTimeReceived = rj.MobileCompleteTimeReceived,
                LastApiUpdate = (rj.LastUpdatedByAPI != null) ? rj.LastUpdatedByAPI.Value.ToString("dd/MM/yyyy HH:mm") : ""
            };

            String html = "";

            if (adminDetails)
            {
                html = GetHtmlForAdminInfo(rji);
            }
            else
            {
                html = GetHtmlForOutstandingJobsInfo(rji);
            }

            return new SolderiaResponseOut { Success = true, html = html, JobData = rji };

        }

        /// <summary>
        /// The outstanding-jobs panel: an address block, a contact table and the three notes
        /// sections. SIC and EWC show the mapped code when there is one. Otherwise a red link opens
        /// the third-party lookup page, prefilled with the raw value.
        /// </summary>
        private static string GetHtmlForOutstandingJobsInfo(SolderiaJobExtraInfo rj)
        {
            StringBuilder sb = new StringBuilder();

            //Information section
            sb.AppendLine("<div class='genericTableRow' style='width: 45%; display: inline-block; float: left;'>");
            sb.AppendLine("<span style='font-weight:bold; color: #929292;' >Address: </span></br>");
            // JoinAddressFields joins the encoded lines with '</div><div>', so each line sits in
            // its own block.
            sb.AppendLine("<div style='padding: 5px 0px 0px 0px;'>" + AddressHelper.JoinAddressFields(new string[] { HttpUtility.HtmlEncode(rj.Address1), HttpUtility.HtmlEncode(rj.Address2), HttpUtility.HtmlEncode(rj.Address3), HttpUtility.HtmlEncode(rj.Address4), HttpUtility.HtmlEncode(rj.Postcode) }, "</div><div>") + "</div>");
            sb.AppendLine("</div>");


            sb.AppendLine("<div style='width: 50%; display: inline-block; float: left;'>");
            sb.AppendLine("<table class='genericTable'>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td class='siteInfo'>Site Contact: </td>");
            sb.AppendLine("<td class='siteInfoItem'>" + HttpUtility.HtmlEncode(rj.SiteContact) + "</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td class='siteInfo'>Site Contact Email: </td>");
            sb.AppendLine("<td class='siteInfoItem'>" + HttpUtility.HtmlEncode(rj.SiteContactEmail) + "</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td class='siteInfo'>Site Telephone: </td>");
            sb.AppendLine("<td class='siteInfoItem'>" + HttpUtility.HtmlEncode(rj.SiteContactPhone) + "</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td class='siteInfo'>Sic Code: </td>");
            if (!String.IsNullOrEmpty(rj.SicCode))
            {
                sb.AppendLine("<td class='siteInfoItem'>" + HttpUtility.HtmlEncode(rj.SicCode) + "</td>");
            }
            else
            {
                // This link passes only the leading code, from SicCodeWithoutDes, while showing
                // the full description.
                sb.AppendLine("<td class='siteInfoItem'><a href='/Administration/lookups/ThirdPartyLookup.aspx?thirdpartyproduct=" + HttpUtility.UrlEncode(rj.SicCodeWithoutDes) + "&Solderia=true&SICCode=true' target='_blank' style='color: red; '>" + HttpUtility.HtmlEncode(rj.SicCodeDescription) + "</a></td>");
            }

            sb.AppendLine("<tr>");
            sb.AppendLine("<td class='siteInfo'>EWC: </td>");
            if (!String.IsNullOrEmpty(rj.EWC))
            {
                sb.AppendLine("<td class='siteInfoItem'>" + HttpUtility.HtmlEncode(rj.EWC) + "</td>");
            }
            else
            {
                sb.AppendLine("<td class='siteInfoItem'><a href='/Administration/lookups/ThirdPartyLookup.aspx?thirdpartyproduct=" + HttpUtility.UrlEncode(rj.EWCCodeFromSolderia) + "&Solderia=true&EWC=true' target='_blank' style='color: red; '>" + HttpUtility.HtmlEncode(rj.EWCCodeFromSolderia) + "</a></td>");
            }
            sb.AppendLine("</tr>");

            sb.AppendLine("<tr>");
            sb.AppendLine("<td class='siteInfo'>Movement Item: </td>");
            sb.AppendLine("<td class='siteInfoItem'>" + HttpUtility.HtmlEncode(rj.MovementItem) + "</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td class='siteInfo'>Last Update From API: </td>");
            // LastApiUpdate is a date string formatted in GetExtraSolderiaJobInfo, so it is
            // inserted without encoding.
            sb.AppendLine("<td class='siteInfoItem'>" + rj.LastApiUpdate + "</td>");
            sb.AppendLine("</tr>");

            sb.AppendLine("</table>");
            sb.AppendLine("</div>");
            sb.AppendLine("<div class='genericTableRow' style='width: 100%; display: inline-block; float: left; padding-top:15px; min-height:25px;'>");
            sb.AppendLine("<div class='notes'>Short Notes</div>");
            sb.AppendLine("<div style='font-size: 14px;'>" + HttpUtility.HtmlEncode(rj.ShortNotes) + "</div>");
            sb.AppendLine("</div>");
            sb.AppendLine("<div class='genericTableRow' style='width: 100%; display: inline-block; float: left;padding-top:15px; min-height:25px;'>");
            sb.AppendLine("<div class='notes'>Notes</div>");
            sb.AppendLine("<div style='font-size: 14px;'>" + HttpUtility.HtmlEncode(rj.Notes) + "</div>");
            sb.AppendLine("</div>");
            sb.AppendLine("<div class='genericTableRow' style='width: 100%; display: inline-block; float: left;padding-top:15px; min-height:25px;'>");
            sb.AppendLine("<div class='notes'>Private Notes</div>");
            sb.AppendLine("<div style='font-size: 14px;'>" + HttpUtility.HtmlEncode(rj.PrivateNotes) + "</div>");
            sb.AppendLine("</div>");

            return sb.ToString();
        }

        /// <summary>
        /// The admin panel. A job that is neither accepted nor rejected and has no step times gets
        /// the outstanding view instead. Otherwise it shows the accept and reject blocks, a
        /// step-time table when any time exists, the address and contact tables, and the notes,
        /// with the reject reason first for rejected jobs.
        /// </summary>
        private static string GetHtmlForAdminInfo(SolderiaJobExtraInfo rj)
        {
            StringBuilder sb = new StringBuilder();

            // Any one of the four step times makes hasTimes true. The left block then takes 45% of
            // the width, leaving room for the times table.
            bool hasTimes = !String.IsNullOrEmpty(rj.AssignTime) || !String.IsNullOrEmpty(rj.EnRouteTime) || !String.IsNullOrEmpty(rj.MobileCompleteTime) || !String.IsNullOrEmpty(rj.CompleteTime);

            if (!rj.Rejected && !rj.Accepted && !hasTimes)
            {
                return GetHtmlForOutstandingJobsInfo(rj);
            }

            string adminWidth = hasTimes ? "45%" : "100%";

            //Information section
            sb.AppendLine("<div style='width:100%;padding-bottom: 20px;'>");
            sb.AppendLine("<div style='width: " + adminWidth + ";display: inline-block;float: left;'> ");

            if (rj.Accepted)
            {
                sb.AppendLine("<table  class='extraInfoTable' cellspacing='0' width='100%'>");

                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='font-weight: bold;'>Accepted Time: </td>");
                sb.AppendLine("<td class='largeFontGreen'>" + rj.AcceptedDate + "<span class='smallTime'>" + rj.AcceptedTime + "</span></td>");
                sb.AppendLine("<td style='font-weight: bold;'>Accepted by: </td>");
                sb.AppendLine("<td class='largeFontGreen'>" + HttpUtility.HtmlEncode(rj.AcceptedBy) + "</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='font-weight: bold;'>Status: </td>");
                sb.AppendLine("<td class='largeFont'>" + rj.Status + "</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("</table>");
            }

            if (rj.Rejected)
            {
                sb.AppendLine("<table  class='extraInfoTable' cellspacing='0' width='100%'>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='font-weight: bold;'>Rejected Time: </td>");
                sb.AppendLine("<td class='largeFontRed'>" + rj.RejectedDate + "<span class='smallTime'>" + rj.RejectedTime + "</span></td>");
                sb.AppendLine("<td style='font-weight: bold;'>Rejected By: </td>");
                sb.AppendLine("<td class='largeFontRed'>" + HttpUtility.HtmlEncode(rj.RejectedBy) + "</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("</table>");
            }

            sb.AppendLine("</div>");

            if (hasTimes)
            {
                sb.AppendLine("<div style='width: 55%;display: inline-block;float: left;'> ");
                sb.AppendLine("<table  class='extraInfoTable' cellspacing='0' width='100%'>");
                sb.AppendLine("<tr>");

                sb.AppendLine("<td style='font-weight: bold;'>Assigned Time: </td>");
                sb.AppendLine("<td class='largeFont'>" + rj.AssignDate + "<span class='smallTime'>" + rj.AssignTime + "</span></td>");

                sb.AppendLine("<td style='font-weight: bold;'>Enroute Time: </td>");
                sb.AppendLine("<td class='largeFont'>" + rj.EnRouteDate + "<span class='smallTime'>" + rj.EnRouteTime + "</span></td>");

                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");

                sb.AppendLine("<td style='font-weight: bold;'>Mobile Complete Time: </td>");
                sb.AppendLine("<td class='largeFont'>" + rj.MobileCompleteDate + "<span class='smallTime'>" + rj.MobileCompleteTime + "</span></td>");

                sb.AppendLine("<td style='font-weight: bold;'>Completed Time: </td>");
                sb.AppendLine("<td class='largeFontGreen'>" + rj.CompleteDate + "<span class='smallTime'>" + rj.CompleteTime + "</span></td>");

                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");

                sb.AppendLine("<td></td><td></td>");
                sb.AppendLine("<td style='font-weight: bold;'>Last Sent: </td>");
                sb.AppendLine("<td class='largeFontGreen'>" + rj.CompleteLastSentDate + "<span class='smallTime'>" + rj.CompleteLastSentTime + "</span></td>");

                sb.AppendLine("</tr>");
                sb.AppendLine("</table>");
                sb.AppendLine("</div>");
            }

            sb.AppendLine("<div style='display: inline-block; width: 100%; padding-top:10px; margin-top: 10px;border-top: 1px solid #EAEAEA;'>");
            sb.AppendLine("<div class='tbLeft'>");

            sb.AppendLine("<table  class='extraInfoTable' cellspacing='0' width='100%'>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<thead>");
            sb.AppendLine("<td class='alignLeft greyFont'>Address</td>");
            sb.AppendLine("</thead>");
            sb.AppendLine("<td style='border-bottom: none;'>" + AddressHelper.JoinAddressFields(new string[] { HttpUtility.HtmlEncode(rj.Address1), HttpUtility.HtmlEncode(rj.Address2), HttpUtility.HtmlEncode(rj.Address3), HttpUtility.HtmlEncode(rj.Address4), HttpUtility.HtmlEncode(rj.Postcode) }, "</br>") + "</br></td>");
            sb.AppendLine("<tr>");
            sb.AppendLine("</table>");

            sb.AppendLine("</div>");
            sb.AppendLine("<div class='tbRight'>");
            sb.AppendLine("<table  class='extraInfoTable' cellspacing='0' style=\"display:inline-block; width:100%\">");
            sb.AppendLine("<tr>");
            sb.AppendLine("<th class='alignRight greyFont'>Site Contact: </th>");
            sb.AppendLine("<th class='alignLeft' style='font-weight:normal; padding-left: 25px;text-align: left;'>" + HttpUtility.HtmlEncode(rj.SiteContact) + "</th>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<th class='alignRight greyFont'>Site Contact Email: </td>");
            sb.AppendLine("<th class='alignLeft' style='font-weight:normal; padding-left: 25px;text-align: left;'>" + HttpUtility.HtmlEncode(rj.SiteContactEmail) + "</th>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<th class='alignRight greyFont'>Site Contact Phone: </td>");
            sb.AppendLine("<th class='alignLeft' style='font-weight:normal; padding-left: 25px;text-align: left;'>" + HttpUtility.HtmlEncode(rj.SiteContactPhone) + "</th>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<th class='alignRight greyFont'>Sic Code: </td>");
            if (!String.IsNullOrEmpty(rj.SicCode))
            {
                sb.AppendLine("<th class='alignLeft' style='font-weight:normal; padding-left: 25px;text-align: left;'>" + HttpUtility.HtmlEncode(rj.SicCode) + "</th>");
            }
            else
            {
                // Unlike the outstanding view, this link passes the full SIC description as the
                // lookup value.
                sb.AppendLine("<th class='alignLeft' style=\"padding-left: 25px;\"><a href='/Administration/lookups/ThirdPartyLookup.aspx?thirdpartyproduct=" + HttpUtility.UrlEncode(rj.SicCodeDescription) + "&Solderia=true&SICCode=true' target='_blank' style='color: red;text-align: left;'>" + HttpUtility.HtmlEncode(rj.SicCodeDescription) + "</a></th>");
            }
            sb.AppendLine("<tr>");
            sb.AppendLine("<th class='alignRight greyFont'>EWC: </td>");
            if (!String.IsNullOrEmpty(rj.EWC))
            {
                sb.AppendLine("<th class='alignRight' style='font-weight:normal;padding-left: 25px;text-align: left;'>" + HttpUtility.HtmlEncode(rj.EWC) + "</th>");
            }
            else
            {
                sb.AppendLine("<th class='siteInfoItem' style=\"padding-left: 25px;\"><a href='/Administration/lookups/ThirdPartyLookup.aspx?thirdpartyproduct=" + HttpUtility.UrlEncode(rj.EWCCodeFromSolderia) + "&Solderia=true&EWC=true' target='_blank' style='color: red;text-align: left;'>" + HttpUtility.HtmlEncode(rj.EWCCodeFromSolderia) + "</a></th>");
            }
            sb.AppendLine("</tr>");

            sb.AppendLine("<tr>");
            sb.AppendLine("<th class='alignRight greyFont'>Last Update From API: </td>");
            sb.AppendLine("<th class='alignRight' style='text-align: left;font-weight:normal;padding-left: 25px;'>" + rj.LastApiUpdate + "</th>");
            sb.AppendLine("</tr>");

            sb.AppendLine("<tr>");
            sb.AppendLine("<th class='alignRight greyFont'>Movement Item: </td>");
            sb.AppendLine("<th class='alignRight' style='text-align: left;font-weight:normal;padding-left: 25px;'>" + HttpUtility.HtmlEncode(rj.MovementItem) + "</th>");
            sb.AppendLine("</tr>");

            sb.AppendLine("</table>");

            sb.AppendLine("</div>");
            sb.AppendLine("</div>");
            if (rj.Rejected)
            {
                sb.AppendLine("<div class='adminNotes extraInfoTable'>Reject Reason: </div>");
                sb.AppendLine("<div class='adminNotesItem extraInfoTable'>" + HttpUtility.HtmlEncode(rj.RejectedReason) + "</div>");
            }
            sb.AppendLine("<div class='adminNotes extraInfoTable'>Short Notes: </div>");
            sb.AppendLine("<div class='adminNotesItem extraInfoTable'>" + HttpUtility.HtmlEncode(rj.ShortNotes) + "</div>");
            sb.AppendLine("<div class='adminNotes extraInfoTable'>Notes: </div>");
            sb.AppendLine("<div class='adminNotesItem extraInfoTable'>" + HttpUtility.HtmlEncode(rj.Notes) + "</div>");
            sb.AppendLine("<div class='adminNotes extraInfoTable'>Private Notes: </div>");
            sb.AppendLine("<div class='adminNotesItem extraInfoTable'>" + HttpUtility.HtmlEncode(rj.PrivateNotes) + "</div>");
            sb.AppendLine("</div>");

            return sb.ToString();
        }

        #endregion

        #region Outstanding Jobs Helper
        /// <summary>
        /// Link to the product page for a waste type id, or an empty string when no product has
        /// that id.
        /// </summary>
        public static string GetWasteProductLink(int WasteTypeId, ZalroniaDataContext dc)
        {
            var product = ProductHelper.GetProductFromId(WasteTypeId, dc);

            if (product == null)
            {
                return "";
            }
            else
                return "<a href=\"/Administration/Lookups/Products/ViewProduct.aspx?id=" + product.Id + "\">" + product.Code + "</a>";
        }

        /// <summary>
        /// True when any non-deleted feed job links to this skip job id.
        /// </summary>
        public static bool IsSolderiaJob(long jobId, ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Any(a => a.Deleted == false && a.SkipJobId == jobId);
        }

        public static SolderiaJob GetSolderiaJobFromBookingRef(string bookref, ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false && a.BookingRef == bookref).FirstOrDefault();
        }

        public static SolderiaJob GetSolderiaJobFromId(int jobId, ZalroniaDataContext dc)
        {
            return dc.SolderiaJobs.Where(a => a.Deleted == false && a.Id == jobId).FirstOrDefault();
        }

        /// <summary>
        /// Counts the non-deleted jobs on the order, or returns 0 when OrderId is null.
        /// </summary>
        public static int GetTotalJobCountForOrder(long? OrderId, ZalroniaDataContext dc)
        {
            return OrderId != null ? dc.SkipJobs.Count(a => a.Deleted == false && a.OrderId == OrderId) : 0;
        }

        /// <summary>
        /// The latest job date on the order, with deleted jobs left out, as a short date string. It
        /// is empty when OrderId is null.
        /// </summary>
        public static string GetLastJobDate(long? OrderId, ZalroniaDataContext dc)
        {
            return OrderId != null ? dc.SkipJobs.Where(n => n.Deleted == false && n.OrderId == OrderId).GroupBy(n => n.OrderId).Select(g => g.Max(a => a.Date)).FirstOrDefault().ToShortDateString() : "";
        }
        #endregion

        #region Manual Updates

        /// <summary>
        /// Pulls unscheduled jobs from the Solderia API now and passes them through
        /// InsertUnscheduledJobs. The message tells an empty pull apart from a pull that added
        /// nothing new. Any exception, from the API or from the import, gives Success = false with
        /// its text in Error.
        /// </summary>
        public static SolderiaResponseOut ManuallyUpdateSolderiaJobs(string user, ZalroniaDataContext dc)
        {
            try
            {
                List<SolderiaJob> UnscheduledJobs = ExternalSolderiaHelper.GetUnscheduledJobs(user, dc);
                if (UnscheduledJobs.Count() > 0)
                {
                    int x = SolderiaHelper.InsertUnscheduledJobs(user, UnscheduledJobs, dc);
                    // For example '3 new Solderia Jobs added'. Existing jobs that the import
                    // refreshed are not counted.
                    return new SolderiaResponseOut { Success = true, Message = x > 0 ? x + " new Solderia Jobs added" : "No new Solderia Jobs added" };
                }

                return new SolderiaResponseOut { Success = true, Message = "No new Solderia Jobs pulled from API" };
            }
            catch (Exception ex)
            {
                return new SolderiaResponseOut { Success = false, Error = " Updating Solderia Jobs Failed - " + ex.Message };
            }
        }

        #endregion

        #region Export CSV
        /// <summary>
        /// Row model for the job grids and the CSV exports. Most properties are plain values set by
        /// the caller. The computed ones derive display text and button visibility from
        /// MovementCode, Accepted, Rejected, Product and WasteTypeId. WasteProductLink, LastJobDate
        /// and JobCountForOrder query the database on every read through the row's own data
        /// context.
        /// </summary>
        public class SolderiaJobItems
        {
            public string BookingRef { get; set; }
            public long? SkipJobId { get; set; }
            public DateTime? CompleteTime { get; set; }
            public bool Rejected { get; set; }

            public string AddressName { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            public string Address4 { get; set; }
            public string Postcode { get; set; }
            public string ExternaRef2 { get; set; }
            public DateTime? Date { get; set; }
            public int Id { get; set; }
            public bool HasSkipOrder { get; set; }
            public string TicketNo { get; set; }
            public Product Product { get; set; }
            public string ThirdPartyProduct { get; set; }

            /// <summary>
            /// URL-encoded feed product code, for use in query strings.
            /// </summary>
            public string TPProductURLEncoded
            {
                get
                {
                    return HttpUtility.UrlEncode(ThirdPartyProduct);
                }
            }
            public int? WasteTypeId { get; set; }
            public bool Accepted { get; set; }
            public long? SkipOrderId { get; set; }
            public string MovementCode { get; set; }
            public string ThirdPartyWasteType { get; set; }
            public string RejectedReason { get; set; }
            public string Outlet { get; set; }
            public string Price { get; set; }
            public string Notes { get; set; }
            public string ShortNotes { get; set; }
            public bool HasSicCodeId { get; set; }
            public bool HasEWCId { get; set; }
            public bool CanAcceptRejectQuery { get; set; }
            /// <summary>
            /// True for codes that GetMovementJobTypeName does not know, including empty and null.
            /// </summary>
            public bool ToBeOnlyRemoved
            {
                get
                {
                    return SolderiaHelper.GetMovementJobTypeName(MovementCode) == "Unknown";
                }
            }

            /// <summary>
            /// Hidden for unknown codes and for rows already accepted or rejected. Otherwise it is
            /// shown only with a product and, except for charge-type codes, a waste type. Example:
            /// an 'EX' row with a product but no WasteTypeId stays hidden until the waste type is
            /// mapped, while a 'PE' row with a product is shown.
            /// </summary>
            public bool DisplayAcceptRejectQuery
            {
                get
                {
                    if (SolderiaHelper.GetMovementJobTypeName(MovementCode) == "Unknown")
                    {
                        return false;
                    }
                    else
                    {
                        //Make sure the product and waste type are there, only additional line items shouldn't have waste types
                        return !Accepted && !Rejected && Product != null && (SolderiaHelper.IfAdditionalMovementType(MovementCode) || WasteTypeId != null);
                    }
                }
            }

            public string JobTypeHover
            {
                get
                {
                    return SolderiaHelper.GetMovementJobTypeName(MovementCode);
                }
            }

            /// <summary>
            /// Short code for a mapped job type, the raw code for an unmapped one, or 'No Movement
            /// Code' when the code is empty.
            /// </summary>
            public string JobType
            {
                get
                {
                    if (!string.IsNullOrEmpty(MovementCode))
                    {
                        int jobType = SolderiaHelper.GetJobType(MovementCode);
                        if (jobType == -1)
                        {
                            return MovementCode;
                        }
                        else
                        {
                            return SkipJobHelper.GetShortCodeJobType(jobType);
                        }
                    }
                    else
                    {
                        return "No Movement Code";
                    }
                }
            }

            /// <summary>
            /// Notes that are empty or only whitespace count as none.
            /// </summary>
            public bool HasNotes
            {
                get
                {
                    if (!string.IsNullOrWhiteSpace(Notes) || !string.IsNullOrWhiteSpace(ShortNotes))
                    {
                        return true;
                    }
                    else { return false; }
                }
            }

            /// <summary>
            /// Each row opens its own data context for the lookups below, separate from the
            /// caller's context.
            /// </summary>
            private ZalroniaDataContext dc = new ZalroniaDataContext();
            public string WasteProductLink
            {
                get
                {
                    if (WasteTypeId != null)
                    {
                        var product = ProductHelper.GetProductFromId(WasteTypeId.Value, dc);

                        if (product == null)
                        {
                            return string.Empty;
                        }
                        else
                        {
                            return "<a target='_blank' href='/Administration/Lookups/Products/ViewProduct.aspx?id=" + product.Id + "'>" + product.Code + "</a>";
                        }
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            public string LastJobDate
            {
                get
                {
                    return SolderiaHelper.GetLastJobDate(SkipOrderId, dc);
                }
            }
            public int JobCountForOrder
            {
                get
                {
                    return SolderiaHelper.GetTotalJobCountForOrder(SkipOrderId, dc);
                }
            }

            public int? OutletLocation { get; set; }

            public bool InQuery { get; set; }
            public string QueryMessage { get; set; }


            public string MovementItem { get; set; }

            public string ContractNo { get; set; }

            public decimal? Surcharge { get; set; }
            public decimal? SurchargeAmountOver { get; set; }
            public bool HasSurcharge { get; set; }
            public string SurchargeMessage { get; set; }

            public bool HasUpdateFromAPI { get; set; }

            public string Status { get; set; }

            public string EWC { get; set; }
            public string EWCFromSolderia { get; set; }

            public string EWCDes { get; set; }

            public string SkipOrderNo { get; set; }

            public string TPWasteTypeURLEncoded
            {
                get
                {
                    return HttpUtility.UrlEncode(ThirdPartyWasteType);
                }
            }
        }

        /// <summary>
        /// Admin export: the 13 shared columns plus Skip Order, Skip Job, Last Job Date and Job
        /// Count. The header order must match the order in which ExportCSV adds values.
        /// </summary>
        public static string ExportCSVAdmin(List<SolderiaJobItems> data, ZalroniaDataContext dc)
        {
            string[] headers = new string[] {
                "Date",
                "Booking Ref",
                "Solderia Order Ref",
                "Address Name",
                "Address Line 1",
                "Address Line 2",
                "Address Line 3",
                "Address Line 4",
                "Postcode",
                "Product",
                "Waste Type",
                "Status",
                "Reject Reason",
                "Skip Order",
                "Skip Job",
                "Last Job Date",
                "Job Count"
            };

            return ExportCSV(data, headers, dc,true);
        }

        /// <summary>
        /// Outstanding-tickets export: the 13 shared columns plus Job Type.
        /// </summary>
        public static string ExportCSVOutstandingTickets(List<SolderiaJobItems> data, ZalroniaDataContext dc)
        {
            string[] headers = new string[] {
                "Date",
                "Booking Ref",
                "Solderia Order Ref",
                "Address Name",
                "Address Line 1",
                "Address Line 2",
                "Address Line 3",
                "Address Line 4",
                "Postcode",
                "Product",
                "Waste Type",
                "Status",
                "Reject Reason",
                "Job Type"
            };

            return ExportCSV(data, headers, dc);
        }

        /// <summary>
        /// Writes the header record, then one record per row through CsvBuilder, in a fixed column
        /// order that the header arrays mirror. Admin adds four order columns; otherwise a single
        /// job type column is added.
        /// </summary>
        private static string ExportCSV(List<SolderiaJobItems> data, string[] headers, ZalroniaDataContext dc, bool admin = false)
        {
            CsvBuilder csv = new CsvBuilder();
            csv.AppendRecord(headers);

            foreach (var row in data)
            {
                var d = new List<string>();
                // Dates are written as 'dd/MM/yyyy'. A null date gives an empty cell.
                d.Add(row.Date != null ? row.Date.Value.ToString("dd/MM/yyyy") : "");
                d.Add(row.BookingRef);
                d.Add(row.ExternaRef2);
                d.Add(row.AddressName);
                d.Add(row.Address1);
                d.Add(row.Address2);
                d.Add(row.Address3);
                d.Add(row.Address4);
                d.Add(row.Postcode);
                d.Add(row.Product != null ? row.Product.Code : row.ThirdPartyProduct);
                // Waste type as the product code for the mapped id, or empty when unmapped.
                d.Add(row.WasteTypeId != null ? ProductHelper.GetProductCode(row.WasteTypeId, dc) : "");
                // 'New' when neither flag is set. If both flags were set, Accepted wins.
                d.Add(!row.Accepted && !row.Rejected ? "New" : row.Accepted ? "Accepted" : row.Rejected ? "Rejected" : "");
                d.Add(row.RejectedReason);
                if (admin)
                {
                    d.Add(row.SkipOrderId != null ? row.SkipOrderId.ToString() : "");
                    d.Add(row.SkipJobId != null ? row.SkipJobId.ToString() : "");
                    // Each admin row with an order runs two extra queries, one for the last job
                    // date and one for the job count.
                    d.Add(row.SkipOrderId != null ? SolderiaHelper.GetLastJobDate(row.SkipOrderId, dc) : "");
                    d.Add(row.SkipOrderId != null ? SolderiaHelper.GetTotalJobCountForOrder(row.SkipOrderId, dc).ToString() : "");
                }
                else
                {
                    // Job type name from the movement code through GetJobType and Enum.GetName.
                    d.Add(Enum.GetName(typeof(JobType), GetJobType(row.MovementCode)));
                }
                csv.AppendRecord(d.ToArray());
            }

            return csv.ToString();
        }

        #endregion

        #region Single Sic Code Extract From Description
        /// <summary>
        /// Returns the text before the first space, or the whole string when there is no space.
        /// Example: '123 Some text' gives '123'. Null or empty input, or a leading word of
        /// 'unknown' in any case, gives null.
        /// </summary>
        public static string ExtractSicCodeFromDescription(string sicCodeDescription)
        {
            if (!String.IsNullOrEmpty(sicCodeDescription))
            {
                int spaceIndex = sicCodeDescription.IndexOf(" ");
                // A leading space gives index 0 and so an empty string, which is returned as it
                // is.
                string sicCode = spaceIndex >= 0 ? sicCodeDescription.Substring(0, spaceIndex) : sicCodeDescription;
                if (sicCode == null || sicCode.ToLower() == "unknown")
                {
                    return null;
                }
                else
                {
                    return sicCode;
                }
            }
            else
            {
                return null;
            }
        }
        #endregion


        #region Log Helper
        /// <summary>
        /// Logs an error with no account or address and returns Success = false carrying errorText.
        /// logText goes only to the log.
        /// </summary>
        private static SolderiaResponseOut LogAndRespondFail(string logText, string lookupId, string errorText, ZalroniaDataContext dc)
        {
            LogHelper.Log(LogAction.UNEXPECTED_ERROR, logText, null, null, lookupId, LogType.SKIP, dc);
            return new SolderiaResponseOut { Success = false, Error = errorText };
        }
        #endregion

        #region Time info

		/// <summary>
		/// Turns the feed ETA into a time slot id and a time type for orders and jobs. An empty ETA
		/// gives the default type with no slot. '300' maps to the 'Anytime' slot, '200' to PM and
		/// '100' to AM. Any other value is read as a start hour and an end hour of two digits each.
		/// Conversion errors are logged and give the defaults.
		/// </summary>
		private static Tuple<int?,int> CreateTimeInfoForSolderiaOrder(string ETA, string defaultTimeType,SolderiaJob job, ZalroniaDataContext dc)
        {
            if(string.IsNullOrEmpty(ETA))
            {
                // This return is outside the try, so a non-numeric defaultTimeType throws to the
                // caller here. Inside the try the same failure is caught and logged.
                return new Tuple<int?, int>(null, Convert.ToInt16(defaultTimeType));
            }

            try
            {
				int? timeslotId = null;
				int timetype = Convert.ToInt16(defaultTimeType);
				if(ETA == "300")
				{
					timeslotId = TimeSlotHelper.GetTimeSlotIdBySlotCodeOrCreateTimeSlot("Anytime", dc, "appservice");
					timetype = (int)TimeType.Slot;

				}
				else if (ETA == "200")
				{
					timetype = (int)TimeType.PM;
				}
				else if (ETA == "100")
				{
					timetype = (int)TimeType.AM;
				}
				else
				{

					// A three-digit value gets a leading zero, so '812' becomes '0812'.
					if (ETA.ToCharArray().Length == 3)
					{
						ETA = "0" + ETA;
					}

					// Example: '0812' gives from 8 and to 12, so the slot code is '8:00-12:00'.
					// Hours are not zero-padded in the slot code.
					int from = Convert.ToInt32(ETA.Substring(0, 2));
					int to = Convert.ToInt32(ETA.Substring(2, 2));

					string slotcode = from.ToString() + ":00" + "-" + to.ToString() + ":00";

					timeslotId = TimeSlotHelper.GetTimeSlotIdBySlotCodeOrCreateTimeSlot(slotcode, dc, "appservice");
					timetype = (int)TimeType.Slot;
				}

                return new Tuple<int?, int>(timeslotId, timetype);
            }
            catch (Exception ex)
            {
                // The catch also covers a value that is too short, where Substring throws, and
                // non-digits, where Convert throws. For example '12' fails on the second
                // Substring.
                LogHelper.Log(LogAction.UNEXPECTED_ERROR, "Error in CreateTimeInfoForSolderiaOrder() - " + ex.Message, job.AccountId, null, job.BookingRef, LogType.SKIP, dc);

                return new Tuple<int?, int>(null, Convert.ToInt16(defaultTimeType));
            }
        }

        #endregion

        #region Movement Codes
        /// <summary>
        /// Display name for every code, charge types included, and 'Unknown' for anything else. The
        /// row model's visibility rules depend on the 'Unknown' text.
        /// </summary>
        private static string GetMovementJobTypeName(string movementCode)
        {
            switch (movementCode)
            {
                case "SI":
                case "SN":
                case "SX":
                    return "Delivery";
                case "EA":
                case "EX":
                    return "Exchange";
                case "OC":
                case "OH":
                case "SA":
                    return "Collection";
                case "RE":
                    return "Reposition";
                case "WL":
                    return "Wait & Load";
				case "LA":
					return "Service";
				case "WJ":
                    return "Wasted Journey";
                case "RN":
                    return "Rental Charges";
                case "PE":
                    return "Permits";
                case "IM":
                    return "Incorrect Material";
                case "WT":
                    return "WT";
				case "TR":
					return "TR";
				default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Returns a new list on each call, so callers can change it freely.
        /// </summary>
        public static List<string> GetExcludedMovementTypes()
        {
            return new List<string>() { "SZ", "OZ", "AC", "AO" };
        }
        #endregion
    }
}
