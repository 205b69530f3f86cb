using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Estimated weights of a product per waste type, set for an account or for all accounts,
    /// used where a lift has no weighed net weight.
    /// </summary>
    public static class ProductEstimatedWeightHelper
    {
        /// <summary>
        /// The live estimate for the product and waste type: the account's own one where it has
        /// one, else the one set for all accounts (no account); null when there is none.
        /// </summary>
        public static ProductEstimatedWeight GetEstimatedWeight(int productId, int? wasteTypeId, int? accountId, ZalroniaDataContext dc)
        {
            var estimates = dc.ProductEstimatedWeights.Where(a => a.Deleted == false && a.ProductId == productId && a.WasteTypeId == wasteTypeId);

            ProductEstimatedWeight estimate = null;
            if (accountId != null)
            {
                estimate = estimates.FirstOrDefault(a => a.AccountId == accountId);
            }

            return estimate ?? estimates.FirstOrDefault(a => a.AccountId == null);
        }

        /// <summary>
        /// The estimated weight GetEstimatedWeight finds; null when there is no estimate.
        /// </summary>
        public static decimal? GetWeight(int productId, int? wasteTypeId, int? accountId, ZalroniaDataContext dc)
        {
            var estimate = GetEstimatedWeight(productId, wasteTypeId, accountId, dc);
            return estimate != null ? estimate.EstimatedWeight : null;
        }
    }
}
