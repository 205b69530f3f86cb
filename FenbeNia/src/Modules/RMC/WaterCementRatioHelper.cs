/*
 * Finds a minimum cement content in the water-cement ratio table for one outlet, filtered by
 * whichever mix attributes and ratio the caller passes. A single static method narrows the query
 * step by step and returns the first match's value, or null when nothing matches.
 */
using System.Linq;
using FenbeNia.Models.Modules.RMC;
using Zalronia.DataBase;


namespace FenbeNia.Modules.RMC
{
    public class WaterCementRatioHelper
    {

        public static int? GetWCRValue(int outletId, int? aggSizeId, int? aggTypeId,
            int? slumpId, int? cementTypeId, int? mixTypeId,
            decimal? waterCementRatio, ZalroniaDataContext dc)
        {
            // Only live rows for the outlet that carry a minimum cement content are considered,
            // which keeps the .Value read below from meeting a null.
            var qry = dc.RMCWaterCementRatios.Where(a => a.Deleted == false && a.OutletId == outletId && a.MinimumCemContent != null);

            // A filter is added only for each argument that has a value. Nulls leave their column
            // open, so fewer arguments widen the match.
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
            if (waterCementRatio.HasValue)
            {
                qry = qry.Where(a=>a.WaterCementRatio == waterCementRatio);
            }
            // Without an ordering, the database picks which row comes back when more than one
            // matches.
            var r = qry.FirstOrDefault();
            if (r != null)
            {
                return r.MinimumCemContent.Value;
            }
            return null;
        }
    }
}
