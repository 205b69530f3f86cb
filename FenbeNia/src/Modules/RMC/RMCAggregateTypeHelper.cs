/*
 * Maps an aggregate type code to its row id, either by lookup only or by inserting a new row when
 * no live row has that code; rows marked Deleted never match.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCAggregateTypeHelper
    {
        /// <summary>
        /// Compiled once per AppDomain and reused on every call, so the query text is not
        /// retranslated each time; the data context is passed per call.
        /// </summary>
        private static readonly System.Func<ZalroniaDataContext, String, int?> GetCompiledAggregateTypeIdFromCode =
            System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, String value) =>
                        (int?)dc.RMCAggregateTypes.Where(i => i.Deleted == false && i.Code == value).Select(i => i.Id).FirstOrDefault());

        public static int? GetAggregateTypeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // An empty or null code returns null without touching the database.
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }
            else
            {
                return GetCompiledAggregateTypeIdFromCode(dc, value);
            }
        }

        public static int? GetOrCreateAggregateTypeIdFromCode(string value, string user, ZalroniaDataContext dc)
        {
            // This lookup goes through the context directly instead of the compiled query, and
            // value is not checked for empty first.
            var ret = dc.RMCAggregateTypes.Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
            if (ret != null)
            {
                return ret.Id;
            }
            else
            {
                // A new row uses the code as both Code and Description, with the local server time
                // and the given user as creator.
                ret = new RMCAggregateType
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                ret.Code = value;
                ret.Description = value;
                dc.RMCAggregateTypes.InsertOnSubmit(ret);
                // SubmitChanges writes the insert at once and also commits any other changes
                // already pending on the same context.
                dc.SubmitChanges();
                return ret.Id;
            }
        }

    }
}
