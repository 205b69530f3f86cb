/*
 * Maps RMC mix type codes to ids over the RMCMixTypes rows not marked Deleted. One method only
 * looks a code up, and the other also inserts an unknown code and saves it straight away.
 */
using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCMixTypeHelper
    {
        /// <summary>
        /// The query is compiled once and reused on every call, so its LINQ to SQL translation is
        /// not repeated, but each call still runs its own database query.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledMixTypeIdFromCode = CompiledQuery.Compile((ZalroniaDataContext dc, string value) => (int?)dc.RMCMixTypes.Where(i => i.Deleted == false && i.Code == value).Select(i => i.Id).FirstOrDefault());
        public static System.Nullable<int> GetMixTypeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // Null or empty input returns null without touching the database.
            if (string.IsNullOrEmpty(value))
                return null;

            return GetCompiledMixTypeIdFromCode(dc, value);
        }

        public static System.Nullable<int> GetOrCreateMixTypeIdFromCode(string value, string user, ZalroniaDataContext dc)
        {
            var cc = dc.RMCMixTypes.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (cc != null)
            {
                return cc.Id;
            }
            else
            {
                // Nothing else supplies a description here, so Description is set to the code.
                RMCMixType c = new RMCMixType()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Code = value,
                    Description = value
                };
                dc.RMCMixTypes.InsertOnSubmit(c);
                dc.SubmitChanges();
                return c.Id;
            }
        }
    }
}
