/*
 * Looks up rows of the SicCodes table by Code, Code2003, Description or Id, and adds a row for an
 * unknown code. Every method is static and uses only the ZalroniaDataContext it is given, so
 * callers own that context and its pending changes.
 */
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using System.Data.Linq;
using System;
using System.Linq.Expressions;
using System.Web.Security;

namespace FenbeNia
{
    /// <summary>
    /// Compiled queries are built once, held in static fields and shared by every call;
    /// GetCompiledSicCodeIdFromCode and cq_GetSicCodeId hold the same query, matching Code exactly
    /// and returning only Id.
    /// </summary>
    public class SicCodeHelper
    {
        #region Compiled queries
        // ReSharper disable once InconsistentNaming
        private static readonly Func<ZalroniaDataContext, string, int?>
            GetCompiledSicCodeIdFromCode = CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string value) => dc.SicCodes.Where(i => i.Code==value).Select(i => i.Id).FirstOrDefault());

        #endregion Compiled queries

        /// <summary>
        /// Returns the first row whose Code equals value exactly, or null when value is null or
        /// empty or no row matches.
        /// </summary>
        public static SicCode GetSicCodeFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                var sicCode = dc.SicCodes.FirstOrDefault(a => a.Code == value);
                if (sicCode != null)
                    return sicCode;
            }
            return null;
        }

        public static string GetSicCodeFromId(int id, ZalroniaDataContext dc)
        {
            // SingleOrDefault throws if more than one row has this Id; a missing row or a null
            // Code both give an empty string, never null.
            var sicCode = dc.SicCodes.SingleOrDefault(a => a.Id == id);

            if (sicCode != null)
                return sicCode.Code??"";

            return "";
        }
          public static SicCode GetSicFromId(int? id, ZalroniaDataContext dc)
          {
              return dc.SicCodes.SingleOrDefault(sc => sc.Id == id);
          }
        
        public static int? GetSicCodeIdFrom2003Code(string value2003, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value2003))
            {
                var sicCode = dc.SicCodes.FirstOrDefault(a => a.Code2003 == value2003);
                if (sicCode != null)
                    return sicCode.Id;
            }
            return null;
        }

        public static int? GetSicCodeIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                int? id = default(int?);
                id = GetCompiledSicCodeIdFromCode(dc, value);
                // A 0 from the compiled query is turned into null, so this method never hands back
                // 0 as an Id.
                if (id == 0)
                    id = null;
                return id;
            }
            return null;
        }

        public static string GetSicCodeDescriptionFromCode(string value, ZalroniaDataContext dc)
        {
            // Whitespace-only input is rejected here, unlike the lookups above that reject only
            // null or empty, and every miss returns an empty string.
            if (!String.IsNullOrWhiteSpace(value))
            {
                var sicCode = dc.SicCodes.FirstOrDefault(a => a.Code == value);
                if (sicCode != null)
                    return sicCode.Description??"";
            }
            return "";
        }

        public static int? GetSicCodeIdFromDescription(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                var sicCode = dc.SicCodes.FirstOrDefault(a => a.Description == value);
                if (sicCode != null)
                    return sicCode.Id;
            }
            return null;
        }

        public static SicCode GetOrCreateSicCode(string code, string description, ZalroniaDataContext dc)
        {
            var sicCode = dc.SicCodes.FirstOrDefault(a => a.Code == code);
            if (sicCode != null)
                return sicCode;
            var newSicCode = new SicCode { Code = code, Description = description, Created = DateTime.Now };
    	    dc.SicCodes.InsertOnSubmit(newSicCode);
	        // SubmitChanges saves the new row at once, along with any other changes already
	        // pending on dc; an existing row is returned without comparing its description.
	        dc.SubmitChanges();
            return newSicCode;
        }


        #region  Mobile queries

        private static readonly Func<ZalroniaDataContext, string, int?>
            cq_GetSicCodeId = CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string sicCode) => dc.SicCodes.Where(x => x.Code==sicCode).Select(x => x.Id).FirstOrDefault());

        public static int? cq_Get_SicCodeId_ByCode(string code, ZalroniaDataContext dc)
        {
            // Whitespace-only codes return null without a query, but a 0 from the compiled query
            // is returned as it is rather than mapped to null as GetSicCodeIdFromCode does.
            if (!string.IsNullOrWhiteSpace(code))
            {
                return cq_GetSicCodeId(dc, code);
            }

            return null;
        }

        #endregion
    }
}
