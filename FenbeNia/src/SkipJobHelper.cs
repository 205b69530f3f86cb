using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        #region Job types

        // The job type as the Zalronia.Core enum. A value outside the enum gives Unknown.
        public static JobType GetJobType(int type)
        {
            return Enum.IsDefined(typeof(JobType), type) ? (JobType)type : JobType.Unknown;
        }

        public static JobType GetJobType(int? type)
        {
            return type.HasValue ? GetJobType(type.Value) : JobType.Unknown;
        }

        // The unit of sale code of each job type (DEL, EXC, COL, REP, WL, SER), as the prices and
        // handhelds use it. An unknown type gives "".
        public static string GetShortCodeJobType(int type)
        {
            switch (GetJobType(type))
            {
                case JobType.Delivery:
                    return "DEL";
                case JobType.Exchange:
                    return "EXC";
                case JobType.Collection:
                    return "COL";
                case JobType.Reposition:
                    return "REP";
                case JobType.WaitNLoad:
                    return "WL";
                case JobType.Service:
                    return "SER";
                case JobType.TippNReturn:
                    return "TNR";
                default:
                    return "";
            }
        }

        public static string GetShortCodeJobType(int? type)
        {
            return type.HasValue ? GetShortCodeJobType(type.Value) : "";
        }

        // The reverse of GetShortCodeJobType. "W&L" and "WNL" are also read as wait and load, as
        // order lock types and quotes write it.
        public static JobType GetJobTypeFromShortCode(string code)
        {
            switch ((code ?? "").Trim().ToUpper())
            {
                case "DEL":
                    return JobType.Delivery;
                case "EXC":
                    return JobType.Exchange;
                case "COL":
                    return JobType.Collection;
                case "REP":
                    return JobType.Reposition;
                case "WL":
                case "W&L":
                case "WNL":
                    return JobType.WaitNLoad;
                case "SER":
                    return JobType.Service;
                case "TNR":
                    return JobType.TippNReturn;
                default:
                    return JobType.Unknown;
            }
        }

        // The type code used in templates (@typecode) and exports.
        public static string GetJobTypeAsString(int type)
        {
            return GetShortCodeJobType(type);
        }

        // The type name used in templates (@typelong) and on the operations screen.
        public static string GetJobTypeAsLongString(int type)
        {
            switch (GetJobType(type))
            {
                case JobType.Delivery:
                    return "Delivery";
                case JobType.Exchange:
                    return "Exchange";
                case JobType.Collection:
                    return "Collection";
                case JobType.Reposition:
                    return "Reposition";
                case JobType.WaitNLoad:
                    return "Wait & Load";
                case JobType.Service:
                    return "Service";
                case JobType.TippNReturn:
                    return "Tipp & Return";
                default:
                    return "";
            }
        }

        // The unit of sale of the job type, looked up by its code. A type without a unit gives null.
        public static UnitOfSale GetUnitOfSaleViaJobType(int type, ZalroniaDataContext dc)
        {
            string code = GetShortCodeJobType(type);
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            return dc.UnitOfSales.FirstOrDefault(a => a.Code == code && a.Deleted == false);
        }

        // The name of the job's payment method; "" for an account job.
        public static string GetJobPaymentType(int? paymentType)
        {
            if (!paymentType.HasValue)
            {
                return "";
            }
            return Enum.IsDefined(typeof(PaymentMethodType), paymentType.Value) ? ((PaymentMethodType)paymentType.Value).ToString() : paymentType.Value.ToString();
        }

        #endregion

        #region Lookups

        public static SkipJob GetSkipJob(long id, ZalroniaDataContext dc)
        {
            return dc.SkipJobs.FirstOrDefault(a => a.Id == id);
        }

        public static SkipJob GetSkipJob(long? id, ZalroniaDataContext dc)
        {
            return id.HasValue ? GetSkipJob(id.Value, dc) : null;
        }

        // Unlike GetSkipJob, a deleted job is not returned.
        public static SkipJob GetSkipJobById(long id, ZalroniaDataContext dc)
        {
            return dc.SkipJobs.FirstOrDefault(a => a.Id == id && a.Deleted == false);
        }

        public static SkipJob GetSkipJobById(long? id, ZalroniaDataContext dc)
        {
            return id.HasValue ? GetSkipJobById(id.Value, dc) : null;
        }

        public static string GetTicketNoFromJobId(long? jobId, ZalroniaDataContext dc)
        {
            if (!jobId.HasValue)
            {
                return "";
            }
            return dc.SkipJobs.Where(a => a.Id == jobId.Value).Select(a => a.TicketNo).FirstOrDefault() ?? "";
        }

        public static long? GetJobIdFromJobTicketNo(string ticketNo, ZalroniaDataContext dc)
        {
            return GetJobIdFromJobTicketNo(ticketNo, null, dc);
        }

        // A live job with the ticket number; failing that, one whose original ticket number
        // (before it was renumbered) matches.
        public static long? GetJobIdFromJobTicketNo(string ticketNo, string originalTicketNo, ZalroniaDataContext dc)
        {
            long? id = null;
            if (!string.IsNullOrEmpty(ticketNo))
            {
                id = dc.SkipJobs.Where(a => a.TicketNo == ticketNo && a.Deleted == false).Select(a => (long?)a.Id).FirstOrDefault();
            }
            if (!id.HasValue && !string.IsNullOrEmpty(originalTicketNo))
            {
                id = dc.SkipJobs.Where(a => a.OriginalTicketNo == originalTicketNo && a.Deleted == false).Select(a => (long?)a.Id).FirstOrDefault();
            }
            return id;
        }

        public static long? GetJobIdFromJobPortalId(long portalJobId, ZalroniaDataContext dc)
        {
            return dc.SkipJobs.Where(a => a.PortalSkipJobId == portalJobId && a.Deleted == false).Select(a => (long?)a.Id).FirstOrDefault();
        }

        public static int? GetSkipJobAccountId(long jobId, ZalroniaDataContext dc)
        {
            return dc.SkipJobs.Where(a => a.Id == jobId).Select(a => a.SkipOrder.AccountId).FirstOrDefault();
        }

        public static int GetVehicleScheduleOrderIdForJob(long jobId, ZalroniaDataContext dc)
        {
            return dc.SkipJobs.Where(a => a.Id == jobId).Select(a => a.VehicleScheduleOrder).FirstOrDefault();
        }

        // The date a job is done: the date of the schedule it is on, else its own date.
        private static DateTime? GetJobDate(SkipJob job)
        {
            return job.VehicleSchedule != null && job.VehicleSchedule.Date.HasValue ? job.VehicleSchedule.Date : job.Date;
        }

        // The live jobs of an order, last first (by schedule or job date, then id).
        private static IQueryable<SkipJob> GetOrderJobsLastFirst(long orderId, ZalroniaDataContext dc)
        {
            return dc.SkipJobs.Where(a => a.OrderId == orderId && a.Deleted == false
                    && a.Status != (int)JobStatusType.Cancelled && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.OpsDeleted)
                .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date)
                .ThenByDescending(a => a.Id);
        }

        public static SkipJob GetLastJobForOrder(long orderId, ZalroniaDataContext dc)
        {
            return GetOrderJobsLastFirst(orderId, dc).FirstOrDefault();
        }

        // The last job of the order created before the given job.
        public static SkipJob GetLastJobForOrderLessThan(long orderId, long jobId, ZalroniaDataContext dc)
        {
            return GetOrderJobsLastFirst(orderId, dc).Where(a => a.Id < jobId).FirstOrDefault();
        }

        public static SkipJob GetLastCompletedJobForOrder(long orderId, ZalroniaDataContext dc)
        {
            return GetOrderJobsLastFirst(orderId, dc).Where(a => a.Status == (int)JobStatusType.Complete).FirstOrDefault();
        }

        private static SkipJob GetLastJobOfTypesForOrder(long orderId, List<int> types, DateTime? date, ZalroniaDataContext dc)
        {
            var jobs = GetOrderJobsLastFirst(orderId, dc).Where(a => types.Contains(a.Type));
            if (date.HasValue)
            {
                DateTime to = date.Value.Date.AddDays(1);
                jobs = jobs.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) < to);
            }
            return jobs.FirstOrDefault();
        }

        // The last delivery of the order on or before the date (any date when null).
        public static SkipJob GetLastDelJobForOrder(long orderId, DateTime? date, ZalroniaDataContext dc)
        {
            return GetLastJobOfTypesForOrder(orderId, new List<int> { (int)JobType.Delivery }, date, dc);
        }

        public static SkipJob GetLastColJobForOrder(long orderId, DateTime? date, ZalroniaDataContext dc)
        {
            return GetLastJobOfTypesForOrder(orderId, new List<int> { (int)JobType.Collection }, date, dc);
        }

        // The job a rental runs from: the last delivery, or exchange and wait and load where the
        // rental settings count them as a start.
        public static SkipJob GetLastDelorExcJobForOrder(long orderId, bool includeExchange, bool includeWaitAndLoad, DateTime? date, ZalroniaDataContext dc)
        {
            var types = new List<int> { (int)JobType.Delivery };
            if (includeExchange)
            {
                types.Add((int)JobType.Exchange);
            }
            if (includeWaitAndLoad)
            {
                types.Add((int)JobType.WaitNLoad);
            }
            return GetLastJobOfTypesForOrder(orderId, types, date, dc);
        }

        // The live jobs of the order's account carrying the customer order number (a job without
        // one carries its order's), on orders of the same product and waste type.
        public static int GetCustomerOrderNoCount(long orderId, string custOrderNo, int? productId, int? wasteTypeId, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(custOrderNo))
            {
                return 0;
            }
            int? accountId = dc.SkipOrders.Where(a => a.Id == orderId).Select(a => a.AccountId).FirstOrDefault();
            return dc.SkipJobs.Count(a => a.Deleted == false
                && (a.CustOrderNo != null && a.CustOrderNo != "" ? a.CustOrderNo : a.SkipOrder.CustOrderNo) == custOrderNo
                && a.Status != (int)JobStatusType.Cancelled && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.OpsDeleted
                && a.SkipOrder.AccountId == accountId && a.SkipOrder.ProductId == productId && a.SkipOrder.WasteTypeId == wasteTypeId);
        }

        // Live jobs of the same order, still to be done, dated after this one.
        public static bool HasFutureAssoicatedJobs(long jobId, ZalroniaDataContext dc)
        {
            var job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null || !job.OrderId.HasValue)
            {
                return false;
            }
            DateTime? jobDate = GetJobDate(job);
            return dc.SkipJobs.Any(a => a.OrderId == job.OrderId && a.Id != job.Id && a.Deleted == false
                && (a.Status == (int)JobStatusType.Active || a.Status == (int)JobStatusType.EnRoute || a.Status == (int)JobStatusType.OnSite || a.Status == (int)JobStatusType.TBC)
                && (jobDate == null || (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) >= jobDate));
        }

        #endregion

        // Texts the numbers of the order that a job is booked in for.
        static partial void SendSkipJobAssignedSMS(SkipJob job, string eta, ZalroniaDataContext dc);

        // Texts the numbers of the order that a job is complete.
        static partial void SendSkipJobCompleteSMS(SkipJob job, ZalroniaDataContext dc);
    }
}
