/*
 * Matches message queue names to non-deleted mobile device records and then groups the resulting
 * device details under vehicles or drivers. GetMobileDevicesDetails is the shared step, and each
 * grouping method calls it again, so each call queries the queues and the database afresh.
 * GetMesseageQueues takes its queue names from the caller instead and pairs each one with an asset
 * number suffix.
 */
using Welrobex.Messaging.Common.SQLServer;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.MobileDevices
{
    public class MessageQueueDetailsHelper
    {
        public static List<MobileDevice_Details> GetMobileDevicesDetails(SQLServerMessageQueuingSystem queuingSystem, ZalroniaDataContext dc)
        {
            List<MobileDevice_Details> mobileDeviceDetailsList = new List<MobileDevice_Details>();

            // Sorting the queue names makes the returned details follow queue-name order.
            var msgQueues = queuingSystem.GetMessageQueueNames().OrderBy(m => m).ToArray();

            // This only defines a query; it runs in the registration lookup below, once for each
            // device that has a vehicle.
            var vehicles = dc.Vehicles.Select(v => new { Registration = v.Registration, Id = v.Id });
            foreach (var mq in msgQueues)
            {
                // Queues with no non-deleted device are skipped, and with several matches no
                // ordering decides which one is used.
                var dev = dc.MobileDevices.Where(a => a.DeviceIdentifier == mq && a.Deleted == false).FirstOrDefault();
                if (dev != null)
                {
                    // The registration becomes empty when the device has no vehicle, when no
                    // vehicle row matches, or (via the next line) when the registration is null.
                    var reg = dev.VehicleId != null ? vehicles.Where(x => dev.VehicleId != null && x.Id == dev.VehicleId.Value).Select(x => x.Registration).FirstOrDefault() : "";
                    if (reg == null) reg = "";

                    // Null user names and aliases are passed on as empty strings.
                    mobileDeviceDetailsList.Add(new MobileDevice_Details(dev.DeviceIdentifier, dev.VehicleId, reg, (dev.UserName != null ? dev.UserName : ""), (dev.LogonAlias != null ? dev.LogonAlias : "")));

                }
            }
            return mobileDeviceDetailsList;
        }

        public static List<MessageQueue_Details> GetMesseageQueues(string[] databaseQueues, ZalroniaDataContext dc)
        {
            List<MessageQueue_Details> mqdList = new List<MessageQueue_Details>();

            foreach (var mbq in databaseQueues)
            {
                // With duplicate identifiers the record with the highest Id wins, and a missing or
                // null asset number gives an empty suffix; for example, asset number A7 gives " -
                // A7".
                var assetNumber = dc.MobileDevices.Where(a => a.DeviceIdentifier == mbq && a.Deleted == false).OrderByDescending(a => a.Id).Select(a => a.AssetNumber).FirstOrDefault();
                mqdList.Add(new MessageQueue_Details { DeviceIdentifier = mbq, AssetNumber = assetNumber != null ? " - " + assetNumber : "" });
            }
            return mqdList;
        }

        public static List<AVehiclesMobileDetails> GetMobileVehicleDetail(SQLServerMessageQueuingSystem queuingSystem, ZalroniaDataContext dc)
        {
            List<AVehiclesMobileDetails> devicesVehiclesList = new List<AVehiclesMobileDetails>();
            var MobileDevice_DetailsList = GetMobileDevicesDetails(queuingSystem, dc);

            // Keeps only non-deleted mobile vehicles on the Sql messaging system, sorted by
            // registration, and converts the enum to the int stored in the column.
            var devicesVehicles = dc.Vehicles.Where(v => v.Deleted == false && v.IsMobile == true && v.MessagingSystem == Convert.ToInt32(MessagingSystem.Sql)).Select(v => new AVehiclesMobileDetails { VehicleId = v.Id, VehicleGuid = v.Guid.ToString(), VehicleRegistration = v.Registration }).OrderBy(dv => dv.VehicleRegistration).ToList();
            foreach (var devicesVehicle in devicesVehicles)
            {
                var deviceDetailsList = MobileDevice_DetailsList.Where(md => md.LastVehicleId == devicesVehicle.VehicleId).ToList();
                // Vehicles with no matching device details are left out of the result.
                if (deviceDetailsList.Count > 0)
                {
                    devicesVehicle.MobileDevice_DetailsList = deviceDetailsList;
                    devicesVehiclesList.Add(devicesVehicle);
                }
            }
            return devicesVehiclesList;
        }

        public static List<ADriversMobileDetails> GetMobileDriverDetail(SQLServerMessageQueuingSystem queuingSystem, ZalroniaDataContext dc)
        {
            List<ADriversMobileDetails> devicesDriversList = new List<ADriversMobileDetails>();
            var MobileDevice_DetailsList = GetMobileDevicesDetails(queuingSystem, dc);

            var devicesDrivers = dc.Drivers.Where(v => v.Deleted == false).Select(v => new ADriversMobileDetails { DriverId = v.Id, DriverGuid = v.Guid.ToString(), DriverName = v.Name }).OrderBy(dv => dv.DriverName).ToList();
            foreach (var devicesDriver in devicesDrivers)
            {
                // This is an exact string match on the name, so drivers who share a name each
                // receive the same devices.
                var deviceDetailsList = MobileDevice_DetailsList.Where(md => md.LastDriverName == devicesDriver.DriverName).ToList();
                // Drivers with no matching device details are left out of the result.
                if (deviceDetailsList.Count > 0)
                {
                    devicesDriver.MobileDevice_DetailsList = deviceDetailsList;
                    devicesDriversList.Add(devicesDriver);
                }
            }
            return devicesDriversList;
        }
    }

}
