namespace Zalronia.Core.Invoice
{
    /// <summary>
    /// Kind of invoice run; StringValue is the code stored in Invoice.RunType.
    /// </summary>
    public enum RunType
    {
        [StringValue("D")] Debit = 0,
        [StringValue("C")] Credit = 1,
        [StringValue("S")] Selfbill = 2,
        [StringValue("SC")] SelfbillCredit = 3,
        [StringValue("P")] Purchase = 4,
        [StringValue("PC")] PurchaseCredit = 5,
    }
}
