/*
 * Records whether a job has been invoiced, its invoice number, and a nullable invoice date.
 */
namespace FenbeNia
{
    public class SkipJobInvoice
    {
        public bool HasBeenInvoiced { get; set; }
        public string InvoiceNo { get; set; }
        public System.Nullable<System.DateTime> InvoiceDate { get; set; }
    }
}
