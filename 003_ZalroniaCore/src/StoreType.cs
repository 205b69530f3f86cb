namespace Zalronia.Core
{
    /// <summary>
    /// Values are positional from 0, so new store types must go at the end to keep stored numbers.
    /// </summary>
    public enum StoreType
    {
        Contract,
        Account,
        Address,
        Global,
        BatchTicket,
        InvoiceGraphics,
        SkipJob,
        SkipOrder,
        MaterialOrder,
        MaterialJob,
        Product,
        Quote,
        Event,
        WeighbridgeJob,
        Supplier,
        Report,
        TradeCollection,
        QuoteDocument,
        User,
        WeighbridgeContract,
        TradeRound,
        RMCOrder,
        DutyOfCare,
        SingleCharge,
        Case,
        RMCJob,
        CaseFlow,
        DriverSignature,
        HazOrderItem,
        MaterialTicketNumber,
        AdobeSignAgreement,
        HazJob,
        WeighingLoadingTicket,
        MaterialLoadingTicket,
        PriceIncrease
    }
}
