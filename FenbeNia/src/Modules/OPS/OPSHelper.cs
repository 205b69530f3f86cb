/*
 * Static entry points for an operations screen that turn request objects into calls on
 * per-job-type helpers and shape the results for the screen. Most methods switch on
 * OperationJobType and forward to SkipJobHelper, MaterialJobHelper or RMCJobHelper. Types a method
 * does not handle fall through to null, an empty result or no action. Every query runs on the
 * ZalroniaDataContext passed in, and the message context is passed on to calls that notify
 * vehicles. GetFilters builds the FilterDataItem lists that the client returns inside the
 * parameter objects, and GetTickets and GetVehicleSchedules read them back as id lists. Date
 * strings are parsed with Convert.ToDateTime and written with ToShortDateString, so both follow
 * the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Lookups;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;
using Common = FenbeNia;

namespace FenbeNia.Modules.OPS
{
    public class OPSHelper
    {
        /// <summary>
        /// Request for GetTickets: a date range as text, one include flag per order type, free-text
        /// filters and the filter lists that come back from GetFilters.
        /// </summary>
        public class OperationsParamaters
        {
            public OperationJobType OpsType { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public bool IncludeDelivery { get; set; }
            public bool IncludeExchange { get; set; }
            public bool IncludeCollection { get; set; }
            public bool IncludeWaitNLoad { get; set; }
            public bool IncludeReposition { get; set; }
            public bool IncludeService { get; set; }
            public string SearchText { get; set; }
            public string Address { get; set; }
            public string Account { get; set; }
            public OperationsHelper.OperationsSearchParams SearchParams { get; set; }

            /// <summary>
            /// Every list and SearchParams is created here, so a new instance holds empty lists
            /// rather than null. GetTickets calls Where on these lists without null checks.
            /// </summary>
            public OperationsParamaters()
            {
                SearchParams = new OperationsHelper.OperationsSearchParams();
                Products = new List<FilterDataItem>();
                Zones = new List<FilterDataItem>();
                Areas = new List<FilterDataItem>();
                Outlets = new List<FilterDataItem>();
                ProductGroups = new List<FilterDataItem>();
                UserLocations = new List<FilterDataItem>();
                OrderItems = new List<OperationsHelper.OrderByItem>();
            }

            public List<FilterDataItem> Products { get; set; }
            public List<FilterDataItem> Zones { get; set; }
            public List<FilterDataItem> Areas { get; set; }
            public List<FilterDataItem> Outlets { get; set; }
            public List<FilterDataItem> ProductGroups { get; set; }
            public List<FilterDataItem> UserLocations { get; set; }
            public List<OperationsHelper.OrderByItem> OrderItems { get; set; }
        }

        /// <summary>
        /// Request for GetVehicleSchedules. Date is a single day as text. Every item in
        /// VehicleTypes and Vehicles is used by Id, whatever its Checked flag.
        /// </summary>
        public class OperationsScheduleParamaters
        {
            public OperationJobType OpsType { get; set; }
            public string Date { get; set; }
            public bool HideExternalVehicles { get; set; }
            public bool OrderByJobCount { get; set; }
            public List<FilterDataItem> VehicleTypes { get; set; }
            public List<FilterDataItem> Vehicles { get; set; }

            public OperationsScheduleParamaters()
            {
                VehicleTypes = new List<FilterDataItem>();
                Vehicles = new List<FilterDataItem>();
            }
        }

        public class GetTicketResult
        {
            public List<OperationsHelper.JobItem> Items { get; set; }
        }
        /// <summary>
        /// Turns the checked filter items into id lists and the include flags into numeric
        /// order-type codes, then searches only for Skip. For Material and any other type the
        /// result holds an empty Items list.
        /// </summary>
        public static GetTicketResult GetTickets(OperationsParamaters paramaters, int? companyId, bool retrieveCompanyViaOutletForSkip, ZalroniaDataContext dc)
        {
            GetTicketResult ret = new GetTicketResult();
            ret.Items = new List<OperationsHelper.JobItem>();

            // Only items with Checked true count. If nothing is checked the list is empty and goes
            // to the search as it is.
            List<int> productIds = paramaters.Products.Where(a => a.Checked).Select(a => a.Id).ToList();
            // A fixed list of product status values, 0 and 3. It is not taken from the parameters.
            List<int> productStatus = new List<int>() { 0, 3 };
            List<int> outletIds = paramaters.Outlets.Where(a => a.Checked).Select(a => a.Id).ToList();
            List<int> zoneIds = paramaters.Zones.Where(a => a.Checked).Select(a => a.Id).ToList();
            List<int> areaIds = paramaters.Areas.Where(a => a.Checked).Select(a => a.Id).ToList();
            List<int> locationIds = paramaters.UserLocations.Where(a => a.Checked).Select(a => a.Id).ToList();
            List<int> productTypeIds = paramaters.ProductGroups.Where(a => a.Checked).Select(a => a.Id).ToList();
            // Stays empty and is passed to the search unchanged.
            List<int> statusIds = new List<int>();

            // Codes follow the order of the if blocks: Delivery 0, Exchange 1, Collection 2,
            // Reposition 3, WaitNLoad 4, Service 5. For example, IncludeDelivery and
            // IncludeCollection set gives [0, 2]. Reposition gets 3 although WaitNLoad is declared
            // before it in the class.
            List<int> orderTypesIds = new List<int>();              
            if (paramaters.IncludeDelivery)
            {
                orderTypesIds.Add(0);
            }
            if (paramaters.IncludeExchange)
            {
                orderTypesIds.Add(1);
            }
            if (paramaters.IncludeCollection)
            {
                orderTypesIds.Add(2);
            }
            if (paramaters.IncludeReposition)
            {
                orderTypesIds.Add(3);
            }
            if (paramaters.IncludeWaitNLoad)
            {
                orderTypesIds.Add(4);
            }
            if (paramaters.IncludeService)
            {
                orderTypesIds.Add(5);
            }

            // Both lists stay empty and are passed to the search unchanged.
            List<int> blockedOrderTypeActive = new List<int>();
            List<int> excludeBlockingJobsByStatus = new List<int>();

            switch (paramaters.OpsType)
            {
                case OperationJobType.Skip:
                    // The arguments are positional and must match the GetJobsMultiSearch
                    // signature. The literal null, false, true and empty-string values fill
                    // positions this screen does not set.
                    ret.Items.AddRange(SkipJobHelper.GetJobsMultiSearch(paramaters.FromDate, paramaters.ToDate, productStatus, statusIds, zoneIds, areaIds, productIds, productTypeIds, outletIds, 
                        null, orderTypesIds, paramaters.OrderItems, "", "", paramaters.SearchText, paramaters.Address, paramaters.Account, false, blockedOrderTypeActive, 
                        companyId, retrieveCompanyViaOutletForSkip, false, true, dc, excludeBlockingJobsByStatus));
                    break;
                // No search runs for Material, so Items is returned empty.
                case OperationJobType.Material:
                    break;
            }

            return ret;
        }

        public class GetVehicleSchedulesResult
        {
            public List<OperationsHelper.OperationsOut> Items { get; set; }
        }

        /// <summary>
        /// Builds one query of active, undeleted schedules for the requested date. It narrows the
        /// query by job type and filters, projects each schedule to OperationsOut, attaches the
        /// scheduled jobs and then sorts. Scheduled jobs are loaded only for Skip.
        /// </summary>
        public static GetVehicleSchedulesResult GetVehicleSchedules(OperationsScheduleParamaters paramaters, bool useVehicleFleetNo, int? userCompanyId, List<int> allUserCompanyIds, 
            bool showLastJobBinType, ZalroniaDataContext dc)
        {
            GetVehicleSchedulesResult ret = new GetVehicleSchedulesResult();

            // Unlike GetTickets, every listed Id is used and Checked is ignored.
            List<int> vehicleIds = paramaters.Vehicles.Select(a => a.Id).ToList();
            List<int> vehicleTypeIds = paramaters.VehicleTypes.Select(a => a.Id).ToList();

            ret.Items = new List<OperationsHelper.OperationsOut>();

            // A schedule is dropped when its vehicle has an undeleted blocking event for that day.
            // An event with DateTo covers Date through DateTo inclusive: Date on the 3rd and
            // DateTo on the 5th blocks the 3rd, 4th and 5th. An event without DateTo blocks only
            // its own Date.
            var items = dc.VehicleSchedules.Where(a =>
            a.Deleted == false
            && a.Active == true
            && (a.Date == Convert.ToDateTime(paramaters.Date))
            && a.VehicleId != null
            && a.Vehicle.OnStop == false
            && a.Vehicle.Deleted == false
            && !(a.Vehicle.VehicleEvents.Any(e => e.BlocksSchedule
             && e.Deleted == false
             && (e.DateTo.HasValue
              ? (e.Date <= a.Date && e.DateTo >= a.Date)
              : (e.Date == a.Date)))));

            // Skip needs ScheduleSkips and RMConcrete needs ScheduleRMC. Every other type,
            // Material included, needs ScheduleMaterials.
            if(paramaters.OpsType == OperationJobType.Skip)
            {
                items = items.Where(a => a.Vehicle.ScheduleSkips == true);
            }else if(paramaters.OpsType == OperationJobType.RMConcrete)
            {
                items = items.Where(a => a.Vehicle.ScheduleRMC == true);
            }
            else
            {
                items = items.Where(a => a.Vehicle.ScheduleMaterials == true);
            }

            // An empty vehicle list applies no vehicle filter.
            if (vehicleIds.Any())
            {
                items = items.Where(a => vehicleIds.Contains(a.VehicleId.Value));
            }

            if (paramaters.HideExternalVehicles)
            {
                // Keeps only vehicles marked Internal.
                items = items.Where(a => a.Vehicle != null ? a.Vehicle.Internal == true : true);
            }

            if (vehicleTypeIds.Any())
            {
                // While any type filter is set, schedules whose vehicle has no VehicleTypeId are
                // left out.
                items = items.Where(w => w.Vehicle != null && w.Vehicle.VehicleTypeId.HasValue ? vehicleTypeIds.Contains(w.Vehicle.VehicleTypeId.Value) : false);
            }

            // The Vehicle text is FleetNo when useVehicleFleetNo is set and FleetNo is not empty,
            // otherwise Registration. For example, useVehicleFleetNo true with FleetNo "" gives
            // Registration. Driver is the schedule's driver, else the vehicle's default driver,
            // else "". OldestQueuedMessageDateTime is filled only when the queued count is above
            // zero. ItemViewState is always "Open".
            ret.Items = items.Select(a => new OperationsHelper.OperationsOut()
            {
                VehicleScheduleId = a.Id,
                Schedule = new VehicleScheduleHelper.ScheduleDetails()
                {
                    DateRaw = a.Date,
                    Vehicle = a.VehicleId.HasValue ? (useVehicleFleetNo ? a.Vehicle.FleetNo != "" ? a.Vehicle.FleetNo : a.Vehicle.Registration : a.Vehicle.Registration) : "no vehicle",
                    VehicleId = a.VehicleId,
                    Driver = a.Driver != null ? a.Driver.Name : (a.VehicleId.HasValue && a.Vehicle.DefaultDriverId.HasValue ? a.Vehicle.Driver.Name : ""),
                    IsMobile = a.Vehicle != null ? a.Vehicle.IsMobile : false,
                    IsTracking = a.Vehicle != null ? a.Vehicle.IsTracking : false,
                    MobileDeviceIdentifier = a.Vehicle.HandheldDeviceIdentifier,
                    MobileNumber = a.VehicleId.HasValue ? a.Vehicle.MobileNumber : "",
                    VehicleType = a.VehicleId.HasValue ? (a.Vehicle.VehicleType != null ? a.Vehicle.VehicleType.Description : "") : "",
                    OldestQueuedMessageDateTime = a.Vehicle != null && a.Vehicle.OldestQueuedMessageDateTime != null &&  a.Vehicle.QueuedOutboundMessageCount != null
                    && a.Vehicle.QueuedOutboundMessageCount > 0 ? a.Vehicle.OldestQueuedMessageDateTime.ToString():"",
                    QueuedOutboundMessageCount = a.Vehicle != null && a.Vehicle.QueuedOutboundMessageCount != null ? a.Vehicle.QueuedOutboundMessageCount.ToString():"",
                    HBMQBridgeRequestTimestampString = a.VehicleId.HasValue ? a.Vehicle.HBMQBridgeRequestTimestamp.ToString() : "",
                    KnownQueuedInboundMessageCount = a.VehicleId.HasValue ? a.Vehicle.HBMessagesCountStillTobeReceived: (int?)null,
                    MobConnectivityStatusInbound = a.VehicleId.HasValue ? a.Vehicle.MobileConnectivityInboundStatus??0:0,
                    MobConnectivityStatusOutbound = a.VehicleId.HasValue ? a.Vehicle.MobileConnectivityOutboundStatus??0:0,
                    MessagingSystem = a.Vehicle != null && a.Vehicle.MessagingSystem != null ? (a.Vehicle.MessagingSystem).ToString():"",
                    VehicleColour = a.Vehicle.Colour,
                    ItemViewState = "Open"
                }
            }).ToList();
            
            //Populate Ordering            
            List<long> ids = ret.Items.Select(a => a.VehicleScheduleId).ToList();
            // Stays empty for every type except Skip, so those schedules all get an empty
            // ScheduleItems list.
            List<VehicleScheduleHelper.ScheduleItem> sitems = new List<VehicleScheduleHelper.ScheduleItem>();
            switch (paramaters.OpsType)
            {
                case OperationJobType.Skip:
                    // One call loads items for all schedule ids at once. The loop below then
                    // splits them per schedule instead of running one query per schedule.
                    sitems = VehicleScheduleHelper.GetSkipScheduledJobs(ids, false, "", userCompanyId, allUserCompanyIds, dc, true);
                    break;
                case OperationJobType.Material:
                    break;
            }

            foreach (OperationsHelper.OperationsOut schedule in ret.Items)
            {
                // Items are matched by VehicleScheduleId and sorted by Order, ascending.
                schedule.ScheduleItems = sitems.Where(a => a.VehicleScheduleId == schedule.VehicleScheduleId).OrderBy(a => a.Order).ToList();

                // Requires the flag, a vehicle on the schedule and a non-empty Date.
                // GetLastBinType runs once per schedule, so the work grows with the number of
                // schedules.
                if(showLastJobBinType && schedule.Schedule.VehicleId != null && !string.IsNullOrEmpty(paramaters.Date))
                {
                    var lastBinType = SkipJobHelper.GetLastBinType(schedule.Schedule.VehicleId.Value, Convert.ToDateTime(paramaters.Date), dc);

                    if(lastBinType != null)
                    {
                        // Shown as "TicketNo - ProductCode WasteTypeCode".
                        schedule.Schedule.LastBinType = string.Format("{0} - {1} {2}", lastBinType.TicketNo, lastBinType.ProductCode, lastBinType.WasteTypeCode);
                    }

                }
            }

            // This sort runs after ScheduleItems is filled because the job count is its key.
            // Vehicle text breaks ties. A schedule with 5 items comes before one with 3.
            if (paramaters.OrderByJobCount)
            {
                ret.Items = ret.Items.OrderByDescending(a => a.ScheduleItems.Count).ThenBy(a => a.Schedule.Vehicle).ToList();
            }else
            {
                // Sorts by the Vehicle display text, so the order depends on useVehicleFleetNo
                // choosing FleetNo or Registration.
                ret.Items = ret.Items.OrderBy(a => a.Schedule.Vehicle).ToList();
            }

            return ret;
        }

        public class GetScheduleItemResult
        {
            public List<VehicleScheduleHelper.ScheduleItem> Items { get; set; }
        }

        public class OperationsGetScheduleItemsParamaters
        {
            public OperationJobType OpsType { get; set; }
            public long VehicleScheduleId { get; set; }
        }

        /// <summary>
        /// Forwards the one schedule id and job type. The other arguments are fixed values.
        /// </summary>
        public static GetScheduleItemResult GetScheduleJobs(OperationsGetScheduleItemsParamaters paramaters, ZalroniaDataContext dc)
        {
            GetScheduleItemResult ret = new GetScheduleItemResult();
            ret.Items = VehicleScheduleHelper.GetScheduledItems(paramaters.VehicleScheduleId, paramaters.OpsType, false, null, new List<int>(), dc, true);
            return ret;
        }

        /// <summary>
        /// Request for UnscheduleItem. ChargeValue is text that is parsed as a decimal only when
        /// Charge is set.
        /// </summary>
        public class OperationsUnscheduleItemParamaters
        {
            public OperationJobType OpsType { get; set; }
            public long Id { get; set; }
            public string DeAssignReason { get; set; }
            public bool ClearTipOutlet { get; set; }
            public bool Charge { get; set; }
            public string ChargeValue { get; set; }
            public string ChargeReference { get; set; }
        }

        public class UnscheduleItemResult
        {
            public bool Success { get; set; }
            public string Response { get; set; }
        }

        /// <summary>
        /// Unassigns the job through OperationsHelper.UnAssignJob. An invoice transaction is
        /// created only when the unassign reports IsComplete and Charge is set. The unassign result
        /// is returned either way, and nothing from the charge is added to it.
        /// </summary>
        public static OperationsHelper.JobUnassignedOut UnscheduleItem(OperationsUnscheduleItemParamaters paramaters, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            var res = OperationsHelper.UnAssignJob(paramaters.Id, paramaters.OpsType, paramaters.DeAssignReason, paramaters.ClearTipOutlet, user, dc, mc);
            if (res.IsComplete)
            {
                if (paramaters.Charge)
                {
                    // Starts as OpsSetDown. Material switches to MaterialHireSetDown, and every
                    // other type keeps OpsSetDown.
                    SingleChargeType c = SingleChargeType.OpsSetDown;
                    switch (paramaters.OpsType)
                    {
                        case OperationJobType.Skip:
                            c = SingleChargeType.OpsSetDown;
                            break;
                        case OperationJobType.Material:
                            c = SingleChargeType.MaterialHireSetDown;
                            break;
                    }
                    Zalronia.Core.Transaction.EventType t = Zalronia.Core.Transaction.EventType.Invoice;
                    Common.Transactions.TransactionHelper.TransactionParamaters p = new Common.Transactions.TransactionHelper.TransactionParamaters();
                    // Null or empty ChargeValue gives 0. Any other text is parsed with
                    // Convert.ToDecimal under the current culture.
                    p.OverridePrice = string.IsNullOrEmpty(paramaters.ChargeValue) ? 0 : Convert.ToDecimal(paramaters.ChargeValue);
                    p.OverrideNotes = paramaters.ChargeReference;
                    // The account id is looked up with SkipJobHelper.GetSkipJobAccountId for this
                    // job id, whatever the job type.
                    p.AccountId = SkipJobHelper.GetSkipJobAccountId(paramaters.Id, dc);
                    // The event is stamped with the current local time.
                    p.OverrideEventTimestamp = DateTime.Now;
                    Common.Transactions.TransactionHelper.CreateTransaction(paramaters.Id, t, c, p, user, dc, dcStore);
                }
            }
            return res;
        }

        /// <summary>
        /// Dispatches on the job type. Any type without a case returns null.
        /// </summary>
        public static OperationsHelper.JobDeleteDetailsOut GetCancelJobDetails(long jobId, OperationJobType opsType, ZalroniaDataContext dc)
        {
            switch (opsType)
            {
                case OperationJobType.Skip:
                    return SkipJobHelper.GetDeleteSkipJobDetails(jobId, dc);
                case OperationJobType.Material:
                    return MaterialJobHelper.GetDeleteJobDetails(jobId, dc);
                case OperationJobType.RMConcrete:
                    return FenbeNia.Modules.RMC.RMCJobHelper.GetDeleteJobDetails(jobId, dc);
            }
            return null;
        }

        public class CancelJobParamaters
        {
            public int JobId { get; set; }
            public OperationJobType OpsType { get; set; }
            public string Reason { get; set; }
            public string Notes { get; set; }
        }

        /// <summary>
        /// When deleteJob is false nothing is deleted, and the result carries a resource-string
        /// message. Otherwise dontDeleteImmediately chooses between OpsDeleteJob and DeleteJob.
        /// Both receive the Reason text turned into a cancellation id by CancellationTypeHelper.
        /// </summary>
        public static JobHelper.DeleteJobOut CancelJob(CancelJobParamaters data, bool deleteJob, bool dontDeleteImmediately, 
            bool deleteWeighbridgeJob, bool chargePermit, System.Resources.ResourceManager rManager, 
            string user, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (deleteJob)
            {
                if (dontDeleteImmediately)
                {
                    // This path does not pass deleteWeighbridgeJob, chargePermit or the message
                    // context.
                    return JobHelper.OpsDeleteJob(data.JobId, data.OpsType, CancellationTypeHelper.GetCancellationIdFromString(data.Reason, dc), data.Notes, user, dcStore, dc);
                }
                else
                {
                    return JobHelper.DeleteJob(data.JobId, data.OpsType, CancellationTypeHelper.GetCancellationIdFromString(data.Reason, dc), data.Notes, deleteWeighbridgeJob, user, dcStore, dc, mc, chargePermit, null, false);
                }
            }else
            {
                // Type is the name of the enum value, and HasMoreJobs is always false here.
                return new JobHelper.DeleteJobOut { JobId = data.JobId, Type = data.OpsType.ToString(), HasMoreJobs=false, Message = rManager.GetString("Youdonothavedeleteprivilages") };
            }
        }

        /// <summary>
        /// Lists sent to the screen to build its filters. GetFilters leaves Checked false on every
        /// item.
        /// </summary>
        public class FilterData
        {
            public List<FilterDataItem> Products { get; set; }
            public List<FilterDataItem> Status { get; set; }
            public List<FilterDataItem> Zones { get; set; }
            public List<FilterDataItem> Areas { get; set; }
            public List<FilterDataItem> Outlets { get; set; }
            public List<FilterDataItem> VehicleTypes { get; set; }
            public List<FilterDataItem> ProductGroups { get; set; }
            public List<FilterDataItem> UserLocations { get; set; }
            public List<FilterDataItem> Vehicles { get; set; }
        }

        /// <summary>
        /// Id is the key that GetTickets and GetVehicleSchedules read back. For GetTickets, the
        /// client sets Checked to choose items.
        /// </summary>
        public class FilterDataItem
        {
            public bool Checked { get; set; }
            public int Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Fills each filter list from undeleted rows, ordered by Code, or by Registration for
        /// vehicles. Products, outlets, user locations and vehicles have extra rules.
        /// </summary>
        public static FilterData GetFilters(string userLocation, int? companyId, bool allowProductsWithoutModule, string username, ZalroniaDataContext dc)
        {
            FilterData ret = new FilterData();

            // When allowProductsWithoutModule is false, a product must have an ActivityCode whose
            // Code is not "C".
            ret.Products = dc.Products.Where(a => a.Deleted == false && (allowProductsWithoutModule ? true : a.ActivityCode != null && a.ActivityCode.Code != "C")).OrderBy(a => a.Code).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Code, Description = a.Description }).ToList();
            // Outlets with a null CompanyId are always included. When companyId is given, the
            // other outlets must match it. Without companyId every undeleted outlet is listed.
            ret.Outlets = dc.Outlets.Where(a => a.Deleted == false
                && (companyId.HasValue && a.CompanyId != null ? a.CompanyId == companyId : true)
            ).OrderBy(a => a.Code).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Code, Description = a.Name }).ToList();
            ret.Zones = dc.Zones.Where(a => a.Deleted == false).OrderBy(a=>a.Code).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Code, Description = a.Description }).ToList();
            ret.Areas = dc.AreaCodes.Where(a => a.Deleted == false).OrderBy(a => a.Code).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Code, Description = a.Description }).ToList();
            ret.VehicleTypes = dc.VehicleTypes.Where(a => a.Deleted == false).OrderBy(a => a.Code).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Code, Description = a.Description }).ToList();
            ret.ProductGroups = dc.ProductTypes.Where(a => a.Deleted == false).OrderBy(a => a.Code).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Code, Description = a.Description }).ToList();
            
            // Usernames are compared in lower case on both sides. If the user has any undeleted
            // UserLocations rows, only those locations are listed; otherwise every undeleted
            // location is.
            if (dc.UserLocations.Any(a => !a.Deleted && a.Username.ToLower() == username.ToLower()))
            {
                ret.UserLocations = dc.Locations.Join(dc.UserLocations, a => a.Id, l => l.LocationId, (a, l) => new { a, l }).Where(h => h.a.Deleted == false && h.l.Deleted == false && h.l.Username.ToLower() == username.ToLower()).OrderBy(h => h.a.Code).Select(h => new FilterDataItem { Id = h.a.Id, Code = h.a.Code, Description = h.a.Description }).ToList();
            }
            else
            {
                ret.UserLocations = dc.Locations.Where(a => a.Deleted == false).OrderBy(a => a.Code).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Code, Description = a.Description }).ToList();
            }

            // The caller's location code is looked up. If it is not already in the list it is
            // added at the end, after the sort, so it can break Code order.
            var loc = LocationHelper.GetLocationFromCode(userLocation, dc);
            if (loc != null && !ret.UserLocations.Any(a => a.Id == loc.Id))
            {
                ret.UserLocations.Add(new FilterDataItem() { Id = loc.Id, Code = loc.Code, Description = loc.Description });
            }

            // Only internal vehicles are listed. With companyId given, a vehicle that has any
            // undeleted company links must have one for that company. Vehicles with no undeleted
            // links are always listed. Code holds the Registration.
            ret.Vehicles = dc.Vehicles.Where(a => a.Deleted == false && a.Internal && 
                (companyId.HasValue && a.VehicleCompanies.Any(c => c.Deleted==false) ? a.VehicleCompanies.Any(c => c.Deleted == false && c.CompanyId == companyId): true)
            ).OrderBy(a => a.Registration).Select(a => new FilterDataItem() { Id = a.Id, Code = a.Registration, Description = a.Description }).ToList();
            // Status is always returned as an empty list.
            ret.Status = new List<FilterDataItem>();
            return ret;
        }

        public class UpdateDriverName
        {
            public int DriverId { get; set; }
            public long VehicleScheduleId { get; set; }
            public bool Permanant { get; set; }
        }

        /// <summary>
        /// Request for ScheduleJob. Answers and OverrideQuestion are passed straight on to
        /// OperationsHelper.ScheduleJob.
        /// </summary>
        public class ScheduleJobParamaters
        {
            public OperationJobType OpsType { get; set; }
            public long JobItemId { get; set; }
            public long ScheduleId { get; set; }
            public int? TippOutletId { get; set; }
            public bool OverrideQuestion { get; set; }
            public string Eta { get; set; }
            public OperationsHelper.JobScheduleQuestionAnswers Answers { get; set; }
        }

        public class ScheduleJobResult
        {
            public bool Success { get; set; }
            public string Response { get; set; }
        }

        /// <summary>
        /// When canSchedule is false, returns a fresh JobScheduleOut with only Message set. Message
        /// is the resource text with the username in place of {0}. Otherwise the result of
        /// OperationsHelper.ScheduleJob is returned as it is.
        /// </summary>
        public static OperationsHelper.JobScheduleOut ScheduleJob(ScheduleJobParamaters paramaters, string username, System.Resources.ResourceManager rManager, bool canSchedule,
            bool linkSupplierOnAssignVehicle, bool linkSupplierIdFieldOnAssignVehicle, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            OperationsHelper.JobScheduleOut ret = new OperationsHelper.JobScheduleOut();

            if (!canSchedule)
            {
                ret.Message = string.Format(rManager.GetString("YourUserDoesNotHavePermissionToAssignWork"), username);
            }
            else
            {
                // The two trailing literals, true and false, are fixed for calls from this screen.
                ret = OperationsHelper.ScheduleJob(paramaters.JobItemId, paramaters.ScheduleId, paramaters.OpsType, paramaters.TippOutletId, paramaters.OverrideQuestion, paramaters.Eta, paramaters.Answers, username, linkSupplierOnAssignVehicle, linkSupplierIdFieldOnAssignVehicle, dc, mc, true, false);
            }

            return ret;
        }

        /// <summary>
        /// Dispatches on the job type. Material passes two nulls for its extra arguments. Any type
        /// without a case returns null.
        /// </summary>
        public static OperationsHelper.JobDetailsOut GetJobDetails(long jobId, OperationJobType opsType, ZalroniaDataContext dc)
        {
            switch (opsType)
            {
                case OperationJobType.Skip:
                    return SkipJobHelper.GetSkipJobDetails(jobId, dc);
                case OperationJobType.Material:
                    return MaterialJobHelper.GetJobDetails(jobId, dc, null, null);
                case OperationJobType.RMConcrete:
                    return FenbeNia.Modules.RMC.RMCJobHelper.GetJobDetails(jobId, dc);
            }
            return null;
        }

        /// <summary>
        /// orderIds is a comma-separated list of job ids in the wanted order. Each job gets its
        /// position, counting from 1, so "42,17,9" sets 42 to 1, 17 to 2 and 9 to 3. The method
        /// always returns true. Each per-job result only decides which notifications are sent.
        /// </summary>
        public static bool ChangeVehicleJobOrder(string orderIds, OperationJobType opsType, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            OperationsHelper.JobReOrderOut ret = new OperationsHelper.JobReOrderOut() { IsOrdered = false };
            
            var ids = orderIds.Split(',');
            int count = 1;

            foreach(var id in ids)
            {
                // Convert.ToInt64 throws FormatException on an empty or non-numeric segment, such
                // as the last one in "1,2,". Jobs earlier in the list have already been reordered
                // by then.
                long jobId = Convert.ToInt64(id);

                switch (opsType)
                {
                    case OperationJobType.Skip:
                        ret = SkipJobHelper.ChangeJobOrder(jobId, count, username, dc);
                        // Notifications follow the flags on that job's reorder result. Skip can
                        // send to mobile and to tracking; Material and RMConcrete send only to
                        // mobile.
                        if (ret.IsMobile)
                        {
                            Common.External.ExternalSkipHelper.SendReOrder(jobId, username, dc, mc);
                        }
                        if (ret.IsTracking)
                        {
                            Common.External.ExternalTrackingHelper.SendJob(jobId, username, dc);
                        }
                        break;
                    case OperationJobType.Material:
                        ret = MaterialJobHelper.ChangeJobOrder(jobId, count, username, dc);
                        if (ret.IsMobile)
                        {
                            Common.External.ExternalMaterialJobHelper.SendReOrder(jobId, username, dc, mc);
                        }
                        break;
                    case OperationJobType.RMConcrete:
                        ret = FenbeNia.Modules.RMC.RMCJobHelper.ChangeJobOrder(jobId, count, username, dc);
                        if (ret.IsMobile)
                        {
                            Common.External.ExternalMQConcreteHelper.SendReOrder(Convert.ToInt64(jobId), null, username, dc, mc);
                        }
                        break;
                }
                count++;
            }

            return true;
        }

        /// <summary>
        /// selectedVehicleId is matched against VehicleSchedule ids. A schedule dated before today
        /// is refused unless allowAssignInPast is set. If no schedule is found, the date is null
        /// and the check is skipped. A refusal is returned as message text.
        /// </summary>
        public static string PreCheckAssignJobToDifferentVehicle(long jobId, OperationJobType opsType, long selectedVehicleId, bool allowAssignInPast, bool canDeassign, System.Resources.ResourceManager rManager, string username, ZalroniaDataContext dc)
        {
            var selectedVehicleDate = dc.VehicleSchedules.Where(a => a.Id == selectedVehicleId).Select(a => a.Date).FirstOrDefault();

            if(selectedVehicleDate.HasValue && selectedVehicleDate.Value.Date < DateTime.Now.Date && !allowAssignInPast)
            {
                return "Cannot assign job to vehicle in past";
            }

            // If the date check passes, the VehicleScheduleHelper result is returned unchanged.
            return VehicleScheduleHelper.PreCheckAssignJobToDifferentVehicle(jobId, opsType, canDeassign, rManager, username, dc);
        }
        
        /// <summary>
        /// Forwards to VehicleScheduleHelper with true fixed as the third argument. ChangeDate and
        /// AssignAllJobsToADifferentVehicle reuse this method.
        /// </summary>
        public static OperationsHelper.JobScheduleOut AssignJobToDifferentVehicle(long jobId, long newVehicleScheduleId, OperationJobType opsType, bool canDeassign, bool linkSupplierOnAssignVehicle, bool linkSupplierFieldIdOnAssignVehicle, System.Resources.ResourceManager rManager, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            return VehicleScheduleHelper.AssignJobToDifferentVehicle(jobId, newVehicleScheduleId, true, linkSupplierOnAssignVehicle, linkSupplierFieldIdOnAssignVehicle, opsType, canDeassign, rManager, username, dc, mc);
        }

        public static OperationsHelper.ReassignAllData PreCheckAssignAllJobsToADifferentVehicle(long fromVehicleScheduleId, OperationJobType opsType, bool canDeassign, System.Resources.ResourceManager rManager, string username, ZalroniaDataContext dc)
        {
            return VehicleScheduleHelper.PreCheckAssignAllJobsToADifferentVehicle(fromVehicleScheduleId, opsType, canDeassign, rManager, username, dc);
        }

        /// <summary>
        /// jobIds is comma separated. Each id is parsed with Convert.ToInt32 and assigned on its
        /// own. The results keep the order of the ids, and a bad segment throws after the earlier
        /// jobs have moved.
        /// </summary>
        public static List<OperationsHelper.JobScheduleOut> AssignAllJobsToADifferentVehicle(string jobIds, OperationJobType opsType, bool canDeassign, long newVehicleScheduleId, 
            bool linkSupplierOnAssignVehicle, bool linkSupplierFieldIdOnAssignVehicle, 
            System.Resources.ResourceManager rManager, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var rets = new List<OperationsHelper.JobScheduleOut>();
            var ids = jobIds.Split(',');

            foreach(var id in ids)
            {
                rets.Add(AssignJobToDifferentVehicle(Convert.ToInt32(id), newVehicleScheduleId, opsType, canDeassign, linkSupplierOnAssignVehicle, linkSupplierFieldIdOnAssignVehicle, rManager, username, dc, mc));
            }
            
            return rets;
        }

        /// <summary>
        /// Finds one undeleted job on the schedule that is not Complete, Deleted, Cancelled or
        /// WeighbridgeComplete. That job id is handed to OperationsHelper.UnAssignAllJobs with the
        /// schedule's other arguments.
        /// </summary>
        public static int? UnAssignAll(long vehicleScheduleId, OperationJobType opsType, string deAssignReason, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            long? bId = null;

            // bId stays null for every type except Skip and Material, so the method returns null
            // for them.
            switch (opsType)
            {
                case OperationJobType.Skip:
                    bId = dc.SkipJobs.Where(sj => sj.VehicleScheduleId == vehicleScheduleId && sj.Status != (int)JobStatusType.Complete && sj.Status != (int)JobStatusType.Deleted && sj.Status != (int)JobStatusType.Cancelled && sj.Status != (int)JobStatusType.WeighbridgeComplete && sj.Deleted == false)
                    .Select(sj => sj.Id).FirstOrDefault();
                    break;
                case OperationJobType.Material:
                    bId = dc.MaterialJobs.Where(sj => sj.VehicleScheduleId == vehicleScheduleId && sj.Status != (int)JobStatusType.Complete && sj.Status != (int)JobStatusType.Deleted && sj.Status != (int)JobStatusType.Cancelled && sj.Status != (int)JobStatusType.WeighbridgeComplete && sj.Deleted == false)
                    .Select(sj => sj.Id).FirstOrDefault();
                    break;
            }

            if (bId != null)
            {
                return OperationsHelper.UnAssignAllJobs(bId.Value, opsType, deAssignReason, username, dc, mc);
            }

            return null;
        }
    
        /// <summary>
        /// Dispatches on the job type with the fixed "job" argument. Any type without a case
        /// returns null.
        /// </summary>
        public static OperationsHelper.JobUpdateOut GetUpdateJobDetails(long jobId, OperationJobType opsType, ZalroniaDataContext dc)
        {
            switch (opsType)
            {
                case OperationJobType.Skip:
                    return SkipJobHelper.GetUpdateDataForOpsScreen("job", jobId, dc);
                case OperationJobType.Material:
                    return MaterialJobHelper.GetUpdateDataForOpsScreen("job", jobId, dc);
                case OperationJobType.RMConcrete:
                    return FenbeNia.Modules.RMC.RMCJobHelper.GetUpdateDataForOpsScreen("job", jobId, dc);
            }
            return null;
        }

        /// <summary>
        /// Normalises the text fields, then hands the data to the update for its job type. Only
        /// Skip can send a mobile update, and only when the flag is set and the update succeeded.
        /// </summary>
        public static Common.JobHelper.UpdateStatus UpdateJobDetails(OperationsHelper.JobUpdateOut data, bool skipJobUpdateMobileNotification, OperationJobType opsType, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // cleanString turns both null and the literal text "null" into "". The passed data
            // object is changed in place, so the caller sees the cleaned values.
            data.CustOrderNo = cleanString(data.CustOrderNo);
            data.Date = cleanString(data.Date);
            data.GrossWeight = cleanString(data.GrossWeight);
            data.JobType = cleanString(data.JobType);
            data.LoadA = cleanString(data.LoadA);
            data.LoadB = cleanString(data.LoadB);
            data.NetWeight = cleanString(data.NetWeight);
            data.Notes = cleanString(data.Notes);
            data.NotesPrivate = cleanString(data.NotesPrivate);
            data.OpsType = cleanString(data.OpsType);
            data.Outlet = cleanString(data.Outlet);
            data.PreviousJobType = cleanString(data.PreviousJobType);
            data.Product = cleanString(data.Product);
            data.Qty = cleanString(data.Qty);
            data.ShortNotes = cleanString(data.ShortNotes);
            data.SiteContact = cleanString(data.SiteContact);
            data.SiteContactTel = cleanString(data.SiteContactTel);
            data.TareWeight = cleanString(data.TareWeight);
            data.Time = cleanString(data.Time);
            data.Type = cleanString(data.Type);
            data.Unit = cleanString(data.Unit);
            data.Vehicle = cleanString(data.Vehicle);

            switch (opsType)
            {
                case OperationJobType.Skip:
                    var res = SkipJobHelper.UpdateOpsJob(data, username, dc, mc);
                    if (skipJobUpdateMobileNotification && res.Success)
                    {
                        // The mobile update uses the SkipJobId and Changes from the update result.
                        SkipJobHelper.SendUpdateToMobile(res.SkipJobId, res.Changes, username, dc, mc);
                    }
                    return res;
                case OperationJobType.Material:
                    return MaterialJobHelper.UpdateOpsJob(data, username, dc, mc);
                case OperationJobType.RMConcrete:
                    return FenbeNia.Modules.RMC.RMCJobHelper.UpdateOpsJob(data, username, dc, mc);
            }
            return null;
        }

        /// <summary>
        /// Settings the screen needs on load, gathered from the caller's arguments.
        /// </summary>
        public class InitialDataResult
        {
            public int? SingleTippOutletId { get; set; }
            public bool IsTrackingEnabled { get; set; }
            
            public bool AllowAssignToVehiclesInPast { get; set; }
            public List<string> UpcomingDates { get; set; }
            public bool DisplayEtaBox { get; set; }
        }

        /// <summary>
        /// IsTrackingEnabled is true whenever trackingUrl is not null or empty. UpcomingDates comes
        /// from GetNextDates.
        /// </summary>
        public static InitialDataResult GetInitialData(int? defaultSkipOutletId, string trackingUrl, bool allowAssignToVehiclesInPast, bool displayEtaBox, ZalroniaDataContext dc)
        {            
            InitialDataResult ret = new InitialDataResult
            {
                SingleTippOutletId = defaultSkipOutletId,
                IsTrackingEnabled = !string.IsNullOrEmpty(trackingUrl),
                AllowAssignToVehiclesInPast = allowAssignToVehiclesInPast,
                UpcomingDates = GetNextDates(),
                DisplayEtaBox = displayEtaBox
            };
            
            return ret;
        }

        /// <summary>
        /// Resends each undeleted job on the schedule whose vehicle is mobile. Deleted and
        /// Cancelled jobs and jobs with StatusMobile 5, 6, 7 or 12 are skipped. Each job is sent on
        /// its own. RMConcrete and other types send nothing, and the method always returns true.
        /// </summary>
        public static bool ReSendToMobile(long? vehicleScheduleId, OperationJobType opsType, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            switch (opsType)
            {
                case OperationJobType.Skip:
                    var ids = dc.SkipJobs.Where(a => a.VehicleScheduleId == vehicleScheduleId && a.Deleted == false 
                    && a.VehicleSchedule.Vehicle != null && a.VehicleSchedule.Vehicle.IsMobile
                    && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.Cancelled 
                    && a.StatusMobile != 7 && a.StatusMobile != 5 && a.StatusMobile != 6 && a.StatusMobile != 12).Select(a => a.Id);
                    foreach (var id in ids)
                    {
                        FenbeNia.External.ExternalSkipHelper.SendJob(id, username, dc, mc);
                    }
                    break;

                case OperationJobType.Material:
                    var mids = dc.MaterialJobs.Where(a => a.VehicleScheduleId == vehicleScheduleId && a.Deleted == false 
                    && a.VehicleSchedule.Vehicle != null && a.VehicleSchedule.Vehicle.IsMobile
                    && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.Cancelled
                    && a.StatusMobile != 7 && a.StatusMobile != 5 && a.StatusMobile != 6 && a.StatusMobile != 12).Select(a => a.Id);
                    foreach (var id in mids)
                    {
                        FenbeNia.External.ExternalMaterialJobHelper.SendJob(id, username, dc, mc);
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Takes the first entry the job-type helper returns. First throws
        /// InvalidOperationException if that sequence is empty. Any other type returns null.
        /// </summary>
        public static MapHelper.MapDetails GetMapDetails(long? jobId, OperationJobType opsType, string mapSearchString, ZalroniaDataContext dc)
        {
            switch (opsType)
            {
                case OperationJobType.Skip:
                    return SkipJobHelper.GetMapDetails((DateTime?)null, jobId, mapSearchString, dc).First();
                case OperationJobType.Material:
                    return MaterialJobHelper.GetMapDetails((DateTime?)null, jobId, mapSearchString, dc).First();
            }
            return null;
        }
        
        public class MapDetailsForSchedule
        {
            public List<MapHelper.MapDetails> Items { get; set; }
        }

        /// <summary>
        /// Skip builds one id list and makes a single helper call. Material makes one call per job
        /// and keeps the first entry of each. RMConcrete and other types return null rather than an
        /// empty Items list.
        /// </summary>
        public static MapDetailsForSchedule GetMapDetailsForSchedule(long? vehicleScheduleId, OperationJobType opsType, string  mapSearchString, ZalroniaDataContext dc)
        {
            MapDetailsForSchedule ret = new MapDetailsForSchedule
            {
                Items = new List<MapHelper.MapDetails>()
            };

            switch (opsType)
            {
                case OperationJobType.Skip:
                    // Only StatusMobile 12 is excluded here, unlike the larger set ReSendToMobile
                    // leaves out.
                    var ids = dc.SkipJobs.Where(a => a.VehicleScheduleId == vehicleScheduleId && a.Deleted == false && a.Status != (int)JobStatusType.Deleted
                    && a.Status != (int)JobStatusType.Cancelled
                    && a.StatusMobile != 12).Select(a => a.Id).ToList();
                    ret.Items = SkipJobHelper.GetMapDetails(ids, mapSearchString, dc);
                    break;
                case OperationJobType.Material:
                    var ids1 = dc.MaterialJobs.Where(a => a.VehicleScheduleId == vehicleScheduleId && a.Deleted == false && a.Status != (int)JobStatusType.Deleted
                    && a.Status != (int)JobStatusType.Cancelled
                    && a.StatusMobile != 12).Select(a => a.Id);
                    foreach (var id in ids1)
                    {
                        ret.Items.Add(MaterialJobHelper.GetMapDetails((DateTime?)null, id, mapSearchString, dc).First());
                    }
                    break;
                default:
                    return null;
            }

            return ret;
        }

        /// <summary>
        /// Date range and search text for GetJobTotals, all passed on as text.
        /// </summary>
        public class GetJobTotalsData
        {
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string Search { get; set; }
        }

        /// <summary>
        /// Forwards to StatsHelper.GetJobTotals with four empty strings in fixed positions that
        /// this screen does not filter on.
        /// </summary>
        public static JobHelper.JobTotals GetJobTotals(GetJobTotalsData data, bool oneDay, bool isRMCInstalled, bool allIncludeCompletedCount, bool allShowUnScheduledCount, OperationsHelper.OperationsSearchParams searchParams, OperationJobType opsType, ZalroniaDataContext dc)
        {
            return StatsHelper.GetJobTotals(data.FromDate, data.ToDate, "", "", "", "", data.Search, isRMCInstalled, oneDay, searchParams, opsType, allIncludeCompletedCount, allShowUnScheduledCount, dc);
        }

        /// <summary>
        /// Returns today and the next four days, five strings in all, in the current culture's
        /// short date format. DateTime.Now is read again on each pass.
        /// </summary>
        public static List<string> GetNextDates()
        {
            var ret = new List<string>();
            for (int i = 0; i < 5; i++)
            {
                ret.Add(DateTime.Now.AddDays(i).ToShortDateString());
            }
            return ret;
        }

        /// <summary>
        /// Does something only for Skip jobs and a non-empty date, and always returns "". A job
        /// with a vehicle schedule moves to the same vehicle's undeleted schedule on the new date.
        /// If the vehicle has no schedule that day, nothing changes. A job without a schedule has
        /// its Date set directly and saved.
        /// </summary>
        public static string ChangeDate(int id, string date, OperationJobType opsType, System.Resources.ResourceManager rManager, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if(!string.IsNullOrEmpty(date))
            {
                switch (opsType)
                {
                    case OperationJobType.Skip:
                        var job = dc.SkipJobs.FirstOrDefault(a => a.Id == id);

                        if(job != null)
                        {
                            var newDate = Convert.ToDateTime(date);

                            if(job.VehicleSchedule != null)
                            {
                                // The result is 0 when no schedule matches, which the scheduleId >
                                // 0 check below relies on.
                                var scheduleId = dc.VehicleSchedules.Where(a => a.Deleted == false && a.VehicleId == job.VehicleSchedule.VehicleId && a.Date == newDate).Select(a => a.Id).FirstOrDefault();
                                if(scheduleId > 0)
                                {
                                    // Captured before the reassignment call so the log shows the
                                    // earlier date. The new date in the log is read from job.Date
                                    // after the call.
                                    string oldDate = job.VehicleSchedule.Date.ToShortDateString();

                                    // canDeassign is passed as true and both supplier-link flags
                                    // as false. The change is logged only when the result reports
                                    // Assigned.
                                    var res = AssignJobToDifferentVehicle(job.Id, scheduleId, opsType, true, false, false, rManager, user, dc, mc);
                                    if (res.Assigned)
                                    {
                                        LoggedDataHelper.Log(Zalronia.Core.LogAction.Change, string.Format("Skip TicketNo: {0} Date switched from '{1}' to '{2}'", job.TicketNo, oldDate, job.Date.ToShortDateString()), job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.Id.ToString(), LogType.Ops, dc, true);
                                    }
                                }
                            }else
                            {
                                //no vehicle update date
                                var oldDate = job.Date.ToShortDateString();
                                    
                                // The date and audit fields are saved before the log call, so the
                                // row holds the new date when it is logged.
                                job.Date = newDate;
                                job.LastModified = DateTime.Now;
                                job.LastModifiedBy = user;
                                dc.SubmitChanges();

                                LoggedDataHelper.Log(Zalronia.Core.LogAction.Change, string.Format("Skip TicketNo: {0} Date switched from '{1}' to '{2}'", job.TicketNo, oldDate, job.Date.ToShortDateString()), job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.Id.ToString(), LogType.Ops, dc, true);
                            }
                        }
                        break;
                }
            }            

            return "";
        }

        /// <summary>
        /// One vehicle position for the map. IsFromTracking or IsFromHeartBeat marks which source
        /// it came from.
        /// </summary>
        public class TrackingLastPosition
        {
            public int VehicleId { get; set; }
            public string Registration { get; set; }
            public double Latitude { get; set; }
            public double Longtitude { get; set; }
            public bool IsFromTracking { get; set; }
            public bool IsFromHeartBeat { get; set; }
            public string VehicleColor { get; set; }
        }

        public class TrackingLastPositionOut
        {
            public List<TrackingLastPosition> Items { get; set; }
        }

        /// <summary>
        /// Looks up each id in vehicleIds against the tracking data and keeps the first entry whose
        /// latitude and longitude are both nonzero. Vehicles with no such entry are collected. When
        /// getHeartBeatData is set, those vehicles are filled from mobile device heartbeat
        /// coordinates instead.
        /// </summary>
        public static TrackingLastPositionOut GetTrackingData(List<Zalronia.Core.Tracking.TrackingServiceItem> trackingData, string vehicleIds, OperationJobType opsType, bool getHeartBeatData, ZalroniaDataContext dc)
        {
            List<TrackingLastPosition> items = new List<TrackingLastPosition>();
            var dataMissingVehicleIds = new List<int>();
            var ids = vehicleIds.Split(',');
            foreach (var id in ids)
            {
                // A latitude or longitude of exactly zero counts as missing data. A non-numeric id
                // makes Convert.ToInt32 throw.
                var item = trackingData.FirstOrDefault(a => a.VehicleId == Convert.ToInt32(id) && a.Latitude != 0 && a.Longitude != 0);
                if (item == null)
                {
                    dataMissingVehicleIds.Add(Convert.ToInt32(id));
                }
                else
                {
                    items.Add(new TrackingLastPosition()
                    {
                        VehicleId = item.VehicleId.Value,
                        Registration = item.Registration,
                        Latitude = item.Latitude,
                        Longtitude = item.Longitude,
                        VehicleColor = VehicleHelper.GetVehicleColorFromId(item.VehicleId, dc),
                        IsFromTracking = true
                    });
                }
            }
            
            if (getHeartBeatData)
            {                
                // Rows are ordered by device Id, descending. A vehicle with several matching
                // devices adds one entry per device, with the highest device Id first.
                var dataMissingValues = dc.MobileDevices.Where(a => a.VehicleId.HasValue && dataMissingVehicleIds.Contains(a.VehicleId.Value) && a.Deleted == false && a.HBLatitude.HasValue && a.HBLongitude.HasValue).OrderByDescending(a => a.Id)
                    .Select(a => new { 
                        VehicleId = a.VehicleId, 
                        Registration = a.Vehicle != null ? a.Vehicle.Registration : "na", 
                        Latitude = a.HBLatitude, 
                        Longitude = a.HBLongitude, 
                        VehicleColor = a.Vehicle != null ? a.Vehicle.Colour : "" 
                    });
                foreach (var hb in dataMissingValues)
                {
                    items.Add(new TrackingLastPosition()
                    {
                        VehicleId = hb.VehicleId.Value,  Registration = hb.Registration,  Latitude = Convert.ToDouble(hb.Latitude),  Longtitude = Convert.ToDouble(hb.Longitude),  VehicleColor = hb.VehicleColor,  IsFromHeartBeat = true
                    });
                }
            }           

            TrackingLastPositionOut data = new TrackingLastPositionOut
            {
                Items = items
            };

            return data;
        }

        /// <summary>
        /// Dispatches on the job type. Any type without a case returns null.
        /// </summary>
        public static OperationsHelper.HoverPopDetails GetJobNotes(long id, OperationJobType type, ZalroniaDataContext dc)
        {
            switch (type)
            {
                case OperationJobType.Skip:
                    return SkipJobHelper.GetJobNotes(id, dc);
                case OperationJobType.Material:
                    return MaterialJobHelper.GetJobNotes(id, dc);
            }
            return null;
        }

        /// <summary>
        /// Shifts a date string by change days and writes it back in short date form. For example,
        /// change -1 gives the previous day. A null or empty date is returned unchanged.
        /// </summary>
        public static string GetDateValue(string date, int change)
        {
            if (!string.IsNullOrEmpty(date))
            {
                var temp = Convert.ToDateTime(date);
                temp = temp.AddDays(change);
                return temp.ToShortDateString();
            }
            return date;
        }

        /// <summary>
        /// Turns null and the literal text "null" into "" and returns any other value unchanged.
        /// </summary>
        private static string cleanString(string value)
        {
            if (value == null || value == "null")
            {
                return "";
            }
            return value;
        }
    }
}
