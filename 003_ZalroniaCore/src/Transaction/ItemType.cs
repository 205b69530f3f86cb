namespace Zalronia.Core.Transaction
{
    /// <summary>
    /// Product is 0, so an unset item type reads as Product.
    /// </summary>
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
        WasteOut,
        PRODUCT = Product,
        SURCHARGE = Surcharge,
        EXTRA_CHARGE = ExtraCharge,
        CANCELLATION_CHARGE = CancellationCharge,
        DEASSIGN_CHARGE = DeAssignCharge,
        ADDITIONAL_TRANSACTION = AdditionalTransactionItem,
        ADDRESS_CREDIT = AddressCreditNote,
        SELF_CONTAINED_CHARGE = SelfContainedCharge,
        REBATE = Rebate,
        DISPOSAL = Disposal,
        DISPOSALR = Disposal,
        HAZARDOUS_WASTE = HazWaste,
        Tonnage = Product,
        TicketTotal = Product
    }
}
