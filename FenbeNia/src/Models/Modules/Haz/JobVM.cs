/*
 * View model for a hazardous job page, derived from BaseVM. It holds the job and order keys and
 * two lists of order items. The constructor creates both lists, so code can add to them at once.
 */
using System.Collections.Generic;

namespace FenbeNia.Models.Modules.Haz
{
    public class JobVM : BaseVM
    {
        public JobVM()
        {
            // Both lists start empty rather than null, but their public setters still allow null
            // to be assigned later.
            OrderHazItems = new List<OrderItemsVM>();
            OrderChargeItems = new List<OrderItemsVM>();
        }

        public int Id { get; set; }
        public long? SkipJobId { get; set; }
        public long? SkipOrderId { get; set; }
        public int JobType { get; set; }
        public string Url { get; set; }
        public string OrderNo { get; set; }
        public string Account { get; set; }
        public string Address { get; set; }
        public List<OrderItemsVM> OrderHazItems { get; set; }
        public List<OrderItemsVM> OrderChargeItems { get; set; }
    }
}
