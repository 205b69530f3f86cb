/*
 * Vehicle data access over a LINQ to SQL data context: lookups by registration, id or fleet
 * number, creating and updating vehicles, soft deletes, grey-list upkeep and the rows and
 * traffic-light colours behind today's vehicle schedule screen. Every method works through the
 * ZalroniaDataContext the caller passes in, and the writing methods call SubmitChanges themselves,
 * so any other pending changes the caller has made on that same context are saved at the same
 * time. Most lookups ignore rows flagged Deleted, but several id-based ones do not, so the same id
 * can give different answers depending on which method is used. The compiled queries are static
 * and shared by all callers, and each call supplies its own context.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Text;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging;
using FenbeNia.Lookups;
using FenbeNia.External;

namespace FenbeNia
{
    public class VehicleHelper
    {

        /// <summary>
        /// Copies the supplier's waste carrier id and its expiry onto vehicles. With a vehicleId
        /// only that vehicle is touched, and it is looked up without a Deleted filter. Without one,
        /// every non-deleted vehicle of the supplier is updated. An unknown supplierId or vehicleId
        /// does nothing.
        /// </summary>
        public static void SyncWasteCarrierId(long supplierId, long? vehicleId, string user, ZalroniaDataContext dc)
        {
            var _supplier = dc.Suppliers.SingleOrDefault(s => s.Id == supplierId);
            if (_supplier != null)
            {
                //For specific vehicle
                if (vehicleId != null)
                {
                    // The nullable vehicleId is compared as long, so a value of 42 matches the
                    // vehicle whose int Id is 42.
                    var _vehicle = dc.Vehicles.SingleOrDefault(v => (long)v.Id == vehicleId);
                    if (_vehicle != null)
                    {
                        _vehicle.CarrierId = _supplier.WasteCarriersId;
                        _vehicle.WCIdExpiry = _supplier.WCIdExpiry;
                        _vehicle.LastModified = DateTime.Now;
                        _vehicle.LastModifiedUser = user;
                        dc.SubmitChanges();
                    }
                }
                else //For all vehicles of a specific supplier
                {
                    // The query runs when the foreach starts, and each vehicle is submitted as
                    // soon as it is updated. A failure partway through leaves the earlier vehicles
                    // already saved.
                    var _vehicles = dc.Vehicles.Where(v => !v.Deleted && v.SupplierId == _supplier.Id);
                    foreach (Vehicle _vehicle in _vehicles)
                    {
                        _vehicle.CarrierId = _supplier.WasteCarriersId;
                        _vehicle.WCIdExpiry = _supplier.WCIdExpiry;
                        _vehicle.LastModified = DateTime.Now;
                        _vehicle.LastModifiedUser = user;
                        dc.SubmitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// A LINQ to SQL compiled query, translated once and reused on every call. It returns the
        /// id of a non-deleted vehicle whose registration matches exactly, or null when there is
        /// none.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?>
            GetCompiledVehicleIdFromCode = CompiledQuery.Compile<ZalroniaDataContext, string, int?>((dc, reg) =>
                dc.Vehicles.Where(a => a.Deleted == false && a.Registration == reg).Select(a => (int?)a.Id).FirstOrDefault()
            );

        /// <summary>
        /// A fallback query that strips spaces from the stored registration before comparing it.
        /// The input itself is not stripped, so a stored "AB12 CDE" is matched by "AB12CDE" but not
        /// by "AB 12CDE".
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?>
            GetCompiledVehicleIdFromCodeRegReplaceEmptyString = CompiledQuery.Compile<ZalroniaDataContext, string, int?>((dc, reg) =>
                dc.Vehicles.Where(a => a.Deleted == false && a.Registration.Replace(" ", "") == reg).Select(a => (int?)a.Id).FirstOrDefault()
            );

        /// <summary>
        /// Tries an exact registration match first and only then the space-insensitive one. A blank
        /// or whitespace-only reg returns null without touching the database.
        /// </summary>
        public static int? GetVehicleIdFromCode(String reg, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(reg))
            {
                int? Result = GetCompiledVehicleIdFromCode(dc, reg);
                if (Result == null)
                {
                    Result = GetCompiledVehicleIdFromCodeRegReplaceEmptyString(dc, reg);
                }
                return Result;
            }
            return null;
        }

        /// <summary>
        /// Returns the first non-deleted vehicle whose registration matches exactly, or null for
        /// blank input or no match. No order is applied, so if registrations are duplicated, which
        /// row comes back is not defined.
        /// </summary>
        public static Vehicle GetVehicleFromReg(String reg, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(reg))
            {
                Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.Registration == reg && a.Deleted == false);
                if (Result != null)
                {
                    return Result;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a fleet number to the registration of the first non-deleted vehicle carrying it.
        /// Returns null for a blank fleet number or when nothing matches.
        /// </summary>
        public static String GetVehicleRegFromFleetNo(String fleetNo, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(fleetNo))
            {
                Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.FleetNo == fleetNo && a.Deleted == false);
                if (Result != null)
                {
                    return Result.Registration;
                }
            }
            return null;
        }

        /// <summary>
        /// Exact, non-deleted registration check; blank input answers false without a query.
        /// </summary>
        public static bool DoesVehicleExistFromReg(String reg, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(reg))
            {
                return dc.Vehicles.Any(a => a.Registration == reg && a.Deleted == false);
            }
            return false;
        }

        /// <summary>
        /// Only non-deleted vehicles are returned; a soft-deleted id gives null.
        /// </summary>
        public static Vehicle GetVehicleFromId(int id, ZalroniaDataContext dc)
        {
            Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            return Result != null ? Result : null;
        }

        /// <summary>
        /// Returns the code of the vehicle's type, or an empty string when the vehicle is missing,
        /// deleted or has no type. The code is read through the VehicleType association after the
        /// vehicle is loaded.
        /// </summary>
        public static String GetVehicleTypeFromId(int id, ZalroniaDataContext dc)
        {
            Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            return Result != null && Result.VehicleTypeId != null ? Result.VehicleType.Code : "";
        }

        /// <summary>
        /// Like the compiled variant below, but it ignores deleted vehicles and answers null for
        /// them.
        /// </summary>
        public static int? GetVehicleTypeIdFromVehicleId(int id, ZalroniaDataContext dc)
        {
            Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.Id == id && !a.Deleted);
            return Result != null && Result.VehicleTypeId != null ? Result.VehicleTypeId : null;
        }

        /// <summary>
        /// Compiled type-id lookup with no Deleted filter. An unknown id gives null, because
        /// FirstOrDefault over int? yields null.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, int, int?>
            cq_getVehicleTypeId_ByVehicleId =
                CompiledQuery.Compile<ZalroniaDataContext, int, int?>((dc, vId) =>
                    dc.Vehicles.Where(x => x.Id == vId).Select(x => x.VehicleTypeId).FirstOrDefault()
                );

        /// <summary>
        /// Wrapper that accepts a nullable id; a null id returns null without running the compiled
        /// query.
        /// </summary>
        public static int? cq_GetVehicleTypeId_ByVehicleId(int? vehicleId, ZalroniaDataContext dc)
        {
            if (vehicleId != null)
            {
                return cq_getVehicleTypeId_ByVehicleId(dc, (int)vehicleId);
            }
            return null;
        }

        /// <summary>
        /// Returns "" for a null id, a missing vehicle, a vehicle with no type, or a type whose
        /// Description is null. Deleted vehicles are not filtered out here.
        /// </summary>
        public static string Get_VehicleTypeDescription_FromVehicleId(int? id, ZalroniaDataContext dc)
        {
            return id != null ? dc.Vehicles
                .Where(v => v.Id == id && v.VehicleTypeId != null)
                .Select(v => v.VehicleType.Description ?? "")
                .FirstOrDefault() ?? "" : "";
        }

        /// <summary>
        /// Returns the CarrierId stored on the first non-deleted vehicle with this exact
        /// registration, or null when none matches.
        /// </summary>
        public static String GetCarrierRegFromReg(String reg, ZalroniaDataContext dc)
        {
            return dc.Vehicles.Where(a => a.Deleted == false && a.Registration == reg)
                .Select(a => a.CarrierId)
                .FirstOrDefault();
        }

        /// <summary>
        /// When no live grey-list entry has this code the result is 0, the default of long, not
        /// null, so callers must treat 0 as not found.
        /// </summary>
        public static long GetGreyListTypeIdFromCode(String code, ZalroniaDataContext dc)
        {
            return dc.GreyLists.Where(a => a.Code == code && a.Deleted == false)
                .Select(a => a.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// Only vehicles linked to a supplier flagged as a haulier count. For any other vehicle, or
        /// an unknown registration, the result is null.
        /// </summary>
        public static String GetHaulier(String reg, ZalroniaDataContext dc)
        {
            return dc.Vehicles.Where(a => a.Deleted == false && a.Registration == reg && a.Supplier != null && a.Supplier.Haulier == true)
                .Select(a => a.Supplier.Code)
                .FirstOrDefault();
        }

        /// <summary>
        /// Same filter as GetHaulier, but it returns the whole Supplier entity rather than its
        /// code.
        /// </summary>
        public static Supplier GetSupplier(String reg, ZalroniaDataContext dc)
        {
            return dc.Vehicles.Where(a => a.Deleted == false && a.Registration == reg && a.Supplier != null && a.Supplier.Haulier == true)
                .Select(a => a.Supplier)
                .FirstOrDefault();
        }

        /// <summary>
        /// An unknown or deleted registration reads as not mobile.
        /// </summary>
        public static bool IsVehicleMobile(String reg, ZalroniaDataContext dc)
        {
            Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.Registration == reg && a.Deleted == false);
            return Result != null ? Result.IsMobile : false;
        }

        /// <summary>
        /// Soft-deletes one grey-list entry and stamps who changed it and when. The log entry is
        /// written only after the change has been submitted, and an unknown id does nothing. The
        /// entry is not checked for being already deleted, so a repeat call stamps it again and
        /// logs it again.
        /// </summary>
        public static void DeleteVehicleGreyList(Int32 vehicleGreyListId, string user, ZalroniaDataContext dc)
        {
            VehicleGreyList v = dc.VehicleGreyLists.FirstOrDefault(a => a.Id == vehicleGreyListId);
            if (v != null)
            {
                v.Deleted = true;
                v.LastModified = System.DateTime.Now;
                v.LastModifiedBy = user;
                dc.SubmitChanges();
                LoggedDataHelper.Log(LogAction.Delete, "Vehicle Grey List " + v.Registration + " deleted: ", null, null, v.Id.ToString(), LogType.Vehicle, dc, true);
            }
        }

        /// <summary>
        /// Compiled existence check for any live vehicle flagged IsMobile, shared by all callers.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, bool>
            IsCompiledAnyVehicleMobile = CompiledQuery.Compile<ZalroniaDataContext, bool>((dc) =>
                dc.Vehicles.Any(a => a.IsMobile && a.Deleted == false)
            );

        public static bool IsAnyVehicleMobile(ZalroniaDataContext dc)
        {
            return IsCompiledAnyVehicleMobile(dc);
        }

        /// <summary>
        /// True only when the vehicle's type code equals "ex", ignoring case, so "EX" and "Ex" both
        /// count. A missing vehicle, no type or an empty code gives false.
        /// </summary>
        public static bool IsVehicleExWorks(String reg, ZalroniaDataContext dc)
        {
            Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.Registration == reg && a.Deleted == false && a.VehicleType != null);
            return Result != null && !string.IsNullOrEmpty(Result.VehicleType.Code) ? Result.VehicleType.Code.ToLower() == "ex" : false;
        }

        /// <summary>
        /// Returns "" for a null id and for an id that is missing or deleted.
        /// </summary>
        public static String GetVehicleRegFromId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                Vehicle Result = dc.Vehicles.FirstOrDefault(a => a.Id == id && a.Deleted == false);
                return Result != null ? Result.Registration : "";
            }
            return "";
        }

        /// <summary>
        /// Compiled colour lookup by id with no Deleted filter.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, int, string>
            GetVehicleColorFromIdCompiled = CompiledQuery.Compile<ZalroniaDataContext, int, string>((dc, id) =>
                dc.Vehicles.Where(a => a.Id == id).Select(a => a.Colour).FirstOrDefault()
            );

        /// <summary>
        /// Turns both a null id and a null stored colour into an empty string.
        /// </summary>
        public static String GetVehicleColorFromId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                string result = GetVehicleColorFromIdCompiled(dc, (int)id);
                return result != null ? result : "";
            }
            return "";
        }

        /// <summary>
        /// Reuses the first non-deleted driver whose name matches exactly, and inserts and submits
        /// a new one otherwise. A second call with the same name returns the same Id.
        /// </summary>
        public static int CreateVehicleDriver(string name, string user, ZalroniaDataContext dc)
        {
            Driver dr = dc.Drivers.Where(x => x.Name == name && x.Deleted == false).FirstOrDefault();
            if (dr == null)
            {
                dr = new Driver();
                dr.Name = name;
                dr.Created = DateTime.Now;
                dr.LastModified = DateTime.Now;
                dc.Drivers.InsertOnSubmit(dr);
                dc.SubmitChanges();
            }
            return dr.Id;
        }

        /// <summary>
        /// Convenience overload that passes createdByWeighbridge as false to the full version.
        /// </summary>
        public static int? CreateUpdateVehicle(int? vehicleId, string reg, string driverCode, string driver, string type, string activityType, string carrierReg, string haulier, string description, string make, string model, bool scheduleSkips, string extRef1, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateVehicle(vehicleId, reg, driverCode, driver, type, activityType, carrierReg, haulier, description, make, model, scheduleSkips, false, extRef1, user, dc);
        }

        /// <summary>
        /// Convenience overload with no driver code: it passes "" for driverCode and false for
        /// createdByWeighbridge.
        /// </summary>
        public static int? CreateUpdateVehicle(int? vehicleId, string reg, string driver, string type, string activityType, string carrierReg, string haulier, string description, string make, string model, bool scheduleSkips, string extRef1, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateVehicle(vehicleId, reg, "", driver, type, activityType, carrierReg, haulier, description, make, model, scheduleSkips, false, extRef1, user, dc);
        }

        /// <summary>
        /// Overload that defaults _internal to false.
        /// </summary>
        public static int? CreateUpdateVehicle(int? vehicleId, string reg, string driverCode, string driver, string type, string activityType, string carrierReg, string haulier, string description, string make, string model, bool scheduleSkips, bool createdByWeighbridge, string extRef1, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateVehicle(vehicleId, reg, driverCode, driver, type, activityType, carrierReg, haulier, description, make, model, scheduleSkips, createdByWeighbridge, extRef1, false, user, dc);
        }

        /// <summary>
        /// Does the real create or update. With a vehicleId it loads that vehicle, deleted or not,
        /// and overwrites its fields. Without one it looks for a live vehicle with the same
        /// registration. If it finds one it returns that vehicle's Id at once and changes nothing.
        /// Otherwise it builds a new vehicle, fills it in and inserts it.
        /// </summary>
        public static int? CreateUpdateVehicle(int? vehicleId, string reg, string driverCode, string driver, string type, string activityType, string carrierReg, string haulier, string description, string make, string model, bool scheduleSkips, bool createdByWeighbridge, string extRef1, bool _internal, string user, ZalroniaDataContext dc)
        {
            Vehicle Result = null;
            if (vehicleId != null)
            {
                Result = dc.Vehicles.Where(p => p.Id == vehicleId).FirstOrDefault();
            }
            else
            {
                Result = dc.Vehicles.Where(p => p.Registration == reg && p.Deleted == false).FirstOrDefault();
                if (Result != null)
                {
                    // An existing registration wins over the supplied details: none of the other
                    // arguments are applied in this case.
                    return Result.Id;
                }
                else
                {
                    Result = new Vehicle { Created = DateTime.Now, CreatedBy = user, CreatedByWeighbridge = createdByWeighbridge };
                }
            }
            Result.LastModified = DateTime.Now;
            Result.LastModifiedUser = user;
            // The registration is stored in upper case, so "ab12cde" is saved as "AB12CDE".
            Result.Registration = reg.ToUpper();
            // Driver, type, activity code and supplier are resolved from codes through their own
            // helpers on the same context. Their results replace the existing values every time,
            // including when the helper resolves nothing.
            Result.DefaultDriverId = DriverHelper.GetOrCreateDriverIdFromCodeName(driverCode, driver, user, dc);
            Result.VehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(type, dc);
            Result.ActivityCodeId = ActivityCodeHelper.GetActivityCodeIdFromCode(activityType, dc);
            Result.CarrierId = carrierReg;
            Result.SupplierId = SupplierHelper.GetSupplierIdFromCode(haulier, dc);
            Result.Description = description;
            Result.Make = make;
            Result.Model = model;
            Result.ScheduleSkips = scheduleSkips;
            Result.Internal = _internal;
            // Only the external reference is kept when its argument is null; every other field is
            // always overwritten.
            if (extRef1 != null) Result.ExternalReference1 = extRef1;
            // Only a new vehicle needs InsertOnSubmit; a loaded one is already tracked by the
            // context, so SubmitChanges saves its edits.
            if (vehicleId == null)
            {
                dc.Vehicles.InsertOnSubmit(Result);
            }
            dc.SubmitChanges();
            return Result.Id;
        }

        /// <summary>
        /// One row of today's vehicle schedule list as built by
        /// GetTodaysVehiclesAndStatsWithActiveSchedule. Timestamps are carried as preformatted
        /// strings, and the colour fields hold the traffic-light values stored on the vehicle.
        /// </summary>
        public class VehicleScheduleScrollListItem
        {
            public long? VehicleId { get; set; }
            public string Registration { get; set; }
            public string FleetNo { get; set; }
            public int MobConnectivityStatusInbound { get; set; }
            public int MobConnectivityStatusOutbound { get; set; }
            public string OutboundHandheldDetail { get; set; }
            public string InboundHandheldDetail { get; set; }
            public string MobileInboundStatusColour { get; set; }
            public string MobileOutboundStatusColour { get; set; }
            public string MobileDeviceIdentifier { get; set; }
            public string MessagingSystem { get; set; }
            public int QueuedOutboundMessageCount { get; set; }
            public string OldestQueuedMessageDateTime { get; set; }
            public int? KnownQueuedInboundMessageCount { get; set; }
            public string HBMQBridgeRequestTimestampString { get; set; }
        }

        /// <summary>
        /// Builds one row per active, non-deleted schedule dated today whose vehicle is live and
        /// set up for the requested kind of work. Rows are ordered by registration. A vehicle with
        /// more than one such schedule today appears more than once.
        /// </summary>
        public static List<VehicleScheduleScrollListItem> GetTodaysVehiclesAndStatsWithActiveSchedule(OperationJobType opsType, int? userCompanyId, List<int> allUserCompanyIds, bool hideRMCJobs, ZalroniaDataContext dc)
        {
            // For Skip operations the vehicle must schedule skips. Otherwise, with hideRMCJobs it
            // must schedule materials, and without it either RMC or materials is enough.
            var vs = dc.VehicleSchedules.Where(a => a.Vehicle != null
                                                && a.Deleted == false
                                                && a.Date == DateTime.Today
                                                && a.Vehicle.Deleted == false
                                                && a.Active == true
                                                && (opsType == OperationJobType.Skip
                                                        ? a.Vehicle.ScheduleSkips
                                                        : hideRMCJobs
                                                            ? a.Vehicle.ScheduleMaterials
                                                            : (a.Vehicle.ScheduleRMC || a.Vehicle.ScheduleMaterials)));

            //Multi-company filter list
            if (userCompanyId.HasValue && allUserCompanyIds != null)
            {
                // If the multi-company setting is off, or cannot be read as a bool, the list is
                // narrowed to the user's own company only.
                if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompany_operationsallowallusercompanies", dc), false))
                {
                    allUserCompanyIds = new List<int> { (int)userCompanyId };
                }
                // Vehicles with no live company links always pass, while linked vehicles need at
                // least one live link in the list. For example, with the list narrowed to company
                // 3, a vehicle linked to companies 2 and 5 is dropped and an unlinked vehicle
                // stays.
                vs = vs.Where(a => a.Vehicle.VehicleCompanies.Any(c => c.Deleted == false) ? a.Vehicle.VehicleCompanies.Any(c => c.Deleted == false && allUserCompanyIds.Contains(c.CompanyId)) : true);
            }

            List<VehicleScheduleScrollListItem> slist = new List<VehicleScheduleScrollListItem>();

            foreach (var vehicleSchedule in (from a in vs orderby a.Vehicle.Registration select a))
            {

                VehicleScheduleScrollListItem temp = new VehicleScheduleScrollListItem();
                // A null queued-message count is treated as 0, and the oldest-message check below
                // uses this value.
                int QueuedOutboundMessageCount = (vehicleSchedule.Vehicle.QueuedOutboundMessageCount != null ? (int)vehicleSchedule.Vehicle.QueuedOutboundMessageCount : 0);

                temp.MessagingSystem = vehicleSchedule.Vehicle.MessagingSystem.ToString();
                temp.MobConnectivityStatusOutbound = vehicleSchedule.Vehicle.MobileConnectivityOutboundStatus ?? default(int);
                temp.Registration = vehicleSchedule.Vehicle.Registration;
                temp.QueuedOutboundMessageCount = QueuedOutboundMessageCount;
                temp.FleetNo = vehicleSchedule.Vehicle.FleetNo;
                temp.MobConnectivityStatusInbound = vehicleSchedule.Vehicle.MobileConnectivityInboundStatus ?? default(int); ;
                if (vehicleSchedule.Vehicle.HBMQBridgeRequestTimestamp.HasValue)
                {
                    // Shown as the abbreviated day name, day/month/year and a 24-hour time without
                    // a leading zero on the hour. The day name follows the current culture.
                    temp.HBMQBridgeRequestTimestampString = vehicleSchedule.Vehicle.HBMQBridgeRequestTimestamp.Value.ToString("ddd dd/MM/yyyy H:mm:ss");
                }
                else
                {
                    temp.HBMQBridgeRequestTimestampString = "";
                }
                // The oldest queued time is shown only when something is actually queued;
                // otherwise it is blank even if a timestamp is stored.
                if (QueuedOutboundMessageCount > 0 && vehicleSchedule.Vehicle.OldestQueuedMessageDateTime.HasValue)
                {
                    temp.OldestQueuedMessageDateTime = vehicleSchedule.Vehicle.OldestQueuedMessageDateTime != null ? vehicleSchedule.Vehicle.OldestQueuedMessageDateTime.Value.ToString("ddd dd/MM/yyyy H:mm:ss") : "";
                }
                else
                {
                    temp.OldestQueuedMessageDateTime = "";
                }
                temp.OutboundHandheldDetail = vehicleSchedule.Vehicle.OutboundQueueComment;
                temp.InboundHandheldDetail = vehicleSchedule.Vehicle.InboundQueueComment;
                // These colours are copied from what is stored on the vehicle; the colour methods
                // below are not called here.
                temp.MobileOutboundStatusColour = vehicleSchedule.Vehicle.OutboundQueueTraficLightColour;
                temp.MobileInboundStatusColour = vehicleSchedule.Vehicle.InboundQueueTraficLightColour;

                slist.Add(temp);
            }

            return slist.Count > 0 ? slist : new List<VehicleScheduleScrollListItem>();
        }

        /// <summary>
        /// Picks a traffic-light colour for the outbound message queue. It needs a mobile vehicle
        /// on the external messaging system with a handheld identifier and a schedule, and either a
        /// handheld login today or at least one material, skip or RMC job on that schedule.
        /// Otherwise it returns null.
        /// </summary>
        public static string GetMobileOutboundStatusColor(Vehicle vehicle, VehicleSchedule theVehicleSchedule, ZalroniaDataContext dc)
        {
            string GetMobileOutboundStatusColor = "";
            if (vehicle != null &&
                vehicle.IsMobile &&
                vehicle.MessagingSystem == Convert.ToInt32(MessagingSystem.ExternalMessages) &&
                !String.IsNullOrEmpty(vehicle.HandheldDeviceIdentifier) &&
                theVehicleSchedule != null &&
                ((vehicle.HandheldLastLogin != null && vehicle.HandheldLastLogin.Value.Date == DateTime.Today) ||
                (theVehicleSchedule.MaterialJobs != null && theVehicleSchedule.MaterialJobs.Count > 0 ||
                theVehicleSchedule.SkipJobs != null && theVehicleSchedule.SkipJobs.Count > 0 ||
                theVehicleSchedule.RMCJobs != null && theVehicleSchedule.RMCJobs.Count > 0)))
            {
                int QueuedOutboundMessageCount = (vehicle.QueuedOutboundMessageCount != null ? (int)vehicle.QueuedOutboundMessageCount : 0);
                DateTime? OldestQueuedMessageDateTime = vehicle.OldestQueuedMessageDateTime;
                // The thresholds are checked from critical down, so the first one the oldest
                // message is older than decides the colour. With the defaults of 30, 15 and 0
                // minutes, a message queued 20 minutes ago misses critical and gets the warning
                // colour. A timestamp later than now misses all three, and the result stays "".
                if (OldestQueuedMessageDateTime != null && QueuedOutboundMessageCount > 0)
                {
                    // Each threshold and colour is read from settings on every call, with the
                    // shown defaults. A minutes setting that is not a whole number makes
                    // Convert.ToInt32 throw a FormatException.
                    if (OldestQueuedMessageDateTime < DateTime.Now.AddMinutes(-Convert.ToInt32(SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatuscriticalminutes", "30", dc))))
                    {
                        GetMobileOutboundStatusColor = SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatuscriticalcolor", "#F00000", dc);
                    }
                    else if (OldestQueuedMessageDateTime < DateTime.Now.AddMinutes(-Convert.ToInt32(SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatuswarningminutes", "15", dc))))
                    {
                        GetMobileOutboundStatusColor = SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatuswarningcolor", "#FFAA00", dc);
                    }
                    else if (OldestQueuedMessageDateTime < DateTime.Now.AddMinutes(-Convert.ToInt32(SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatusgoodminutes", "0", dc))))
                    {
                        GetMobileOutboundStatusColor = SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatusgoodcolor", "#00E313", dc);
                    }
                }
                else
                {
                    // An empty queue, or no stored oldest time, counts as good.
                    GetMobileOutboundStatusColor = SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatusgoodcolor", "#00E313", dc);
                }
            }
            else
            {
                GetMobileOutboundStatusColor = null;
            }
            return GetMobileOutboundStatusColor;
        }

        /// <summary>
        /// Traffic-light colour for the inbound side, based on when the bridge last contacted the
        /// handheld. Unlike the outbound version it returns "" rather than null when the vehicle
        /// does not qualify, and it accepts a null schedule.
        /// </summary>
        public static string GetMobileInboundStatusColor(Vehicle vehicle, VehicleSchedule theVehicleSchedule, ZalroniaDataContext dc)
        {
            string GetMobileInboundStatusColor = "";
            if (vehicle != null && vehicle.IsMobile && vehicle.MessagingSystem == Convert.ToInt32(MessagingSystem.ExternalMessages) && !String.IsNullOrEmpty(vehicle.HandheldDeviceIdentifier))
            {
                // This count is read but does not affect the colour.
                int HumanBrainMessagesCountStillToBeReceived = (vehicle.HBMessagesCountStillTobeReceived != null ? (int)vehicle.HBMessagesCountStillTobeReceived : 0);
                DateTime? HumanBrainMQBridgeRequestTimestamp = vehicle.HBMQBridgeRequestTimestamp;
                if ((vehicle.HandheldLastLogin != null && vehicle.HandheldLastLogin.Value.Date == DateTime.Today) ||
                    (theVehicleSchedule != null &&
                    (theVehicleSchedule.MaterialJobs != null && theVehicleSchedule.MaterialJobs.Count > 0 ||
                    theVehicleSchedule.SkipJobs != null && theVehicleSchedule.SkipJobs.Count > 0 ||
                    theVehicleSchedule.RMCJobs != null && theVehicleSchedule.RMCJobs.Count > 0)))
                {
                    // Same critical, then warning, then good cascade as the outbound colour,
                    // applied to the bridge request timestamp. A vehicle that is active today but
                    // has never been contacted is shown as critical.
                    if (HumanBrainMQBridgeRequestTimestamp != null)
                    {
                        if (HumanBrainMQBridgeRequestTimestamp < DateTime.Now.AddMinutes(-Convert.ToInt32(SettingsHelper.LoadSettingWithDefault("handheldlastcontactedcriticalminutes", "30", dc))))
                        {
                            GetMobileInboundStatusColor = SettingsHelper.LoadSettingWithDefault("handheldlastcontactedcriticalcolour", "#F00000", dc);
                        }
                        else if (HumanBrainMQBridgeRequestTimestamp < DateTime.Now.AddMinutes(-Convert.ToInt32(SettingsHelper.LoadSettingWithDefault("handheldlastcontactedwarningminutes", "15", dc))))
                        {
                            GetMobileInboundStatusColor = SettingsHelper.LoadSettingWithDefault("handheldlastcontactedwarningcolor", "#FFAA00", dc);
                        }
                        else if (HumanBrainMQBridgeRequestTimestamp < DateTime.Now.AddMinutes(-Convert.ToInt32(SettingsHelper.LoadSettingWithDefault("handheldlastcontactedgoodminutes", "0", dc))))
                        {
                            GetMobileInboundStatusColor = SettingsHelper.LoadSettingWithDefault("handheldlastcontactedgoodcolor", "#00E313", dc);
                        }
                    }
                    else
                    {
                        GetMobileInboundStatusColor = SettingsHelper.LoadSettingWithDefault("handheldlastcontactedcriticalcolour", "#F00000", dc);
                    }
                }
                else
                {
                    // A vehicle that is not active today is shown as good only if the bridge
                    // contacted it today; otherwise the colour stays "".
                    if (vehicle.HBMQBridgeRequestTimestamp.HasValue &&
                        vehicle.HBMQBridgeRequestTimestamp.Value.Date == DateTime.Today)
                    {
                        GetMobileInboundStatusColor = SettingsHelper.LoadSettingWithDefault("handheldlastcontactedgoodcolor", "#00E313", dc);
                    }
                }
            }
            return GetMobileInboundStatusColor;
        }

        /// <summary>
        /// Returns JavaScript source for an array of today's scheduled registrations. Any opsType
        /// other than exactly "Skip" selects vehicles that schedule materials, and RMC-only
        /// vehicles are not included.
        /// </summary>
        public static String GetTodaysVehiclesWithActiveSchedule(String opsType, ZalroniaDataContext dc)
        {
            var vs = dc.VehicleSchedules.Where(a => a.Vehicle != null && a.Deleted == false && a.Date == DateTime.Today && a.Vehicle.Deleted == false && a.Active == true && (opsType == "Skip" ? a.Vehicle.ScheduleSkips == true : a.Vehicle.ScheduleMaterials == true)).OrderBy(a => a.Vehicle.Registration);

            StringBuilder sb = new StringBuilder();
            foreach (var vehicleSchedule in vs)
            {
                // Each registration is escaped for a JavaScript string and quoted, with a comma in
                // front so that the first comma can be cut off afterwards.
                sb.Append(",\"" + System.Web.HttpUtility.JavaScriptStringEncode(vehicleSchedule.Vehicle.Registration) + "\"");
            }

            // For registrations A and B the builder holds ,"A","B", and the result is new
            // Array("A","B");. With no rows the result is new Array();.
            return sb.ToString().Length > 0 ? "new Array(" + sb.ToString().Substring(1) + ");" : "new Array();";
        }

        /// <summary>
        /// Links a live vehicle to the address with the given number. A link that already exists
        /// for that address is revived and stamped rather than duplicated, even if it was
        /// soft-deleted. An unknown registration does nothing.
        /// </summary>
        public static void AssociateVehicleWithAddress(string reg, string addNo, string user, ZalroniaDataContext dc)
        {

            Vehicle v = dc.Vehicles.FirstOrDefault(a => a.Registration == reg && a.Deleted == false);
            if (v != null)
            {
                int? addressId = AddressHelper.GetAddressIdFromAddressNo(addNo, dc);
                // The address id may be null when the number is not found, and it is then matched
                // against owner rows with a null address.
                VehicleOwner vehicleOwner = v.VehicleOwners.Where(a => a.AddressId == addressId).FirstOrDefault();
                if (vehicleOwner == null)
                {
                    // Adding to the vehicle's owner collection is enough for SubmitChanges to
                    // insert the new row.
                    v.VehicleOwners.Add(new VehicleOwner
                    {
                        AddressId = addressId,
                        VehicleId = v.Id,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                }
                else
                {
                    vehicleOwner.Deleted = false;
                    vehicleOwner.LastModified = DateTime.Now;
                    vehicleOwner.LastModifiedBy = user;
                }
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Soft-deletes the vehicle and every owner link and schedule it has, including ones
        /// already deleted, then saves all of them in one SubmitChanges. The id is not filtered on
        /// Deleted.
        /// </summary>
        public static void DeleteVehicle(int vehicleId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Vehicle vehicle = dc.Vehicles.FirstOrDefault(a => a.Id == vehicleId);
            if (vehicle != null)
            {
                vehicle.Deleted = true;
                vehicle.LastModified = DateTime.Now;
                vehicle.LastModifiedUser = user;
                foreach (VehicleOwner vo in vehicle.VehicleOwners)
                {
                    vo.Deleted = true;
                    vo.LastModified = DateTime.Now;
                    vo.LastModifiedBy = user;
                }

                foreach (VehicleSchedule vs in vehicle.VehicleSchedules)
                {
                    vs.Deleted = true;
                    vs.LastModified = DateTime.Now;
                    vs.LastModifiedBy = user;
                }
                dc.SubmitChanges();

                // Logging and the external push run only after the save succeeds; if SubmitChanges
                // throws, neither happens.
                LoggedDataHelper.Log(LogAction.Delete, "Vehicle " + vehicle.Registration + " deleted: ", null, null, vehicle.Id.ToString(), LogType.Vehicle, dc, true);

                if (vehicle.IsMobile)
                {
                    // Mobile vehicles trigger a send through the message context so the external
                    // side receives the changed vehicle data.
                    ExternalZalroniaLiveHelper.SendVehicles(vehicle.Id, dc, mc);
                }
            }
        }

        /// <summary>
        /// Resolves a live vehicle by exact registration and delegates to the id overload; an
        /// unknown registration does nothing.
        /// </summary>
        public static void DeleteVehicle(string registration, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Vehicle vehicle = dc.Vehicles.FirstOrDefault(a => a.Registration == registration && a.Deleted == false);
            if (vehicle != null)
            {
                DeleteVehicle(vehicle.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// Returns null when no live load position has this code.
        /// </summary>
        public static VehicleLoadPosition GetLoadPositionFromCode(String loadPositionCode, ZalroniaDataContext dc)
        {
            VehicleLoadPosition Result = dc.VehicleLoadPositions.FirstOrDefault(vlp => vlp.Deleted == false && vlp.Code == loadPositionCode);
            return Result;
        }

        /// <summary>
        /// Finds the vehicle whose handheld identifier matches, ignoring case, and whose last
        /// handheld login was today, picking the most recent login. Returns null when none
        /// qualifies. Count and First each run their own query.
        /// </summary>
        public static Vehicle GetTodaysLastLoggedOnVehicleForHandheldDevice(String DeviceIdentifier, ZalroniaDataContext dc)
        {
            Vehicle Result = null;

            IQueryable<Vehicle> ivehicle = dc.Vehicles.Where(
                vehicle => vehicle.HandheldDeviceIdentifier.ToUpper().CompareTo(DeviceIdentifier.ToUpper()) == 0
                && vehicle.HandheldLastLogin.Value.Date == DateTime.Now.Date).OrderByDescending(vehicle => vehicle.HandheldLastLogin.Value);

            if (ivehicle != null && ivehicle.Count() > 0)
            {
                Result = ivehicle.First();
            }
            return Result;
        }

        /// <summary>
        /// Goes through GetVehicleFromId, so deleted or unknown vehicles and a null id all read as
        /// not internal.
        /// </summary>
        public static bool IsVehicleInternal(int? vehicleId, ZalroniaDataContext dc)
        {
            if (vehicleId != null)
            {
                Vehicle v = GetVehicleFromId((int)vehicleId, dc);
                if (v != null)
                {
                    return v.Internal;
                }
            }
            return false;
        }

        /// <summary>
        /// Position answer for a registration: Reg holds the trimmed input, and the coordinates
        /// stay null when no position is known.
        /// </summary>
        public class HeartBeatResult
        {
            public string Reg { get; set; }
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
        }

        /// <summary>
        /// Null input is treated as "" and spaces are trimmed before the lookup, so " AB12CDE "
        /// finds AB12CDE. Reg is set even when nothing is found.
        /// </summary>
        public static HeartBeatResult GetHeartbeatPosition(string reg, ZalroniaDataContext dc)
        {
            reg = (reg ?? "").Trim();
            HeartBeatResult R = new HeartBeatResult { Reg = reg };
            if (!string.IsNullOrWhiteSpace(reg))
            {
                int? vehicleId = dc.Vehicles.Where(a => a.Registration == reg && a.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault();
                if (vehicleId != null)
                {
                    // Takes the coordinates of the first live mobile device attached to the
                    // vehicle. No device leaves both values null.
                    var loc = dc.MobileDevices
                        .Where(a => a.VehicleId == vehicleId && a.Deleted == false)
                        .Select(a => new { a.HBLatitude, a.HBLongitude })
                        .FirstOrDefault();
                    if (loc != null)
                    {
                        R.Latitude = loc.HBLatitude;
                        R.Longitude = loc.HBLongitude;
                    }
                }
            }
            return R;
        }

        /// <summary>
        /// Returns the stored waste carrier id expiry of the first live vehicle with this exact
        /// registration, or null when there is none or it is unset.
        /// </summary>
        public static DateTime? GetWCIdExpiryDateFromCode(string reg, string username, ZalroniaDataContext dc)
        {
            return dc.Vehicles.Where(a => a.Deleted == false && a.Registration == reg)
                .Select(a => a.WCIdExpiry)
                .FirstOrDefault();
        }

        public static List<VehicleGreyList> GetVehicleGreyListForVehicle(String registration, ZalroniaDataContext dc)
        {
            // Stopper entries come first because descending order puts true before false, then the
            // latest expiry. At most six live entries are returned.
            return dc.VehicleGreyLists.Where(p => p.Registration == registration && p.Deleted == false).OrderByDescending(p => p.Stopper).ThenByDescending(p => p.StopperExpires).Take(6).ToList();
        }

        /// <summary>
        /// Adds one to the stopper count of each live stopper entry for the registration, so a
        /// count of 2 becomes 3, and submits each entry as it goes.
        /// </summary>
        public static void IncreaseStopperCount(String registration, string username, ZalroniaDataContext dc)
        {
            IQueryable<VehicleGreyList> list = dc.VehicleGreyLists.Where(a => a.Registration == registration && a.Deleted == false && a.Stopper == true);
            foreach (VehicleGreyList vehicleGreyList in list)
            {
                vehicleGreyList.StopperCount += 1;
                vehicleGreyList.LastModified = DateTime.Now;
                vehicleGreyList.LastModifiedBy = username;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Sends the grey-list lines as an HTML body joined by line breaks, so ["A","B"] becomes
        /// A&lt;br /&gt;B. The recipient string is passed to the mail helper as given, and the send
        /// is logged.
        /// </summary>
        public static void EmailVehicleStopped(List<string> greyList, string vehicleGreyListStoppedWarningEmailTo, string username, string subject, ZalroniaDataContext dc)
        {
            string body = String.Join("<br />", greyList);
            MailHelper.EmailParameters emailParameters = new MailHelper.EmailParameters
            {
                Type = EmailType.VehicleGreyListStoppedWarningEmail,
                ToAddressString = vehicleGreyListStoppedWarningEmailTo,
                User = username,
                LogMailSend = true,
                MailMessage = new System.Net.Mail.MailMessage
                {
                    Subject = subject,
                    Body = String.Join("<br />", greyList),
                    Priority = System.Net.Mail.MailPriority.Normal
                }
            };
            MailHelper.SendMail(emailParameters, dc);
        }

        /// <summary>
        /// Returns the default driver's name, or "" when the vehicle has no default driver. An id
        /// with no vehicle gives null, and deleted vehicles are included.
        /// </summary>
        public static string GetDefaultDriver(int vehicleId, ZalroniaDataContext dc)
        {
            return dc.Vehicles
                .Where(x => x.Id == vehicleId)
                .Select(x => x.DefaultDriverId.HasValue ? x.Driver.Name : "")
                .FirstOrDefault();
        }
    }
}
