/*
 * Builds data for a report on collection rounds from a ZalroniaDataContext: a dropdown list of
 * round descriptions and a summary of collection counts for each round. GetRoundsForDDL supplies
 * round descriptions with a blank first entry, and GetExtraLiftsReport treats an empty description
 * as no round filter. GetExtraLiftsReport narrows undeleted collections on undeleted rounds by
 * optional dates, round and vehicle, then groups and counts them into ExtraLiftsOut rows. Neither
 * method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class CollectionReportHelper
    {
        public static List<ListItem> GetRoundsForDDL(ZalroniaDataContext dc)
        {
            // Only undeleted collections whose round is undeleted and has a non-empty description
            // contribute; each description becomes both the item's value and text.
            var rounds = dc.Collections.Where(c => !c.Deleted && c.Round != null && !c.Round.Deleted && c.Round.Description != null && c.Round.Description != "").OrderBy(c => c.Round.Description).ThenBy(c => c.Round.Date).Select(c => new ListItem(){Value = c.Round.Description, Text = c.Round.Description}).Distinct().ToList();
            // The blank item lets the dropdown start with no round chosen, which the report reads
            // as no filter.
            rounds.Insert(0, new ListItem(""));

            return rounds;
        }

        /// <summary>
        /// One report row per distinct round key, holding the round's details and its counts of
        /// collections.
        /// </summary>
        public class ExtraLiftsOut
        {
            public string           RoundName { get; set; }
            public DateTime?        RoundDate { get; set; }
            public string           Vehicle { get; set; }
            public string           Driver { get; set; }
            public bool             RoundCompleted { get; set; }
            public string           RoundCompletedText { get; set; }

            public int              TotalCollections { get; set; }
            public int              Collected { get; set; }
            public int              ExceptionsComplete { get; set; }
            public int              ExceptionsNotComplete { get; set; }
            public int              OneOffs { get; set; }
            public int              MobileOneOffs { get; set; }
        }

        public static List<ExtraLiftsOut> GetExtraLiftsReport(DateTime? fromDate, DateTime? toDate, string roundDesc, string vehicleReg, ZalroniaDataContext dc)
        {
            // The query is only composed here and in the filters below; it runs against the
            // database at ToList.
            var collections = dc.Collections.Where(c => !c.Deleted && c.Round != null && !c.Round.Deleted);

            if (fromDate.HasValue)
            {
                collections = collections.Where(c => c.Round.Date >= fromDate);
            }

            if (toDate.HasValue)
            {
                // Moving the end forward a day makes it inclusive, e.g. toDate 10 March gives Date
                // < 11 March, so every round on 10 March is kept.
                toDate = toDate.Value.AddDays(1);
                collections = collections.Where(c => c.Round.Date < toDate);
            }

            if (!string.IsNullOrEmpty(roundDesc))
            {
                collections = collections.Where(c => c.Round.Description == roundDesc);
            }

            if (!string.IsNullOrEmpty(vehicleReg))
            {
                collections = collections.Where(c => c.Round.Vehicle != null && c.Round.Vehicle.Registration == vehicleReg);
            }
            // A missing vehicle or driver groups under "", so rounds with the same description and
            // date but different vehicles, drivers or completion give separate rows.
            var query = collections.GroupBy(c => new { Description = c.Round.Description, Date = c.Round.Date, Vehicle = (c.Round.Vehicle != null) ? c.Round.Vehicle.Registration : "", Driver = (c.Round.Driver != null) ? c.Round.Driver.Name : "", Completed = c.Round.Completed }).OrderBy(c => c.Key.Description).ThenBy(c => c.Key.Date)
                .Select(c => new ExtraLiftsOut
                {
                    RoundName = c.Key.Description,
                    RoundDate = c.Key.Date,
                    Vehicle = c.Key.Vehicle,
                    Driver = c.Key.Driver,
                    RoundCompleted = c.Key.Completed,
                    RoundCompletedText = (c.Key.Completed) ? "Yes" : "No",
                    TotalCollections = c.Count(),
                    Collected = c.Where(a=>a.Collected).Count(),
                    ExceptionsComplete = c.Where(a=> a.ExceptionType != null && a.Completed).Count(),
                    ExceptionsNotComplete = c.Where(a=> a.ExceptionType != null && !a.Completed).Count(),
                    OneOffs = c.Where(a=> a.OneOff).Count(),
                    MobileOneOffs = c.Where(a=> a.MobileOneOff).Count(),
                }).ToList();

            return query;
        }
    }
}
