/*
 * Payment methods numbered 1 to 15 with no zero member, so a default value matches no named
 * method.
 */
namespace Zalronia.Core
{
    public enum PaymentMethodType
    {
        BACS = 1,
        Cash = 2,
        CardPayment = 3,
        Cheque = 4,
        CreditNote = 5,
        Account = 6,
        ChipPin = 7,
        AssociatedPayment = 8,
        PurchasePayment = 9,
        PayLater = 10,
        NextDayBacs = 11,
        Bank = 12,
        Other = 13,
        InternetPayment = 14,
        PaymentPoint = 15
    }
}
