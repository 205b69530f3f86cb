/*
 * Converts between competitor names and Ids with exact-match queries on the caller's context and
 * no Deleted filter. A miss gives null for the Id and "" for the name.
 */
using System.Linq;

using Zalronia.DataBase;

namespace FenbeNia.Lookups
{
    public class CompetitorHelper
    {
        public static int? GetIdFromName(string value, ZalroniaDataContext dc)
        {
            Competitor competitor = dc.Competitors.FirstOrDefault(a => a.Name == value);

            if (competitor != null)
            {
                return competitor.Id;
            }
            else
            {
                return null;
            }
        }

        public static string GetNameFromId(int? value, ZalroniaDataContext dc)
        {
            if (!value.HasValue)
                return "";

            // SingleOrDefault throws if more than one row has this Id, unlike the FirstOrDefault
            // used for the name lookup.
            Competitor competitor = dc.Competitors.SingleOrDefault(a => a.Id == value);

            if (competitor != null)
            {
                return competitor.Name;
            }
            else
            {
                return "";
            }
        }
    }
}
