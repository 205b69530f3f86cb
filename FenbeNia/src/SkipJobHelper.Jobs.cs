/*
 * Reads and changes skip jobs through a ZalroniaDataContext that the caller supplies. It covers
 * status and notes lookups, payment and price checks, moving jobs on and off vehicle schedules,
 * soft deletion and building a supplier purchase order. Most methods first load the job by id and
 * return a default result object when it is missing or flagged deleted. Methods that write stamp
 * LastModified and LastModifiedBy, call SubmitChanges, and only then log through LoggedDataHelper,
 * so every log entry follows a saved change. UnassignAllJobs runs UnassignJobFromVehicle once for
 * each job, and both public delete methods pass through one private DeleteJob that takes the
 * status code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenbeNia.External;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        #region Status and notes

        public static int? GetJobStatus(long jobId, ZalroniaDataContext dc)
        {
            // Returns null when no job has the id, because the projection casts to int? before
            // FirstOrDefault.
            return dc.SkipJobs.Where(a => a.Id == jobId).Select(a => (int?)a.Status).FirstOrDefault();
        }

        // The operations screen colour of the job, from its office and mobile statuses.
        public static OperationsHelper.ScheduleItemStatusOut GetJobStatus(string jobId, ZalroniaDataContext dc)
        {
            // A null string converts to 0, while text that is not a number throws FormatException
            // instead of returning an empty status.
            long id = Convert.ToInt64(jobId);
            OperationsHelper.ScheduleItemStatusOut status = new OperationsHelper.ScheduleItemStatusOut { JobId = jobId };
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == id);
            // For a missing job, JobId is still returned and BackgroundColor keeps its default.
            if (job != null)
            {
                status.BackgroundColor = JobHelper.SetJobStatusColour(job.Status, job.MobileReceived, job.StatusMobile);
            }
            return status;
        }

        public static OperationsHelper.HoverPopDetails GetJobNotes(long id, ZalroniaDataContext dc)
        {
            // Returns null when no job matches; only the id, ticket and notes are read.
            return dc.SkipJobs.Where(a => a.Id == id).Select(a => new OperationsHelper.HoverPopDetails
            {
                Id = a.Id,
                TicketNo = a.TicketNo,
                Notes = a.Notes
            }).FirstOrDefault();
        }

        // The skip the vehicle last carried before the date: its last live job on an earlier
        // schedule, by date and position on the schedule.
        public static SkipJobDetails GetLastBinType(int vehicleId, DateTime date, ZalroniaDataContext dc)
        {
            // Cutting the time off makes Date < day leave out every schedule on the given day; for
            // example, 14:30 on the 5th finds schedules up to the 4th.
            DateTime day = date.Date;
            // Cancelled, deleted and ops deleted statuses are left out along with the Deleted
            // flag. The latest schedule date comes first, then the highest VehicleScheduleOrder,
            // so the last job run on that day wins. Each code is taken from the job's own product,
            // then from the order's, and is otherwise an empty string. The result is null when
            // there is no earlier job.
            return dc.SkipJobs.Where(a => a.Deleted == false && a.VehicleSchedule != null && a.VehicleSchedule.VehicleId == vehicleId && a.VehicleSchedule.Date < day
                    && a.Status != (int)JobStatusType.Cancelled && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.OpsDeleted)
                .OrderByDescending(a => a.VehicleSchedule.Date)
                .ThenByDescending(a => a.VehicleScheduleOrder)
                .Select(a => new SkipJobDetails
                {
                    Id = a.Id,
                    TicketNo = a.TicketNo,
                    ProductCode = a.Product != null ? a.Product.Code : (a.SkipOrder.Product != null ? a.SkipOrder.Product.Code : ""),
                    WasteTypeCode = a.Product1 != null ? a.Product1.Code : (a.SkipOrder.Product1 != null ? a.SkipOrder.Product1.Code : "")
                }).FirstOrDefault();
        }

        #endregion

        #region Payments and prices

        // What has been paid against the job: its successful live payments less their refunds.
        private static decimal GetJobAmountPaid(SkipJob job)
        {
            // Each successful live payment counts its Value, with null as 0, less the RefundAmount
            // of its live successful refund transactions. For example, a payment of 100 with a
            // refund of 30 adds 70. A job with no payments sums to 0.
            return job.Payments.Where(a => a.Deleted == false && a.Success)
                .Sum(a => (a.Value ?? 0) - a.CreditCardTransactions.Where(x => x.Refund == true && x.Deleted == false && x.Success == true).Sum(x => x.RefundAmount ?? 0));
        }

        // A cash job paid beyond its total. An account job is never over paid.
        public static bool IsCashJobOverPaid(long jobId, ZalroniaDataContext dc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            // A missing job, a job with no order or a non-cash order always gives false.
            if (job == null || job.SkipOrder == null || !job.SkipOrder.CashSale)
            {
                return false;
            }
            // The test is strictly greater, so paying exactly the total is not over paid. A null
            // PaymentTotal counts as 0, so any positive amount paid counts as over.
            return GetJobAmountPaid(job) > (job.PaymentTotal ?? 0);
        }

        // A cash job paid at least its total. An account job counts as paid.
        public static bool IsCashJobFullPaid(long jobId, ZalroniaDataContext dc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            // A missing job or a job with no order also counts as paid.
            if (job == null || job.SkipOrder == null || !job.SkipOrder.CashSale)
            {
                return true;
            }
            // The test is >=, so an exact total counts as paid. A null total with nothing paid is
            // also paid, since 0 >= 0.
            return GetJobAmountPaid(job) >= (job.PaymentTotal ?? 0);
        }

        // The price the job carries for its type.
        public static decimal? GetJobPrice(int type, SkipJob job)
        {
            // The int is mapped through GetJobType, and any type with no case here gives null.
            switch (GetJobType(type))
            {
                case JobType.Delivery:
                    return job.DeliveryPrice;
                case JobType.Exchange:
                    return job.ExchangePrice;
                case JobType.Collection:
                    // The collection price is read from the job's order, not from the job, and is
                    // null when there is no order.
                    return job.SkipOrder != null ? job.SkipOrder.CollectionPrice : null;
                case JobType.Reposition:
                    return job.RepositionPrice;
                case JobType.WaitNLoad:
                    return job.WaitandLoadPrice;
                default:
                    return null;
            }
        }

        // The order's price for the job type; the cross hire price where crossHire is set.
        public static decimal? GetJobPriceFromOrder(int type, SkipOrder order)
        {
            // Passes crossHire as false, so the ordinary prices are used.
            return GetJobPriceFromOrder(type, order, false);
        }

        public static decimal? GetJobPriceFromOrder(int type, SkipOrder order, bool? crossHire)
        {
            if (order == null)
            {
                return null;
            }
            // A null crossHire counts as false.
            bool ch = crossHire ?? false;
            switch (GetJobType(type))
            {
                case JobType.Delivery:
                    return ch ? order.CHDeliveryPrice : order.DeliveryPrice;
                case JobType.Exchange:
                    return ch ? order.CHExchangePrice : order.ExchangePrice;
                case JobType.Collection:
                    return ch ? order.CHCollectionPrice : order.CollectionPrice;
                case JobType.Reposition:
                    return ch ? order.CHRepositionPrice : order.RepositionPrice;
                case JobType.WaitNLoad:
                    return ch ? order.CHWaitandLoadPrice : order.WaitandLoadPrice;
                default:
                    return null;
            }
        }

        // As above; zeroForNone gives 0 instead of no price, and addTonnage adds the order's
        // tonnage charge where the order charges by tonnage.
        public static decimal? GetJobPriceFromOrder(int type, SkipOrder order, bool crossHire, bool zeroForNone, bool addTonnage)
        {
            // The base price comes from the three-argument overload, so a null order gives a null
            // base here.
            decimal? price = GetJobPriceFromOrder(type, order, crossHire);
            // Tonnage is added only when addTonnage is set, the order exists and the order's
            // TonnageCharge flag is on. The CH tonnage value is used when crossHire is set. With
            // no base price, the tonnage alone becomes the price: a null price with tonnage 25
            // gives 25, and 40 with 25 gives 65.
            if (addTonnage && order != null && order.TonnageCharge)
            {
                decimal? tonnage = crossHire ? order.CHTonnageChargeValue : order.TonnageChargeValue;
                if (tonnage.HasValue)
                {
                    price = (price ?? 0) + tonnage.Value;
                }
            }
            // zeroForNone only turns a null result into 0, so a null order with zeroForNone gives
            // 0.
            return price.HasValue || !zeroForNone ? price : 0;
        }

        #endregion

        #region Schedule

        private static bool IsJobOnMobile(SkipJob job)
        {
            // True only when the schedule exists, it has a vehicle and that vehicle is flagged
            // mobile.
            return job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.IsMobile;
        }

        private static bool IsJobOnTracking(SkipJob job)
        {
            return job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.IsTracking;
        }

        // Moves the job to the position given on its schedule.
        public static OperationsHelper.JobReOrderOut ChangeJobOrder(long jobId, int order, string user, ZalroniaDataContext dc)
        {
            // IsOrdered stays false when the job is missing or deleted.
            OperationsHelper.JobReOrderOut result = new OperationsHelper.JobReOrderOut { IsOrdered = false };
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job != null)
            {
                // Only this job's position is set. Other jobs on the schedule keep theirs, so two
                // jobs can share an order number.
                job.VehicleScheduleOrder = order;
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = user;
                // The result flags are read after the save, from the job's schedule and vehicle.
                dc.SubmitChanges();

                result.IsOrdered = true;
                result.IsMobile = IsJobOnMobile(job);
                result.IsTracking = IsJobOnTracking(job);
            }
            return result;
        }

        // Takes the job off its vehicle schedule, logs why, and tells the handhelds. A job with no
        // schedule is left as it is.
        public static OperationsHelper.JobUnassignedOut UnassignJobFromVehicle(long jobId, string reason, bool clearTipOutlet, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            OperationsHelper.JobUnassignedOut result = new OperationsHelper.JobUnassignedOut();
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            // In this case nothing is saved or logged, and IsComplete stays false.
            if (job == null || job.VehicleSchedule == null)
            {
                return result;
            }

            // The schedule, registration and date are captured before VehicleScheduleId is
            // cleared, because the log row, the message and the result all need them.
            VehicleSchedule schedule = job.VehicleSchedule;
            result.IsMobile = IsJobOnMobile(job);
            result.IsTracking = IsJobOnTracking(job);
            result.MessagingSystem = schedule.Vehicle != null ? schedule.Vehicle.MessagingSystemAsEnum : MessagingSystem.None;
            result.UnassignedFromVehicle = schedule.Vehicle != null ? schedule.Vehicle.Registration : "";
            result.UnassignedFromDate = schedule.Date.HasValue ? schedule.Date.Value.ToShortDateString() : "";
            result.CancelledReason = reason;

            // The log row keeps the id of the schedule being left and is saved by the same
            // SubmitChanges as the job.
            dc.TicketDeAssignLogs.InsertOnSubmit(new TicketDeAssignLog
            {
                SkipJobId = job.Id,
                VehicleScheduleId = schedule.Id,
                Reason = reason,
                Created = DateTime.Now,
                CreatedBy = user
            });

            // The schedule link, the position and the mobile receipt state are all reset together.
            job.VehicleScheduleId = null;
            job.VehicleScheduleOrder = 0;
            job.MobileReceived = false;
            job.StatusMobile = null;
            // Only jobs that are en route or on site go back to Active; every other status is
            // kept.
            if (job.Status == (int)JobStatusType.EnRoute || job.Status == (int)JobStatusType.OnSite)
            {
                job.Status = (int)JobStatusType.Active;
            }
            if (clearTipOutlet)
            {
                job.TippOutletId = null;
            }
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            // Logged after the save, with the account and address taken from the order when there
            // is one.
            LoggedDataHelper.Log(LogAction.Updated, string.Format("Ticket no {0} unassigned from {1} on {2}. {3}", job.TicketNo, result.UnassignedFromVehicle, result.UnassignedFromDate, reason),
                job.SkipOrder != null ? job.SkipOrder.AccountId : null, job.SkipOrder != null ? job.SkipOrder.AddressId : null, job.Id.ToString(), LogType.SkipJobEdit, user, dc);

            // A deassign message is sent only for a vehicle flagged mobile, and only after the
            // save.
            if (result.IsMobile)
            {
                ExternalMQSkipHelper.SendDeAssign(job.Id, user, dc, mc);
            }

            // IsComplete is true only on this path.
            result.IsComplete = true;
            return result;
        }

        // Unassigns every job still to be done on the schedule the job is on.
        public static void UnassignAllJobs(long jobId, string reason, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // This lookup does not filter on Deleted, so a deleted job can still identify its
            // schedule.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null || !job.VehicleScheduleId.HasValue)
            {
                return;
            }

            // Only active, en route, on site and TBC jobs are taken; completed and cancelled jobs
            // stay on the schedule. The ids are collected first, and each call then loads, saves
            // and logs one job separately, so a failure partway through leaves the earlier jobs
            // unassigned. Tip outlets are never cleared here.
            List<long> ids = dc.SkipJobs.Where(a => a.VehicleScheduleId == job.VehicleScheduleId && a.Deleted == false
                    && (a.Status == (int)JobStatusType.Active || a.Status == (int)JobStatusType.EnRoute || a.Status == (int)JobStatusType.OnSite || a.Status == (int)JobStatusType.TBC))
                .Select(a => a.Id).ToList();
            foreach (long id in ids)
            {
                UnassignJobFromVehicle(id, reason, false, user, dc, mc);
            }
        }

        #endregion

        #region Delete

        // Deletes (cancels) a job not yet done. Without chargePermit the permit charges on the job
        // go with it. The job's images are deleted from the store.
        public static OperationsHelper.JobDeletedOut DeleteJob(long jobId, int? cancelId, string cancelNotes, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, bool chargePermit)
        {
            return DeleteJob(jobId, cancelId, cancelNotes, (int)JobStatusType.Deleted, user, dc, dcStore, chargePermit);
        }

        // As DeleteJob, from the operations screen: the job is marked ops deleted, and its
        // permit charges stay.
        public static OperationsHelper.JobDeletedOut OpsDeleteJob(long jobId, int? cancelId, string cancelNotes, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // chargePermit is passed as true, so permit charges are kept.
            return DeleteJob(jobId, cancelId, cancelNotes, (int)JobStatusType.OpsDeleted, user, dc, dcStore, true);
        }

        private static OperationsHelper.JobDeletedOut DeleteJob(long jobId, int? cancelId, string cancelNotes, int status, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, bool chargePermit)
        {
            OperationsHelper.JobDeletedOut result = new OperationsHelper.JobDeletedOut { IsDeleted = false, IsMobile = false };
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job == null)
            {
                return result;
            }

            // Completed, mobile complete and weighbridge complete jobs are refused with a message
            // and IsDeleted false, and nothing is saved.
            if (job.Status == (int)JobStatusType.Complete)
            {
                result.Message = "You cannot delete this skip job as its already been completed";
                return result;
            }
            if (job.Status == (int)JobStatusType.MobileComplete || job.Status == (int)JobStatusType.WeighbridgeComplete)
            {
                result.Message = "You cannot delete this skip job as its already been mobile completed";
                return result;
            }

            // The job keeps its schedule, so these flags still describe the vehicle it was on.
            result.IsMobile = IsJobOnMobile(job);
            result.IsTracking = IsJobOnTracking(job);

            // This is a soft delete: the row stays, flagged Deleted and Cancelled, with the status
            // code passed in.
            job.Deleted = true;
            job.Cancelled = true;
            job.CancellationNotes = cancelNotes;
            job.CancellationTypeId = cancelId;
            job.Status = status;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;

            if (!chargePermit)
            {
                // Only live charges that have a PermitId are flagged; other charges stay. They are
                // saved with the job in one SubmitChanges.
                foreach (SkipJobCharge charge in job.SkipJobCharges.Where(a => a.Deleted == false && a.PermitId != null))
                {
                    charge.Deleted = true;
                    charge.LastModified = DateTime.Now;
                    charge.LastModifiedBy = user;
                }
            }
            dc.SubmitChanges();

            // The store context is optional, and null skips the image step. The store save is
            // separate from the main save, so the job stays deleted even if this step fails.
            if (dcStore != null)
            {
                foreach (Image image in dcStore.Images.Where(a => a.LookupId == job.Id && a.Type == (int)StoreType.Skip && a.Deleted == false))
                {
                    image.Deleted = true;
                }
                dcStore.SubmitChanges();
            }

            // With notes "Wrong size" the entry reads "Ticket no 501 deleted. Wrong size"; with
            // empty notes it stops after "deleted".
            StringBuilder note = new StringBuilder();
            note.AppendFormat("Ticket no {0} deleted", job.TicketNo);
            if (!string.IsNullOrEmpty(cancelNotes))
            {
                note.AppendFormat(". {0}", cancelNotes);
            }
            LoggedDataHelper.Log(LogAction.Job_Deleted, note.ToString(), job.SkipOrder != null ? job.SkipOrder.AccountId : null, job.SkipOrder != null ? job.SkipOrder.AddressId : null, jobId.ToString(), LogType.SkipJob, user, dc);

            result.IsDeleted = true;
            return result;
        }

        #endregion

        /// <summary>
        /// The purchase order for the skip job's supplier (haulier), as the trade collections'
        /// GeneratePOData gives it: the order is raised (or the one already raised is taken), from
        /// companyInfo to the supplier, for the delivery site, with the job as its one line at the
        /// supplier's price for the job type. An unknown job, or one with no supplier, gives an
        /// empty order.
        /// </summary>
        public static FenbeNia.Finance.PurchaseOrderHelper.PurchaseOrderDetails GeneratePOData(long jobId, bool setAsPrinted, string user, CompanyInformation companyInfo, ZalroniaDataContext dc)
        {
            var poData = new FenbeNia.Finance.PurchaseOrderHelper.PurchaseOrderDetails();
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            // Returns the empty PurchaseOrderDetails and creates no purchase order.
            if (job == null || job.Supplier == null)
            {
                return poData;
            }

            SkipOrder order = job.SkipOrder;
            Supplier supplier = job.Supplier;
            // CreatePurchaseOrder runs before the other fields are filled, and setAsPrinted is
            // passed straight through.
            poData.POId = FenbeNia.Finance.PurchaseOrderHelper.CreatePurchaseOrder(job.SupplierId, job.Id, job.TicketNo, setAsPrinted, OperationJobType.Skip, user, dc);
            poData.JobCreatedBy = job.CreatedBy;
            poData.PORaisedBy = user;
            poData.SupplierToContact = supplier.Code;
            poData.SiteContactName = order != null ? order.ContactName : "";
            poData.SiteContactNo = order != null ? order.ContactTel : "";
            // The job's own customer order number wins; the order's is used when the job's is null
            // or empty.
            poData.CustomerOrderNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : (order != null ? order.CustOrderNo : "");
            poData.CompanyFrom = companyInfo;
            poData.Status = (JobStatusType)job.Status;

            string contactName = "";
            string contactNumber = "";
            string contactEmail = "";
            string contactFax = "";
            // The first live contact with a non-empty email who receives email invoices supplies
            // the contact fields; with no such contact they stay empty strings.
            var contact = supplier.Contacts.Where(a => !a.Deleted && a.Email != "" && a.ReceiveEmailInvoices).FirstOrDefault();
            if (contact != null)
            {
                contactName = contact.FirstName + " " + contact.Surname;
                contactNumber = contact.OfficeTel;
                contactEmail = contact.Email;
                contactFax = contact.Fax;
            }
            poData.CompanyTo = new CompanyInformation
            {
                Name = supplier.Name,
                Address1 = supplier.Address1,
                Address2 = supplier.Address2,
                Address3 = supplier.Address3,
                Town = supplier.Town,
                County = supplier.County,
                Postcode = supplier.Postcode,
                ContactName = contactName,
                Phone = contactNumber,
                Email = contactEmail,
                Fax = contactFax
            };

            poData.Date = job.Date.HasValue ? job.Date.Value.ToShortDateString() : "";
            poData.Time = job.Time;
            poData.PONumber = job.TicketNo;
            poData.Notes = job.Notes;
            // Without an order, EndCompany is left unset.
            if (order != null)
            {
                poData.EndCompany = new CompanyInformation
                {
                    Name = order.DeliveryAddressName,
                    Address1 = order.DeliveryAddressLine1,
                    Address2 = order.DeliveryAddressLine2,
                    Address3 = order.DeliveryAddressLine3,
                    Address4 = order.DeliveryAddressLine4,
                    County = order.DeliveryAddressCounty,
                    Postcode = order.DeliveryAddressPostcode,
                    ContactName = order.ContactName,
                    Phone = order.ContactTel,
                    PremisesCode = "",
                    SicCode = ""
                };
            }

            decimal? price = null;
            // The type is cast straight to JobType here rather than going through GetJobType, and
            // the job's own CH prices are used. TippNReturn shares the wait and load price, and
            // any other type leaves price null, which becomes an empty Price string.
            switch ((JobType)job.Type)
            {
                case JobType.Collection:
                    price = job.CHCollectionPrice;
                    break;
                case JobType.Delivery:
                    price = job.CHDeliveryPrice;
                    break;
                case JobType.Exchange:
                    price = job.CHExchangePrice;
                    break;
                case JobType.Reposition:
                    price = job.CHRepositionPrice;
                    break;
                case JobType.WaitNLoad:
                case JobType.TippNReturn:
                    price = job.CHWaitandLoadPrice;
                    break;
            }
            // The job is the order's only line, with quantity "1"; the waste type description is
            // looked up by id, and decimals are formatted with the current culture.
            poData.Items.Add(new FenbeNia.Finance.PurchaseOrderHelper.PurchaseOrderItemDetails
            {
                Product = job.Product != null ? job.Product.Description : "",
                WasteType = job.WasteTypeId.HasValue ? ProductHelper.GetProductDescriptionFromId(job.WasteTypeId.Value, dc) : "",
                Qty = "1",
                Unit = GetJobTypeAsString(job.Type),
                UnitLong = GetJobTypeAsLongString(job.Type),
                EWCCode = job.EWCConfCode ?? "",
                TonnageCharge = job.CHTonnageChargeValue.HasValue ? job.CHTonnageChargeValue.ToString() : "",
                Price = price.HasValue ? price.ToString() : ""
            });

            return poData;
        }
    }
}
