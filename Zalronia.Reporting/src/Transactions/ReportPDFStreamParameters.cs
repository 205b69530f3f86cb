/*
 * Holds the filter, layout and output settings for one PDF report as plain settable properties,
 * and pairs a produced PDF memory stream with an integer count in ReturnData. Neither class has
 * any logic of its own, so whatever meaning a value has comes from the code that reads it.
 */
using System;
using System.Collections.Generic;
using FenbeNia;


namespace Zalronia.Reporting.Transactions
{
    public class ReportPDFStreamParameters
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string CompanyCode { get; set; }
        public string AccountNo { get; set; }
        public string AddressNos { get; set; }
        /// <summary>
        /// Not initialised here, so AddressIds is null until a caller assigns a list, and its
        /// elements may be null as well.
        /// </summary>
        public List<int?> AddressIds { get; set; }
        public string OutletCode { get; set; }
        public string SupplierCode { get; set; }
        public string AreaCode { get; set; }
        public bool? InternalAccount { get; set; }
        public string ContainerCode { get; set; }
        public string TicketNo { get; set; }
        public string EventTypeId { get; set; }
        /// <summary>
        /// Hazardous, like the other nullable filters, can hold null, which a reader can tell apart
        /// from an explicit zero or false.
        /// </summary>
        public int? Hazardous { get; set; }
        public bool? ExclNonRecycled { get; set; }
        public bool? IncludeZeroWeight { get; set; }
        public bool CloseStream { get; set; }
        public string ImageDBString { get; set; }
        public string GroupBy { get; set; }
        public string Format { get; set; }
        public bool ScheduledReport { get; set; }
        public CompanyInformation CoInfo { get; set; }
        public string ReportTitle { get; set; }
        public string TemplateId { get; set; }
        public bool ShowEnergyRecovered { get; set; }
        /// <summary>
        /// Both font sizes are plain ints and stay 0 when a caller never sets them.
        /// </summary>
        public int HeadFontSize { get; set; }
        public int ContentFontSize { get; set; }
        public bool UseCrystalReporting { get; set; }

        public bool AdvancedWasteShowQtyMultiplier { get; set; }
        public bool AdvancedWasteReport_ShowLandfilled { get; set; }
        public string LandfilledNameAlternative { get; set; }

        public bool HideWasteSummaryM3TippedRow { get; set; }
        public bool IgnoreSubReportParams { get; set; }
        public bool HideM3 { get; set; }

        public bool GroupWasteMovement { get; set; }
    }

    /// <summary>
    /// PDFStream stays null and WrapperCount stays 0 until whoever builds this object assigns them.
    /// </summary>
    public class ReturnData
    {
        public int WrapperCount { get; set; }
        public System.IO.MemoryStream PDFStream { get; set; }
    }
}
