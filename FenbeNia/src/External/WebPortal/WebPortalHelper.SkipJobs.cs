/*
 * Builds outbound website records for skip jobs, or defers them through a scheduled message, and
 * forwards related images and address transactions to the per-item senders. SendSkipJob either
 * inserts and commits a ScheduledExternalMsg, or flattens the job into name/value items and passes
 * them to SaveToQue. The image methods read ids from the store context and call SendImage for each
 * one in order. All methods use the data contexts the caller supplies.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core.External;
using ZalroniaStoreDatabase;
using System.Data.Linq.SqlClient;
using LanbeZo;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Uses the supplied job if given and otherwise loads it by id; if neither yields a job,
        /// nothing is sent or scheduled. The scheduled path keys the message on jobId, while the
        /// immediate path uses job.Id throughout.
        /// </summary>
        public static void SendSkipJob(long jobId, string wscreatedby, bool byPassOffsetSend, ZalroniaDataContext dc, SkipJob job = null)
        {
            if (job == null)
            {
                job = dc.SkipJobs.Where(a => a.Id == jobId).FirstOrDefault();
            }
            if (job != null)
            {
                // The setting holds a delay in whole hours; empty or "0" means send immediately.
                var delaysetting = SettingsHelper.LoadSetting("webportaldelaysendskipjob", dc);
                // Only completed jobs are deferred, and byPassOffsetSend forces the immediate
                // path. For example, setting "3" gives a SendDateTime three hours after now. A
                // non-numeric setting makes Convert.ToInt32 throw before anything is inserted.
                if (!byPassOffsetSend && job.Status == (int)Zalronia.Core.JobStatusType.Complete && !string.IsNullOrEmpty(delaysetting) && delaysetting != "0")
                {
                    //Schedule send 
                    var queMessage = new ScheduledExternalMsg
                    {
                        Identifier = jobId.ToString(),
                        Table = "skipjob",
                        SendDateTime = DateTime.Now.AddHours(Convert.ToInt32(delaysetting)),
                        Type = (int?)SkipJobQueAction.Create,
                        Created = DateTime.Now,
                        CreatedBy = wscreatedby,
                    };
                    dc.ScheduledExternalMsgs.InsertOnSubmit(queMessage);
                    // SubmitChanges commits this insert at once, together with any other changes
                    // already pending on dc.
                    dc.SubmitChanges();
                } else
                {
                    // The header from CreateHeaderSection is tagged "skipjob", and every field
                    // below is appended to its Items as a string.
                    var exchangeItem = CreateHeaderSection(job.Id, "skipjob", DataType.Normal);
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "wid", Value = job.Id.ToString() });
                    if (job.OrderId != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "orderwid", Value = job.OrderId.ToString() });
                    }
                    // A missing SkipOrder or Account falls back to an
                    // empty account number.
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "accountno", Value = job.SkipOrder != null && job.SkipOrder.Account != null ? job.SkipOrder.Account.AccountNo : "" });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ticketno", Value = job.TicketNo });
                    // The vehicle schedule's date takes precedence over the job's own date when a
                    // schedule is attached.
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "date", Value = job.VehicleSchedule != null ? job.VehicleSchedule.Date.ToString() : job.Date.ToString() });
                    // Falls back to an empty registration when there is no schedule or when the
                    // schedule has no vehicle.
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "vehicle", Value = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "" : "" });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "type", Value = job.Type.ToString() });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = job.Status.ToString() });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "time", Value = job.Time });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "custorderno", Value = job.CustOrderNo });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "notes", Value = job.Notes });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "shortnotes", Value = job.ShortNotes });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "sitecontact", Value = job.SiteContact });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "sitetel", Value = job.SiteTel });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "portalskipjobid", Value = job.PortalSkipJobId.ToString() });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "timecomplete", Value = job.TimeComplete });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "waitingtime", Value = job.WaitingTime });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "waitingtimecharge", Value = GetString(job.WaitingTimeCharge) });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "wasteallocation", Value = job.WasteAllocation });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "createdby", Value = job.CreatedBy });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "cancellednotes", Value = job.CancellationNotes });
                    // Optional ids and prices from here on are added only when non-null, so an
                    // absent value leaves its name out of the record rather than sending it empty.
                    if (job.ProductId != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "productwid", Value = job.ProductId.ToString() });
                    }
                    if (job.PaymentType != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "paymenttype", Value = job.PaymentType.ToString() });
                    }
                    if (job.PaymentTotal != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "paymenttotal", Value = job.PaymentTotal.ToString() });
                    }
                    if (job.PaymentNett != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "paymentnett", Value = job.PaymentNett.ToString() });
                    }
                    if (job.PaymentVatt != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "paymentvatt", Value = job.PaymentVatt.ToString() });
                    }
                    if (job.DeliveryPrice != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "delprice", Value = job.DeliveryPrice.ToString() });
                    }
                    if (job.ExchangePrice != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "excprice", Value = job.ExchangePrice.ToString() });
                    }
                    if (job.CollectionPrice != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "colprice", Value = job.CollectionPrice.ToString() });
                    }
                    if (job.RepositionPrice != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "repprice", Value = job.RepositionPrice.ToString() });
                    }
                    if (job.WaitandLoadPrice != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "walprice", Value = job.WaitandLoadPrice.ToString() });
                    }
                    if (job.WasteTypeId != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "wastetypewid", Value = job.WasteTypeId.ToString() });
                    }
                    // The deleted flag is always sent, so the receiver can tell that a job was
                    // deleted.
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = job.Deleted.ToString() });
                    if (job.SupplierId != null)
                    {
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "supplierwid", Value = job.SupplierId.ToString() });
                    }
                    // Unlike the conditional fields above, the time slot and time type items are
                    // always added.
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "timeslotwid", Value = Convert.ToString(job.TimeSlotId) });
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "timetype", Value = Convert.ToString(job.TimeType) });
                    // Fetches only the status, signature and creator of the first non-deleted
                    // weighbridge job linked to this skip job.
                    var weighbridgeJob = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.SkipJobId == job.Id).Select(a => new { a.Status, a.OperatorSignature, a.CreatedBy }).FirstOrDefault();
                    // Weighbridge details are attached only when that job is complete; otherwise
                    // the record carries no weighbridge items.
                    if (weighbridgeJob != null && weighbridgeJob.Status == (int)Zalronia.Core.JobStatusType.Complete)
                    {
                        // The signature travels in ImageDataField rather than Value.
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "wbjoperatorsignature", ImageDataField = weighbridgeJob.OperatorSignature });
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "wbjcreatedby", Value = weighbridgeJob.CreatedBy });
                    }
                    // Queues the finished record for the website target, identified by the job id
                    // and attributed to wscreatedby.
                    SaveToQue(TargetType.Website, exchangeItem, job.Id.ToString(), wscreatedby, dc);
                }
            }
        }

        /// <summary>
        /// Sends every non-deleted image stored against the given skip job, one SendImage call per
        /// image id.
        /// </summary>
        public static void SendSkipJobImages(long skipJobId, string wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var imageIds = dcImage.Images.Where(i => !i.Deleted && i.Type == (int)Zalronia.Core.StoreType.SkipJob && i.LookupId == skipJobId)
                        .Select(i => i.Id).ToList();
            // Ids are walked in pages of this size.
            int skipCount = 2;
            int totalCount = imageIds.Count();
            decimal totalCountPages = (decimal)totalCount / (decimal)skipCount;
            // Rounds the page count up, so 5 ids give 5/2 = 2.5, truncated to 2, plus 1 for the
            // remainder, giving 3 pages: [0,1], [2,3], [4]. With 4 ids the remainder is 0 and
            // there are 2 pages. With no ids there are 0 pages and the loop does not run.
            int totalPages = (int)totalCountPages + ((totalCount % skipCount) != 0 ? 1 : 0);
            for (int currentPage = 0; currentPage <= (totalPages - 1); currentPage++)
            {
                // Each page slices the already materialised id list, so the store is not queried
                // again per page.
                var imageIdgroup = imageIds.Skip(currentPage * skipCount).Take(skipCount).ToList();
                foreach (var imageId in imageIdgroup)
                {
                    SendImage(imageId, wscreatedby, dc, dcImage);
                }
            }
        }

        /// <summary>
        /// Same paging and sending as SendSkipJobImages, but it selects images stored under the
        /// material job store type.
        /// </summary>
        public static void SendMaterialJobImages(long materialJobId, string wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var imageIds = dcImage.Images.Where(i => !i.Deleted && i.Type == (int)Zalronia.Core.StoreType.MaterialJob && i.LookupId == materialJobId)
                        .Select(i => i.Id).ToList();
            // As above, pages of two: 3 ids give 3/2 = 1.5, truncated to 1, plus 1, giving 2
            // pages.
            int skipCount = 2;
            int totalCount = imageIds.Count();
            decimal totalCountPages = (decimal)totalCount / (decimal)skipCount;
            int totalPages = (int)totalCountPages + ((totalCount % skipCount) != 0 ? 1 : 0);
            for (int currentPage = 0; currentPage <= (totalPages - 1); currentPage++)
            {
                var imageIdgroup = imageIds.Skip(currentPage * skipCount).Take(skipCount).ToList();
                foreach (var imageId in imageIdgroup)
                {
                    SendImage(imageId, wscreatedby, dc, dcImage);
                }
            }
        }

        /// <summary>
        /// Resends every transaction recorded against the given address, one at a time.
        /// </summary>
        public static void SendTransactionsForAddress(int addressId, string wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // The query is not materialised, so it runs when the foreach starts and is enumerated
            // while SendTransaction works on the same dc.
            var transactions = dc.Transactions.Where(a => a.AddressId == addressId);
            foreach(var transaction in transactions)
            {
                // Each transaction is sent by its id. The false argument and the attribution to
                // wscreatedby are passed unchanged for every transaction.
                SendTransaction(transaction.Id, false, wscreatedby, dc, dcStore);
            }
        }
    }
}
