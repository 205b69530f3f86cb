using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Data.Linq.SqlClient;
using FenbeNia.External.WebPortal;
using Newtonsoft.Json.Linq;
using log4net;
using Zalronia.Core.External;

namespace FenbeNia
{
    public partial class ScheduleHelper
    {

        // get
        public static Schedule GetSchedule(int id, ZalroniaDataContext dc)
        {
            return dc.Schedules.FirstOrDefault(a => a.Id == id);
        }
        /// <summary>
        /// Retrieves a schedule for the round template, matching day and week and no trade contract
        /// </summary>
        /// <param name="roundTemplateId"></param>
        /// <param name="day"></param>
        /// <param name="week"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static Schedule GetSchedule(int roundTemplateId, int day, int week, ZalroniaDataContext dc)
        {
            // SingleOrDefault gives null when nothing matches and throws if more than one standard
            // schedule shares the day and week.
            return dc.Schedules.Where(s => s.RoundTemplateId == roundTemplateId && s.ScheduleDays.Any(sd => sd.Day == day) && s.ScheduleWeeks.Any(sw => sw.Week == week) && s.TradeContractItemId == null).SingleOrDefault();
        }

        /// <summary>
        /// If a contractitem has more than newCustomWeeks weeks attached to it's schedule, this checks whether any bins
        /// have been scheduled in any of the weeks to be removed. Used for custom contract changes
        /// </summary>
        /// <param name="contractItemId"></param>
        /// <param name="newCustomWeeks"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static CanChangeCustomScheduleResult CanChangeCustomSchedule(int contractItemId, int? newCustomWeeks, ZalroniaDataContext dc)
        {
            int? maxScheduleWeek = dc.TradeContractItems.Where(a => a.Id == contractItemId).Select(a => a.ScheduleWeeks).FirstOrDefault();
            // A null newCustomWeeks counts as 0. If the item is not found, maxScheduleWeek is
            // null, the lifted comparison is false and the else branch runs. For example, 4 weeks
            // cut to 2 checks custom schedules holding weeks 3 or 4.
            if (maxScheduleWeek > (newCustomWeeks ?? 0))
            {
                // Only this contract item's own custom schedules on a round template are checked,
                // and only bins still on an undeleted contract for it.
                if (dc.ScheduleLegBins.Any(a => a.Bin.ProductContracts.Any(b => b.ContractItemId == contractItemId && b.Deleted == false) &&
                    a.ScheduleLeg.Schedule.RoundTemplate != null && a.ScheduleLeg.Schedule.ScheduleWeeks.Any(w => w.Week > (newCustomWeeks ?? 0)) &&
                    a.ScheduleLeg.Schedule.TradeContractItemId == contractItemId))
                {
                    return CanChangeCustomScheduleResult.CustomScheduled;
                }
            }
            else if (newCustomWeeks.HasValue)
            {
                // Setting custom weeks is blocked while any of the item's bins sit on a standard
                // schedule (one with no trade contract item).
                if (dc.ScheduleLegBins.Any(a => a.Bin.ProductContracts.Any(b => b.ContractItemId == contractItemId && b.Deleted == false) &&
                    a.ScheduleLeg.Schedule.RoundTemplate != null && a.ScheduleLeg.Schedule.TradeContractItemId == null))
                {
                    return CanChangeCustomScheduleResult.AlreadyScheduled;
                }
            }
            // Also reached when the item is not found and newCustomWeeks is null.
            return CanChangeCustomScheduleResult.CanSchedule;
        }

