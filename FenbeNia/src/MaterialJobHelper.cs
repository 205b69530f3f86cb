/*
 * Reads, builds and updates material jobs and their items through a ZalroniaDataContext. The
 * nested classes are the shapes callers receive: GetMaterialJobDetailed flattens a job, its order,
 * both outlets, payment, signatures and live items into one MaterialJobDetails with a
 * MaterialJobItemOut per item. The lookups return a job or one of its fields by id or ticket
 * number, mostly giving empty strings rather than null when nothing matches. The write methods
 * stamp user and time and call SubmitChanges themselves, so each saves at once. The backup method
 * appends uncompleted jobs to a CsvBuilder it is handed and returns that builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    /// <summary>
    /// Material jobs (tickets): one delivery or collection of a material order, its items, status
    /// and ticket details.
    /// </summary>
    public partial class MaterialJobHelper
    {
        #region Types

        /// <summary>
        /// Office status of a material job as stored in MaterialJob.Status. The codes are those of
        /// JobStatusType, which the other job screens read from the same column.
        /// </summary>
        public enum Statuses
        {
            /// <summary>
            /// Each member takes its JobStatusType code, so a cast of MaterialJob.Status compares
            /// equally against either enum. Statuses.Completed here and JobStatusType.Complete in
            /// the totals query test the same value.
            /// </summary>
            Open = JobStatusType.Active,
            Completed = JobStatusType.Complete,
            Cancelled = JobStatusType.Cancelled,
            Started = JobStatusType.EnRoute,
            InProgress = JobStatusType.OnSite,
            /// <summary>
            /// Invoiced has no JobStatusType counterpart here and is given its code directly.
            /// </summary>
            Invoiced = 16
        }

        /// <summary>
        /// One item of a job as it is created from an order item.
        /// </summary>
        public class JobItem
        {
            /// <summary>
            /// The order item this job item comes from.
            /// </summary>
            public long MaterialOrderItemId { get; set; }
            public string Product { get; set; }
            public string ProductCode { get; set; }
            /// <summary>
            /// Qty and the money fields are nullable, so an unset value stays distinct from zero.
            /// </summary>
            public decimal? Qty { get; set; }
            public string PenCode { get; set; }
            public string CustomerOrderNo { get; set; }
            public string HaulageCostUnitCode { get; set; }
            public decimal? HaulageCostUnitCost { get; set; }
            public decimal? Nett { get; set; }
            public decimal? Vatt { get; set; }
            public decimal? Tax { get; set; }
            public decimal? Total { get; set; }
            public bool RebateHidden { get; set; }
            public int? PriceBandingId { get; set; }
        }

        /// <summary>
        /// An item added to an existing job (extras), with its own prices.
        /// </summary>
        public class MaterialJobItemAddParams
        {
            public string Product { get; set; }
            public string Unit { get; set; }
            public decimal? Qty { get; set; }
            public string EWC { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Notes { get; set; }
            public int? PriceId { get; set; }
            public int? PriceLevel { get; set; }
            public decimal? ProductPrice { get; set; }
            /// <summary>
            /// This is a plain char, so an unset value is the null character rather than null,
            /// unlike HaulierSellCode below.
            /// </summary>
            public char ProductPriceBuyOrSell { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? HaulageCostUnitCost { get; set; }
            public string HaulageCostUnitCode { get; set; }
            public decimal? HaulierSellUnitPrice { get; set; }
            public char? HaulierSellCode { get; set; }
            public string TaxCode { get; set; }
            public string VATCode { get; set; }
            public decimal? SupplierBuy { get; set; }
            public decimal? SupplierUnitCost { get; set; }
            public decimal? SupplierHaulBuy { get; set; }
            public decimal? SupplierHaulSell { get; set; }
            public decimal? Nett { get; set; }
            public decimal? Vatt { get; set; }
            public decimal? Total { get; set; }
        }

        /// <summary>
        /// The outcome of completing a job: whether the customer is to be mailed, where, and the
        /// invoice raised for a cash job.
        /// </summary>
        public class MaterialJobComplete
        {
            public bool Complete { get; set; }
            public string Message { get; set; }
            public bool SendEmail { get; set; }
            public string EmailAddress { get; set; }
            /// <summary>
            /// Stays null unless an invoice was raised.
            /// </summary>
            public long? InvoiceId { get; set; }
        }

        /// <summary>
        /// A job as its ticket and the dispatch overview show it.
        /// </summary>
        public class MaterialJobDetails
        {
            /// <summary>
            /// JobItems starts as an empty list, so it can be enumerated even on an instance
            /// GetMaterialJobDetailed has not filled.
            /// </summary>
            public MaterialJobDetails()
            {
                JobItems = new List<MaterialJobItemOut>();
            }

            public long Id { get; set; }
            public string TicketNo { get; set; }
            public string OrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public bool CashSale { get; set; }
            public string ZoneCode { get; set; }
            public string ZoneDesc { get; set; }
            /// <summary>
            /// Set first to the job's Date, then to that day plus the job's Time when both are
            /// present.
            /// </summary>
            public DateTime? DateIn { get; set; }
            /// <summary>
            /// The job's Date as a short date string, or empty when it has none.
            /// </summary>
            public string Date { get; set; }
            public string Time { get; set; }
            public string TimeEstimate { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            /// <summary>
            /// The registration of the scheduled vehicle when the job is on a schedule, otherwise
            /// the job's own Vehicle text.
            /// </summary>
            public string Vehicle { get; set; }
            /// <summary>
            /// The driver recorded on the handheld when there is one, otherwise the planned driver.
            /// </summary>
            public string Driver { get; set; }
            /// <summary>
            /// True only when the order's HaulageRequired code is set and is not 'O'.
            /// </summary>
            public bool HaulageRequired { get; set; }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string Outlet { get; set; }
            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public string OutletAddress1 { get; set; }
            public string OutletAddress2 { get; set; }
            public string OutletAddress3 { get; set; }
            public string OutletTown { get; set; }
            public string OutletPostCode { get; set; }
            /// <summary>
            /// 0 when the job has no outlet.
            /// </summary>
            public int OutletId { get; set; }
            public string CreatedBy { get; set; }
            public string OutletWasteCode { get; set; }
            /// <summary>
            /// The Tip fields come from the job's Outlet1, the Outlet fields above from its Outlet.
            /// </summary>
            public string TipOutletCode { get; set; }
            public string TipOutletName { get; set; }
            public string TipOutletAddress1 { get; set; }
            public string TipOutletAddress2 { get; set; }
            public string TipOutletAddress3 { get; set; }
            public string TipOutletTown { get; set; }
            public string TipOutletPostcode { get; set; }
            public string TipOutletWasteCode { get; set; }
            public string TipOutletLicenceIssuedBy { get; set; }
            public string TipLocation { get; set; }
            /// <summary>
            /// Null when the job's tip ticket number is not a whole number.
            /// </summary>
            public long? TipTicketNo { get; set; }
            /// <summary>
            /// The total of the live items' gross weights, or null when no item has one.
            /// TipNetWeight is worked out the same way.
            /// </summary>
            public int? TipGrossWeight { get; set; }
            public int? TipNetWeight { get; set; }
            /// <summary>
            /// The job's TrafficDirection value as text.
            /// </summary>
            public string TrafficDirection { get; set; }
            public string PaymentCreditAuthNo { get; set; }
            public decimal? PaymentNett { get; set; }
            public decimal? PaymentVatt { get; set; }
            public decimal? PaymentGross { get; set; }
            public int? PaymentType { get; set; }
            /// <summary>
            /// The total of the live items' Total values, or null when no item has one.
            /// </summary>
            public decimal? Price { get; set; }
            /// <summary>
            /// True when either the job's Cancelled flag or its Cancelled status is set.
            /// </summary>
            public bool Cancelled { get; set; }
            public string WaitingTime { get; set; }
            public string ParkingTicket { get; set; }
            public string ParkingTicketValue { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeOffSite { get; set; }
            public string TimeCollected { get; set; }
            public string TimeDelivered { get; set; }
            public string TimeCompleted { get; set; }
            public string ConcreteTimeStartPour { get; set; }
            public string ConcreteTimeStopPour { get; set; }
            public string DelliveryAddressNo { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressLine4 { get; set; }
            public string DeliveryAddressExternalRef2 { get; set; }
            public string Directions { get; set; }
            public string SiteContact { get; set; }
            public string SiteContactNo { get; set; }
            public string OrderedByContactNo { get; set; }
            public string OrderCustOrderNo { get; set; }
            public string AccountAddressLine1 { get; set; }
            public string AccountAddressLine2 { get; set; }
            public string AccountAddressLine3 { get; set; }
            public string AccountAddressLine4 { get; set; }
            public string AccountAddressPostcode { get; set; }
            public string SicCode { get; set; }
            public string VehicleType { get; set; }
            public string Haulier { get; set; }
            public string HaulierCode { get; set; }
            public string HaulierRef { get; set; }
            public string CarrierReg { get; set; }
            /// <summary>
            /// True when the job is on a vehicle schedule.
            /// </summary>
            public bool Scheduled { get; set; }
            /// <summary>
            /// The first non-empty weighing user found on the job's live items.
            /// </summary>
            public string WeighbridgeUser { get; set; }
            public string HaulierAddLn1 { get; set; }
            public string HaulierAddLn2 { get; set; }
            public string HaulierAddLn3 { get; set; }
            public string HaulierPostcode { get; set; }
            public string SupplierName { get; set; }
            public string SupplierLicense { get; set; }
            public string OutletActivityCode { get; set; }
            public string OutletInvoiceName { get; set; }
            public string NotesCollMobile { get; set; }
            public string NotesDellMobile { get; set; }
            public string CancelledReason { get; set; }
            public string WaitingTimeCharge { get; set; }
            public string PaymentTypeString { get; set; }
            public string PaymentHandheldType { get; set; }
            public decimal? PaymentHandheldTotal { get; set; }
            public string FromDriverSignedBy { get; set; }
            public string FromCustomerSignedBy { get; set; }
            public string ToDriverSignedBy { get; set; }
            public string ToCustomerSignedBy { get; set; }
            public string WaterAuthorisedBy { get; set; }
            /// <summary>
            /// The raw stored signature bytes as a copy. The Pdf properties hold the same
            /// signatures decoded as images, null when none was captured.
            /// </summary>
            public byte[] FromDriverSignature { get; set; }
            public byte[] FromCustomerSignature { get; set; }
            public byte[] ToDriverSignature { get; set; }
            public byte[] ToCustomerSignature { get; set; }
            public System.Drawing.Image PdfFromDriverSignature { get; set; }
            public System.Drawing.Image PdfFromCustomerSignature { get; set; }
            public System.Drawing.Image PdfToDriverSignature { get; set; }
            public System.Drawing.Image PdfToCustomerSignature { get; set; }
            public System.Drawing.Image PdfWaterAuthorisedSignature { get; set; }
            /// <summary>
            /// The same four signature images and signers, under the job's own From/To
            /// Employee/Other names.
            /// </summary>
            public JobSignatures Signatures { get; set; }
            public System.Drawing.Image PdfPhoto1 { get; set; }
            public System.Drawing.Image PdfPhoto2 { get; set; }
            public byte[] Photo1 { get; set; }
            public byte[] Photo2 { get; set; }
            public List<byte[]> AssociatedImagesRaw { get; set; }
            /// <summary>
            /// Set only when the order has a live questionnaire result.
            /// </summary>
            public QuestionnaireHelper.Questionnaire Questionnaire { get; set; }
            /// <summary>
            /// One entry per live job item.
            /// </summary>
            public List<MaterialJobItemOut> JobItems { get; set; }
        }

        /// <summary>
        /// The signatures captured on a job's collection (From) and delivery (To), by the driver
        /// (Employee) and the customer (Other), with who signed.
        /// </summary>
        public class JobSignatures
        {
            public System.Drawing.Image PdfFromEmployeeSignature { get; set; }
            public string FromEmployeeSignatureSignedBy { get; set; }
            public System.Drawing.Image PdfFromOtherSignature { get; set; }
            public string FromOtherSignatureSignedBy { get; set; }
            public System.Drawing.Image PdfToEmployeeSignature { get; set; }
            public string ToEmployeeSignatureSignedBy { get; set; }
            public System.Drawing.Image PdfToOtherSignature { get; set; }
            public string ToOtherSignatureSignedBy { get; set; }
        }

        /// <summary>
        /// One live item of a job as its ticket shows it, built only inside GetMaterialJobDetailed.
        /// Several fields repeat job- or order-level values on every item.
        /// </summary>
        public class MaterialJobItemOut
        {
            public string VehicleType { get; set; }
            public string ProductCode { get; set; }
            public decimal? ProductEstWeight { get; set; }
            public string Product { get; set; }
            public string ProductColour { get; set; }
            public string Pen { get; set; }
            public string UnitOfSale { get; set; }
            public string UnitOfSaleDesc { get; set; }
            public string VehicleTypeDescription { get; set; }
            public int? ProductCapacity { get; set; }
            /// <summary>
            /// The product's code and description fill these only when the product is a container.
            /// Otherwise they are empty.
            /// </summary>
            public string Container { get; set; }
            public string ContainerDescription { get; set; }
            /// <summary>
            /// Area, contact, SIC code and account data are the order's and repeat on every item of
            /// the job.
            /// </summary>
            public string AreaCode { get; set; }
            public string AreaDescription { get; set; }
            /// <summary>
            /// The zone-rate distance from the order's zone to the job's outlet, identical on every
            /// item.
            /// </summary>
            public string ZoneDistance { get; set; }
            public string Contact { get; set; }
            public string ContactTel { get; set; }
            public AccountContact AccountData { get; set; }
            /// <summary>
            /// Short-time strings of the job's delivery-site arrival and delivery times, null when
            /// unset.
            /// </summary>
            public string TimeOnSite { get; set; }
            public string TimeOffSite { get; set; }
            public decimal? Qty { get; set; }
            /// <summary>
            /// The order item's required quantity, null when the item has no order item.
            /// </summary>
            public decimal? QtyRequested { get; set; }
            public int? GrossWeight { get; set; }
            public int? TareWeight { get; set; }
            public int? NetWeight { get; set; }
            public DateTime? GrossDateTime { get; set; }
            public DateTime? TareDateTime { get; set; }
            public int? GrossTally { get; set; }
            public int? TareTally { get; set; }
            public decimal? QtyRecorded { get; set; }
            public string Outlet { get; set; }
            public string EwcCode { get; set; }
            public string EwcDescription { get; set; }
            public string SICCode { get; set; }
            public string SICCodeDescription { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? Nett { get; set; }
            public decimal? Vatt { get; set; }
            public decimal? Total { get; set; }
            public int? PaymentType { get; set; }
            /// <summary>
            /// PaymentAmount, PaymentVAT and PaymentTotal copy the item's Nett, Vatt and Total.
            /// </summary>
            public decimal? PaymentAmount { get; set; }
            public decimal? PaymentVAT { get; set; }
            public decimal? PaymentTotal { get; set; }
            public string RMCMixDescription { get; set; }
            public string RMCAggregateSize { get; set; }
            public string RMCAggregateTypeCode { get; set; }
            public string RMCMinCementContent { get; set; }
            public string RMCSlump { get; set; }
            public string RMCBatchCode { get; set; }
            public string RMCCementType { get; set; }
            public string RMCClassCode { get; set; }
        }

        /// <summary>
        /// The account's contact who ordered the job.
        /// </summary>
        public class AccountContact
        {
            /// <summary>
            /// Filled from the order's OrderedBy value as it stands.
            /// </summary>
            public string Firstname { get; set; }
            public string Tel { get; set; }
        }

        /// <summary>
        /// A deleted job as the deleted jobs report lists it.
        /// </summary>
        public class DeletedJobItem
        {
            public DateTime? LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public string OrderNo { get; set; }
            public string TicketNo { get; set; }
            public string DeliveryAddressName { get; set; }
            public string Product { get; set; }
            public string UnitOfSale { get; set; }
            public decimal? PriceValue { get; set; }
            public string CancellationType { get; set; }
            public string CancellationNotes { get; set; }
        }

        /// <summary>
        /// The jobs one user created, as the jobs generated by user report lists them.
        /// </summary>
        public class UserHeader
        {
            /// <summary>
            /// Items starts empty, so a header can be listed before any item is added to it.
            /// </summary>
            public UserHeader()
            {
                Items = new List<MaterialJobByUserItem>();
            }

            public string Username { get; set; }
            public int Jobs { get; set; }
            public List<MaterialJobByUserItem> Items { get; set; }
        }

        /// <summary>
        /// One job line under a UserHeader.
        /// </summary>
        public class MaterialJobByUserItem
        {
            public string TicketNo { get; set; }
            public long? OrderNo { get; set; }
            public DateTime? DateIn { get; set; }
            public string AccountName { get; set; }
            public string DeliveryAddressName { get; set; }
            public string ProductCode { get; set; }
            public string Status { get; set; }
        }

        #endregion

        #region Lookups

        /// <summary>
        /// Returns the job whether or not it is deleted, or null for an unknown id.
        /// </summary>
        public static MaterialJob GetMaterialJobById(long id, ZalroniaDataContext dc)
        {
            return dc.MaterialJobs.FirstOrDefault(a => a.Id == id);
        }

        /// <summary>
        /// As GetMaterialJobById, for a live (not deleted) job only.
        /// </summary>
        public static MaterialJob GetMaterialJob(long id, ZalroniaDataContext dc)
        {
            return dc.MaterialJobs.FirstOrDefault(a => a.Id == id && a.Deleted == false);
        }

        /// <summary>
        /// A null id, an unknown id and a job without a ticket number all give an empty string,
        /// never null.
        /// </summary>
        public static string GetTicketNoFromJobId(long? id, ZalroniaDataContext dc)
        {
            if (id == null)
            {
                return "";
            }
            return dc.MaterialJobs.Where(a => a.Id == id).Select(a => a.TicketNo).FirstOrDefault() ?? "";
        }

        /// <summary>
        /// Forwards to GetTicketNoFromJobId, so it gives the same empty-string results.
        /// </summary>
        public static string GetTicketNoFromId(long id, ZalroniaDataContext dc)
        {
            return GetTicketNoFromJobId(id, dc);
        }

        /// <summary>
        /// The live job with this ticket number; null when there is none.
        /// </summary>
        public static long? GetJobIdFromTicketNo(string ticketNo, ZalroniaDataContext dc)
        {
            if (string.IsNullOrWhiteSpace(ticketNo))
            {
                return null;
            }
            // Trimming lets input with leading or trailing spaces still match.
            ticketNo = ticketNo.Trim();
            // The cast to long? makes no match give null rather than 0. With no ordering, one of
            // several live jobs sharing a ticket number is returned without a defined choice.
            return dc.MaterialJobs.Where(a => a.TicketNo == ticketNo && a.Deleted == false).Select(a => (long?)a.Id).FirstOrDefault();
        }

        /// <summary>
        /// The job's customer order number, or its order's when the job has none.
        /// </summary>
        public static string GetCustomerOrderNoFromId(long id, ZalroniaDataContext dc)
        {
            // Looks the job up whether or not it is deleted.
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == id);
            if (job == null)
            {
                return "";
            }
            if (!string.IsNullOrEmpty(job.CustOrderNo))
            {
                return job.CustOrderNo;
            }
            // An empty string, never null, when neither the job nor its order has a customer order
            // number.
            return job.MaterialOrder != null ? (job.MaterialOrder.CustOrderNo ?? "") : "";
        }

        /// <summary>
        /// The order's most recently completed live job.
        /// </summary>
        public static MaterialJob GetLastCompletedJobForOrder(long orderId, ZalroniaDataContext dc)
        {
            // A job with no completion time sorts by its Date instead. Equal sort keys go to the
            // higher id.
            return dc.MaterialJobs.Where(a => a.MaterialOrderId == orderId && a.Deleted == false && a.Status == (int)Statuses.Completed)
                                  .OrderByDescending(a => a.TimeComplete ?? a.Date)
                                  .ThenByDescending(a => a.Id)
                                  .FirstOrDefault();
        }

        /// <summary>
        /// An unknown job id gives 0, the default of the int projection.
        /// </summary>
        public static int GetVehicleScheduleOrderIdForJob(long jobId, ZalroniaDataContext dc)
        {
            return dc.MaterialJobs.Where(a => a.Id == jobId).Select(a => a.VehicleScheduleOrder).FirstOrDefault();
        }

        /// <summary>
        /// The ticket numbers of the jobs, comma separated, in ticket order.
        /// </summary>
        public static string GetMultipleTicketNo(List<MaterialJob> jobs)
        {
            // Empty and repeated ticket numbers are dropped, and the rest sort as text, not
            // numbers. Tickets 12, 9 and 12 give "12, 9".
            return string.Join(", ", jobs.Where(a => !string.IsNullOrEmpty(a.TicketNo)).Select(a => a.TicketNo).Distinct().OrderBy(a => a));
        }

        /// <summary>
        /// The items' summary as the weighbridge ticket list shows it ("Job Items" and one line per
        /// item; empty for a single item).
        /// </summary>
        public static string GetMaterialMultipleProductCode(List<MaterialJobItem> items)
        {
            // Delegates to WeighbridgeHelper, so this list and the weighbridge list format items
            // alike.
            return WeighbridgeHelper.GetMaterialMultipleProductCode(items);
        }

        /// <summary>
        /// The live items as "qty x product description" (the quantity left out when there is
        /// none), comma separated.
        /// </summary>
        public static string GetMaterialMultipleProductCodesAsString(List<MaterialJobItem> items)
        {
            // Items without a product are left out. The format drops trailing zeros, so a Qty of
            // 2.50 gives "2.5 x" and 3 gives "3 x".
            return string.Join(", ", items.Where(a => a.Deleted == false && a.Product != null)
                                          .Select(a => a.Qty.HasValue ? string.Format("{0:0.##} x {1}", a.Qty.Value, a.Product.Description) : a.Product.Description));
        }

        #endregion

        #region Ticket details

        /// <summary>
        /// Finds the job whether or not it is deleted, so a deleted job's ticket can still be
        /// built. An unknown id gives null.
        /// </summary>
        public static MaterialJobDetails GetMaterialJobDetailedByTransaction(long jobId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            return GetMaterialJobDetailed(dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId), dc, dcImage);
        }

        /// <summary>
        /// The ticket details of a job with its live items; null for no job.
        /// </summary>
        public static MaterialJobDetails GetMaterialJobDetailed(MaterialJob job, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (job == null)
            {
                return null;
            }

            // The order may be null, so every order-based field below is guarded and falls back to
            // an empty string.
            var order = job.MaterialOrder;
            // CustomerOrderNo prefers the job's own number over the order's. PaymentCreditAuthNo
            // runs a separate query: it takes the first card transaction's auth number from the
            // job's first live, successful payment of positive value, and is null when there is
            // none. The signature byte arrays are copies made with ToArray, while ToImage decodes
            // the same data for the Pdf images.
            var details = new MaterialJobDetails
            {
                Id = job.Id,
                TicketNo = job.TicketNo,
                OrderNo = order != null ? Convert.ToString(order.OrderNo) : "",
                CustomerOrderNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : (order != null ? order.CustOrderNo : ""),
                AccountNo = order != null && order.Account != null ? order.Account.AccountNo : "",
                AccountName = order != null && order.Account != null ? order.Account.Name : "",
                CashSale = order != null && order.CashSale,
                ZoneCode = order != null && order.Zone != null ? order.Zone.Code : "",
                ZoneDesc = order != null && order.Zone != null ? order.Zone.Description : "",
                Date = job.Date.HasValue ? job.Date.Value.ToShortDateString() : "",
                Time = job.Time ?? "",
                DateIn = job.Date,
                TimeEstimate = job.TimeEstZoneRate,
                DeliveryAddressName = order != null ? order.DeliveryAddressName : "",
                DeliveryAddressPostcode = order != null ? order.DeliveryAddressPostcode : "",
                Vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : job.Vehicle,
                Driver = !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : job.Driver,
                HaulageRequired = order != null && order.HaulageRequired.HasValue && order.HaulageRequired != 'O',
                ShortNotes = job.ShortNotes,
                Notes = job.Notes,
                Outlet = job.Outlet != null ? job.Outlet.Code : "",
                OutletCode = job.Outlet != null ? job.Outlet.Code : "",
                OutletName = job.Outlet != null ? job.Outlet.Name : "",
                OutletAddress1 = job.Outlet != null ? job.Outlet.Address1 : "",
                OutletAddress2 = job.Outlet != null ? job.Outlet.Address2 : "",
                OutletAddress3 = job.Outlet != null ? job.Outlet.Address3 : "",
                OutletTown = job.Outlet != null ? job.Outlet.Town : "",
                OutletPostCode = job.Outlet != null ? job.Outlet.Postcode : "",
                OutletId = job.OutletId ?? 0,
                CreatedBy = job.CreatedBy,
                OutletWasteCode = job.Outlet != null ? job.Outlet.WasteCode : "",
                TipOutletCode = job.Outlet1 != null ? job.Outlet1.Code : "",
                TipOutletName = job.Outlet1 != null ? job.Outlet1.Name : "",
                TipOutletAddress1 = job.Outlet1 != null ? job.Outlet1.Address1 : "",
                TipOutletAddress2 = job.Outlet1 != null ? job.Outlet1.Address2 : "",
                TipOutletAddress3 = job.Outlet1 != null ? job.Outlet1.Address3 : "",
                TipOutletTown = job.Outlet1 != null ? job.Outlet1.Town : "",
                TipOutletPostcode = job.Outlet1 != null ? job.Outlet1.Postcode : "",
                TipOutletWasteCode = job.Outlet1 != null ? job.Outlet1.WasteCode : "",
                TipOutletLicenceIssuedBy = job.Outlet1 != null ? job.Outlet1.LicenseIssuedBy : "",
                TipLocation = job.Outlet1 != null && job.Outlet1.Location != null ? job.Outlet1.Location.Code : "",
                TipTicketNo = long.TryParse(job.TippTicketNo, out long tipTicketNo) ? tipTicketNo : (long?)null,
                TrafficDirection = job.TrafficDirection.ToString(),
                PaymentNett = job.PaymentNett,
                PaymentVatt = job.PaymentVatt,
                PaymentGross = job.PaymentTotal,
                PaymentType = job.PaymentType,
                PaymentCreditAuthNo = dc.Payments.Where(x => x.MaterialJobId == job.Id && x.Deleted == false && x.Success == true && x.Value > 0).Select(x => x.CreditCardTransactions.Select(c => c.TxAuthNo).FirstOrDefault()).FirstOrDefault(),
                Cancelled = job.Cancelled || job.Status == (int)Statuses.Cancelled,
                WaitingTime = job.WaitingTime,
                ParkingTicket = job.ParkingTicket,
                ParkingTicketValue = job.ParkingTicketValue,
                TimeOnSite = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToString() : "",
                TimeCollected = job.TimeOnCollectSite.HasValue ? job.TimeOnCollectSite.Value.ToString() : "",
                TimeDelivered = job.TimeDelivered.HasValue ? job.TimeDelivered.Value.ToString() : "",
                TimeCompleted = job.TimeComplete.HasValue ? job.TimeComplete.Value.ToString() : "",
                ConcreteTimeStartPour = job.ConcreteTimeStartPour.HasValue ? job.ConcreteTimeStartPour.Value.ToShortTimeString() : "",
                ConcreteTimeStopPour = job.ConcreteTimeStopPour.HasValue ? job.ConcreteTimeStopPour.Value.ToShortTimeString() : "",
                DelliveryAddressNo = order != null ? order.DeliveryAddressNo : "",
                DeliveryAddressExternalRef2 = order != null && order.Address != null ? order.Address.ExternalReference2 : "",
                Directions = order != null ? order.Directions : "",
                SiteContact = order != null ? order.ContactName : "",
                SiteContactNo = order != null ? order.ContactTel : "",
                OrderedByContactNo = order != null ? order.OrderedByTel : "",
                OrderCustOrderNo = order != null ? order.CustOrderNo : "",
                VehicleType = job.VehicleType != null ? job.VehicleType.Code : "",
                HaulierRef = job.HaulierRef,
                CarrierReg = job.WeighbridgeJob != null ? job.WeighbridgeJob.CarrierIdOverride : null,
                Scheduled = job.VehicleScheduleId != null,
                OutletActivityCode = job.Outlet != null && job.Outlet.ActivityCode != null ? job.Outlet.ActivityCode.Code : "",
                NotesCollMobile = job.MobileCollectionNotes,
                NotesDellMobile = job.MobileDeliveryNotes,
                FromDriverSignedBy = job.FromEmployeeSignatureSignedBy,
                FromCustomerSignedBy = job.FromOtherSignatureSignedBy,
                ToDriverSignedBy = job.ToEmployeeSignatureSignedBy,
                ToCustomerSignedBy = job.ToOtherSignatureSignedBy,
                PdfFromDriverSignature = ToImage(job.FromEmployeeSignature),
                PdfFromCustomerSignature = ToImage(job.FromOtherSignature),
                PdfToDriverSignature = ToImage(job.ToEmployeeSignature),
                PdfToCustomerSignature = ToImage(job.ToOtherSignature),
                FromDriverSignature = job.FromEmployeeSignature != null ? job.FromEmployeeSignature.ToArray() : null,
                FromCustomerSignature = job.FromOtherSignature != null ? job.FromOtherSignature.ToArray() : null,
                ToDriverSignature = job.ToEmployeeSignature != null ? job.ToEmployeeSignature.ToArray() : null,
                ToCustomerSignature = job.ToOtherSignature != null ? job.ToOtherSignature.ToArray() : null
            };

            // Built after the initializer because it reads the images and signers the initializer
            // just set. Both sets therefore always hold the same signatures.
            details.Signatures = new JobSignatures
            {
                PdfFromEmployeeSignature = details.PdfFromDriverSignature,
                FromEmployeeSignatureSignedBy = details.FromDriverSignedBy,
                PdfFromOtherSignature = details.PdfFromCustomerSignature,
                FromOtherSignatureSignedBy = details.FromCustomerSignedBy,
                PdfToEmployeeSignature = details.PdfToDriverSignature,
                ToEmployeeSignatureSignedBy = details.ToDriverSignedBy,
                PdfToOtherSignature = details.PdfToCustomerSignature,
                ToOtherSignatureSignedBy = details.ToCustomerSignedBy
            };

            if (order != null)
            {
                // Only the first live questionnaire result for the order, of the material-order
                // type, is read.
                var questionnaireResult = dc.QuestionnaireResults.FirstOrDefault(a => a.SystemId == order.Id && a.SystemType == (int)QuestionnaireType.MaterialOrder && a.Deleted == false);
                if (questionnaireResult != null)
                {
                    details.Questionnaire = QuestionnaireHelper.GetQuestionnaireAnswers(questionnaireResult.Id, dc);
                }
            }

            // Worked out once and copied onto every item. It is empty when the order has no zone
            // or the job has no outlet.
            string zoneDistance = order != null && order.ZoneId != null && job.OutletId != null ? ZoneRateHelper.GetZoneRateDistanceToSite(order.ZoneId.Value, job.OutletId, dc) : "";

            // Replaces DateIn with the job's day plus Time's time of day, so a Date at midnight
            // and a Time of "14:30" give that day at 14:30. Time must parse as a DateTime for this
            // step to succeed.
            if (job.Date != null && job.Time != null)
            {
                details.DateIn = job.Date.Value.Date.Add(Convert.ToDateTime(job.Time).TimeOfDay);
            }

            // Only live items are listed, each carrying the job's outlet and site times alongside
            // its own weights and prices.
            details.JobItems = job.MaterialJobItems.Where(a => a.Deleted == false).Select(mji => new MaterialJobItemOut
            {
                VehicleType = mji.VehicleType != null ? mji.VehicleType.Code : "",
                ProductCode = mji.Product != null ? mji.Product.Code : "",
                Product = mji.Product != null ? mji.Product.Description : "",
                Pen = mji.Pen != null ? mji.Pen.Code : "",
                UnitOfSale = mji.UnitOfSale != null ? mji.UnitOfSale.Code : "",
                UnitOfSaleDesc = mji.UnitOfSale != null ? mji.UnitOfSale.Description : "",
                VehicleTypeDescription = mji.VehicleType != null ? mji.VehicleType.Description : "",
                ProductCapacity = mji.Product != null ? mji.Product.Capacity : null,
                Container = mji.Product != null && mji.Product.Container ? mji.Product.Code : "",
                ContainerDescription = mji.Product != null && mji.Product.Container ? mji.Product.Description : "",
                AreaCode = order != null && order.AreaCode != null ? order.AreaCode.Code : "",
                AreaDescription = order != null && order.AreaCode != null ? order.AreaCode.Description : "",
                ZoneDistance = zoneDistance,
                Contact = order != null ? order.ContactName : "",
                ContactTel = order != null ? order.ContactTel : "",
                AccountData = new AccountContact
                {
                    Firstname = order != null ? order.OrderedBy : "",
                    Tel = order != null ? order.OrderedByTel : ""
                },
                TimeOnSite = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToShortTimeString() : null,
                TimeOffSite = job.TimeDelivered.HasValue ? job.TimeDelivered.Value.ToShortTimeString() : null,
                Qty = mji.Qty,
                QtyRequested = mji.MaterialOrderItem != null ? mji.MaterialOrderItem.QtyReqd : null,
                GrossWeight = mji.GrossWeight,
                TareWeight = mji.TareWeight,
                NetWeight = mji.NetWeight,
                GrossDateTime = mji.GrossWeightDateTime,
                TareDateTime = mji.TareWeightDateTime,
                GrossTally = mji.GrossTally,
                TareTally = mji.TareTally,
                QtyRecorded = mji.QtyRecorded,
                Outlet = job.Outlet != null ? job.Outlet.Code : "",
                EwcCode = mji.EWCCode != null ? mji.EWCCode.Code : "",
                EwcDescription = mji.EWCCode != null ? mji.EWCCode.Description : "",
                SICCode = order != null && order.SicCode != null ? order.SicCode.Code : "",
                SICCodeDescription = order != null && order.SicCode != null ? order.SicCode.Description : "",
                UnitPrice = mji.UnitPrice,
                Nett = mji.Nett,
                Vatt = mji.Vatt,
                Total = mji.Total,
                PaymentType = job.PaymentType,
                PaymentAmount = mji.Nett,
                PaymentVAT = mji.Vatt,
                PaymentTotal = mji.Total,
                RMCAggregateSize = mji.Product != null && mji.Product.RMCProduct != null && mji.Product.RMCProduct.RMCAggregateSize != null ? mji.Product.RMCProduct.RMCAggregateSize.Description : "",
                RMCAggregateTypeCode = mji.Product != null && mji.Product.RMCProduct != null && mji.Product.RMCProduct.RMCAggregateType != null ? mji.Product.RMCProduct.RMCAggregateType.Code : ""
            }).ToList();

            // Summing nullable values skips the nulls, so totals of 10, null and 5.50 give 15.50.
            // The Any check makes a job with no priced item give null instead of 0.
            details.Price = details.JobItems.Any(a => a.Total.HasValue) ? details.JobItems.Sum(a => a.Total) : null;
            // The weights follow the same rule, so the tip weights are totals over the job's live
            // items.
            details.TipGrossWeight = details.JobItems.Any(a => a.GrossWeight.HasValue) ? details.JobItems.Sum(a => a.GrossWeight) : null;
            details.TipNetWeight = details.JobItems.Any(a => a.NetWeight.HasValue) ? details.JobItems.Sum(a => a.NetWeight) : null;
            // Each item offers its gross weighing user, or its tare user when the gross user is
            // null. An item whose gross user is an empty string offers that empty string, which is
            // skipped, so its tare user is never used.
            details.WeighbridgeUser = job.MaterialJobItems.Where(a => a.Deleted == false).Select(a => a.GrossWeightUser ?? a.TareWeightUser).FirstOrDefault(a => !string.IsNullOrEmpty(a));

            return details;
        }

        /// <summary>
        /// A stored signature as an image for the ticket; null when none was captured.
        /// </summary>
        static System.Drawing.Image ToImage(System.Data.Linq.Binary data)
        {
            // An empty binary counts as no signature and gives null instead of an attempt to
            // decode it.
            if (data == null || data.Length == 0)
            {
                return null;
            }
            // The memory stream stays open for the image's lifetime, as Image.FromStream needs its
            // stream while the image is in use.
            return System.Drawing.Image.FromStream(new System.IO.MemoryStream(data.ToArray()));
        }

        #endregion

        #region Job items

        /// <summary>
        /// Marks a job item deleted. An unknown id does nothing.
        /// </summary>
        public static void DeleteJobItem(long id, string user, ZalroniaDataContext dc)
        {
            // The row is kept as a soft delete, and the readers above filter on Deleted == false.
            var item = dc.MaterialJobItems.FirstOrDefault(a => a.Id == id);
            if (item == null)
            {
                return;
            }

            item.Deleted = true;
            item.LastUpdated = DateTime.Now;
            item.LastUpdatedBy = user;
            // Saves at once, which also commits any other changes pending on dc.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Adds to the job an item for a weighbridge job item that has none: product, unit, EWC
        /// code and quantity from the weighbridge item, prices from the order item when there is
        /// one (an order item id of 0 or null ties it to no order item).
        /// </summary>
        public static MaterialJobItem CreateJobItemFromWeighbridge(long jobId, long? materialOrderItemId, long weighbridgeJobItemId, decimal? qtyUnits, string user, ZalroniaDataContext dc)
        {
            // An unknown weighbridge item returns null and saves nothing.
            var wbItem = dc.WeighbridgeJobItems.FirstOrDefault(a => a.Id == weighbridgeJobItemId);
            if (wbItem == null)
            {
                return null;
            }

            // An id of 0 is treated like null, so the item is saved with no order item and no
            // order item values are copied.
            if (materialOrderItemId == 0)
            {
                materialOrderItemId = null;
            }

            var orderItem = materialOrderItemId.HasValue ? dc.MaterialOrderItems.FirstOrDefault(a => a.Id == materialOrderItemId) : null;

            // The product, unit, codes, prices and totals come from the weighbridge item as
            // recorded. Qty comes from the caller's qtyUnits.
            var item = new MaterialJobItem
            {
                Created = DateTime.Now,
                CreatedBy = user,
                LastUpdated = DateTime.Now,
                LastUpdatedBy = user,
                MaterialJobId = jobId,
                MaterialOrderItemId = materialOrderItemId,
                CreatedFromWeighbridge = true,
                WeighbridgeJobItemId = wbItem.Id,
                ProductId = wbItem.ProductId,
                UnitId = wbItem.UnitId,
                EWCCodeId = wbItem.EWCCodeId,
                PenId = wbItem.PenId,
                PriceId = wbItem.PriceId,
                Qty = qtyUnits,
                ProductPrice = wbItem.ProductPrice,
                UnitPrice = wbItem.UnitPrice,
                ProductPriceBuyOrSell = wbItem.ProductPriceBuyOrSell,
                Nett = wbItem.NettTotal,
                Vatt = wbItem.VatTotal,
                Total = wbItem.Total
            };

            // Without an order item, the haulage, rebate, vehicle type and customer order number
            // fields keep their defaults.
            if (orderItem != null)
            {
                // A missing haulier cost code becomes an empty string rather than null.
                item.HaulageCostUnitCode = orderItem.HaulierCostCode == null ? "" : orderItem.HaulierCostCode.ToString();
                item.HaulageCostUnitCost = orderItem.HaulierUnitCost;
                item.RebateHidden = orderItem.RebateHidden;
                item.VehicleTypeId = orderItem.VehicleTypeId;
                item.CustomerOrderNo = orderItem.MaterialOrder != null ? orderItem.MaterialOrder.CustOrderNo : null;
            }

            // Inserted and saved straight away, so the returned item holds whatever the insert
            // assigned.
            dc.MaterialJobItems.InsertOnSubmit(item);
            dc.SubmitChanges();

            return item;
        }

        #endregion

        #region Backup

        /// <summary>
        /// Adds to the nightly backup CSV the jobs dated from _fromDate to _toDate (both
        /// inclusive) that are neither deleted, complete nor cancelled, one row per live item.
        /// </summary>
        public static CsvBuilder AppendAllUncompletedMaterialJobsToCSV(CsvBuilder csvCreator, DateTime _fromDate, DateTime _toDate, ZalroniaDataContext dc)
        {
            // Both date ends are inclusive, unlike the half-open range in GetJobTotals. Rows are
            // sorted by date, then ticket number, and loaded into memory before writing.
            var jobs = dc.MaterialJobs.Where(a => a.Deleted == false && a.Date >= _fromDate && a.Date <= _toDate
                                                  && a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.Cancelled)
                                      .OrderBy(a => a.Date).ThenBy(a => a.TicketNo)
                                      .ToList();

            // A title row, then a header row whose eleven columns match the values appended for
            // each item below.
            csvCreator.AppendRecord("Material Jobs");
            csvCreator.AppendRecord("TicketNo", "Date", "Account Code", "Account", "Delivery Address", "Postcode", "Outlet", "Vehicle", "Product", "Qty", "Status");

            foreach (var job in jobs)
            {
                var order = job.MaterialOrder;
                // The scheduled vehicle's registration when there is one, otherwise the job's own
                // Vehicle text.
                string vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : job.Vehicle;
                // A job with no live items writes no rows.
                foreach (var item in job.MaterialJobItems.Where(a => a.Deleted == false))
                {
                    // Status is written as the JobStatusType member name. A code with no member
                    // prints as its number, and a null status gives an empty cell.
                    csvCreator.AppendRecord(job.TicketNo,
                                            job.Date.HasValue ? job.Date.Value.ToShortDateString() : "",
                                            order != null && order.Account != null ? order.Account.AccountNo : "",
                                            order != null && order.Account != null ? order.Account.Name : "",
                                            order != null ? order.DeliveryAddressName : "",
                                            order != null ? order.DeliveryAddressPostcode : "",
                                            job.Outlet != null ? job.Outlet.Code : "",
                                            vehicle,
                                            item.Product != null ? item.Product.Code : "",
                                            item.Qty,
                                            job.Status.HasValue ? ((JobStatusType)job.Status.Value).ToString() : "");
                }
            }

            // Returns the builder it was handed, now holding the appended rows.
            return csvCreator;
        }

        #endregion
    }
}
