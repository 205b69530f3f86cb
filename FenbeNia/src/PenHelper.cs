/*
 * Converts between pen codes and ids, and loads a Pen by code, returning "" or null when nothing
 * is found. The id-from-code lookup uses a query compiled once and shared by every call. Unlike
 * GetPenFromCode, it does not skip deleted pens.
 */
using Zalronia.DataBase;
using System;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace FenbeNia
{
    public class PenHelper
    {
        /// <summary>
        /// When no pen has the code, FirstOrDefault on the id yields 0, which GetPenIdFromCode
        /// turns into null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> GetCompiledPenIdFromCode =
            CompiledQuery.Compile((ZalroniaDataContext dc, string value) => (int?)dc.Pens.Where(i => i.Code == value).Select(i => i.Id).FirstOrDefault());

        public static Pen GetPenFromCode(string code, ZalroniaDataContext dc)
        {
            return dc.Pens.Where(p => p.Code == code && p.Deleted == false).FirstOrDefault();
        }

        public static string GetPenCodeFromId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                var result = dc.Pens.Where(a => a.Id == id).FirstOrDefault();
                if (result != null)
                {
                    return result.Code;
                }
                else
                {
                    return "";
                }
            }
            return "";
        }

        public static int? GetPenIdFromCode(string value,ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value)) 
            {
                int? penId = GetCompiledPenIdFromCode(dc, value);
                if (penId == 0)
                {
                    penId = null;
                }
                return penId;
            }
            return null;
        }
    }
}
