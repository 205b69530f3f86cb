/*
 * A server list of material job tickets, plus a mobile message that identifies a device and a
 * vehicle.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Server_TicketList
    {
        public Zalronia_ZalroniaLiveMaterialJob_Server_TicketList()
        {
            // Starts empty, so a new instance can be enumerated or added to without a null check;
            // the public setter can still replace it.
            Tickets = new List<MaterialJob_Server_Data>();
        }

        public List<MaterialJob_Server_Data> Tickets { get; set; }
    }

    public class Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets 
    {
        public string DeviceIdentifier { get; set; }
        public Int32 VehicleId { get; set; }
        public Int32 VehicleRegistration { get; set; }
    }
}
