using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCAggregateSizeHelper
    {
        /// <summary>
        /// Compiled once and reused for every call. It returns the Id of the first non-deleted row
        /// with the given code.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledAggregateSizeIdFromCode =
            CompiledQuery.Compile((ZalroniaDataContext dc, string value) =>
                (int?)dc.RMCAggregateSizes.Where(i => i.Deleted == false && i.Code == value).Select(i => i.Id).FirstOrDefault());

        public static int? GetAggregateSizeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // A null or empty code returns null without querying.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return GetCompiledAggregateSizeIdFromCode(dc, value);
        }

        public static int? GetOrCreateAggregateSizeIdFromCode(string value, string user, ZalroniaDataContext dc)
        {
            var aggregateSize = dc.RMCAggregateSizes.FirstOrDefault(a => a.Code == value && a.Deleted == false);

            if (aggregateSize != null)
            {
                return aggregateSize.Id;
            }

            var newAggregateSize = new RMCAggregateSize { Created = DateTime.Now, CreatedBy = user };

            newAggregateSize.Code = value;
            newAggregateSize.Description = value;

            dc.RMCAggregateSizes.InsertOnSubmit(newAggregateSize);
            // Submits every pending change on dc, not just this insert. Id is read only
            // afterwards.
            dc.SubmitChanges();

            return newAggregateSize.Id;
        }
    }
}
