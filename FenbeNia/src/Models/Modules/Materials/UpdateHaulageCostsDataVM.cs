/*
 * Pairs an array of haulage cost items with a separate integer count.
 */
namespace FenbeNia.Models.Modules.Materials
{
    public class UpdateHaulageCostsDataVM 
    {

        public int Count { get; set; }

        public UpdateHaulageCostsDataItemVM[] Data { get; set; }
    }
}
