/*
 * Serves the operations screen's edit dialog for skip jobs. GetUpdateDataForOpsScreen fills a
 * JobUpdateOut from a stored job, UpdateOpsJob writes an edited JobUpdateOut back one field at a
 * time, and SendUpdateToMobile pushes the result to the handhelds. UpdateOpsJob returns the job id
 * as text in Changes, and SendUpdateToMobile parses that same comma separated text, so the save
 * comes before the send. Each change is recorded as a short text, and the job is stamped,
 * submitted and logged only when at least one change exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FenbeNia.External;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        // The job as the operations screen's edit dialog shows it.
        public static OperationsHelper.JobUpdateOut GetUpdateDataForOpsScreen(string type, long jobId, ZalroniaDataContext dc)
        {
            // An unknown id returns null rather than an empty object, so callers must check the
            // result before using it.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return null;
            }

            SkipOrder order = job.SkipOrder;
            // The job's own product wins, and the order's product is shown only when the job has
            // none; GetJobTotals uses the same fallback for its product filter.
            Product product = job.Product ?? (order != null ? order.Product : null);
            // Missing links become empty strings, and a job without an order gives AccountId 0 and
            // IsCashJob false. CanSetTBC is true only while the job is Active or already TBC.
            return new OperationsHelper.JobUpdateOut
            {
                Type = type,
                OpsType = OperationJobType.Skip.ToString(),
                Id = job.Id,
                TicketNo = job.TicketNo,
                JobType = GetShortCodeJobType(job.Type),
                PreviousJobType = GetShortCodeJobType(job.Type),
                Date = job.Date.HasValue ? job.Date.Value.ToShortDateString() : "",
                Time = job.Time,
                TimeType = job.TimeType.HasValue ? job.TimeType.Value.ToString() : "",
                TimeSlotId = job.TimeSlotId,
                TimeSlotCode = job.TimeSlot != null ? job.TimeSlot.SlotCode : "",
                Outlet = job.Outlet != null ? job.Outlet.Code : "",
                Vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "",
                Product = product != null ? product.Code : "",
                Unit = GetShortCodeJobType(job.Type),
                ShortNotes = job.ShortNotes,
                Notes = job.Notes,
                NotesPrivate = job.NotesPrivate,
                AccountId = order != null && order.AccountId.HasValue ? order.AccountId.Value : 0,
                IsProductExchange = job.IsProductExchange,
                CustOrderNo = job.CustOrderNo,
                Status = JobHelper.GetStatusTypeText(job.Status),
                CanSetTBC = job.Status == (int)JobStatusType.Active || job.Status == (int)JobStatusType.TBC,
                SiteContact = job.SiteContact,
                SiteContactTel = job.SiteTel,
                AddressNo = order != null ? order.DeliveryAddressNo : "",
                IsCashJob = order != null && order.CashSale
            };
        }

        // Saves the operations screen's edit of the job: type, date and time, tip outlet,
        // product, notes, contact and order number. Changes holds the id of the job changed.
        public static JobHelper.UpdateStatus UpdateOpsJob(OperationsHelper.JobUpdateOut data, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Success starts false, so each early return reports failure with a message, and
            // SkipJobId is already filled even then.
            JobHelper.UpdateStatus status = new JobHelper.UpdateStatus { Success = false, SkipJobId = data.Id };
            // Deleted jobs are treated as not found, and completed jobs are refused below, so
            // neither is ever edited here.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == data.Id && a.Deleted == false);
            if (job == null)
            {
                status.Message = "The skip job could not be found";
                return status;
            }
            if (job.Status == (int)JobStatusType.Complete)
            {
                status.Message = "The skip job has been completed";
                return status;
            }

            // Each entry describes one changed field and becomes part of the log text; the count
            // decides whether anything is saved.
            List<string> changes = new List<string>();

            if (!string.IsNullOrEmpty(data.JobType))
            {
                // A short code that is not recognised maps to Unknown and is ignored, so the
                // stored type stays and the save does not fail.
                Zalronia.Core.Modules.Skip.JobType type = GetJobTypeFromShortCode(data.JobType);
                if (type != Zalronia.Core.Modules.Skip.JobType.Unknown && (int)type != job.Type)
                {
                    changes.Add(string.Format("Type {0} to {1}", GetShortCodeJobType(job.Type), GetShortCodeJobType((int)type)));
                    job.Type = (int)type;
                }
            }

            DateTime date;
            // The date is parsed in the current culture, matching the ToShortDateString text the
            // dialog was filled with. An empty or unparsable date is skipped, and only a change of
            // calendar day counts as a change.
            if (!string.IsNullOrEmpty(data.Date) && DateTime.TryParse(data.Date, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                && (!job.Date.HasValue || job.Date.Value.Date != date.Date))
            {
                changes.Add(string.Format("Date {0} to {1}", job.Date.HasValue ? job.Date.Value.ToShortDateString() : "", date.ToShortDateString()));
                // Only the day is replaced: a job stored at 09:30 keeps 09:30 on its new day,
                // while a job with no date gets midnight.
                job.Date = job.Date.HasValue ? date.Date + job.Date.Value.TimeOfDay : date.Date;
            }

            int timeType;
            // A TimeType that is not a whole number, including the empty text sent for a job
            // without one, leaves the stored value alone.
            if (int.TryParse(data.TimeType, out timeType) && job.TimeType != timeType)
            {
                changes.Add(string.Format("Time type {0} to {1}", job.TimeType, timeType));
                job.TimeType = timeType;
            }
            // A null Time is ignored, while an empty string does replace the stored time.
            if (data.Time != job.Time && data.Time != null)
            {
                changes.Add(string.Format("Time {0} to {1}", job.Time, data.Time));
                job.Time = data.Time;
            }
            // The ids are compared directly, so a null TimeSlotId from the dialog clears the slot.
            if (data.TimeSlotId != job.TimeSlotId)
            {
                changes.Add(string.Format("Time slot {0} to {1}", job.TimeSlotId, data.TimeSlotId));
                job.TimeSlotId = data.TimeSlotId;
            }

            // An outlet code that matches no live outlet is ignored without a message; the log
            // shows the code of the outlet loaded before the change.
            if (!string.IsNullOrEmpty(data.Outlet))
            {
                Outlet outlet = dc.Outlets.FirstOrDefault(a => a.Code == data.Outlet && a.Deleted == false);
                if (outlet != null && outlet.Id != job.TippOutletId)
                {
                    changes.Add(string.Format("Tip outlet {0} to {1}", job.Outlet != null ? job.Outlet.Code : "", outlet.Code));
                    job.TippOutletId = outlet.Id;
                }
            }
            if (!string.IsNullOrEmpty(data.Product))
            {
                Product product = dc.Products.FirstOrDefault(a => a.Code == data.Product && a.Deleted == false);
                if (product != null && product.Id != job.ProductId)
                {
                    changes.Add(string.Format("Product {0} to {1}", job.Product != null ? job.Product.Code : "", product.Code));
                    job.ProductId = product.Id;
                }
            }

            // From here the values are copied as sent, so a null or empty value replaces the
            // stored one; the three note fields log only their names, not their text.
            if (data.ShortNotes != job.ShortNotes)
            {
                changes.Add("Short notes");
                job.ShortNotes = data.ShortNotes;
            }
            if (data.Notes != job.Notes)
            {
                changes.Add("Notes");
                job.Notes = data.Notes;
            }
            if (data.NotesPrivate != job.NotesPrivate)
            {
                changes.Add("Private notes");
                job.NotesPrivate = data.NotesPrivate;
            }
            if (data.CustOrderNo != job.CustOrderNo)
            {
                changes.Add(string.Format("Customer order no {0} to {1}", job.CustOrderNo, data.CustOrderNo));
                job.CustOrderNo = data.CustOrderNo;
            }
            if (data.SiteContact != job.SiteContact)
            {
                changes.Add(string.Format("Site contact {0} to {1}", job.SiteContact, data.SiteContact));
                job.SiteContact = data.SiteContact;
            }
            if (data.SiteContactTel != job.SiteTel)
            {
                changes.Add(string.Format("Site tel {0} to {1}", job.SiteTel, data.SiteContactTel));
                job.SiteTel = data.SiteContactTel;
            }
            if (data.IsProductExchange != job.IsProductExchange)
            {
                changes.Add(string.Format("Product exchange {0} to {1}", job.IsProductExchange, data.IsProductExchange));
                job.IsProductExchange = data.IsProductExchange;
            }

            // With no changes nothing is written or logged, yet the method still reports success
            // below.
            if (changes.Count > 0)
            {
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = user;
                // Logging follows the submit, so if SubmitChanges throws, no log entry is written.
                dc.SubmitChanges();

                // The account and address ids are logged as null when the job has no order.
                SkipOrder order = job.SkipOrder;
                LoggedDataHelper.Log(LogAction.Updated, string.Format("Skip ticket no {0} updated on the operations screen: {1}", job.TicketNo, string.Join(", ", changes)),
                    order != null ? order.AccountId : null, order != null ? order.AddressId : null, job.Id.ToString(), LogType.SkipJobEdit, user, dc);
            }

            status.Success = true;
            // Changes carries only this job's id, in the form SendUpdateToMobile reads.
            status.Changes = job.Id.ToString();
            return status;
        }

        // Sends the jobs changed (the comma separated ids, else the job given) to the handhelds
        // of the vehicles they are on.
        public static void SendUpdateToMobile(long skipJobId, string changes, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            List<long> ids = new List<long>();
            // Blank entries are dropped, ids that fail to parse are skipped and repeats are kept
            // once, so "12, 15,12" gives 12 and 15.
            foreach (string id in (changes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long value;
                if (long.TryParse(id.Trim(), out value) && !ids.Contains(value))
                {
                    ids.Add(value);
                }
            }
            // When no id can be used, including when changes is null, the given skipJobId is sent
            // on its own.
            if (ids.Count == 0)
            {
                ids.Add(skipJobId);
            }

            foreach (long id in ids)
            {
                SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == id && a.Deleted == false);
                // Jobs deleted since the save, and jobs for which IsJobOnMobile returns false, are
                // skipped; every other job is sent with its own UpdateJob call.
                if (job != null && IsJobOnMobile(job))
                {
                    ExternalMQSkipHelper.UpdateJob(job.Id, user, dc, mc);
                }
            }
        }
    }
}
