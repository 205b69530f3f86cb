/*
 * Looks up round type ids by exact description or code, returning null when nothing matches, and
 * turns a comma-separated list of descriptions into the ids that match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zalronia.DataBase;
using FenbeNia;


namespace FenbeNia
{
    public class RoundTypeHelper
    {

        public static int? GetIdFromDescription(string value, ZalroniaDataContext dc)
        {
            var roundType = dc.RoundTypes.FirstOrDefault(a => a.Description == value);

            return roundType != null ? (int?)roundType.Id : null;
        }

        public static int? GetIdFromCode(string value, ZalroniaDataContext dc)
        {
            var roundType = dc.RoundTypes.FirstOrDefault(a => a.Code == value);

            return roundType != null ? (int?)roundType.Id : null;
        }

        public static List<int> GetRoundTypeIdsFromDescriptionCommaString(string value, ZalroniaDataContext dc)
        {
            var roundTypes = new List<int>();

            // Pieces are not trimmed, so "A, B" looks up " B" with its leading space; pieces with
            // no match are skipped silently and repeated names add repeated ids.
            var roundTypeNames = value.Split(',');

            foreach (var roundType in roundTypeNames)
            {
                int? roundTypeId = GetIdFromDescription(roundType, dc);

                if(roundTypeId != null)
                {
                    roundTypes.Add(roundTypeId.Value);
                }
            }

            return roundTypes;
        }
    }
}
