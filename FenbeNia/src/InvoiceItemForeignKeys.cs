namespace FenbeNia
{
    /// <summary>
    /// Codes held in the invoice item's code columns (the haulage buy and sell codes, a char).
    /// </summary>
    public class InvoiceItemForeignKeys
    {
        /// <summary>
        /// How haulage is charged: L is once per load (per line), whatever the quantity (HaulageUnit.Load).
        /// </summary>
        public enum HaulCode
        {
            L = Zalronia.Core.External.HaulageUnit.Load
        }
    }
}
