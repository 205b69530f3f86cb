/*
 * Holds the waste-by-product-group report filters: a string date range plus account and address
 * numbers.
 */
using Zalronia.DataBase;

namespace FenbeNia.Models.Reporting.Waste
{
    public class WasteAnalysisByProductGroupVM : BaseVM
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }

        public string AccountNo { get; set; }
        public string AddressNo { get; set; }
    }
}
