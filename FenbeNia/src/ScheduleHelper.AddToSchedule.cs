/*
 * Adds bins and legs to schedules through a LINQ to SQL data context. Each insert is submitted at
 * once, and when the "webportalenabled" setting reads true, the new row is sent to the web portal
 * by its stored Id. AddBinToSchedule finds the leg of the bin's address, finds or creates that leg
 * on the schedule through AddLegToSchedule, adds the bin link if it is not already there, and logs
 * the change. UpdateScheduleDriverVehicle copies a round template's driver and vehicle onto its
 * schedules.
 */
using Zalronia.Core.External;
using Zalronia.DataBase;
using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.Core.Modules.Trade;
using FenbeNia.External.WebPortal;

namespace FenbeNia
{
    public partial class ScheduleHelper
    {
        public static void AddBinToSchedule(int binId, int scheduleId, string user, ZalroniaDataContext dc)
        {
            // A missing bin, or a bin without an address or an address leg, makes the method
            // return without changes or logging.
            var bin = dc.Bins.SingleOrDefault(b => b.Id == binId);
            if (bin != null && bin.Address != null && bin.Address.LegId.HasValue)
            {
                var legId = bin.Address.LegId.Value;
                var scheduleLeg = dc.ScheduleLegs.FirstOrDefault(sl => sl.ScheduleId == scheduleId && sl.LegId == legId);
                var scheduleLegExists = scheduleLeg != null;
                if (!scheduleLegExists)
                {
                    // AddLegToSchedule returns the new leg only when the leg row exists and is not
                    // yet on the schedule; otherwise it returns null.
                    scheduleLeg = ScheduleHelper.AddLegToSchedule(legId, scheduleId, user, dc);
                }

                ScheduleLegBin scheduleBin = null;
                // A leg created just above has no bins, so the lookup is only done for a leg that
                // already existed.
                if (scheduleLegExists)
                {
                    scheduleBin = scheduleLeg.ScheduleLegBins.FirstOrDefault(slb => slb.BinId == bin.Id);
                }

                if (scheduleBin == null)
                {
                    scheduleBin = new ScheduleLegBin
                                  {
                                      ScheduleLegId = scheduleLeg.Id,
                                      BinId = bin.Id
                                  };
                    dc.ScheduleLegBins.InsertOnSubmit(scheduleBin);
                    // Submitting first gives the new link its database Id before that Id is sent
                    // to the portal.
                    dc.SubmitChanges();

                    // False is the fallback passed to CastAsBool, so portal sync stays off unless
                    // the setting converts to true.
                    var webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
                    if (webPortalEnabled)
                    {
                        WebPortalHelper.SendScheduleLegBin(scheduleBin.Id, user, DataType.Normal, dc);
                    }
                }

                // The change is logged even when the bin was already on the leg and nothing was
                // inserted.
                LogBinScheduleChange(BinScheduleChangeType.Added, binId, scheduleLeg.Schedule.Id, dc);
            }
        }

        public static ScheduleLeg AddLegToSchedule(int legId, int scheduleId, string user,
            ZalroniaDataContext dc)
        {
            var leg = dc.Legs.SingleOrDefault(l => l.Id == legId);
            if (leg != null)
            {
                // Adding a leg already on the schedule inserts nothing and falls through to return
                // null.
                bool scheduleLegExists = dc.ScheduleLegs.Any(s => s.ScheduleId == scheduleId && s.LegId == legId);
                if (!scheduleLegExists)
                {
                    var scheduleLeg = new ScheduleLeg();
                    scheduleLeg.ScheduleId = scheduleId;
                    scheduleLeg.LegId = legId;
                    // The new leg goes after the current last one; if the highest order is 3, this
                    // leg gets 4.
                    scheduleLeg.Order = GetHighestLegOrder(scheduleId, dc) + 1;
                    scheduleLeg.LegDescription = leg.Description;
                    dc.ScheduleLegs.InsertOnSubmit(scheduleLeg);
                    dc.SubmitChanges();

                    var webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
                    if (webPortalEnabled)
                    {
                        WebPortalHelper.SendScheduleLeg(scheduleLeg.Id, user, DataType.Normal, dc, true);
                    }

                    return scheduleLeg;
                }
            }

            return null;
        }

        public static void AddBinToScheduleLeg(int binId, int scheduleLegId, string user, ZalroniaDataContext dc)
        {
            // Uses a null order for the new link.
            AddBinToScheduleLeg(binId, scheduleLegId, null, user, dc);
        }

        public static void AddBinToScheduleLeg(int binId, int scheduleLegId, int? order, string user,
            ZalroniaDataContext dc)
        {
            // If the bin is already on this schedule leg, nothing is changed or sent.
            var scheduleLegBin = dc.ScheduleLegBins.FirstOrDefault(s => s.BinId == binId && s.ScheduleLegId == scheduleLegId);
            if (scheduleLegBin == null)
            {
                scheduleLegBin = new ScheduleLegBin();
                scheduleLegBin.BinId = binId;
                scheduleLegBin.ScheduleLegId = scheduleLegId;
                scheduleLegBin.Order = order;
                scheduleLegBin.Created = DateTime.Now;
                scheduleLegBin.CreatedBy = user;
                scheduleLegBin.LastModified = DateTime.Now;
                scheduleLegBin.LastModifiedBy = user;
                dc.ScheduleLegBins.InsertOnSubmit(scheduleLegBin);
                dc.SubmitChanges();

                var webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
                if (webPortalEnabled)
                {
                    WebPortalHelper.SendScheduleLegBin(scheduleLegBin.Id, user, DataType.Normal, dc);
                }
            }
        }

        public static void UpdateScheduleDriverVehicle(int roundTemplateId, string user, ZalroniaDataContext dc)
        {
            // Every schedule created from the round template is updated and saved one at a time as
            // the query is enumerated.
            var linkedSchedules = dc.Schedules.Where(a => a.RoundTemplateId == roundTemplateId);
            foreach (var schedule in linkedSchedules)
            {
                schedule.DriverId = schedule.RoundTemplate.DriverId;
                schedule.VehicleId = schedule.RoundTemplate.VehicleId;
                // Each schedule is saved before its portal send, so the portal receives the new
                // driver and vehicle.
                dc.SubmitChanges();

                var webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
                if (webPortalEnabled)
                {
                    WebPortalHelper.SendSchedule(schedule.Id, user, DataType.Normal, dc, true);
                }
            }
        }
    }
}
