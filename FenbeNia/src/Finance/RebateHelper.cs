using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Finance
{
    /// <summary>
    /// Rebate lines of material jobs: a buy line and its hidden rebate partner, linked through
    /// their order items (ParentOrderItemId).
    /// </summary>
    public static class RebateHelper
    {
        /// <summary>
        /// The hidden rebate partner of a weighbridge ticket line's material job line, and the
        /// line of the same ticket that weighs it (null when the ticket has none yet).
        /// </summary>
        public class WeighbridgeRebateItem
        {
            public long MaterialJobItemId { get; set; }
            public long? WeighbridgeJobItemId { get; set; }
        }

        /// <summary>
        /// Finds the hidden rebate line that goes with a weighbridge ticket line's material job
        /// line: the job line of the same material job whose order line is the parent or a child
        /// of this line's order line. Null when the line has no hidden partner, or is hidden
        /// itself.
        /// </summary>
        public static WeighbridgeRebateItem Get_Weighbridge_MaterialJobRebateItemId(long weighbridgeJobItemId, ZalroniaDataContext dc)
        {
            var wbItem = dc.WeighbridgeJobItems.FirstOrDefault(a => a.Id == weighbridgeJobItemId && a.Deleted == false);
            if (wbItem == null || wbItem.MaterialJobItemId == null)
            {
                return null;
            }

            var jobItem = dc.MaterialJobItems.FirstOrDefault(a => a.Id == wbItem.MaterialJobItemId && a.Deleted == false);
            if (jobItem == null || jobItem.RebateHidden || jobItem.MaterialOrderItemId == null)
            {
                return null;
            }

            var orderItem = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == jobItem.MaterialOrderItemId);
            if (orderItem == null)
            {
                return null;
            }

            var rebateItem = dc.MaterialJobItems.Where(a => a.Deleted == false && a.RebateHidden && a.MaterialJobId == jobItem.MaterialJobId && a.Id != jobItem.Id
                    && a.MaterialOrderItemId != null
                    && (a.MaterialOrderItemId == orderItem.ParentOrderItemId || dc.MaterialOrderItems.Any(o => o.Id == a.MaterialOrderItemId && o.ParentOrderItemId == orderItem.Id)))
                .OrderBy(a => a.Id)
                .FirstOrDefault();
            if (rebateItem == null)
            {
                return null;
            }

            return new WeighbridgeRebateItem
            {
                MaterialJobItemId = rebateItem.Id,
                WeighbridgeJobItemId = dc.WeighbridgeJobItems.Where(a => a.Deleted == false && a.WeighbridgeJobId == wbItem.WeighbridgeJobId && a.MaterialJobItemId == rebateItem.Id)
                    .Select(a => (long?)a.Id)
                    .FirstOrDefault()
            };
        }
    }
}
