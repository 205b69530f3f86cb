namespace Zalronia.Core
{
    /// <summary>
    /// Codes are not in declaration order; partial credit note is 5, keep values as written.
    /// </summary>
    public enum LedgerActType
    {
        Invoice = 1,
        CreditNote = 2,
        CreditNotePartial = 5,
        Payment = 3,
        PaymentPartial = 4,
        Refund = 6,
        BadDebt = 7,
    }
}
