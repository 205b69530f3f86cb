/*
 * Nested data holders model tracked items: a TrackingSnail holds TrackingSnailsItem entries, each
 * with a Registration, a Checked flag and a list of TrackingPosition coordinates.
 */
using System.Collections.Generic;

namespace FenbeNia.Tracking
{
    public class TrackingHelper
    {
        public class TrackingSnail
        {
            public List<TrackingSnailsItem> Items { get; set; }

            public TrackingSnail()
            {
                // The list is created here so callers can add items at once without a null check.
                Items = new List<TrackingSnailsItem>();
            }
        }        

        public class TrackingSnailsItem
        {
            public string Registration { get; set; }
            public bool Checked { get;set; }
            public List<TrackingPosition> Positions { get; set; }

            public TrackingSnailsItem()
            {
                Positions = new List<TrackingPosition>();
            }
        }

        public class TrackingPosition
        {
            /// <summary>
            /// Lat and Lon are nullable, so a position can exist without a known coordinate and
            /// readers must check HasValue.
            /// </summary>
            public double? Lat { get; set; } 
            public double? Lon { get; set; }           
        }
    }
}
