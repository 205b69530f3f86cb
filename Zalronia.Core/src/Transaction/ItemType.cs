/*
 * Transaction item kinds valued 0 (Product) to 14 (WasteOut) by position, so a default value reads
 * as Product.
 */
namespace Zalronia.Core.Transaction
{
    public enum ItemType
    {
        Product,
        Surcharge,
        ExtraCharge,
        CancellationCharge,
        DeAssignCharge,
        AdditionalTransactionItem,
        AddressCreditNote,
        SelfContainedCharge,
        Rebate,
        Disposal,
        PeriodicCharge,
        HazWaste,
        CodedContainer,
        Haul,
        WasteOut
    }
}
