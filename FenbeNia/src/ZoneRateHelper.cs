/*
 * Resolves zone rate rows for a zone and outlet into cost and sell price bands, travel time and
 * distance figures, and dispatch times. Every lookup keeps the non-deleted row with the latest
 * FromDate that is not after now. Most lookups fall back to the outlet whose code is "*D*" when
 * nothing is found. That fallback is switched by a parameter, an app config default or a stored
 * setting, depending on the method. Time strings are read by fixed position as "HH:MM".
 * AddZoneToSite chains GetZoneRateEstimatedTimeToSite with GetDispatchTime, and CopyZoneRate
 * writes a duplicate row straight to the database.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class ZoneRateHelper
    {
        #region Helper Class

        /// <summary>
        /// The cost bands and the sell bands are filled by separate lookups, so they can come from
        /// different rows. ZoneRateId holds the Id of the sell row when one is found, and otherwise
        /// the Id of the cost row.
        /// </summary>
        public class HaualgeSell
        {
            public int? ZoneRateId { get; set; }
            public decimal? PriceBand1 { get; set; }
            public decimal? PriceBand2 { get; set; }
            public decimal? PriceBand3 { get; set; }
            public decimal? PriceBandCost1 { get; set; }
            public decimal? PriceBandCost2 { get; set; }
            public decimal? PriceBandCost3 { get; set; }
        }

        #endregion Helper Class

        /// <summary>
        /// Runs the same four-step cascade twice: once with buyPayCode to fill the costs, then with
        /// sellPayCode to fill the sells. The steps are the specific row at the outlet, the
        /// specific row at "*D*", the generic row at the outlet, then the generic row at "*D*". The
        /// "*D*" steps run only when enableDStarPriceLookup is set. The result object is never
        /// null; bands that no step matched stay null.
        /// </summary>
        public static HaualgeSell GetZoneRates(int outletId, int zoneId, int productId, int? haulierId, char? buyPayCode, char? sellPayCode, string vehicleType, bool enableDStarPriceLookup, ZalroniaDataContext dc) 
        {
            var DStarOutletId = (int?)null;
            if (enableDStarPriceLookup)
            {
                // The "*D*" outlet id is fetched only under the flag, and the queries that use it
                // are guarded by the same flag.
                DStarOutletId = OutletHelper.GetOutletIdFromCode("*D*", dc);
            }

            var haualgeSell = new HaualgeSell();

            int? vehicleTypeId = null;

            if (!string.IsNullOrEmpty(vehicleType))
            {
                // A code that resolves to no id leaves vehicleTypeId null, so the product's
                // vehicle type is used next.
                vehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(vehicleType, dc);
            }

            var product = ProductHelper.GetProductFromId(productId, dc);

            // The product's vehicle type applies only when no vehicle code gave an id. If both are
            // null, the queries do not filter on vehicle type.
            if(product != null && vehicleTypeId == null)
            {
                vehicleTypeId = product.VehicleTypeId;
            }

            // When the haulier belongs to a supplier group, matching is by group and the haulier
            // id itself is ignored.
            var SupplierGroupId = SupplierHelper.GetSupplierGroupIdFromSupplierId(haulierId, dc);

            // Specific match. For example, haulier 7 in group 3 matches rows with SupplierGroupId
            // 3. Haulier 7 with no group matches HaulierId 7. No haulier matches any supplier. The
            // pay code filter applies only when buyPayCode is given.
            var zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == outletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          (SupplierGroupId != null ? a.SupplierGroupId == SupplierGroupId : (haulierId != null ? a.HaulierId == haulierId : true)) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (buyPayCode != null ? a.PayCode == buyPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();

            if (zoneRate == null && enableDStarPriceLookup)
            {
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == DStarOutletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          (SupplierGroupId != null ? a.SupplierGroupId == SupplierGroupId : (haulierId != null ? a.HaulierId == haulierId : true)) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (buyPayCode != null ? a.PayCode == buyPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            if (zoneRate == null)
            {
                // Generic match: the row must have no supplier group. When a haulier was passed,
                // the row must also have no haulier. Vehicle type and pay code filters are the
                // same as before.
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == outletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          a.SupplierGroupId == null && (haulierId != null ? a.HaulierId == null : true) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (buyPayCode != null ? a.PayCode == buyPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            if (zoneRate == null && enableDStarPriceLookup)
            {
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == DStarOutletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          a.SupplierGroupId == null && (haulierId != null ? a.HaulierId == null : true) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (buyPayCode != null ? a.PayCode == buyPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            // Only the cost fields are copied here; the sell fields come from the second cascade
            // below.
            if (zoneRate != null)
            {
                haualgeSell.ZoneRateId = zoneRate.Id;
                haualgeSell.PriceBandCost1 = zoneRate.Cost1;
                haualgeSell.PriceBandCost2 = zoneRate.Cost2;
                haualgeSell.PriceBandCost3 = zoneRate.Cost3;
            }

            // The second cascade reuses zoneRate, because the cost row is no longer needed once
            // its values have been copied.
            zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == outletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          (SupplierGroupId != null ? a.SupplierGroupId == SupplierGroupId : (haulierId != null ? a.HaulierId == haulierId : true)) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (sellPayCode != null ? a.PayCode == sellPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();

            if (zoneRate == null && enableDStarPriceLookup)
            {
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == DStarOutletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          (SupplierGroupId != null ? a.SupplierGroupId == SupplierGroupId : (haulierId != null ? a.HaulierId == haulierId : true)) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (sellPayCode != null ? a.PayCode == sellPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            if (zoneRate == null)
            {
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == outletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          a.SupplierGroupId == null && (haulierId != null ? a.HaulierId == null : true) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (sellPayCode != null ? a.PayCode == sellPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            if (zoneRate == null && enableDStarPriceLookup)
            {
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.OutletId == DStarOutletId && a.ZoneId == zoneId && DateTime.Now >= a.FromDate &&
                                                                          a.SupplierGroupId == null && (haulierId != null ? a.HaulierId == null : true) && (vehicleTypeId != null ? a.VehicleTypeId == vehicleTypeId : true) &&
                                                                          (sellPayCode != null ? a.PayCode == sellPayCode : true)).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            // Overwrites the ZoneRateId set by the cost cascade.
            if (zoneRate != null)
            {
                haualgeSell.ZoneRateId = zoneRate.Id;
                haualgeSell.PriceBand1 = zoneRate.Sell1;
                haualgeSell.PriceBand2 = zoneRate.Sell2;
                haualgeSell.PriceBand3 = zoneRate.Sell3;
            }

            return haualgeSell;
        }

        /// <summary>
        /// Reads EstTime from the latest row for the zone. A null outletId accepts any outlet. The
        /// "*D*" fallback follows the app config default and runs only if that outlet code resolves
        /// to an id. Returns null when no row is found or EstTime is empty.
        /// </summary>
        public static TimeSpan? GetZoneRateEstimatedTime(int zoneId, int? outletId, ZalroniaDataContext dc) 
        {
            var zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.ZoneId == zoneId && (outletId != null ? a.OutletId == outletId : true) && DateTime.Now >= a.FromDate).OrderByDescending(a => a.FromDate).FirstOrDefault();

            if (AppConfig.Value.Defaults.EnableDStarPriceLookup && zoneRate == null)
            {
                var DStartOutletId = OutletHelper.GetOutletIdFromCode("*D*", dc);
                if (DStartOutletId != null)
                {
                    // When outletId is null, this query has no outlet filter at all.
                    zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.ZoneId == zoneId && (outletId != null ? a.OutletId == DStartOutletId : true) && DateTime.Now >= a.FromDate).OrderByDescending(a => a.FromDate).FirstOrDefault();
                }
            }   

            if (zoneRate != null)
            {
                if (!string.IsNullOrEmpty(zoneRate.EstTime))
                {
                    int hour = 0;
                    int mins = 0;
                    // Positional parse, for example "01:30" gives 1 hour 30 minutes. A string of
                    // two characters or fewer gives zero hours. Lengths 3 and 4 give hours only.
                    // Non-digits in either slot make Convert.ToInt32 throw a FormatException.
                    if (zoneRate.EstTime.Length > 2)
                    {
                        hour = Convert.ToInt32(zoneRate.EstTime.Substring(0, 2));
                    }
                    if (zoneRate.EstTime.Length > 4)
                    {
                        mins = Convert.ToInt32(zoneRate.EstTime.Substring(3, 2));
                    }
                    // Hours above 23 are kept, for example 25 gives a span of one day and one
                    // hour.
                    return new TimeSpan(hour, mins, 0);
                }
            }

            return null;
        }

        /// <summary>
        /// Travel time and distance for one zone rate row, used by AddZoneToSite.
        /// </summary>
        public class EstimatedTimeToSiteDetail 
        { 
            public TimeSpan? EstTimeToSite { get; set; }
            
            public int? Miles { get; set; }
        }

        /// <summary>
        /// Returns null when no row is found or the row's EstTimeToSite is empty, even if a
        /// Distance is present. The "*D*" fallback here follows the stored setting
        /// "orderenabledstarpricelookup", which defaults to false.
        /// </summary>
        public static EstimatedTimeToSiteDetail GetZoneRateEstimatedTimeToSite(int zoneId, int? outletId, ZalroniaDataContext dc) 
        {
            var zoneRateEstimatedTimeToSiteDetail = new EstimatedTimeToSiteDetail();

            var zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.ZoneId == zoneId && (outletId != null ? a.OutletId == outletId : true) && DateTime.Now >= a.FromDate).OrderByDescending(a => a.FromDate).FirstOrDefault();

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderenabledstarpricelookup", dc), false) && zoneRate == null)
            {
                var DStarOutetId = OutletHelper.GetOutletIdFromCode("*D*", dc);
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.ZoneId == zoneId && (outletId != null ? a.OutletId == DStarOutetId : true) && DateTime.Now >= a.FromDate).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            if (zoneRate != null)
            {
                if (!string.IsNullOrEmpty(zoneRate.EstTimeToSite))
                {
                    if (!string.IsNullOrEmpty(zoneRate.Distance))
                    {
                        // Distance must be a whole-number string; a value such as "12.5" makes
                        // Convert.ToInt32 throw a FormatException.
                        zoneRateEstimatedTimeToSiteDetail.Miles = Convert.ToInt32(zoneRate.Distance);
                    }
                    zoneRateEstimatedTimeToSiteDetail.EstTimeToSite = ConvertToTimespan(zoneRate.EstTimeToSite);
                    return zoneRateEstimatedTimeToSiteDetail;
                }
            }

            return null;
        }
        /// <summary>
        /// Uses the same positional "HH:MM" parse as GetZoneRateEstimatedTime. Null or empty input
        /// gives null. "02:30" gives 2 hours 30 minutes. "02" gives a zero span, not null. A
        /// one-digit hour such as "2:30" puts "2:" in the hour slot, which throws.
        /// </summary>
        public static TimeSpan? ConvertToTimespan(string time) 
        {
            TimeSpan? timeSpan;
            timeSpan = null;
            if (!string.IsNullOrEmpty(time))
            {
                int hour = 0;
                int mins = 0;
                if (time.Length > 2)
                {
                    hour = Convert.ToInt32(time.Substring(0, 2));
                }
                if (time.Length > 4)
                {
                    mins = Convert.ToInt32(time.Substring(3, 2));
                }
                timeSpan = new TimeSpan(hour, mins, 0);
            }
            return timeSpan;
        }
        /// <summary>
        /// Matches the outlet exactly and has no "*D*" fallback. Returns the stored Distance
        /// string, or "" when no row is found.
        /// </summary>
        public static string GetZoneRateDistanceToSite(int zoneId, int? outletId, ZalroniaDataContext dc)
        {
            var zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.ZoneId == zoneId && a.OutletId == outletId && DateTime.Now >= a.FromDate).OrderByDescending(a => a.FromDate).FirstOrDefault();

            if (zoneRate != null)
                return zoneRate.Distance;
            else
                return "";
        }

        /// <summary>
        /// Returns the new row's Id, or null when no row has zoneRateId.
        /// </summary>
        public static int? CopyZoneRate(long zoneRateId, string user, ZalroniaDataContext dc)
        {
            var zoneRate = dc.ZoneRates.FirstOrDefault(a => a.Id == zoneRateId);

            if (zoneRate != null)
            {
                // The copy keeps the source FromDate, so it competes equally with the source row
                // in the date-ordered lookups. Deleted is left at its default.
                var zoneRateNew = new ZoneRate
                {
                    Created = DateTime.Now,
                    Cost1 = zoneRate.Cost1,
                    Cost2 = zoneRate.Cost2,
                    Cost3 = zoneRate.Cost3,
                    Distance = zoneRate.Distance,
                    DistFrom = zoneRate.DistFrom,
                    DistTo = zoneRate.DistTo,
                    DriverSurcharge = zoneRate.DriverSurcharge,
                    EstTime = zoneRate.EstTime,
                    EstTimeToSite = zoneRate.EstTimeToSite,
                    FromDate = zoneRate.FromDate,
                    HaulierId = zoneRate.HaulierId,
                    OutletId = zoneRate.OutletId,
                    PayCode = zoneRate.PayCode,
                    SupplierGroupId = zoneRate.SupplierGroupId,
                    Sell1 = zoneRate.Sell1,
                    Sell2 = zoneRate.Sell2,
                    Sell3 = zoneRate.Sell3,
                    VehicleTypeId = zoneRate.VehicleTypeId,
                    ZoneId = zoneRate.ZoneId
                };

                dc.ZoneRates.InsertOnSubmit(zoneRateNew);

                // SubmitChanges commits every pending change tracked by dc, not only this insert.
                // The new Id is read only after the submit.
                dc.SubmitChanges();
                return zoneRateNew.Id;
            }

            return null;
        }

        #region Converted Methods from string to int, for orders.show-template
        /// <summary>
        /// Turns an empty or missing distance into null. Any value that is not an integer throws.
        /// </summary>
        public static int? GetZoneRateDistanceToSiteInt(int zoneId, int? outletId, ZalroniaDataContext dc)
        {
            var zoneRateToSiteStr = GetZoneRateDistanceToSite(zoneId, outletId, dc);

            if (!string.IsNullOrEmpty(zoneRateToSiteStr))
            {
                return Convert.ToInt32(zoneRateToSiteStr);
            }

            return null;
        }
        #endregion

        #region Zone Drivers Depart Time Calculations

        /// <summary>
        /// EstTimeToSite is left as the raw stored string, without parsing.
        /// </summary>
        public class ZoneMileageAndTime
        {
            public int? Miles { get; set; }
            public string EstTimeToSite { get; set; }
        }

        /// <summary>
        /// Always returns an object; its fields stay null when no row is found. The first query
        /// matches the outlet exactly, unlike GetZoneRateEstimatedTimeToSite.
        /// </summary>
        public static ZoneMileageAndTime GetMilageAndEstTime(int zoneId, int? outletId, ZalroniaDataContext dc)
        {
            ZoneMileageAndTime zoneMileageAndTime = new ZoneMileageAndTime();

            var zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.ZoneId == zoneId && a.OutletId == outletId && DateTime.Now >= a.FromDate).OrderByDescending(a => a.FromDate).FirstOrDefault();

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderenabledstarpricelookup", dc), false) && zoneRate == null)
            {
                var DStarOutetId = OutletHelper.GetOutletIdFromCode("*D*", dc);
                // When outletId is null, this fallback has no outlet filter at all.
                zoneRate = dc.ZoneRates.Where(a => a.Deleted == false && a.ZoneId == zoneId && (outletId != null ? a.OutletId == DStarOutetId : true) && DateTime.Now >= a.FromDate).OrderByDescending(a => a.FromDate).FirstOrDefault();
            }

            if (zoneRate != null)
            {
                if (!string.IsNullOrEmpty(zoneRate.Distance))
                    zoneMileageAndTime.Miles = Convert.ToInt32(zoneRate.Distance);

                zoneMileageAndTime.EstTimeToSite = zoneRate.EstTimeToSite;
            }
            return zoneMileageAndTime;
        }

        /// <summary>
        /// Unlike the other time fields, EstDispatchTime is a string, because it carries either a
        /// computed TimeSpan or the caller's own time text.
        /// </summary>
        public class EstSiteTime
        {
            public TimeSpan? EstTimeToSite { get; set; }
            public string EstDispatchTime { get; set; }
            public int? Miles { get; set; }
        }
        /// <summary>
        /// Subtracts the zone's travel time from a site time given as "HH:MM". For example, "10:30"
        /// with a travel time of "01:15" gives "09:15:00". When no travel time is found, or the
        /// time is four characters or fewer, the input time is returned unchanged. The time must
        /// not be null whenever a travel time exists.
        /// </summary>
        public static EstSiteTime AddZoneToSite(string time, int zoneId, int? outletId, ZalroniaDataContext dc)
        {
            EstSiteTime result = new EstSiteTime();

            var TimeToSite = GetZoneRateEstimatedTimeToSite(zoneId, outletId, dc);
            if (TimeToSite != null)
            {
                result.EstTimeToSite = TimeToSite.EstTimeToSite;
                result.Miles = TimeToSite.Miles;
            }

            if (result.EstTimeToSite != null)
            {
                if (time.Length > 4)
                {
                    // Convert.ToString formats the TimeSpan as "hh:mm:ss". A site time earlier
                    // than the travel time gives a negative value, for example "00:30" minus one
                    // hour gives "-00:30:00".
                    result.EstDispatchTime = Convert.ToString(GetDispatchTime(time, result.EstTimeToSite));
                    return result;
                }
            }

            result.EstDispatchTime = time;
            return result;           
        }

        public static TimeSpan? GetDispatchTime(string time, TimeSpan? estSiteTimeToSite)
        {
            // Strings of four characters or fewer return null, so "9:30" is not parsed.
            if (time.Length > 4)
            {
                // Only an exact "00:00" is treated as 24:00, so 24:00 minus 01:15 gives 22:45
                // rather than a negative span.
                if (time == "00:00")
                    time = "24:00";

                TimeSpan timeSpan = new TimeSpan(Convert.ToInt32(time.Substring(0, 2)), Convert.ToInt32(time.Substring(3, 2)), 0);
                // The subtraction is lifted over the nullable, so a null travel time gives null.
                var result = timeSpan - estSiteTimeToSite;
                return result;
            }
            else return null;
        }

        #endregion
    }
}
