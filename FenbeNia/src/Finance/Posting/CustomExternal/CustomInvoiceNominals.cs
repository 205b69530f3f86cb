/*
 * Holds a nominal code, a cost code and a net amount, with no logic.
 */
namespace FenbeNia.Finance.Posting.CustomExternal
{
    public class CustomInvoiceNominals
    {
        public string NominalCode { get; set; }
        public string CostCode { get; set; }
        public decimal Net { get; set; }
    }

}
