namespace Zalronia.Core
{
    /// <summary>
    /// A Crystal report; the member's name is its .rpt file name (ReportFileHelper.GetReportRPT), so
    /// every member has its own value and names are never aliased.
    /// </summary>
    public enum ReportType
    {
        SkipTicket,
        MaterialTicket,
        TradeTicket,
        WBTicket,
        WeighbridgeTicket,
        WeighBridgeTicket,
        ScheduleTicket,
        LanescapeSkipTicket,
        LanescapeScheduleTicket,
        LanescapeWeighBridgeTicket,
        RMCConcreteTicket,
        HazardousTicket,
        PelletoHazardousTicket,
        HazardousCollectionTicket,
        Consignment,
        Skip,
        RMC,
        SkipBinReturn,
        SkipCertificateOfDestruction,
        TradeCertificateOfDestruction,
        CertificateOfDestruction,
        CertOfDestruction,
        DutyOfCare,
        WasteAnalysis,
        Payment,
        CustomReport,
        InvoicesConsolidate,
        InvoicesSummary,
        InvoicesSummaryTable,
        InvoicesAvg,
        InvoicesTrend,
        InvoicesZeroValue,
        MidMonthInvoice,
        WasteTransanctionSummaryInvoicesDetailed,
    }
}
