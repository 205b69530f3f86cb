/*
 * Carries locations in one message; the constructor starts the list empty, and each LocationData
 * holds an id, code, description and a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Depots and sites.
    /// </summary>
    public class Zalronia_LocationList
    {
        public Zalronia_LocationList()
        {
            Locations = new List<LocationData>();
        }

        public List<LocationData> Locations { get; set; }
    }

    public class LocationData
    {
        public int LocationId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
