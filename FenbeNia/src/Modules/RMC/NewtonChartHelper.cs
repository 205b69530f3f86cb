/*
 * Looks up a minimum cement content in the Newton strength chart for one outlet, narrowing the
 * search by whichever mix attributes the caller supplies. One static method builds the query step
 * by step and returns the first matching row's value, or null when no row matches.
 */
using System.Linq;
using FenbeNia.Models.Modules.RMC;
using Zalronia.DataBase;


namespace FenbeNia.Modules.RMC
{
    public class NewtonChartHelper
    {

        public static int? GetNewtonStrengthValue(int outletId, int? aggSizeId, int? aggTypeId,
            int? slumpId, int? cementTypeId, int? mixTypeId,
            decimal? strength, ZalroniaDataContext dc)
        {
            // Rows without a minimum cement content are excluded here, so reading .Value on the
            // match below cannot meet a null.
            var qry = dc.RMCNewtonStrengthCharts.Where(a => a.Deleted == false && a.OutletId == outletId && a.MinimumCemContent != null);

            // Each optional filter is added only when its argument has a value. A null argument
            // leaves that column unconstrained, so passing only outletId matches every live chart
            // row for that outlet.
            if (aggSizeId.HasValue)
            {
                qry = qry.Where(a => a.AggregateSizeId == aggSizeId);
            }
            if (aggTypeId.HasValue)
            {
                qry = qry.Where(a => a.AggregateTypeId == aggTypeId);
            }
            if (slumpId.HasValue)
            {
                qry = qry.Where(a => a.SlumpId == slumpId);
            }
            if (cementTypeId.HasValue)
            {
                qry = qry.Where(a => a.CementTypeId == cementTypeId);
            }
            if (mixTypeId.HasValue)
            {
                qry = qry.Where(a => a.MixTypeId == mixTypeId);
            }
            if (strength.HasValue)
            {
                qry = qry.Where(a=>a.NewtonStrength == strength);
            }
            // No ordering is applied, so when several rows match, the database decides which one
            // comes back.
            var r = qry.FirstOrDefault();
            if (r != null)
            {
                return r.MinimumCemContent.Value;
            }
            return null;
        }
    }
}
