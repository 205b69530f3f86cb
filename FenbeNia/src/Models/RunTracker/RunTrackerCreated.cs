/*
 * Result holder pairing an optional run tracker id with a list of ids that starts empty.
 */
using System.Collections.Generic;

namespace FenbeNia.Models.RunTracker
{
    public class RunTrackerCreated
    {
        public RunTrackerCreated()
        {
            Ids = new List<int>();
        }

        public int? RunTrackerId { get; set; }
        public List<int> Ids { get; set; }
    }
}
