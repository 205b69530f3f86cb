/*
 * Builds material sales figures and single-ticket details from the transaction tables.
 * GetMaterialTransactions queries the data context once for product ids, then once per product and
 * once per unit of sale. It rolls the totals up from item rows to units and from units to
 * products. GetMaterialTransactionDetailsComplete reads one transaction from the main context and
 * its photos and attached images from the separate image store context. The nested output classes
 * hold values; several of their string properties format a decimal as currency each time they are
 * read.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using System.Data.OleDb;
using Zalronia.Core;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Drawing.Image;
using JobTypes = Zalronia.Core.Transaction.EventType;
using TransactionItemTypes = Zalronia.Core.Transaction.ItemType;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Holds no state. Both methods take their data contexts as arguments and neither disposes
    /// them, so the caller manages their lifetime.
    /// </summary>
    public class TransactionMaterialReportHelper
    {
        /// <summary>
        /// One entry per product in GetMaterialTransactions. Its numeric fields are totals over
        /// SubItems, filled in only after every unit of that product has been processed.
        /// </summary>
        public class GroupedHeaderOut
        {
            public string GroupedName { get; set; }

            /// <summary>
            /// Sum of the WtJobs of each unit, so it counts the item rows that have a net weight.
            /// It is the divisor for AvgWeight.
            /// </summary>
            public decimal? WtJobs { get; set; }

            /// <summary>
            /// Sum of the RevJobs of each unit. It is the divisor for AvgPrice.
            /// </summary>
            public decimal? RevJobs { get; set; }

            /// <summary>
            /// Text that is already formatted as currency. It stays null when RevJobs is zero,
            /// because it is only assigned under that condition.
            /// </summary>
            public string AvgPrice { get; set; }

            /// <summary>
            /// Total weight divided by WtJobs, not rounded, unlike the per-unit average. It stays
            /// null when WtJobs is zero.
            /// </summary>
            public decimal? AvgWeight { get; set; }

            public decimal? GrossWeight { get; set; }

            /// <summary>
            /// Current-culture currency text of NettValue. String.Format writes an empty string
            /// when the value is null.
            /// </summary>
            public string Nett
            {
                get
                {
                    return String.Format("{0:C}", this.NettValue);
                }
            }

            public decimal? NettValue { get; set; }

            /// <summary>
            /// Uses the same currency formatting as Nett, applied to the summed unit prices of all
            /// units, not to an average.
            /// </summary>
            public string PPU
            {
                get
                {
                    return String.Format("{0:C}", this.PPUValue);
                }
            }

            public decimal? PPUValue { get; set; }

            public string DispR
            {
                get
                {
                    return String.Format("{0:C}", this.DispRValue);
                }
            }

            public decimal? DispRValue { get; set; }

            public string DispC
            {
                get
                {
                    return String.Format("{0:C}", this.DispCValue);
                }
            }

            public decimal? DispCValue { get; set; }

            /// <summary>
            /// Only units that produced at least one item row are added. A header whose list stays
            /// empty is not returned.
            /// </summary>
            public List<GroupedSubOut> SubItems;

            public GroupedHeaderOut()
            {
                this.SubItems = new List<GroupedSubOut>();
            }
        }

        /// <summary>
        /// One entry per pair of product and unit-of-sale code. Its figures are computed from
        /// Transactions before that list may be cleared.
        /// </summary>
        public class GroupedSubOut
        {
            public string GroupedName { get; set; }

            public decimal? WtJobs { get; set; }

            public decimal? RevJobs { get; set; }

            public string AvgPrice { get; set; }

            /// <summary>
            /// Rounded to two decimals, but only after the AvgPrice text has been built from the
            /// unrounded average.
            /// </summary>
            public decimal? AvgPriceValue { get; set; }

            public decimal? AvgWeight { get; set; }

            /// <summary>
            /// Sum of NetWeight over the rows. The header divides these sums by its WtJobs to get a
            /// weighted average weight.
            /// </summary>
            public decimal? TotalWeight { get; set; }

            public decimal? GrossWeight { get; set; }

            public string Nett { get; set; }

            public decimal? NettValue { get; set; }

            public decimal? PPUValue { get; set; }

            public decimal? DispRValue { get; set; }

            public decimal? DispCValue { get; set; }

            /// <summary>
            /// Cleared after the totals are taken when the caller does not ask for individual rows.
            /// The figures above stay valid even when this list is empty.
            /// </summary>
            public List<TransactionItemOut> Transactions;

            public GroupedSubOut()
            {
                this.Transactions = new List<TransactionItemOut>();
            }
        }

        /// <summary>
        /// Detail shape for one ticket. Transaction-level values use the inherited item fields, and
        /// the ticket's item lines go in TransactionItems.
        /// </summary>
        public class TransactionOut : TransactionItemOut
        {
            /// <summary>
            /// Set to -1 when the transaction has no event type; TypeIn keeps the null instead.
            /// </summary>
            public int EventTypeId { get; set; }

            public string Type { get; set; }

            public DateTime? TimeStart { get; set; }

            public String TimeStop { get; set; }

            /// <summary>
            /// Filled from the transaction's TimeOffSite value, the same value as TimeOffSite.
            /// </summary>
            public String TimeComplete { get; set; }

            public string WasteTypeConfCode { get; set; }

            public string WasteTypeConfDesc { get; set; }

            /// <summary>
            /// True unless SupplierHelper reports the haulier code as internal.
            /// </summary>
            public bool ExternalSupplier { get; set; }

            public bool Cancelled { get; set; }

            public String CancelledReason { get; set; }  

            public string HaulierRef { get; set; }

            public string HaulierCode { get; set; }

            /// <summary>
            /// This field and the haulier address and licence fields are filled only when a
            /// supplier matches HaulierCode; otherwise they stay null.
            /// </summary>
            public string HaulierName { get; set; }

            public string HaulierAddressLn1 { get; set; }

            public string HaulierAddressLn2 { get; set; }

            public string HaulierAddressLn3 { get; set; }

            public string HaulierPostcode { get; set; }

            public string HaulierLicense { get; set; }

            public String ParkingTicket { get; set; }

            public String ParkingTicketValue { get; set; }

            public string TippTicketNo { get; set; }

            public String TippLOutletCode { get; set; }

            public Decimal PaymentNett { get; set; }

            public Decimal PaymentVatt { get; set; }

            public Decimal PaymentGross { get; set; }

            public Decimal PaymentHandheldTotal { get; set; }

            public String PaymentHandheldType { get; set; }

            /// <summary>
            /// Every non-deleted item on the transaction, whatever its item type.
            /// </summary>
            public List<TransactionItemOut> TransactionItems { get; set; }

            /// <summary>
            /// Set only for weighbridge and skip-weighbridge event types, and only when a matching
            /// weighbridge job is found.
            /// </summary>
            public WeighbridgeHelper.WeighbridgePdfTicket WeighbridgeTicket { get; set; }
        }

        /// <summary>
        /// Used as a report row in GetMaterialTransactions, as an item line in the detail view, and
        /// as the base of TransactionOut. Each use fills a different subset of properties and
        /// leaves the rest at their defaults.
        /// </summary>
        public class TransactionItemOut
        {
            public long TicketId { get; set; }

            public int? TypeIn { get; set; }

            /// <summary>
            /// Empty when TypeIn is null; otherwise the short code that SkipJobHelper returns for
            /// that event type.
            /// </summary>
            public String TicketType 
            {
                get 
                {
                    if (TypeIn != null)
                        return SkipJobHelper.GetShortCodeJobType(TypeIn.Value);
                    else return "";
                }
            }

            public String TicketNo { get; set; }

            public String TransactionType { get; set; }

            public DateTime? DateIn { get; set; }

            /// <summary>
            /// Short date in the current culture, or an empty string when DateIn is null.
            /// </summary>
            public String Date
            {
                get
                {
                    return DateIn == null ? "" : DateIn.Value.ToShortDateString();
                }
            }

            public string AccountNo { get; set; }

            public string AccountName { get; set; }

            public string AccountAddressName { get; set; }

            public string AccountAddressLine1 { get; set; }

            public string AccountAddressLine2 { get; set; }

            public string AccountAddressLine3 { get; set; }

            public string AccountAddressLine4 { get; set; }

            public string AccountAddressPostcode { get; set; }

            public string ActivityType { get; set; }

            public string AddressNo { get; set; }

            public string AddressName { get; set; }

            public string AddressLine1 { get; set; }

            public string AddressLine2 { get; set; }

            public string AddressLine3 { get; set; }

            public string AddressLine4 { get; set; }

            public string AddressPostcode { get; set; }

            public string Vehicle { get; set; }

            public string Driver { get; set; }

            public string Notes { get; set; }

            public string ShortNotes { get; set; }

            public string Directions { get; set; }

            public int? AccountId { get; set; }

            public int? AddressId { get; set; }

            public Boolean  Invoiced { get; set; }

            public Boolean CashSale { get; set; }

            public string OrderNo { get; set; }

            public string CustomerOrderNo { get; set; }

            public decimal? Quantity { get; set; }

            public decimal? NetWeight { get; set; }

            public decimal? GrossWeight { get; set; }

            public DateTime? GrossDateTime { get; set; }

            public int GrossTally { get; set; }

            public decimal? TareWeight { get; set; }

            public DateTime? TareDateTime { get; set; }

            public int TareTally { get; set; }

            public string Product { get; set; }

            public string ProductDescription { get; set; }

            public string UnitofSale { get; set; }

            public string UnitofSaleDescription { get; set; }

            public string WasteType { get; set; }

            public string WasteTypeDescription { get; set; }

            public string Outlet { get; set; }

            public string OutletDescription { get; set; }

            public string EwcCode { get; set; }

            public string SicCode { get; set; }

            public string Contact { get; set; }

            public string TipOutletCode { get; set; }

            public string TipOutletName { get; set; }

            public string TipOutletAddress1 { get; set; }

            public string TipOutletAddress2 { get; set; }

            public string TipOutletAddress3 { get; set; }

            public string TipOutletTown { get; set; }

            public string TipOutletPostcode { get; set; }

            public string TipOutletWasteCode { get; set; }

            public string TipOutletLicenceIssuedBy { get; set; }

            public int? PaymentType { get; set; }

            public Decimal? PaymentAmount { get; set; }

            public Decimal? PaymentVAT { get; set; }

            public Decimal? PaymentTotal { get; set; }

            /// <summary>
            /// Pre-formatted currency text of the effective unit price: the override when one is
            /// present, otherwise the list price.
            /// </summary>
            public string PPU { get; set; }

            public decimal? PPUValue {get; set;}

            /// <summary>
            /// Currency text of the same sum that NettValue computes, with each null part counted
            /// as zero.
            /// </summary>
            public string Nett
            {
                get
                {
                    return String.Format("{0:C}", (this.PPUValue == null ? 0 : this.PPUValue.Value) + (this.DispRValue == null ? 0 : this.DispRValue.Value) - (this.DispCValue == null ? 0 : this.DispCValue.Value));
                }
            }

            /// <summary>
            /// Never null, because each null part counts as zero. Example: PPUValue 50, DispRValue
            /// 20 and DispCValue 15 give 50 + 20 − 15 = 55; all three null give 0.
            /// </summary>
            public decimal? NettValue
            {
                get
                {
                    return (this.PPUValue == null ? 0 : this.PPUValue.Value) + (this.DispRValue == null ? 0 : this.DispRValue.Value) - (this.DispCValue == null ? 0 : this.DispCValue.Value);
                }
            }

            public string Vatt { get; set; }

            public string Gross { get; set; }

            /// <summary>
            /// In report rows, the sum of TotalPrice over the non-deleted disposal items of the
            /// same parent transaction. It is added in NettValue.
            /// </summary>
            public decimal? DispRValue { get; set; }

            public string DispR
            {
                get
                {
                    return String.Format("{0:C}", this.DispRValue);
                }
            }

            /// <summary>
            /// In report rows, the item's TippNett. It is subtracted in NettValue.
            /// </summary>
            public decimal? DispCValue { get; set; }

            public string DispC
            {
                get
                {
                    return String.Format("{0:C}", this.DispCValue);
                }
            }

            public string TipTicketNo { get; set; }

            public Image OperatorSignature { get; set; }

            public Image FromOtherSignature { get; set; }

            public Image ToOtherSignature { get; set; }

            public Image DriverSignature { get; set; }

            public Image ToEmployeeSigniture { get; set; }

            public string ToEmployeeSignitureSignedBy { get; set; }
                
            public Image FromEmployeeSigniture { get; set; }

            public string FromoEmployeeSignitureSignedBy { get; set; }

            public string DriverSignatureSignedBy { get; set; }

            public string FromOtherSignatureSignedBy { get; set; }

            public string ToOtherSignatureSignedBy { get; set; }

            /// <summary>
            /// Holds raw bytes from the image store. It is not converted to an Image like the
            /// signatures and associated images.
            /// </summary>
            public byte[] Photo1 { get; set; }

            public byte[] Photo2 { get; set; }

            public Image Photo3 { get; set; }

            public Image Photo4 { get; set; }

            public String TimeOnSite { get; set; }

            public String TimeOffSite { get; set; }

            /// <summary>
            /// Null unless the event type is weighbridge, material or batch ticket. In those cases
            /// it is a list, which can be empty.
            /// </summary>
            public List<Image> AssociatedImages { get; set; }

        }

        /// <summary>
        /// Each filter argument is optional: a null value drops that condition. Both date bounds
        /// are inclusive. Only non-deleted product items on non-deleted transactions that have an
        /// account are counted. When includeIndivudualWeights is false, each unit keeps its totals
        /// but loses its rows.
        /// </summary>
        public static List<GroupedHeaderOut> GetMaterialTransactions(DateTime? fromDate, DateTime? toDate, int? accountId, int? addressId, Boolean includeIndivudualWeights, ZalroniaDataContext dc)
        {
            List<GroupedHeaderOut> result = new List<GroupedHeaderOut>();

            // Product ids are taken from product items on MaterialTicket transactions under the
            // caller's filters. Distinct keeps each product only once.
            List<int> prodIds = dc.TransactionItems.Where(c => c.Deleted == false &&
                 c.Transaction.Deleted == false &&
                    (fromDate.HasValue ? c.Transaction.EventTimestamp >= fromDate : true) &&
                    (toDate.HasValue ? c.Transaction.EventTimestamp <= toDate : true) &&
                    (accountId.HasValue ? c.Transaction.AccountId == accountId : true) && 
                    (addressId.HasValue ? c.Transaction.AddressId == addressId : true) && 
                 c.Transaction.AccountId.HasValue == true &&
                    c.Transaction.EventTypeId == (int)JobTypes.MaterialTicket &&
                    c.EventItemTypeId == (int)TransactionItemTypes.Product && 
                    c.ProductId.HasValue).OrderBy(c => c.ProductId).Select(c => c.ProductId.Value).Distinct().ToList();

            foreach (int id in prodIds)
            {
                GroupedHeaderOut groupedOut = new GroupedHeaderOut();

                // SingleOrDefault throws if more than one product has this id. When no product
                // matches, GroupedName stays null but the header is still built.
                Product prod = dc.Products.SingleOrDefault(a => a.Id == id);
                if (prod != null)
                    groupedOut.GroupedName = prod.Code;

                // Unit codes are taken from product items on WeighbridgeTicket transactions for
                // this product under the same filters. A product with no such items gets no
                // sub-items and is dropped at the end.
                List<String> unitsOfSale = dc.TransactionItems.Where(c => c.Deleted == false &&
                 c.Transaction.Deleted == false && 
                  c.ProductId == id &&
                 (fromDate.HasValue ? c.Transaction.EventTimestamp >= fromDate : true) &&
                 (toDate.HasValue ? c.Transaction.EventTimestamp <= toDate : true) &&
                 (accountId.HasValue ? c.Transaction.AccountId == accountId : true) && 
                 (addressId.HasValue ? c.Transaction.AddressId == addressId : true) &&
                 c.Transaction.AccountId.HasValue == true 
                 && c.Transaction.EventTypeId == (int)JobTypes.WeighbridgeTicket 
                 && c.EventItemTypeId == (int)TransactionItemTypes.Product).OrderBy(c => c.UnitOfSaleCode).Select(c => c.UnitOfSaleCode).Distinct().ToList();

                foreach (String unit in unitsOfSale)
                {
                    GroupedSubOut subOut = new GroupedSubOut();

                    subOut.GroupedName = unit;

                    // Fetches this unit's rows with the same filters plus the unit code. The
                    // projection runs inside the query, so the disposal total is summed per row
                    // over the parent transaction's items.
                    subOut.Transactions = dc.TransactionItems.Where(c => c.Deleted == false &&
                        c.Transaction.Deleted == false &&
                        c.ProductId == id &&
                        c.UnitOfSaleCode == unit &&
                        (fromDate.HasValue ? c.Transaction.EventTimestamp >= fromDate : true) &&
                        (toDate.HasValue ? c.Transaction.EventTimestamp <= toDate : true) &&
                        (accountId.HasValue ? c.Transaction.AccountId == accountId : true) && 
                        (addressId.HasValue ? c.Transaction.AddressId == addressId : true) && 
                        c.Transaction.AccountId.HasValue == true && 
                        c.Transaction.EventTypeId == (int)JobTypes.WeighbridgeTicket && 
                        c.EventItemTypeId == (int)TransactionItemTypes.Product).OrderBy(c => c.ProductId).Select(c => new TransactionItemOut()
                    {
                        TicketId = c.Id,
                        DateIn = c.Transaction.EventTimestamp,
                        AccountNo = c.Transaction.AccountCode,
                        AddressNo = c.Transaction.CollectionAddressNo,
                        AddressName = c.Transaction.CollectionAddressName,
                        AddressLine1 = c.Transaction.CollectionAddress1,
                        AccountId = c.Transaction.AccountId,
                        AddressId = c.Transaction.AddressId,
                        Quantity = c.Quantity,
                        NetWeight = c.Netweight,
                        Outlet = c.Outlet,
                        UnitofSale = c.UnitOfSaleCode,
                        Product = c.ProductCode,
                        PPU = String.Format("{0:C}", c.UnitPriceOverride.HasValue ? c.UnitPriceOverride : c.UnitPrice),
                        PPUValue = (c.UnitPriceOverride.HasValue ? c.UnitPriceOverride : c.UnitPrice),
                        DispRValue = c.Transaction.TransactionItems.Where(i => i.EventItemTypeId == (int)TransactionItemTypes.Disposal && i.Deleted == false).Select(i => i.TotalPrice).Sum(),
                        DispCValue = c.TippNett
                    }).ToList();

                    // Counts the rows that have a net weight. Rows without one are left out of
                    // every weight figure.
                    subOut.WtJobs = subOut.Transactions.Where(a => a.NetWeight.HasValue).Count();

                    // Average over a nullable sequence returns null when no row has a weight, and
                    // AvgWeight then stays null. Example: 1.2, 1.3 and 1.35 average to 1.28333…,
                    // which is rounded to 1.283 below.
                    subOut.AvgWeight = subOut.Transactions.Where(a => a.NetWeight.HasValue).Select(a => a.NetWeight).Average();

                    if (subOut.AvgWeight.HasValue)
                        subOut.AvgWeight = Math.Round(subOut.AvgWeight.Value, 3);

                    // Sum over a nullable sequence returns 0, not null, when there are no weighed
                    // rows.
                    subOut.TotalWeight = subOut.Transactions.Where(a => a.NetWeight.HasValue).Select(a => a.NetWeight).Sum();

                    // NettValue is never null, so RevJobs counts every row in the unit.
                    subOut.RevJobs = subOut.Transactions.Where(a => a.NettValue.HasValue).Count();

                    // Average of the effective unit prices. It is null when no row has a price,
                    // and the currency text is then empty.
                    subOut.AvgPriceValue = subOut.Transactions.Where(a => a.PPUValue.HasValue).Select(a => a.PPUValue).Average();

                    subOut.AvgPrice = String.Format("{0:C}", subOut.AvgPriceValue);

                    if (subOut.AvgPriceValue.HasValue)
                        subOut.AvgPriceValue = Math.Round(subOut.AvgPriceValue.Value, 2);

                    // Sums the net value of every row, including rows without a unit price, whose
                    // disposal charge and tip cost still count.
                    subOut.NettValue = subOut.Transactions.Where(a => a.NettValue.HasValue).Select(a => a.NettValue).Sum();

                    subOut.Nett = String.Format("{0:C}", subOut.NettValue);

                    // This sum and the two below only include rows that have a unit price. A
                    // priceless row adds to NettValue but not to these totals.
                    subOut.PPUValue = subOut.Transactions.Where(a => a.PPUValue.HasValue).Select(a => a.PPUValue).Sum();

                    subOut.DispCValue = subOut.Transactions.Where(a => a.PPUValue.HasValue).Select(a => a.DispCValue).Sum();

                    subOut.DispRValue = subOut.Transactions.Where(a => a.PPUValue.HasValue).Select(a => a.DispRValue).Sum();

                    // The totals are already computed, so clearing the rows here does not change
                    // them. A unit with no rows is discarded.
                    if(subOut.Transactions.Count > 0)
                    {
                        if (!includeIndivudualWeights)
                            subOut.Transactions.Clear();

                        groupedOut.SubItems.Add(subOut);
                    } 
                }

                // Header weights are weighted by row count. Example: one unit with 2 rows
                // totalling 10 and another with 1 row of 5 give 15 / 3 = 5, not the mean of the
                // unit averages, 5 and 5.
                groupedOut.WtJobs = groupedOut.SubItems.Select(a => a.WtJobs).Sum();
                if (groupedOut.WtJobs > 0)
                    groupedOut.AvgWeight = groupedOut.SubItems.Select(a => a.TotalWeight).Sum() / groupedOut.WtJobs;

                // Divides the summed unit prices by all rows. Example: prices 10 and 20 in one
                // unit and 30 in another give 60 / 3 = 20. A row without a price still adds 1 to
                // the divisor.
                groupedOut.RevJobs = groupedOut.SubItems.Select(a => a.RevJobs).Sum();
                if (groupedOut.RevJobs > 0)
                    groupedOut.AvgPrice = String.Format("{0:C}", groupedOut.SubItems.Select(a => a.PPUValue).Sum() / groupedOut.RevJobs);

                // Each header money total is the plain sum of the matching unit totals.
                groupedOut.NettValue = groupedOut.SubItems.Select(a => a.NettValue).Sum();
                groupedOut.PPUValue = groupedOut.SubItems.Select(a => a.PPUValue).Sum();
                groupedOut.DispRValue = groupedOut.SubItems.Select(a => a.DispRValue).Sum();
                groupedOut.DispCValue = groupedOut.SubItems.Select(a => a.DispCValue).Sum();


                // A product is kept only if at least one of its units had rows.
                if (groupedOut.SubItems.Count() > 0)
                    result.Add(groupedOut);
            }
            
            // The result is an empty list, never null, when nothing matches.
            return result; 
        }

        /// <summary>
        /// Finds the first non-deleted transaction whose MaterialTicketId equals ticketId. When
        /// none exists, it returns a TransactionOut with only default values rather than null. dc
        /// supplies the transaction data and dcImage the photos and attached images.
        /// </summary>
        public static TransactionOut GetMaterialTransactionDetailsComplete(long ticketId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            TransactionOut transOut = new TransactionOut();
            
            Transaction transaction = dc.Transactions.FirstOrDefault(a => a.MaterialTicketId == ticketId && a.Deleted == false);

            if (transaction != null)
            {
                // TypeIn keeps the nullable event type and drives TicketType; EventTypeId below
                // holds the same value with -1 for null.
                transOut.TypeIn = transaction.EventTypeId;

                transOut.OrderNo = transaction.ContractOrderNo;

                transOut.TipTicketNo = transaction.TippTicketNo;

                // Outlet text is looked up by the outlet code here, while TipOutletName below is
                // looked up by the outlet id.
                transOut.OutletDescription = OutletHelper.GetOutletNameFromCode(transaction.TipOutletCode, dc);

                transOut.TicketNo = transaction.TicketNo;

                // A null cash-sale flag counts as false.
                transOut.CashSale = transaction.CashSale == null ? false : transaction.CashSale.Value;

                transOut.DateIn = transaction.EventTimestamp;

                transOut.EventTypeId = transaction.EventTypeId == null ? -1 : transaction.EventTypeId.Value;

                transOut.WasteTypeConfCode = transaction.WasteTypeConfCode;

                transOut.WasteTypeConfDesc = transaction.WasteTypeConfDesc;

                transOut.Cancelled = transaction.Cancelled;

                transOut.CancelledReason = transaction.CancelledReason;

                transOut.CustomerOrderNo = transaction.CustomerOrderNo;

                transOut.AccountNo = transaction.AccountCode;

                transOut.AccountName = transaction.AccountName;

                transOut.AccountAddressName = transaction.AccountAddressName;

                transOut.AccountAddressLine1 = transaction.AccountAddress1;

                transOut.AccountAddressLine2 = transaction.AccountAddress2;

                transOut.AccountAddressLine3 = transaction.AccountAddress3;

                transOut.AccountAddressLine4 = transaction.AccountAddress4;

                transOut.AccountAddressPostcode = transaction.AccountPostcode;

                transOut.AddressNo = transaction.CollectionAddressNo;

                transOut.AddressName = transaction.CollectionAddressName;

                transOut.AddressLine1 = transaction.CollectionAddress1;

                transOut.AddressLine2 = transaction.CollectionAddress2;

                transOut.AddressLine3 = transaction.CollectionAddress3;

                transOut.AddressLine4 = transaction.CollectionAddress4;

                transOut.AddressPostcode = transaction.CollectionPostcode;

                transOut.Vehicle = transaction.VehicleReg;

                transOut.Driver = transaction.VehicleDriver;

                transOut.Notes = transaction.Notes;

                // ShortNotes receives the same full notes text as Notes; nothing is shortened
                // here.
                transOut.ShortNotes = transaction.Notes;

                transOut.Directions = transaction.Directions;

                transOut.EwcCode = transaction.EWCCode;

                transOut.SicCode = transaction.SicCode;

                // Both on-site times are copied as text; TimeComplete below reuses TimeOffSite.
                transOut.TimeOnSite = transaction.TimeOnSite;
                transOut.TimeOffSite = transaction.TimeOffSite;

                transOut.TimeStart = transaction.TimeStart;
                transOut.TimeStop = transaction.TimeStop;
                transOut.TimeComplete = transaction.TimeOffSite;

                // A missing outlet id is passed to the lookup as 0.
                transOut.TipOutletName = OutletHelper.GetOutletNameFromId(transaction.TipOutletId == null ? 0 : transaction.TipOutletId.Value, dc);

                // DriverSignature is built from the transaction's from-side employee signature.
                // Each signature image is built only when its bytes are present and is otherwise
                // null.
                transOut.DriverSignature = transaction.FromEmployeeSignature == null ? null : ImageHelper.CreateImage(transaction.FromEmployeeSignature);
                transOut.DriverSignatureSignedBy = transaction.FromEmployeeSignatureSignedBy;

                transOut.FromOtherSignature = transaction.FromOtherSignature == null ? null : ImageHelper.CreateImage(transaction.FromOtherSignature);
                transOut.FromOtherSignatureSignedBy = transaction.FromOtherSignatureSignedBy;

                // Negates the internal-supplier check, so a haulier code that SupplierHelper does
                // not report as internal counts as external.
                transOut.ExternalSupplier = !SupplierHelper.IsInternalFromCode(transaction.HaulierCode, dc);
                
                transOut.TippLOutletCode = transaction.TipOutletCode;

                transOut.TippTicketNo = transaction.TippTicketNo;

                transOut.ToOtherSignature = transaction.ToOtherSignature == null ? null : ImageHelper.CreateImage(transaction.ToOtherSignature);
                transOut.ToOtherSignatureSignedBy = transaction.ToOtherSignatureSignedBy;

                transOut.ToEmployeeSigniture = transaction.ToEmployeeSignature == null ? null : ImageHelper.CreateImage(transaction.ToEmployeeSignature);
                transOut.ToEmployeeSignitureSignedBy = transaction.ToEmployeeSignatureSignedBy;

                // The photos are fetched only when the transaction has a SkipTicketId. They are
                // keyed under the WeighbridgeJob store type whatever the event type is.
                transOut.Photo1 = transaction.SkipTicketId == null ? null : ImageHelper.GetImage("Photo1", transaction.SkipTicketId.Value, StoreType.WeighbridgeJob, dcImage);

                transOut.Photo2 = transaction.SkipTicketId == null ? null : ImageHelper.GetImage("Photo2", transaction.SkipTicketId.Value, StoreType.WeighbridgeJob, dcImage);

                transOut.HaulierRef = transaction.HaulierRef;

                transOut.HaulierCode = transaction.HaulierCode;

                // When the supplier lookup finds no match, the haulier name, address and licence
                // stay null.
                Supplier supplier = SupplierHelper.GetSupplierFromCode(transaction.HaulierCode, dc);

                if(supplier != null)
                {
                    transOut.HaulierName = supplier.Name;
                    transOut.HaulierAddressLn1 = supplier.Address1;
                    transOut.HaulierAddressLn2 = supplier.Address2;
                    transOut.HaulierAddressLn3 = supplier.Address3;
                    transOut.HaulierPostcode = supplier.Postcode;
                    transOut.HaulierLicense = supplier.WasteCarriersId;
                }
                
                transOut.ParkingTicket = transaction.ParkingTicket;

                transOut.ParkingTicketValue = transaction.ParkingTicketValue;


                // Maps every non-deleted item. Unit price and disposal values are not set, so
                // NettValue on these lines reads 0.
                transOut.TransactionItems = transaction.TransactionItems.Where(x => x.Deleted == false).Select(x => new TransactionItemOut()
                {
                     Product = x.ProductCode,
                     EwcCode = x.EWCCode,
                     Outlet = x.OutletCode,
                     Quantity = x.Quantity,
                     TareWeight = x.Tareweight,
                     TareDateTime = x.TareDateTime,
                     GrossWeight = x.Grossweight,
                     GrossDateTime = x.GrossDateTime,
                     NetWeight = x.Netweight,
                     ProductDescription = x.ProductDescription,
                     PaymentTotal = x.TotalPrice,
                     ActivityType = x.ActivityCode,
                     UnitofSale = x.UnitOfSaleCode,
                     WasteType = x.WasteType,
                     UnitofSaleDescription = x.UnitOfSaleDescription
                }).ToList();

                // The job is matched by SkipJobId against the transaction's SkipTicketId, and
                // WeighbridgeHelper builds the ticket from that job's id.
                if(transaction.EventTypeId == (int)JobTypes.WeighbridgeTicket)
                {
                    //WEIGHBRIDGE JOB 

                    WeighbridgeJob wJob = dc.WeighbridgeJobs.Where(a => a.SkipJobId == transaction.SkipTicketId).FirstOrDefault();

                    if (wJob != null)
                        transOut.WeighbridgeTicket = WeighbridgeHelper.GetTicketReportFromTransaction(wJob.Id, dc, dcImage);

                    //Associated images 
                    List<byte[]> imageBytes = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.WeighbridgeJob && a.LookupId == transaction.SkipTicketId).Select(a => a.ImageData).ToList();

                    // ToList never returns null, so this branch always creates the list. The list
                    // is empty when no images are stored, and each stored record is decoded into
                    // one Image.
                    if (imageBytes != null)
                    {
                        transOut.AssociatedImages = new List<Image>();

                        foreach (byte[] imageByte in imageBytes)
                        {
                            transOut.AssociatedImages.Add(ImageHelper.CreateImage(imageByte));
                        }
                    }
                }

                // Material tickets look up their images by MaterialTicketId under the MaterialJob
                // store type.
                if(transaction.EventTypeId == (int)JobTypes.MaterialTicket)
                {
                    //Associated images 
                    List<byte[]> imageBytes = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.MaterialJob && a.LookupId == transaction.MaterialTicketId).Select(a => a.ImageData).ToList();

                    if (imageBytes != null)
                    {
                        transOut.AssociatedImages = new List<Image>();

                        foreach (byte[] imageByte in imageBytes)
                        {
                            transOut.AssociatedImages.Add(ImageHelper.CreateImage(imageByte));
                        }
                    }
                }

                // Batch tickets look up their images by BatchTicketId under the BatchTicket store
                // type.
                if (transaction.EventTypeId == (int)JobTypes.BatchTicket)
                {
                    //Associated images 
                    List<byte[]> imageBytes = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.BatchTicket && a.LookupId == transaction.BatchTicketId).Select(a => a.ImageData).ToList();

                    if (imageBytes != null)
                    {
                        transOut.AssociatedImages = new List<Image>();

                        foreach (byte[] imageByte in imageBytes)
                        {
                            transOut.AssociatedImages.Add(ImageHelper.CreateImage(imageByte));
                        }
                    }
                }

                // Skip-weighbridge transactions take the non-deleted job whose id equals
                // WeighbridgeTicketId. This branch adds no associated images.
                if(transaction.EventTypeId == (int)JobTypes.SKIP_WEIGHBRIDGE)
                {
                    WeighbridgeJob wJob = dc.WeighbridgeJobs.Where(a => a.Id == transaction.WeighbridgeTicketId && a.Deleted == false).FirstOrDefault();

                    if (wJob != null)
                        transOut.WeighbridgeTicket = WeighbridgeHelper.GetTicketReportFromTransaction(wJob.Id, dc, dcImage);   
                }
            }

            // Every field that a lookup above did not fill keeps its default value.
            return transOut;
        }
    }
}
