/*
 * Ledger entry kinds, several with aliases. The numbers do not follow listing order:
 * CreditNotePartial is 5, though it is listed before Payment (3).
 */
namespace Zalronia.Core
{
    public enum LedgerActType
    {
        Invoice = 1,
        Debit = Invoice,
        CreditNote = 2,
        Credit = CreditNote,
        CreditNotePartial = 5,
        MatchedCredit = CreditNotePartial,
        Payment = 3,
        PaymentPartial = 4,
        Refund = 6,
        BadDebt = 7,
        BadDebts = BadDebt,
    }
}
