/*
 * Holds the data for one job screen: header fields for account, address, vehicle, haulier and
 * order, many separate note fields, signatures, and two child lists of waste-stream rows and extra
 * charges, each row type being a nested class. The constructor creates both child lists, and the
 * count properties read those lists each time they are asked, so the lists must stay non-null.
 * Documents is filled only by SetDocumentDetails, which reads JobId, so JobId has to be set before
 * that call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FenbeNia.Models.Modules.Haz
{
    public class JobDetailVM
    {
        /// <summary>
        /// Starting both lists empty lets WasteStreamCount and ExtraChargeCount return 0 on a new
        /// model instead of throwing; OrderItemIdsToAdd gets no such default and stays null until
        /// assigned.
        /// </summary>
        public JobDetailVM()
        {
            WasteStreamItems = new List<JobWasteStreamVM>();
            ExtraCharges = new List<JobExtraChargesVM>();
        }

        /// <summary>
        /// With no JobId there is nothing to look up, so Documents gets JobId 0 and an empty list
        /// without touching dcDoc. The model is tagged StoreType.HazJob, while the lookup uses Haz_Job
        /// keyed by the id as text, e.g. 42 becomes "42".
        /// </summary>
        public void SetDocumentDetails(ZalroniaStoreDatabase.ZalroniaStoreDataContext dcDoc)
        {
            // Each call builds a new DocumentsVM and replaces whatever Documents held before;
            // DocumentCount is not touched here, so it can disagree with DocumentItems.Count
            // unless it is set elsewhere.
            Documents = new DocumentsVM() { JobId = JobId ?? 0, Type = Zalronia.Core.StoreType.HazJob, DocumentItems = JobId == null ? new List<DocumentHelper.DocumentItem>() : DocumentHelper.GetDocuments(JobId.Value.ToString(), Zalronia.Core.StoreType.HazJob, true, null, dcDoc) };
        }

        [DisplayName("Search Text")]
        public string SearchText { get; set; }

        public string EventCommand { get; set; }

        /// <summary>
        /// Nullable so that a job not yet saved can be told apart; SetDocumentDetails maps null to
        /// 0 and skips the lookup.
        /// </summary>
        public long? JobId { get; set; }

        public int Type { get; set; }
        public string TicketNo { get; set; }

        public int? AccountId { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }

        public int? AddressId { get; set; }
        public string AddressNo { get; set; }
        public string AddressName { get; set; }

        /// <summary>
        /// Date and the times are kept as plain text, and nothing in this class parses or checks
        /// them.
        /// </summary>
        public string Date { get; set; }
        public string ArrivalTime { get; set; }
        public string DepartureTime { get; set; }
        public string Driver { get; set; }
        public string VehicleRegistration { get; set; }

        public int VehicleId { get; set; }
        public int HaulierId { get; set; }
        public string HaulierCode { get; set; }
        public string CarrierReg { get; set; }
        public int ConsignmentNoteId { get; set; }
        public string ConsignmentNoteNo { get; set; }
        public string ExternalRef1 { get; set; }
        public string ExternalRef2 { get; set; }
        public string ExternalRef3 { get; set; }
        public long? OrderId { get; set; }
        public string OrderNo { get; set; }
        public int? HazOrderId { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string AddressLine4 { get; set; }
        public string Postcode { get; set; }
        public string SiteContact { get; set; }
        public string SiteContactTel { get; set; }
        public string OrderedBy { get; set; }
        public string FromAccessTime { get; set; }
        public string ToAccessTime { get; set; }
        public long? WeighbridgeId { get; set; }
        public WeighbridgeJobDetails WeighbridgeJobDetails { get; set; }

        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDesc { get; set; }

        public bool Deleted { get; set; }

        public int OutletId { get; set; }
        public string OutletCode { get; set; }
        public string OutletDesc { get; set; }
        public string CustomerOrderRef { get; set; }

        public decimal? Qty { get; set; }
        public decimal? Total { get; set; }

        public List<int> OrderItemIdsToAdd { get; set; }
        /// <summary>
        /// Computed on every read from WasteStreamItems, e.g. three rows give 3; it has no setter,
        /// so binding cannot change it, and it throws if WasteStreamItems was set to null.
        /// </summary>
        public int WasteStreamCount { get { return WasteStreamItems.Count; } }
        /// <summary>
        /// Unlike the two counts beside it, this is a stored value with no link to any list, so
        /// whoever fills the model must keep it in step.
        /// </summary>
        public int ChargeCount { get; set; }
        public int ExtraChargeCount { get { return ExtraCharges.Count; } }

        public List<JobWasteStreamVM> WasteStreamItems { get; set; }
        public List<JobExtraChargesVM> ExtraCharges { get; set; }

        /// <summary>
        /// A single entry held apart from ExtraCharges; nothing in this class adds it to that list
        /// or changes ExtraChargeCount.
        /// </summary>
        public JobExtraChargesVM InputExtraCharge { get; set; }

        public string Notes { get; set; }

        public string ShortNotes { get; set; }

        public string NotesMobile { get; set; }

        public string NotesPrivate { get; set; }

        public string DisposalNotes { get; set; }

        public string DriverFeedback { get; set; }

        public string CancellationNotes { get; set; }

        public string WasteAnalysisNotes { get; set; }

        public string SupplierNotes { get; set; }

        public string OpsCancellationNotes { get; set; }

        public string Directions { get; set; }

        public int HazConsignmentNoteId { get; set; }
        public string HazConsignmentNote { get; set; }

        public int DocumentCount { get; set; }
        public DocumentsVM Documents { get; set; }

        /// <summary>
        /// The byte arrays and the string forms of both signatures are separate properties, and
        /// this class does no conversion between them.
        /// </summary>
        public byte[] CustomerSignature { get; set; }
        public byte[] DriverSignature { get; set; }
        public string CustomerSignatureString { get; set; }
        public string DriverSignatureString { get; set; }
        public string Status { get; set; }

        public string ImageCount { get; set; }
        public FenbeNia.Modules.Haz.JobColumnObject Columns { get; set; }

        /// <summary>
        /// Pairs a list of waste-stream rows with the column settings used to show them, as a
        /// separate container from JobDetailVM.
        /// </summary>
        public class JobWasteStream
        {
            public List<JobWasteStreamVM> JobWasteStreams { get; set; }
            public FenbeNia.Modules.Haz.JobColumnObject Columns { get; set; }
        }

        /// <summary>
        /// One waste-stream row of a job. UnitPrice and Total are text here while quantities are
        /// decimals, so any arithmetic on prices needs parsing first.
        /// </summary>
        public class JobWasteStreamVM
        {
            public int ProductId { get; set; }
            public string ProductCode { get; set; }
            public string ProductDesc { get; set; }
            public int ContainerId { get; set; }
            public string ContainerCode { get; set; }
            public string ContainerDesc { get; set; }
            public int UnitId { get; set; }
            public string UnitCode { get; set; }
            public string UnitDesc { get; set; }
            public int? EWCId { get; set; }
            public string EWCCode { get; set; }
            public string EWCDesc { get; set; }
            public string UnitPrice { get; set; }
            public string Total { get; set; }
            public int COMAHId { get; set; }
            public string COMAHCode { get; set; }
            public string COMAHDesc { get; set; }
            public int UNNoId { get; set; }
            public string UNNoCode { get; set; }
            public string UNNoDesc { get; set; }

            public bool Deleted { get; set; }

            public int OutletId { get; set; }
            public string OutletCode { get; set; }
            public string OutletDesc { get; set; }

            public bool SampleRecorded { get; set; }

            /// <summary>
            /// OrderItemId links the row back to an order line, while JobItemId and WasteStreamId
            /// are separate ids; all are non-nullable, so a row with no link carries 0.
            /// </summary>
            public int OrderItemId { get; set; }
            public int WasteStreamId { get; set; }
            public decimal? RequestedQty { get; set; }
            public decimal? ConfirmedQty { get; set; }
            public decimal? Qty { get; set; }
            public bool Accepted { get; set; }
            public bool ToUpdate { get; set; }
            public int JobItemId { get; set; }

            public string TreatmentMethodCode { get; set; }
            public string TreatmentMethodDes { get; set; }
        }

        /// <summary>
        /// One extra charge row; ExtraChargeId is a long, wider than the int ids used for product,
        /// unit and outlet.
        /// </summary>
        public class JobExtraChargesVM
        {
            public int ProductId { get; set; }
            public string ProductCode { get; set; }
            public string ProductDesc { get; set; }
            public int UnitId { get; set; }
            public string UnitCode { get; set; }
            public string UnitDesc { get; set; }
            public int OutletId { get; set; }
            public string OutletCode { get; set; }
            public string OutletDesc { get; set; }
            public string CustomerOrderRef { get; set; }

            public decimal? Qty { get; set; }
            public string UnitPrice { get; set; }
            public string Total { get; set; }

            public long ExtraChargeId { get; set; }
        }
    }
}
