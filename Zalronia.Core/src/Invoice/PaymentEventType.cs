/*
 * Lists payment event kinds, valued zero to six by declaration order.
 */
namespace Zalronia.Core.Invoice
{
    public enum PaymentEventType
    {
        ContractAdvanceArrears,
        Arrears,
        Date,
        Individual,
        Payment,
        SKIP,
        Weighbridge
    }
}
