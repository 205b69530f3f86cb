/*
 * Translates an InQuery type's Description into its Id and back, looking only at rows not flagged
 * Deleted. Either direction returns null for an empty or non-positive input, or when no live row
 * matches. InQuery is a plain data holder that these lookups do not use.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class InQueryHelper
    {
        public static int? GetInQueryIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                // If several live rows share a Description, whichever row the query returns first
                // supplies the Id.
                InQueryType type = dc.InQueryTypes.FirstOrDefault(a => a.Description == value && !a.Deleted);

                if (type != null)
                    return type.Id;
            }
            return null;
        }

        public static string GetInQueryCodeFromId(int id, ZalroniaDataContext dc)
        {
            if (id > 0)
            {
                InQueryType type = dc.InQueryTypes.FirstOrDefault(a => a.Id == id && !a.Deleted);

                if (type != null)
                    return type.Description;
            }
            return null;
        }

        public class InQuery
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public string AccountNo { get; set; }
            public string Address { get; set; }
            public string Activated { get; set; }
            public string ActivatedBy { get; set; }
            public string Type { get; set; }
            public string Notes { get; set; }
        }
    }
}