        /// <summary>
        /// Retrieves the first schedule for the round template on the given day
        /// whose weeks include all of the given weeks
        /// </summary>
        /// <param name="roundTemplateId"></param>
        /// <param name="day"></param>
        /// <param name="weeks"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static Schedule GetSchedule(int roundTemplateId, int day, int[] weeks, ZalroniaDataContext dc)
        {
            // Custom schedules are not excluded here. With no ordering, when several match, the
            // one returned is whichever the query yields first.
            var existingScheduleDays = dc.Schedules.Where(s =>
                   s.RoundTemplateId == roundTemplateId && s.ScheduleDays.Any(sd =>
                   sd.Day == day)).ToList();

            foreach (var eToliScheduleDay in existingScheduleDays)
            {
                var finalWeeks =
                   eToliScheduleDay.ScheduleWeeks.Select(sw => sw.Week).ToArray();

                // The schedule's weeks only need to contain every requested week. For example,
                // {1,3} matches a schedule with weeks {1,2,3}, and an empty array matches any
                // schedule on the day.
                int numberofUncommonItems = weeks.Except(finalWeeks).Count();


                if (numberofUncommonItems == 0)
                {
                    return eToliScheduleDay;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes all bins matches this binid from all schedules, also suspensions
        /// </summary>
        /// <param name="binId"></param>
        /// <param name="dc"></param>
        public static void RemoveBinFromAllSchedules(int binId, string user, ZalroniaDataContext dc)
        {
            // This is a deferred query that runs again at each loop and at DeleteAllOnSubmit. It
            // yields the same rows each time because nothing is deleted until SubmitChanges.
            var bins = from s in dc.ScheduleLegs
                       from b in s.ScheduleLegBins
                       where b.BinId == binId
                       select b;

            foreach (var b in bins)
            {
                // A leg with no ScheduleId gets no template order list or suspension cleanup, but
                // its bin rows are still deleted below.
                if (b.ScheduleLeg != null && b.ScheduleLeg.ScheduleId != null)
                {
                    TradeRoundTemplateHelper.RemoveBinFromTemplateOrderList(binId, b.ScheduleLeg.ScheduleId.Value, dc);
                    SuspensionHelper.RemoveBinFromSuspension(binId, b.ScheduleLeg.ScheduleId.Value, dc);
                }
            }
            // Portal delete events are sent only when the webportalenabled setting reads as true.
            bool hasWebPortalEvents = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
            if (hasWebPortalEvents)
            {
                // Portal delete events are sent before the rows are deleted, so each b.Id still
                // refers to an existing ScheduleLegBin.
                foreach (var b in bins)
                {
                    WebPortalHelper.SendScheduleLegBin(b.Id, user, DataType.Delete, dc);
                }
            }
            dc.ScheduleLegBins.DeleteAllOnSubmit(bins);
            dc.SubmitChanges();
            // Logged only after the deletion has been submitted.
            LoggedDataHelper.Log(LogAction.Delete, "Bin (" + binId.ToString() + ") of RemoveBinFromAllSchedules()", null, null, binId.ToString(), LogType.Manage, dc, true);
        }

        /// <summary>
        /// Creates default schedules - ie a schedule for every day and every week of the week cycle,
        /// with the default leg, for the particular round templates
        /// </summary>
        /// <param name="roundTemplateId"></param>
        /// <param name="weeksInCycle"></param>
        /// <param name="generateDefaultLeg"></param>
        /// <param name="multiPatternSchedule"></param>
        /// <param name="driverId"></param>
        /// <param name="vehicleId"></param>
        /// <param name="wasteTypeId"></param>
        /// <param name="dc"></param>
        public static void CreateDefaultSchedules(int roundTemplateId, int weeksInCycle, bool generateDefaultLeg, bool multiPatternSchedule, 
            string user, ZalroniaDataContext dc, int? driverId = null, int? vehicleId = null, int? wasteTypeId = null, List<Import_RoundScheduleParams> iwsImportParams=null)
        {
            //Build the week array
            int[] weeks = new int[weeksInCycle];
            // Weeks run from 1. For example, weeksInCycle 3 gives {1,2,3}, 0 gives an empty array
            // and a negative value throws.
            for (int i = 0; i < weeksInCycle; i++)
                weeks[i] = i + 1;

            // Multi-pattern makes 7 × weeksInCycle single-week schedules, so 2 weeks gives 14
            // named "Mon Wk 1" to "Sun Wk 2". Otherwise it makes 7 unnamed schedules, each
            // spanning every week.
            if (multiPatternSchedule)
            {
                //Create one schedule per day per week
                int? defaultDriverId = driverId, defaultVehicleId = vehicleId, defaultWasteTypeId = wasteTypeId;

                for (int w = 0; w < weeksInCycle; w++)
                {
                    int[] currentweek = new int[1];
                    currentweek[0] = w + 1;

                    // Day 1 is Monday and 7 is Sunday, matching the names compared against the
                    // import DayOfWeek.
                    for (int day = 1; day < 8; day++)
                    {
                        string dayString = "";
                        switch (day)
                        {
                            case 1:
                                dayString = "Mon";
                                break;
                            case 2:
                                dayString = "Tue";
                                break;
                            case 3:
                                dayString = "Wed";
                                break;
                            case 4:
                                dayString = "Thu";
                                break;
                            case 5:
                                dayString = "Fri";
                                break;
                            case 6:
                                dayString = "Sat";
                                break;
                            case 7:
                                dayString = "Sun";
                                break;
                        }

                        if (iwsImportParams!= null)
                        {
                            if(iwsImportParams.Any())
                            {
                                // A matching import row overwrites driverId, vehicleId and
                                // wasteTypeId; days with no matching row use the caller's values.
                                var importparam = iwsImportParams.FirstOrDefault(a => a.DayOfWeek.ToLower() == dayString.ToLower());
                                if(importparam != null)
                                {
                                    driverId = DriverHelper.GetDriverIdFromName(importparam.Driver, dc);
                                    vehicleId = VehicleHelper.GetVehicleIdFromCode(importparam.VehicleReg, dc);
                                    wasteTypeId = ProductHelper.GetProductIdFromCode(importparam.WasteType,dc);
                                }
                                else
                                {
                                    driverId = defaultDriverId;
                                    vehicleId = defaultVehicleId;
                                    wasteTypeId = defaultWasteTypeId;
                                }
                            }
                        }

                        string scheduleName = ""+ dayString +" Wk "+(w+1).ToString();

                        // Each CreateSchedule submits on its own, so a failure part way leaves the
                        // schedules already created saved.
                        var toliSchedule = CreateSchedule(roundTemplateId, driverId, vehicleId, wasteTypeId, scheduleName, new int[] { day }, currentweek, null, user, dc);

                        //create default leg on schedule
                        if (generateDefaultLeg)
                        {
                            string defaultLegName = toliSchedule.Name;
                            if (string.IsNullOrEmpty(defaultLegName))
                            {
                                defaultLegName = "Default Leg";
                            }
                            ScheduleHelper.AddNewScheduleLeg(defaultLegName, toliSchedule.Id, user, dc);
                        }
                    }
                }
            }
            else
            {
                //Create one schedule per day
                for (int day = 1; day < 8; day++)
                {
                    var toliSchedule = CreateSchedule(roundTemplateId, driverId, vehicleId, wasteTypeId, null, new int[] { day }, weeks, null, user, dc);

                    //create default leg on schedule
                    if (generateDefaultLeg)
                    {
                        // The schedule was created with a null name here, so the leg is always
                        // "Default Leg".
                        string defaultLegName = toliSchedule.Name;
                        if (string.IsNullOrEmpty(defaultLegName))
                        {
                            defaultLegName = "Default Leg";
                        }
                        ScheduleHelper.AddNewScheduleLeg(defaultLegName, toliSchedule.Id, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a schedule and adds it to the round template
        /// </summary>
        /// <param name="roundtemplateId"></param>
        /// <param name="driver"></param>
        /// <param name="vehicle"></param>
        /// <param name="day"></param>
        /// <param name="weeks"></param>
        /// <param name="contractItemId"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static Schedule CreateSchedule(int? roundTemplateId, int? driverId, int? vehicleId, int? wasteTypeId, string scheduleName, int[] days, int[] weeks, int? contractItemId, string user, ZalroniaDataContext dc)
        {
            //create a schedule that can be attached to a bin - ie go things
            Schedule newSchedule = new Schedule();
            newSchedule.RoundTemplateId = roundTemplateId;
            newSchedule.DriverId = driverId;
            newSchedule.VehicleId = vehicleId;
            newSchedule.ScheduleBinTypeWasteTypeId = wasteTypeId;
            newSchedule.Name = scheduleName;

            foreach (var day in days)
            {
                newSchedule.ScheduleDays.Add(new ScheduleDay() { Day = day });
            }

            foreach (var week in weeks)
            {
                newSchedule.ScheduleWeeks.Add(new ScheduleWeek() { Week = week });
            }

            // A null contractItemId makes a standard schedule. A value makes a custom one, which
            // the lookups and CanChangeCustomSchedule tell apart by this column.
            newSchedule.TradeContractItemId = contractItemId;

            dc.Schedules.InsertOnSubmit(newSchedule);

            // Submit before the portal event so newSchedule.Id holds the database-generated key.
            dc.SubmitChanges();

            bool hasWebPortalEvents = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
            if (hasWebPortalEvents)
            {
                //add web events
                WebPortalHelper.SendSchedule(newSchedule.Id, user, DataType.Normal, dc, true);
            }

            return newSchedule;
        }

        /// <summary>
        /// Adds all bins currently on legs with the same asset & waste types to the provided schedule
        /// </summary>
        /// <param name="scheduleId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void AddAllMatchingBinsToSchedule(int scheduleId, string user, ZalroniaDataContext dc)
        {
            // The schedule must exist, because a null result throws at the next line.
            var schedule = dc.Schedules.SingleOrDefault(s => s.Id == scheduleId);

            var binTypeWasteTypes = schedule.ScheduleBinTypeWasteTypes.ToList();

            var legs = schedule.ScheduleLegs.Where(s => s.Leg != null).Select(s => s.Leg).ToList();

            if (binTypeWasteTypes.Count > 0 && legs.Count > 0)
            {
                //Get all bins on matching legs
                var matchingBins = GetBinsFromLegsMatchingTypes(binTypeWasteTypes, legs);

                if (matchingBins.Count > 0)
                {
                    //Filter out bins that already exist on the schedule
                    var existingScheduleBins = schedule.ScheduleLegs.SelectMany(l => l.ScheduleLegBins, (l, b) => b.Bin).ToList();

                    // Except compares entities, which works because one DataContext returns the
                    // same instance per row. It also drops duplicate bins reached through an
                    // address shared by several legs.
                    var unadded = matchingBins.Except(existingScheduleBins).ToList();

                    foreach (var bin in unadded)
                    {
                        AddBinToSchedule(bin.Id, scheduleId, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Returns assets all undeleted bins for the provided legs for bins with the provided bin & waste types ids
        /// </summary>
        /// <param name="binAndWasteTypes"></param>
        /// <param name="legs"></param>
        /// <returns></returns>
        public static List<Bin> GetBinsFromLegsMatchingTypes(List<ScheduleBinTypeWasteType> binAndWasteTypes, List<Leg> legs)
        {
            // This runs in memory over the legs' loaded addresses and bins. Deleted bins are
            // skipped, and one bin can appear more than once.
            var allBins = legs.SelectMany(l => l.Addresses, (l, a) => new { Leg = l, Address = a }).SelectMany(a => a.Address.Bins, (a, b) => new { a.Leg, a.Address, Bin = b }).Where(a => a.Bin.Deleted == false).Select(a => a.Bin);
            // A bin matches when its ProductId equals the pair's BinTypeId and its WasteTypeId
            // matches too.
            var matchingBins = allBins.Where(b => binAndWasteTypes.Any(a => a.BinTypeId == b.ProductId && a.WasteTypeId == b.WasteTypeId)).ToList();

            return matchingBins;
        }

        public static int AddNewScheduleLeg(string legDescription, int scheduleId, string user, ZalroniaDataContext dc)
        {
            //Check whether a leg of the same description already exists
            ScheduleLeg legExists = dc.ScheduleLegs.FirstOrDefault(s => s.ScheduleId == scheduleId && s.LegDescription == legDescription);

            // A leg with the same description on this schedule is reused, and no portal event is
            // sent for it.
            if (legExists == null)
            {
                ScheduleLeg newLeg = new ScheduleLeg();
                newLeg.ScheduleId = scheduleId;
                // New legs go after the current highest order, so existing legs keep their
                // positions.
                newLeg.Order = GetHighestLegOrder(scheduleId, dc) + 1;
                newLeg.LegDescription = legDescription;

                dc.ScheduleLegs.InsertOnSubmit(newLeg);
                dc.SubmitChanges();

                bool hasWebPortalEvents = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
                if (hasWebPortalEvents)
                {
                    //add portal events
                    WebPortalHelper.SendScheduleLeg(newLeg.Id, user, DataType.Normal, dc, true);
                }            

                return newLeg.Id;
            }
            else
            {
                return legExists.Id;
            }
        }
    }
}
