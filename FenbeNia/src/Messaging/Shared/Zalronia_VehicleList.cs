/*
 * Carries vehicles in one message; the constructor starts the list empty, and each VehicleData
 * identifies a vehicle by VehicleId and, when set, by Guid.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Mobile vehicles; registrations are sent without spaces.
    /// </summary>
    public class Zalronia_VehicleList
    {
        public Zalronia_VehicleList()
        {
            Vehicles = new List<VehicleData>();
        }

        public List<VehicleData> Vehicles { get; set; }
    }

    public class VehicleData
    {
        public int VehicleId { get; set; }
        public Guid? Guid { get; set; }
        public bool Deleted { get; set; }
        public string Registration { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// OnStop, OnboardWeighing and IsMobile are nullable and may be unset; External is a plain
        /// bool.
        /// </summary>
        public bool? OnStop { get; set; }
        public bool? OnboardWeighing { get; set; }
        public bool? IsMobile { get; set; }
        public string VehicleTypeSignOffText { get; set; }
        public string ActivityCode { get; set; }
        public bool External { get; set; }
    }
}
