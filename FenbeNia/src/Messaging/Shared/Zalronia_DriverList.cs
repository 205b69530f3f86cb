/*
 * Carries drivers in one message; the constructor starts the list empty, and each DriverData
 * identifies a driver by DriverId and, when set, by Guid.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Drivers who can log on to the handhelds.
    /// </summary>
    public class Zalronia_DriverList
    {
        public Zalronia_DriverList()
        {
            Drivers = new List<DriverData>();
        }

        public List<DriverData> Drivers { get; set; }
    }

    public class DriverData
    {
        public int DriverId { get; set; }
        public Guid? Guid { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Pin { get; set; }
        /// <summary>
        /// Internal and EnforceWorkOrder are nullable, so each may be left unset.
        /// </summary>
        public bool? Internal { get; set; }
        public bool? EnforceWorkOrder { get; set; }
    }
}
