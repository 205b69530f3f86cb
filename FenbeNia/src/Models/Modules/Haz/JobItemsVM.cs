/*
 * Holds two flat view models for a job's items. JobItemsVM describes one job item: its job and
 * order identity, the vehicle, haulier and consignment note, the product, outlet, container, EWC,
 * COMAH and UN number entries as id, code and description triples, the order-item quantities and
 * the treatment method and unit. JobItemDetails holds the weighing and tip details for a job,
 * keyed by the same nullable JobId. The only logic in either class is in the auto-properties, so
 * any link between ids and their codes or descriptions must be kept by whoever fills them.
 */
using System;

namespace FenbeNia.Models.Modules.Haz
{
    public class JobItemsVM
    {
        /// <summary>
        /// This is nullable, so an item can exist before it is linked to a job. JobItemDetails uses
        /// the same type, which lets the two be matched on it.
        /// </summary>
        public long? JobId { get; set; }
        public int Type { get; set; }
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
        /// <summary>
        /// The skip order id is a long while the hazardous order id is an int, so the two keys must
        /// not be swapped or cast into each other.
        /// </summary>
        public long? OrderId { get; set; }
        public int? HazOrderId { get; set; }
        public string SiteContact { get; set; }
        public string SiteContactTel { get; set; }
        public string OrderedBy { get; set; }
        public string FromAccessTime { get; set; }
        public string ToAccessTime { get; set; }
        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDesc { get; set; }
        public bool Deleted { get; set; }
        public int OutletId { get; set; }
        public string OutletCode { get; set; }
        public string OutletDesc { get; set; }
        public string CustomerOrderRef { get; set; }
        /// <summary>
        /// Total is a nullable decimal, but UnitPrice below is a string, so any price arithmetic
        /// must parse UnitPrice first.
        /// </summary>
        public decimal? Total { get; set; }
        public int ContainerId { get; set; }
        public string ContainerCode { get; set; }
        public string ContainerDesc { get; set; }
        public int? EWCId { get; set; }
        public string EWCCode { get; set; }
        public string EWCDesc { get; set; }
        public string UnitPrice { get; set; }
        public int COMAHId { get; set; }
        public string COMAHCode { get; set; }
        public string COMAHDesc { get; set; }
        public int UNNoId { get; set; }
        public string UNNoCode { get; set; }
        public string UNNoDesc { get; set; }
        public bool SampleRecorded { get; set; }

        public int OrderItemId { get; set; }
        public int WasteStreamId { get; set; }
        /// <summary>
        /// Both quantities are nullable, so null means no value was given, which is different from
        /// zero.
        /// </summary>
        public decimal? RequestedQty { get; set; }
        public decimal? ConfirmedQty { get; set; }
        public bool Accepted { get; set; }
        public bool ToUpdate { get; set; }

        public int JobItemId { get; set; }
        public string TreatmentMethodCode { get; set; }
        public string TreatmentMethodDes { get; set; }
        public int? UnitId { get; set; }
        public string UnitCode { get; set; }
        public string UnitDesc { get; set; }
    }

    /// <summary>
    /// Weighing and tip details for a job. Every numeric and id field is nullable, so a job that
    /// has not been weighed or tipped can be shown with empty values.
    /// </summary>
    public class JobItemDetails
    {
        public long? JobId { get; set; }
        public decimal? GrossWeight { get; set; }
        public int? TipOutletId { get; set; }
        public string TipOutletCode { get; set; }
        public string TipOutletDesc { get; set; }
        public string TipTicketNo { get; set; }
        public int? WasteTypeId { get; set; }
        public string WasteTypeCode { get; set; }
        public string WasteTypeDesc { get; set; }
        public int? UnitId { get; set; }
        public string UnitCode { get; set; }
        public string UnitDesc { get; set; }
        public decimal? Qty { get; set; }
        public decimal? NetWeight { get; set; }
    }
}
