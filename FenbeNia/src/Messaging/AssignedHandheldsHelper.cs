/*
 * Gathers the device identifiers that should receive a material job: the non-deleted mobile
 * devices whose VehicleId matches the vehicle on the job's schedule, plus that vehicle's own
 * handheld identifier. The item overload returns an empty list for a null or deleted item and
 * otherwise hands the item's job to the job method.
 */
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    /// <summary>
    /// The handhelds a material job is assigned to: the devices logged on to the vehicle of the
    /// job's schedule, and that vehicle's recorded handheld.
    /// </summary>
    public class AssignedHandheldsHelper
    {
        public static List<string> GetDeviceIdentifiersWithThisAssignedMaterialJob(MaterialJob MatJob, ZalroniaDataContext dc)
        {
            // Any missing link from job to schedule to vehicle gives an empty list rather than an
            // exception, so callers can always iterate the result.
            if (MatJob == null || MatJob.VehicleSchedule == null || MatJob.VehicleSchedule.VehicleId == null)
            {
                return new List<string>();
            }

            int vehicleId = MatJob.VehicleSchedule.VehicleId.Value;

            List<string> deviceIdentifiers = dc.MobileDevices.Where(m => m.Deleted == false && m.VehicleId == vehicleId)
                                                             .Select(m => m.DeviceIdentifier)
                                                             .ToList();

            // FirstOrDefault gives null when no vehicle row matches, and the blank check below
            // then skips it.
            string handheld = dc.Vehicles.Where(v => v.Id == vehicleId).Select(v => v.HandheldDeviceIdentifier).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(handheld))
            {
                deviceIdentifiers.Add(handheld);
            }

            // Blank identifiers from device rows are dropped here too. Distinct collapses a
            // handheld that is also a logged-on device, so ["A", "A", ""] becomes ["A"].
            return deviceIdentifiers.Where(d => !string.IsNullOrWhiteSpace(d)).Distinct().ToList();
        }

        public static List<string> GetDeviceIdentifiersWithThisAssignedMaterialJobItem(MaterialJobItem MatJobItem, ZalroniaDataContext dc)
        {
            if (MatJobItem == null || MatJobItem.Deleted)
            {
                return new List<string>();
            }

            return GetDeviceIdentifiersWithThisAssignedMaterialJob(MatJobItem.MaterialJob, dc);
        }
    }
}
