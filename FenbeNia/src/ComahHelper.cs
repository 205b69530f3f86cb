/*
 * Turns a COMAH code into the Id of a non-deleted HazCOMAHs row using a precompiled LINQ to SQL
 * query. It returns null for a blank code, for no match, or for an Id of 0.
 */
using System;
using System.Linq;

using Welrobex.Messaging.Common;
using System.Data.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// For Lookups related to comah
    /// </summary>
    public class ComahHelper
    {
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledComahIdFromCode =
        CompiledQuery.Compile((ZalroniaDataContext dc, string value) => (from i in dc.HazCOMAHs
                                              where (i.Deleted == false) && (i.COMAH == value)
                                              select (int?)i.Id).FirstOrDefault());


    public static int? GetComahIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                int? ComahId = GetCompiledComahIdFromCode(dc, value);
                if (ComahId == 0) ComahId = null;
                return ComahId;
            }
            else return null;
        }
    }
}
