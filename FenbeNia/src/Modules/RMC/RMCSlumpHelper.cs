/*
 * Looks up RMCSlumps rows that are not marked Deleted, by code, by id or by slump number, and
 * returns their id, code, slump number or water adjustment. The get-or-create method keys on the
 * slump number and builds the code from it. A slump of 100 gets the code "100", which the
 * code-based lookups can then find.
 */
using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCSlumpHelper
    {
        /// <summary>
        /// Built once and shared by every call. The cast makes the id nullable, and
        /// GetSlumpIdFromCode treats a returned 0 as no match.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledSlumpIdFromCode = CompiledQuery.Compile((ZalroniaDataContext dc, string value) => (int?)dc.RMCSlumps.Where(i => i.Deleted == false && i.Code == value).Select(i => i.Id).FirstOrDefault());
        public static System.Nullable<int> GetSlumpIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                int? tmp;
                tmp = GetCompiledSlumpIdFromCode(dc, value);
                // An id of 0 becomes null, so callers see an unmatched code the same way as an
                // empty one.
                if (tmp == 0)
                    tmp = null;
                return tmp;
            }
            else
                return null;
        }

        public static System.Nullable<int> GetOrCreateSlumpIdFromSlump(int value, string user, ZalroniaDataContext dc)
        {
            // Matches on the Slump number, not on Code.
            var cc = dc.RMCSlumps.FirstOrDefault(a => a.Slump == value && a.Deleted == false);
            if (cc != null)
            {
                return cc.Id;
            }
            else
            {
                RMCSlump c = new RMCSlump()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Code = value.ToString(),
                    Slump = value
                };
                dc.RMCSlumps.InsertOnSubmit(c);
                dc.SubmitChanges();
                return c.Id;
            }
        }

        public static string GetSlumpCodeFromId(int? id, ZalroniaDataContext dc)
        {
            // An unknown id returns an empty string, not null.
            var cc = dc.RMCSlumps.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            if (cc != null)
                return cc.Code;
            else
                return "";
        }
        public static RMCSlump GetSlumpFromCode(string code, ZalroniaDataContext dc)
        {
            return dc.RMCSlumps.FirstOrDefault(a => a.Code == code && a.Deleted == false);
        }
        /// <summary>
        /// Looks the row up by id, not by code, and returns its Slump number, or null when there is
        /// no match.
        /// </summary>
        public static int? GetSlumpValueFromCode(int? id, ZalroniaDataContext dc)
        {
            var cc = dc.RMCSlumps.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            if (cc != null)
                return cc.Slump;
            else
                return null;
        }
        public static decimal? GetSlumpWaterAdjustmentFromCode(string code, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            // Rows without a WaterAdjustment are filtered out first, so the first row for the code
            // that has a value is used, and null means that none has one.
            return dc.RMCSlumps.Where(a => a.Code == code && a.Deleted == false && a.WaterAdjustment != null).Select(a => a.WaterAdjustment).FirstOrDefault();
        }
    }
}
