/*
 * Builds messages for the mobile target of a waste analyser and applies the replies that come back
 * from it. The send methods read membership users, locations, component products or a weighbridge
 * job, turn them into named string fields under a header from CreateHeaderSection, and queue each
 * record with SaveToQue. All but one of those calls pass the "zalroniawasteanalyser" string as an
 * extra argument. UpdateJob runs the other way: it reads a stored ExternalMsg, copies its items
 * onto the matching WeighbridgeJob and, where empty, onto its SkipJob, stores photos and may
 * create waste analysis components. It then marks the message applied and submits. User and role
 * data come from ASP.NET Membership and Roles, and everything else is read through the passed data
 * context.
 */
using Zalronia.Core.External;
using System;
using System.Linq;
using System.Web.Security;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Web.UI.WebControls;
using Core = Zalronia.Core;

namespace FenbeNia.External
{
    /// <summary>
    /// Holds only static methods; the header and queue helpers are reached through ExternalBase.
    /// </summary>
    public class ExternalWasteAanalyzer : ExternalBase
    {
        /// <summary>
        /// Queues one Normal "user" record for each membership user in the MobileLogin role, and
        /// users outside that role produce nothing. The fullname field repeats the user name, and
        /// deleted is always "0".
        /// </summary>
        public static void SendUsers(string user, ZalroniaDataContext dc)
        {
            foreach (MembershipUser membershipUser in Membership.GetAllUsers())
            {
                if (Roles.IsUserInRole(membershipUser.UserName, "MobileLogin"))
                {
                    ExchangeItem exchangeItem = CreateHeaderSection(0, "user", DataType.Normal);
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "username", Value = membershipUser.UserName });
                    // The password is read per user from the "mobilepassword" setting through
                    // SettingsHelper, not from the membership store.
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "password", Value = SettingsHelper.LoadSetting("mobilepassword", membershipUser.UserName, dc) });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "fullname", Value = membershipUser.UserName });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = "0" });
                    // Each user is queued separately under key "0", so all user records share one
                    // key.
                    SaveToQue(TargetType.Mobile, exchangeItem, "0", "zalroniawasteanalyser", user, dc);
                }
            }
        }

        /// <summary>
        /// Sends an Update carrying the username and a set deleted flag for every membership user,
        /// whatever their role.
        /// </summary>
        public static void DeleteAllUsers(string user, ZalroniaDataContext dc)
        {
            // Walks every membership user, including those SendUsers skips for lacking the
            // MobileLogin role.
            foreach (MembershipUser membershipUser in Membership.GetAllUsers())
            {
                ExchangeItem exchangeItem = CreateHeaderSection(0, "user", DataType.Update);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "username", Value = membershipUser.UserName });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = "1" });
                SaveToQue(TargetType.Mobile, exchangeItem, "0", "zalroniawasteanalyser", user, dc);
            }
        }

        /// <summary>
        /// Sends every location row as a Normal "location" record whose header and key use its id.
        /// Select(a =&gt; a) returns the rows unchanged, so no filter applies.
        /// </summary>
        public static void SendLocations(string user, ZalroniaDataContext dc)
        {
            foreach (Location location in dc.Locations.Select(a => a))
            {
                ExchangeItem exchangeItem = CreateHeaderSection(location.Id, "location", DataType.Normal);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "location_code", Value = location.Code });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "location_name", Value = location.Description });
                SaveToQue(TargetType.Mobile, exchangeItem, location.Id.ToString(), "zalroniawasteanalyser", user, dc);
            }
        }

        /// <summary>
        /// First queues a "wbclearcomponents" header with no fields, then one "wbcomponenttype"
        /// record for each product flagged as a component. The filter checks only ProductComponent,
        /// so deleted products are sent as well, with their Deleted value as a field.
        /// </summary>
        public static void SendProductComponents(string user, ZalroniaDataContext dc)
        {
            ExchangeItem exchangeItemx = CreateHeaderSection(0, "wbclearcomponents", DataType.Normal);
            // This header goes through the SaveToQue call without the "zalroniawasteanalyser"
            // argument, unlike the records queued after it.
            SaveToQue(TargetType.Mobile, exchangeItemx, "0", user, dc);

            foreach (Product product in dc.Products.Where(a => a.ProductComponent == true))
            {
                ExchangeItem exchangeItem = CreateHeaderSection(product.Id, "wbcomponenttype", DataType.Normal);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "code", Value = product.Code });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "description", Value = product.Description });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "bulkyitem", Value = product.BulkyItem.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = product.Deleted.ToString() });
                SaveToQue(TargetType.Mobile, exchangeItem, product.Id.ToString(), "zalroniawasteanalyser", user, dc);
            }
        }

        /// <summary>
        /// Sends one weighbridge job as a Normal "wasteanalyserticket" record keyed by the job id,
        /// and a missing job sends nothing. Missing related rows give empty strings for their
        /// fields.
        /// </summary>
        public static void SendTicket(long jobId, string user, ZalroniaDataContext dc)
        {
            WeighbridgeJob job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == jobId);
            if( job != null)
            {
                ExchangeItem exchangeItem = CreateHeaderSection(job.Id, "wasteanalyserticket", DataType.Normal);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ticketnumber", Value = job.TicketNo.ToString() });
                // The date is nullable: null sends an empty string, otherwise the short date in
                // the current culture's format.
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "date", Value = job.Date == null ? "" : job.Date.Value.ToShortDateString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "outletcode", Value = job.Outlet != null ? job.Outlet.Code : "" });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "outletname", Value = job.Outlet != null ? job.Outlet.Name : "" });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "locationcode", Value = job.Outlet != null && job.Outlet.Location != null ? job.Outlet.Location.Code : "" });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "locationname", Value = job.Outlet != null && job.Outlet.Location != null ? job.Outlet.Location.Description : "" });
                // Without a linked vehicle, the free-text VehicleOverride is sent instead, and it
                // may itself be null.
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "vehicle", Value = job.Vehicle != null ? job.Vehicle.Registration : job.VehicleOverride });

                // Only the first non-deleted item the query returns is sent, and any further items
                // are ignored. With no such item, the product, container and tonnage fields are
                // left out.
                WeighbridgeJobItem item = dc.WeighbridgeJobItems.FirstOrDefault(a => a.WeighbridgeJobId == jobId && a.Deleted == false);
                if (item != null)
                {
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "product", Value = item.Product != null ? item.Product.Code : "" });
                    // The container code is looked up only when ContainerId is set.
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "container", Value = item.ContainerId != null ? ProductHelper.GetProductCode(item.ContainerId, dc) : "" });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "tonnage", Value = item.QtyUnits.ToString() });
                }
                
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "skipticketnumber", Value = job.SkipJob != null ? job.SkipJob.TicketNo.ToString() : "" });
                // timeonsite is sent only when the job has a value. A value that parses as a date
                // or time is cut to a short time, for example "14:30:00" becomes "14:30" under a
                // 24-hour culture. Text that fails to parse is sent unchanged rather than dropping
                // the field.
                if (!string.IsNullOrEmpty(job.TimeOnSite))
                {
                    try
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "timeonsite", Value = Convert.ToDateTime(job.TimeOnSite).ToShortTimeString() });
                    }
                    catch
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "timeonsite", Value = job.TimeOnSite });
                    }
                }
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = job.Deleted.ToString() });
                SaveToQue(TargetType.Mobile, exchangeItem, job.Id.ToString(), "zalroniawasteanalyser", user, dc);
            }
            
        }

        /// <summary>
        /// Sends a minimal Update with the ticket number and the job's current Deleted value, so it
        /// is sent whether or not the job is actually deleted.
        /// </summary>
        public static void SendDelete(long jobId, string user, ZalroniaDataContext dc)
        {
            WeighbridgeJob job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == jobId);
            if (job != null)
            {
                ExchangeItem exchangeItem = CreateHeaderSection(job.Id, "wasteanalyserticket", DataType.Update);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ticketnumber", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = job.Deleted.ToString() });
                SaveToQue(TargetType.Mobile, exchangeItem, job.Id.ToString(), "zalroniawasteanalyser", user, dc);
            }
        }

        /// <summary>
        /// Applies one stored incoming message by id, and a missing or deleted message does
        /// nothing. Only the "waticket" table, matched in any case, changes data. Other tables fall
        /// to the default case but are still stamped Applied and submitted. dcImage is the separate
        /// store used for photos.
        /// </summary>
        public static void UpdateJob(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            ExternalMsg msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
            if (msg != null)
            {
                try
                {
                    WeighbridgeJob job;
                    switch (msg.Table.ToLower())
                    {
                        case "waticket":
                            // The message Identifier must be the weighbridge ticket number. A
                            // non-numeric Identifier fails in Convert.ToInt64 and lands in the
                            // catch, leaving the message unapplied.
                            job = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.TicketNo == Convert.ToInt64(msg.Identifier)).FirstOrDefault();
                            if (job != null)
                            {
                                foreach (ExternalMsgItem item in msg.ExternalMsgItems)
                                {
                                    // Keys are matched case-insensitively and unknown keys are
                                    // ignored. Items are applied in collection order, so a
                                    // repeated key leaves its last value on the weighbridge job.
                                    switch (item.Key.ToLower())
                                    {
                                        case "username":
                                            job.WasteAllocationUser = item.Value;
                                            break;
                                        case "lastmodified":
                                            job.WasteAllocationSaved = item.Value;
                                            break;
                                        case "wasteallocation":
                                            job.WasteAllocation = item.Value;
                                            // The value is copied to the linked skip job only when
                                            // that job has none yet, so an existing skip job
                                            // allocation is never overwritten.
                                            if (job.SkipJob != null && string.IsNullOrEmpty(job.SkipJob.WasteAllocation))  // transfer to skip job
                                            {
                                                job.SkipJob.WasteAllocation = job.WasteAllocation;
                                            }
                                            break;
                                        case "bulkyitems":
                                            job.BulkyItem = item.Value;
                                            if (job.SkipJob != null && string.IsNullOrEmpty(job.SkipJob.BulkyItem))  // transfer to skip job
                                            {
                                                job.SkipJob.BulkyItem = job.BulkyItem;
                                            }
                                            break;
                                        case "photo1":
                                            if (item.ImageData != null)
                                            {
                                                // Photos go to the skip job when the weighbridge job
                                                // has one, and otherwise to the weighbridge job
                                                // itself. The named slot is filled only if it is
                                                // empty, so a resent photo does not replace the
                                                // stored one, and items without image data are
                                                // skipped.
                                                if (!ImageHelper.DoesExist("WA_Alone_1", job.SkipJobId.HasValue ? job.SkipJobId.Value : job.Id, job.SkipJobId.HasValue ? StoreType.SkipJob : StoreType.WeighbridgeJob, dcImage))
                                                {
                                                    ImageHelper.AddImage("WA_Alone_1", "", job.SkipJobId.HasValue ? job.SkipJobId.Value : job.Id, null, item.ImageData, job.SkipJobId.HasValue ? StoreType.SkipJob : StoreType.WeighbridgeJob, user, dc, dcImage);
                                                }
                                            }

                                            break;
                                        case "photo2":
                                            if (item.ImageData != null)
                                            {
                                                if (!ImageHelper.DoesExist("WA_Alone_2", job.SkipJobId.HasValue ? job.SkipJobId.Value : job.Id, job.SkipJobId.HasValue ? StoreType.SkipJob : StoreType.WeighbridgeJob, dcImage))
                                                {
                                                    ImageHelper.AddImage("WA_Alone_2", "", job.SkipJobId.HasValue ? job.SkipJobId.Value : job.Id, null, item.ImageData, job.SkipJobId.HasValue ? StoreType.SkipJob : StoreType.WeighbridgeJob, user, dc, dcImage);
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                // Runs after all items are applied. When the weighbridge job is
                                // Transferred and has a waste allocation or bulky item, its
                                // components are associated. If the skip job is also Transferred,
                                // components are then created on that skip job's non-deleted
                                // SkipTicket transaction, when one exists.
                                if (job.Status == (int)Core.JobStatusType.Transferred && (!string.IsNullOrEmpty(job.WasteAllocation) || !string.IsNullOrEmpty(job.BulkyItem)))
                                {
                                    Transactions.TransactionWeighbridgeHelper.AssociateWeighbridgeWasteAnalyzerComponents(job.Id,user,dc);
                                    if ( job.SkipJob != null && job.SkipJob.Status == (int)Core.JobStatusType.Transferred)
                                    {
                                        Transaction tx = dc.Transactions.FirstOrDefault(a => a.SkipTicketId == job.SkipJobId && a.Deleted == false && a.EventTypeId == (int)Core.Transaction.EventType.SkipTicket);
                                        if (tx != null)
                                        {
                                            Transactions.TransactionSkipHelper.CreateWasteAnalysisComponents(tx, job.SkipJob, user, dc);
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    // Reached only when nothing above threw; the Applied stamp and the job and
                    // skip job changes are saved together by this SubmitChanges.
                    msg.Applied = DateTime.Now;
                    dc.SubmitChanges();
                }
                catch (Exception e)
                {
                    // Failures are logged with the message identifier, table and stack trace, then
                    // swallowed; Applied is not set and nothing pending is submitted here.
                    LogHelper.LogEventTo4Net(string.Format("ExternalWasteAanalyzer.UpdateJob() Id {0}, Tbale {1}, Error {2}", msg.Identifier, msg.Table, e.StackTrace));
                }
            }
        }
    }

}
