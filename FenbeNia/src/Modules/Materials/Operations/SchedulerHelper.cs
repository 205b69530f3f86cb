/*
 * Serves a materials job scheduler screen. GetData narrows MaterialJobs with a chain of optional
 * LINQ conditions, projects at most 350 rows, and groups them into SchedulerVM groups, each
 * holding a nested list of jobs. GetJobData builds the detail view for one job, with totals for
 * the order item of its first product. Most of the other methods change a single job (time, date
 * or outlet): they load it, edit fields, set LastModified/LastModifiedBy, call SubmitChanges and
 * then write an audit entry through LoggedDataHelper. Vehicle assignment and deletion are handed
 * to OperationsHelper and JobHelper, and all state lives in the data context passed in.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using FenbeNia.Lookups;
using FenbeNia.Messaging;
using FenbeNia.Models.Modules.Materials.Operations;
using Zalronia.Core;
using Zalronia.DataBase;

// ReSharper disable once CheckNamespace
namespace FenbeNia.Modules.Materials.Operations
{
    public class SchedulerHelper
    {
        /// <summary>
        /// Filter inputs for GetData. The string fields hold codes or numbers that are resolved to
        /// ids, and an empty or whitespace value leaves that filter off.
        /// </summary>
        public class SchedulerParamaters
        {
            /// <summary>
            /// Parsed with ToNullDateTime; when that yields null, no date filter is applied.
            /// </summary>
            public string Date { get; set; }
            /// <summary>
            /// Searches four text fields, and also decides which status filter applies.
            /// </summary>
            public string SearchText { get; set; }
            public string Account { get; set; }
            public string Address { get; set; }
            public string Outlet { get; set; }
            /// <summary>
            /// Name of a JobStatusType member, used only when SearchText is given; a name that is
            /// not a member makes Enum.Parse throw.
            /// </summary>
            public string Status { get; set; }
            public string Product { get; set; }
            public bool ShowAdjustedToSiteTime { get; set; }
            public int? UserCompanyId { get; set; }
            /// <summary>
            /// Chooses whether the company check uses the job's outlet or the order's account.
            /// </summary>
            public bool RetrieveCompanyViaOutletForMaterials { get; set; }
            public bool HasUserOutlets { get; set; }
            /// <summary>
            /// Read only when HasUserOutlets is true, and must be non-null then.
            /// </summary>
            public List<int> UserOutlets { get; set; }
        }

        /// <summary>
        /// Time holds minutes since midnight as a numeric string, the same unit as
        /// SchedulerVM.CurrentTimeInMinute.
        /// </summary>
        public class UpdateJobTimeParamaters
        {
            public long Id { get; set; }
            public string Time { get; set; }
        }

        /// <summary>
        /// Builds one deferred IQueryable. Each Where adds a condition that is translated to SQL,
        /// and nothing runs until ToList after the projection.
        /// </summary>
        public static SchedulerVM GetData(SchedulerParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            var vm = new SchedulerVM();

            var database = dc.MaterialJobs.Where(a => a.Deleted == false && a.Status != (int)JobStatusType.Cancelled);

            // Without search text, Complete and Logged jobs are hidden as well, so the board shows
            // open work. With search text they stay visible and can instead be narrowed by Status.
            if (string.IsNullOrWhiteSpace(paramaters.SearchText))
            {
                database = database.Where(a => a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.Logged);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(paramaters.Status))
                {
                    // Converts the name to its integer column value, e.g. "Booked" becomes
                    // (int)JobStatusType.Booked.
                    var statusId = (int)(JobStatusType)System.Enum.Parse(typeof(JobStatusType), paramaters.Status);
                    database = database.Where(a => a.Status == statusId);
                }
            }

            var date = paramaters.Date.ToNullDateTime();
            if (date != null)
            {
                // A scheduled job is matched on its vehicle schedule's date, otherwise on its own
                // date; the time of day is ignored in both cases.
                database = database.Where(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date.Value.Date == date : a.Date.Value.Date == date);
            }
            if (!string.IsNullOrWhiteSpace(paramaters.Account))
            {
                // When the lookup returns null, this filter is skipped rather than matching
                // nothing, so an unrecognised account number widens the result instead of emptying
                // it; the address, outlet and product filters below behave the same way.
                var accountId = AccountHelper.GetAccountIdFromAccountNo(paramaters.Account, dc);
                if (accountId != null)
                {
                    database = database.Where(a => a.MaterialOrder.AccountId == accountId);
                }
            }
            if (!string.IsNullOrWhiteSpace(paramaters.Address))
            {
                var addressId = AddressHelper.GetAddressIdFromAddressNo(paramaters.Address, dc);
                if (addressId != null)
                {
                    database = database.Where(a => a.MaterialOrder.AddressId == addressId);
                }
            }
            if (!string.IsNullOrWhiteSpace(paramaters.Outlet))
            {
                var outletId = OutletHelper.GetOutletIdFromCode(paramaters.Outlet, dc);
                if (outletId != null)
                {
                    database = database.Where(a => a.OutletId == outletId);
                }
            }
            if (!string.IsNullOrWhiteSpace(paramaters.Product))
            {
                var productId = ProductHelper.GetProductIdFromCode(paramaters.Product, dc);
                if (productId != null)
                {
                    // Only non-deleted items count when matching a product.
                    database = database.Where(a => a.MaterialJobItems.Any(j => j.Deleted == false && j.ProductId == productId));
                }
            }

            if (paramaters.UserCompanyId != null)
            {
                if (paramaters.RetrieveCompanyViaOutletForMaterials)
                {
                    // Jobs with no outlet, or whose outlet has no company, pass; only jobs whose
                    // outlet has a different company are excluded.
                    database = database.Where(a => a.Outlet != null && a.Outlet.CompanyId != null ? a.Outlet.CompanyId == paramaters.UserCompanyId : true);
                }
                else
                {
                    // Jobs whose order has no account pass; only a different account company
                    // excludes a job.
                    database = database.Where(a => a.MaterialOrder.Account != null ? a.MaterialOrder.Account.CompanyId == paramaters.UserCompanyId : true);
                }
            }

            if (!string.IsNullOrWhiteSpace(paramaters.SearchText))
            {
                // Substring match on any of the four fields; a hit in one field is enough.
                database = database.Where(a =>
                a.MaterialOrder.DeliveryAddressLine1.Contains(paramaters.SearchText) ||
                a.MaterialOrder.DeliveryAddressName.Contains(paramaters.SearchText) ||
                a.MaterialOrder.DeliveryAddressPostcode.Contains(paramaters.SearchText) ||
                a.TicketNo.Contains(paramaters.SearchText));
            }

            if (paramaters.HasUserOutlets)
            {
                // The Contains call on the list becomes an SQL IN list of the user's outlet ids.
                database = database.Where(a => a.OutletId != null && paramaters.UserOutlets.Contains(a.OutletId.Value));
            }

            // DateTime and Vehicle prefer the vehicle schedule, then fall back to the job's date
            // and the weighbridge vehicle. Qty treats null item quantities as zero. FirstItem is
            // the first non-deleted item with a product, or null when there is none. The 350 cap
            // applies to jobs before grouping.
            var dbResults = database.Select(a => new SchedulerVM.JobDatabaseExtract
            {
                Id = a.Id,
                TicketNo = a.TicketNo,
                DateTime = a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date,
                AccountCode = a.MaterialOrder.Account != null ? a.MaterialOrder.Account.AccountNo : "",
                DeliveryName = a.MaterialOrder.DeliveryAddressName,
                DeliveryLine1 = a.MaterialOrder.DeliveryAddressLine1,
                DeliveryPostcode = a.MaterialOrder.DeliveryAddressPostcode,
                OrderNo = a.MaterialOrder.OrderNo.ToString(),
                OrderId = a.MaterialOrder.Id,
                Outlet = a.Outlet != null ? a.Outlet.Code : "",
                OutletId = a.OutletId,
                Area = a.MaterialOrder.AreaCode != null ? a.MaterialOrder.AreaCode.Code : "",
                Zone = a.MaterialOrder.Zone != null ? a.MaterialOrder.Zone.Code : "",
                ZoneId = a.MaterialOrder.ZoneId,
                Qty = a.MaterialJobItems.Sum(c => c.Qty ?? 0),
                ShortNotes = a.ShortNotes == null ? "" : a.ShortNotes,
                Notes = a.Notes == null ? "" : a.Notes,
                Time = a.Time,
                TimeEstZoneRate = a.TimeEstZoneRate,
                EstTimeOverride = a.EstTimeOverride,
                AddressId = a.MaterialOrder.AddressId,
                AccountId = a.MaterialOrder.AccountId,
                Vehicle = a.VehicleSchedule != null && a.VehicleSchedule.Vehicle != null ? a.VehicleSchedule.Vehicle.Registration : a.WeighbridgeJob != null && a.WeighbridgeJob.Vehicle != null ? a.WeighbridgeJob.Vehicle.Registration : "",
                Loads = 1,
                StatusId = a.Status,
                StatusMobileIn = a.StatusMobile,
                MobileReceived = a.MobileReceived,
                IsCashJobValue = a.MaterialOrder.CashSale,
                CustomerOrderNo = a.CustOrderNo,
                VehicleTypeCode = a.VehicleType != null ? a.VehicleType.Code : "",
                FirstItem = a.MaterialJobItems.Where(b => b.Product != null && b.Deleted == false).Select(b => new SchedulerVM.JobDatabaseExtract.MaterialJobFirstItem
                {
                    MaterialOrderItemId = b.MaterialOrderItemId,
                    Product = b.Product.Code,
                    ProductDescription = b.Product.Description,
                    UnitOfSaleCode = b.UnitOfSale.Code
                }).FirstOrDefault()

            }).Take(350).ToList();

            // The query above applies this filter before the 350-row cap, and it is repeated here
            // in memory. Jobs with no outlet are dropped
            // here. UserOutlets must be set whenever HasUserOutlets is true.
            if (paramaters.HasUserOutlets)
            {
                dbResults = dbResults.Where(a => a.OutletId != null ? paramaters.UserOutlets.Contains(a.OutletId.Value) : false).ToList();
            }

            // Groups in memory. Jobs on the same order with the same first order item, product and
            // delivery details form one group; e.g. three jobs on one order whose first items
            // share a product, with Qty 10, 10 and 5, give TotalJobs 3 and TotalQty 25. The
            // FirstItem?. keys let jobs with no product item group together under null product
            // fields.
            var items = dbResults.GroupBy(a => new { a.OrderId, a.FirstItem?.MaterialOrderItemId, a.AccountCode, a.DeliveryName, a.DeliveryLine1, a.DeliveryPostcode, a.OrderNo, a.Outlet, a.OutletId, a.Area, a.Zone, a.ZoneId, a.ShortNotes, a.Notes, a.AddressId, a.AccountId, a.IsCashJobValue, a.CustomerOrderNo, a.FirstItem?.Product, a.FirstItem?.ProductDescription, a.FirstItem?.UnitOfSaleCode, a.VehicleTypeCode }).Select(g => new SchedulerVM.GroupItem
            {

                AccountCode = g.Key.AccountCode,
                DeliveryName = g.Key.DeliveryName,
                DeliveryLine1 = g.Key.DeliveryLine1,
                DeliveryPostcode = g.Key.DeliveryPostcode,
                OrderNo = g.Key.OrderNo,
                OrderId = g.Key.OrderId,
                Outlet = g.Key.Outlet,
                OutletId = g.Key.OutletId,
                Area = g.Key.Area,
                Zone = g.Key.Zone,
                ZoneId = g.Key.ZoneId,
                ShortNotes = g.Key.ShortNotes,
                Notes = g.Key.Notes,
                AddressId = g.Key.AddressId,
                AccountId = g.Key.AccountId,
                CashSale = g.Key.IsCashJobValue,
                CustomerOrderNo = g.Key.CustomerOrderNo,
                Product = g.Key.Product,
                ProductDescription = g.Key.ProductDescription,
                TotalJobs = g.Count(),
                TotalQty = g.Sum(a => a.Qty),
                UnitOfSaleCode = g.Key.UnitOfSaleCode,
                VehicleTypeCode = g.Key.VehicleTypeCode,
                Jobs = g.Select(j => new SchedulerVM.GroupItem.Item
                {
                    Id = j.Id,
                    TicketNo = j.TicketNo,
                    Time = j.Time,
                    TimeEstZoneRate = j.TimeEstZoneRate,
                    ShowAdjustedToSiteTime = paramaters.ShowAdjustedToSiteTime,
                    TimeOnSite = j.TimeOnSite,
                    Qty = j.Qty,
                    StatusId = j.StatusId,
                    StatusMobileIn = j.StatusMobileIn,
                    MobileReceived = j.MobileReceived,
                    EstTimeOverride = j.EstTimeOverride,
                    Vehicle = j.Vehicle,
                    Product = j.Product
                }).ToList()

            }).ToList();

            vm.GroupItems = items;

            // Minutes since midnight on the server's local clock, e.g. 14:05 gives "845".
            vm.CurrentTimeInMinute = ((System.DateTime.Now.Hour * 60) + System.DateTime.Now.Minute).ToString();

            return vm;
        }

        /// <summary>
        /// Only jobs that are Available, Booked, Loaded or GateIn are changed. Other statuses, an
        /// unknown id, null parameters or an empty time do nothing.
        /// </summary>
        public static void UpdateJobTime(UpdateJobTimeParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            if (paramaters != null && !string.IsNullOrWhiteSpace(paramaters.Time))
            {
                var dbItem = dc.MaterialJobs.FirstOrDefault(a => a.Id == paramaters.Id);
                if (dbItem != null && (dbItem.Status == (int)JobStatusType.Available || dbItem.Status == (int)JobStatusType.Booked || dbItem.Status == (int)JobStatusType.Loaded || dbItem.Status == (int)JobStatusType.GateIn))
                {
                    var t = new System.DateTime();
                    t = t.AddMinutes(System.Convert.ToDouble(paramaters.Time));

                    // Zero-pads to two digits, so "75" gives "01:15:00".
                    var hour = t.Hour > 9 ? t.Hour.ToString() : "0" + t.Hour.ToString();
                    var minute = t.Minute > 9 ? t.Minute.ToString() : "0" + t.Minute.ToString();

                    dbItem.Time = $"{hour}:{minute}:00";
                    // Rebuilds Date from its own short date string plus the new time, so the day
                    // is kept and only the time is replaced. The current culture must parse its
                    // own short date format, and Date must already have a value.
                    dbItem.Date = System.Convert.ToDateTime($"{dbItem.Date.Value.ToShortDateString()} {dbItem.Time}");

                    // Recalculated after the time changes and before saving, so the derived
                    // estimate fields are stored by the same SubmitChanges.
                    dbItem = MaterialJobHelper.CalculateTimeEstimateFields(dbItem, "", "", dc);

                    dbItem.LastModified = System.DateTime.Now;
                    dbItem.LastModifiedBy = user;
                    dc.SubmitChanges();

                    // Logged only after the save succeeds.
                    LoggedDataHelper.Log(LogAction.WeighingTickets, $"Material Job Item TicketNo: {dbItem.TicketNo} time updated to {dbItem.Time}", dbItem.MaterialOrder.AccountId, dbItem.MaterialOrder.AddressId, dbItem.Id.ToString(), LogType.MATERIALSBOOKING, dc);
                }
            }
        }


        /// <summary>
        /// Precondition: id must match an existing job, because the lookup result is dereferenced
        /// straight away.
        /// </summary>
        public static SchedulerVM.JobData GetJobData(int id, string trackingUrl, bool advancedMapping, string user, ZalroniaDataContext dc)
        {
            var data = dc.MaterialJobs.FirstOrDefault(a => a.Id == id);

            // Coordinates come from the job, then the order, then the order's address, with zero
            // treated as missing; e.g. job latitude 0 and order latitude 51.5 give 51.5. Item Qty
            // prefers QtyRecorded over the booked Qty.
            var item = new SchedulerVM.JobData
            {
                Id = data.Id,
                TicketNo = data.TicketNo,
                DateTime = data.VehicleSchedule != null ? data.VehicleSchedule.Date.Value : data.Date,
                AccountCode = data.MaterialOrder.Account != null ? data.MaterialOrder.Account.AccountNo : "",
                AccountName = data.MaterialOrder.Account != null ? data.MaterialOrder.Account.Name : "",
                DeliveryAddressNo = data.MaterialOrder.DeliveryAddressNo,
                DeliveryName = data.MaterialOrder.DeliveryAddressName,
                DeliveryLine1 = data.MaterialOrder.DeliveryAddressLine1,
                DeliveryLine2 = data.MaterialOrder.DeliveryAddressLine2,
                DeliveryLine3 = data.MaterialOrder.DeliveryAddressLine3,
                DeliveryLine4 = data.MaterialOrder.DeliveryAddressLine4,
                DeliveryPostcode = data.MaterialOrder.DeliveryAddressPostcode,
                OrderNo = data.MaterialOrder.OrderNo.ToString(),
                OrderId = data.MaterialOrder.Id,
                Outlet = data.Outlet != null ? data.Outlet.Code : "",
                OutletId = data.OutletId,
                Area = data.MaterialOrder.AreaCode != null ? data.MaterialOrder.AreaCode.Code : "",
                Zone = data.MaterialOrder.Zone != null ? data.MaterialOrder.Zone.Code : "",
                ZoneId = data.MaterialOrder.ZoneId,
                TotalQty = data.Qty,
                ShortNotes = data.ShortNotes,
                Notes = data.Notes,
                NotesPrivate = data.NotesPrivate,
                Time = data.Time,
                TimeEstZoneRate = data.TimeEstZoneRate,
                EstTimeOverride = data.EstTimeOverride,
                AddressId = data.MaterialOrder.AddressId,
                AccountId = data.MaterialOrder.AccountId,
                Vehicle = data.VehicleSchedule != null && data.VehicleSchedule.Vehicle != null ? data.VehicleSchedule.Vehicle.Registration : data.WeighbridgeJob != null && data.WeighbridgeJob.Vehicle != null ? data.WeighbridgeJob.Vehicle.Registration : "",
                Loads = 1,
                StatusId = data.Status,
                StatusMobileIn = data.StatusMobile,
                MobileReceived = data.MobileReceived,
                IsCashJobValue = data.MaterialOrder.CashSale,
                CustomerOrderNo = data.CustOrderNo,
                ContactName = data.MaterialOrder.ContactName,
                ContactEmail = data.MaterialOrder.ContactEmail,
                ContactTel = data.MaterialOrder.ContactTel,
                Latitude = (data.Latitude ?? 0m) != 0m ? data.Latitude : (data.MaterialOrder.Latitude ?? 0m) != 0m ? data.MaterialOrder.Latitude : data.MaterialOrder.Address.Latitude,
                Longitude = (data.Longitude ?? 0m) != 0m ? data.Longitude : (data.MaterialOrder.Longitude ?? 0m) != 0m ? data.MaterialOrder.Longitude : data.MaterialOrder.Address.Longitude,
                VehicleTypeCode = data.VehicleType != null ? data.VehicleType.Code : "",
                Items = data.MaterialJobItems.Where(a => a.Deleted == false && a.ProductId != null).Select(a => new SchedulerVM.JobData.JobItem
                {
                    Id = a.Id,
                    MaterialOrderItemId = a.MaterialOrderItemId,
                    Product = a.Product.Code,
                    ProductDescription = a.Product.Description,
                    Unit = a.UnitOfSale.Code,
                    UnitOfSale = a.UnitOfSale.Description,
                    Qty = a.QtyRecorded != null ? a.QtyRecorded : a.Qty
                }).ToList()
            };

            // CanTrackingMap is set only when a tracking URL is given, advanced mapping is on, and
            // the job's scheduled vehicle is tracking; otherwise it keeps its default.
            if (!string.IsNullOrEmpty(trackingUrl) & advancedMapping && data.VehicleSchedule != null && data.VehicleSchedule.Vehicle != null && data.VehicleSchedule.Vehicle.IsTracking)
            {
                item.CanTrackingMap = true;
            }

            // Totals cover every non-deleted job on the order item of this job's first product
            // item, not just this job. Complete jobs count as complete and Logged jobs as
            // dispatched.
            var orderItemId = data.MaterialJobItems.Where(a => a.Product != null).Select(a => a.MaterialOrderItemId).FirstOrDefault();
            if (orderItemId != null)
            {
                // The nullable Sum yields null when no rows match, so ?? 0 turns an empty set into
                // zero.
                item.QuantityComplete = dc.MaterialJobItems.Where(t => t.MaterialOrderItemId == orderItemId && t.MaterialJob.Status == (int)JobStatusType.Complete && t.MaterialJob.Deleted == false).Sum(t => t.Qty) ?? 0;
                item.QuantityDispatched = dc.MaterialJobItems.Where(t => t.MaterialOrderItemId == orderItemId && t.MaterialJob.Status == (int)JobStatusType.Logged && t.MaterialJob.Deleted == false).Sum(t => t.Qty) ?? 0;

                item.LoadsComplete = dc.MaterialJobItems.Count(t => t.MaterialOrderItemId == orderItemId && t.MaterialJob.Deleted == false && t.MaterialJob.Status == (int)JobStatusType.Complete);
                item.LoadsDispatched = dc.MaterialJobItems.Count(t => t.MaterialOrderItemId == orderItemId && t.MaterialJob.Deleted == false && t.MaterialJob.Status == (int)JobStatusType.Logged);
            }
            else
            {
                item.QuantityComplete = 0;
                item.QuantityDispatched = 0;
                item.LoadsComplete = 0;
                item.LoadsDispatched = 0;
            }

            return item;
        }

        /// <summary>
        /// Returns a message for the screen. A scheduleId of zero or less returns before
        /// OperationsHelper is called.
        /// </summary>
        public static string SetJobVehicle(int id, int scheduleId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (scheduleId > 0)
            {
                // The assignment and its refusal reason are decided inside
                // OperationsHelper.ScheduleJob; this method only turns the result into text.
                var assignedOut = OperationsHelper.ScheduleJob(id, scheduleId, OperationJobType.MATERIALS, null, true, "", new OperationsHelper.JobScheduleQuestionAnswers(), user, false, false, dc, mc);
                if (assignedOut.Assigned)
                {
                    return "Vehicle has been assigned";
                }
                else
                {
                    return "Vehicle has not been assigned, " + assignedOut.Message;
                }
            }
            else
            {
                return "Not assigned, no vehicle schedule";
            }
        }

        /// <summary>
        /// The reason text is first mapped to a cancellation id. An empty message from OpsDeleteJob
        /// is treated as success, and any other message is passed back as it is.
        /// </summary>
        public static string DeleteJob(int id, string ticketNo, string reason, string notes, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext store)
        {
            var deleteOut = JobHelper.OpsDeleteJob(id, OperationJobType.MATERIALS, CancellationTypeHelper.GetCancellationIdFromString(reason, dc), notes, user, store, dc);
            if (string.IsNullOrWhiteSpace(deleteOut.Message))
            {
                return $"Job {ticketNo} is now deleted";
            }
            else
            {
                return deleteOut.Message;
            }
        }

        /// <summary>
        /// Returns "" in every case, and an unknown job id changes nothing. The outlet becomes
        /// whatever GetOutletFromCode returns for the given code.
        /// </summary>
        public static string SetJobOutlet(int id, string outlet, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var dbItem = dc.MaterialJobs.FirstOrDefault(a => a.Id == id);
            if (dbItem != null)
            {
                // The old code is captured before the change so the audit entry can show both
                // values.
                var preValue = dbItem.Outlet != null ? dbItem.Outlet.Code : "";
                dbItem.Outlet = OutletHelper.GetOutletFromCode(outlet, dc);
                dbItem.LastModified = System.DateTime.Now;
                dbItem.LastModifiedBy = user;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.WeighingTickets, $"Material Ticket No: {dbItem.TicketNo} outlet changed from '{preValue}', to '{outlet}'", dbItem.MaterialOrder.AccountId, dbItem.MaterialOrder.AddressId, dbItem.Id.ToString(), LogType.MATERIALSBOOKING, dc);
            }

            return "";
        }

        /// <summary>
        /// Permission is decided by the caller through allowUnAssign. A refusal returns an object
        /// with only CancelledReason set and skips OperationsHelper entirely.
        /// </summary>
        public static OperationsHelper.JobUnassignedOut UnAssignVehicle(int id, bool allowUnAssign, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (!allowUnAssign)
            {
                return new OperationsHelper.JobUnassignedOut
                {
                    CancelledReason = "You do not have permission to unassign a job"
                };
            }
            else
            {
                return OperationsHelper.UnAssignJob(id, OperationJobType.MATERIALS, "", false, user, dc, mc);
            }
        }

        /// <summary>
        /// Five short-date strings in the current culture: today and the following four days.
        /// </summary>
        public static List<string> GetNextDates()
        {
            var list = new List<string>();
            for (var i = 0; i < 5; i++)
            {
                list.Add(System.DateTime.Now.AddDays(i).ToShortDateString());
            }
            return list;
        }

        /// <summary>
        /// The whole Date value is replaced with the parsed date, so its time of day becomes
        /// whatever the string holds (midnight if it has none). The separate Time field is not
        /// touched. An empty date, or an unknown id, does nothing.
        /// </summary>
        public static string ChangeDate(int id, string date, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(date))
            {
                var dbItem = dc.MaterialJobs.FirstOrDefault(a => a.Id == id);
                if (dbItem != null)
                {
                    // Reads Date.Value, so the job must already have a date.
                    var preValue = dbItem.Date.Value.ToShortDateString();
                    dbItem.Date = System.Convert.ToDateTime(date);
                    dbItem.LastModified = System.DateTime.Now;
                    dbItem.LastModifiedBy = user;
                    dc.SubmitChanges();

                    LoggedDataHelper.Log(LogAction.WeighingTickets, $"Material Ticket No: {dbItem.TicketNo} Date switched from '{preValue}' to '{dbItem.Date.Value.ToShortDateString()}'", dbItem.MaterialOrder.AccountId, dbItem.MaterialOrder.AddressId, dbItem.Id.ToString(), LogType.MATERIALSBOOKING, dc);
                }
            }

            return "";
        }

        /// <summary>
        /// Shifts a date string by change days, where a negative value moves back; e.g. change -1
        /// gives the previous day. A null or empty input is returned unchanged, and an unparsable
        /// one makes Convert.ToDateTime throw.
        /// </summary>
        public static string GetDateValue(string date, int change)
        {
            if (!string.IsNullOrEmpty(date))
            {
                var dtmDate = System.Convert.ToDateTime(date);
                dtmDate = dtmDate.AddDays(change);
                return dtmDate.ToShortDateString();
            }
            else return date;
        }

    }
}
