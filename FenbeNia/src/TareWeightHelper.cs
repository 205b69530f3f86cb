/*
 * Records vehicle tare weights while avoiding duplicate records. SaveTareWeight looks for an
 * existing matching weight, either by tally number or via GetLastRecorded within an expiry window,
 * and inserts a new record only if none is found. GetLastTareData reports the newest tare for a
 * vehicle and an expiry time derived from it.
 */
using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class TareWeightHelper
    {
        /// <summary>
        /// Returns true whether a record was reused or inserted. Any exception, including from the
        /// settings lookup or SubmitChanges, is caught and reported as false.
        /// </summary>
        public static bool SaveTareWeight(int value, int vehicleId, int? containerId, string user, WeightInputType type, string tallyNo, ZalroniaDataContext dc)
        {
            try
            {
                TareWeight t = null;

                if (!string.IsNullOrEmpty(tallyNo))
                {
                    // With a tally number, an existing record is reused only if the tally,
                    // vehicle, weight and container all match.
                    t = dc.TareWeights.FirstOrDefault(a => a.Deleted == false && a.TallyNo == tallyNo && a.VehicleId == vehicleId && a.Value == value && ((containerId == null && a.ProductId == null) || a.ProductId == containerId));
                }
                else
                {
                    int daysOld = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgetfexpirydays", dc), 0);
                    int internalDaysOld = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinternaltfexpirydays", dc), 0);
                    TareWeight lastTareWeight = GetLastRecorded(daysOld, internalDaysOld, vehicleId, containerId, dc);

                    // Without a tally, a record is reused only when the latest in-window weight
                    // equals the new value exactly; a different weight creates a new record.
                    if (lastTareWeight != null && lastTareWeight.Value == value)
                    {
                        t = lastTareWeight;
                    }
                }

                if (t == null)
                {
                    dc.TareWeights.InsertOnSubmit(new TareWeight { VehicleId = vehicleId, Value = value, Created = DateTime.Now, CreatedBy = user, InputType = (char)type, ProductId = containerId, TallyNo = tallyNo });
                    dc.SubmitChanges();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The age limit depends on whether the vehicle is internal; for example, daysOld 30
        /// accepts records created in the last 30 days, and 0 accepts only records stamped from now
        /// on. Records for this container and records with no container both qualify.
        /// </summary>
        public static TareWeight GetLastRecorded(int daysOld, int internalDaysOld, int vehicleId, int? containerId, ZalroniaDataContext dc)
        {
            bool internalVehicle = VehicleHelper.IsVehicleInternal(vehicleId, dc);
            return dc.TareWeights
               .Where(a => a.Deleted == false &&
                    a.Created >= DateTime.Now.AddDays(internalVehicle ? -internalDaysOld : -daysOld) &&
                    a.VehicleId == vehicleId &&
                    a.Vehicle != null && a.Vehicle.Deleted == false &&
                    ((a.ProductId != null && a.ProductId == containerId) || a.ProductId == null))
               .OrderByDescending(a => a.ProductId)
               .ThenByDescending(a => a.Created)
               .FirstOrDefault();
        }

        /// <summary>
        /// Ignores container and age. If the vehicle has no qualifying record, FirstOrDefault
        /// yields null and the property access below throws NullReferenceException.
        /// </summary>
        public static TareData GetLastTareData(int vehicleId, double internalTareExpiryDays, ZalroniaDataContext dc)
        {
            TareData td = new TareData();
            var lastTareWeights = dc.TareWeights
            .Where(a => a.Deleted == false &&
                        a.VehicleId == vehicleId &&
                        a.Vehicle != null && a.Vehicle.Deleted == false &&
                        a.Created != null)
            .OrderByDescending(x => x.Created)
            .FirstOrDefault();

            td.LastCreatedTareWeight = lastTareWeights.Created.Value;
            // Fractional days are allowed; for example, 1.5 puts the expiry 36 hours after the
            // record's creation.
            td.ExpiryDate = lastTareWeights.Created.Value.AddDays(internalTareExpiryDays);

            return td;
        }

        public class TareData
        {
            public DateTime ExpiryDate { get; set; }
            public DateTime LastCreatedTareWeight { get; set; }
        }
    }
}
