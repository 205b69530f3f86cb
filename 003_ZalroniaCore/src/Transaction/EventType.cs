namespace Zalronia.Core.Transaction
{
    /// <summary>
    /// Members are numbered by position from 0, so putting a new member anywhere but the end
    /// renumbers the members after it.
    /// </summary>
    public enum EventType
    {
        BatchTicket,
        SingleCharge,
        CreditNote,
        SkipTicket,
        MaterialTicket,
        TradeCollection,
        WeighbridgeTicket,
        AdditionalTransactionItem,
        SingleCollectionCompletion,
        BinCompletion,
        BinCompletionOverweight,
        BinCompletionCharge,
        DutyofCare,
        DutyOfCareCharge = DutyofCare,
        EmptyBinCharge,
        DisposalTicket,
        RMCTicket,
        HazTicket
    }
}
