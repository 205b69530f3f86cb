/*
 * Builds the data behind skip transaction reports, single transaction and ticket printouts, and a
 * skip sales by zone spreadsheet. GetSkipTransactionReportBySP runs a stored-procedure query and
 * projects a wider or narrower set of fields depending on the export format.
 * GetTransactionDetailsComplete and GetTicketItem read one transaction or one transaction item
 * through the data context and flatten it into TransactionOut or TransactionItemOut. They pull
 * outlets, products, signatures and images from helper classes and from the separate image store
 * context. The grouped classes sum and average those items for grouped views, and
 * SkipSalesByZoneReport counts items per zone, month and product and writes them to an Excel
 * worksheet with totals and percentages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Linq.Expressions;
using System.Data;
using System.Data.Objects.SqlClient;
using Zalronia.Core;
using static Zalronia.Core.ExtensionMethods;
using FenbeNia;
using FenbeNia;
using System.Web.Hosting;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO.Compression;
using Zalronia.DataBase;
using System.Security.Cryptography.X509Certificates;
using FenbeNia.Modules.Trade;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// All methods are static and the class keeps no fields, so every call works only from its
    /// arguments and the data contexts passed in. The nested classes below are the shapes these
    /// methods fill.
    /// </summary>
    public class TransactionSkipReportHelper
    {

        /// <summary>
        /// Runs the GetSkipTransactions procedure on dc and maps its rows to SkipTransactions.
        /// tipOutletIds and paymentTypeIds must not be null, because string.Join throws on a null
        /// sequence; an empty list becomes an empty string. outletIds is the one list that may be
        /// null or empty, in which case null is passed instead. Returns null when exportFormat
        /// holds a value the switch does not handle.
        /// </summary>
        public static List<SkipTransactions> GetSkipTransactionReportBySP(DateTime? fromDate, DateTime? toDate, int? AddId, int? AccId, string invoiced, string type, bool useInvoiceDate, bool incExtraCharges, List<int> tipOutletIds, List<int> paymentTypeIds, FileOutputType? exportFormat, List<int> outletIds, ZalroniaDataContext dc)
        {
            // Stays null unless one of the branches below assigns it.
            List<SkipTransactions> model = null;
            // Credit notes are included only when the setting reads as true; false is passed as
            // CastAsBool's default.
            var incCreditNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptransactionincludecreditnotes", dc), false);
            string outletIdsStringCommaSep = null;
            // A null or empty outlet list leaves the argument null rather than an empty string,
            // unlike the tip outlet and payment type lists. For outletIds 4, 9 and 12 the
            // procedure receives "4,9,12".
            if (outletIds != null && outletIds.Any())
            {
                outletIdsStringCommaSep = string.Join(",", outletIds);
            }
            // Lists reach the procedure as comma-separated text; the dates, account and address
            // ids, and the flags pass straight through. The result is enumerated by whichever
            // branch runs below.
            var query = dc.GetSkipTransactions(fromDate, toDate, AddId, AccId, invoiced, type, string.Join(",", tipOutletIds), useInvoiceDate, string.Join(",", paymentTypeIds), incExtraCharges, incCreditNotes, outletIdsStringCommaSep);
            // No export format means an on-screen grid, which only needs the core columns: date,
            // product, waste type, unit, account, address, ticket, quantity, disposal values, net
            // value, price per unit, weight and payment type.
            if (exportFormat == null)
            {
                // Rows are materialised with ToList before projecting, so this projection runs in
                // memory over the procedure results.
                model = query.ToList().Select(s => new SkipTransactions { DateIn = s.DateIn, Product = s.Product, WasteType = s.WasteType, UnitofSale = s.UnitofSale, AccountNo = s.AccountNo, AddressName = s.AddressName, AddressLine1 = s.AddressLine1, TicketNo = s.TicketNo, Quantity = s.Quantity, DispRValue = s.DispRValue, DispCValue = s.DispCValue, NetValue = s.NetValue, PPU = s.PPUValue, NetWeight = s.NetWeight, PaymentType = s.PaymentType }).ToList();
            }
            else
            {
                switch (exportFormat)
                {
                    // CSV adds the tonnage charge, over and minimum figures, DispC_PT and the tip
                    // outlet code to the core columns; the account, address detail and nominal
                    // fields stay empty.
                    case FileOutputType.CSV:
                        model = query.Select(s => new SkipTransactions { DateIn = s.DateIn, Product = s.Product, WasteType = s.WasteType, UnitofSale = s.UnitofSale, AccountNo = s.AccountNo, AddressName = s.AddressName, AddressLine1 = s.AddressLine1, TicketNo = s.TicketNo, Quantity = s.Quantity, DispRValue = s.DispRValue, DispCValue = s.DispCValue, NetValue = s.NetValue, PPU = s.PPUValue, NetWeight = s.NetWeight, PaymentType = s.PaymentType, TonnageCharge = s.TonnageCharge, TonnageOver = s.TonnageOver, TonnageMin=s.TonnageMin, DispC_PT = s.DispC_PTValue, TipOutletCode= s.TipOutletCode }).ToList();
                        break;
                    // PDF and XLSX share one projection: the core columns plus ticket id, vehicle,
                    // tipped product, EWC code, full account and site addresses, area, zone, rep,
                    // outlet, invoice and nominal codes. The tonnage fields set for CSV are not
                    // filled here.
                    case FileOutputType.PDF:
                    case FileOutputType.XLSX:
                        model = query.Select(s => new SkipTransactions { DateIn = s.DateIn, Product = s.Product, WasteType = s.WasteType, UnitofSale = s.UnitofSale, AccountNo = s.AccountNo, AddressName = s.AddressName, AddressLine1 = s.AddressLine1, TicketNo = s.TicketNo, TicketId = s.TicketId, Quantity = s.Quantity, DispRValue = s.DispRValue, DispCValue = s.DispCValue, NetValue = s.NetValue, PPU = s.PPUValue, NetWeight = s.NetWeight, PaymentType = s.PaymentType, Vehicle = s.Vehicle, VehicleId = s.VehicleId, TippedProduct = s.TippedProduct, TipOutletCode = s.TipOutletCode, EwcCode = s.EwcCode, AccountName = s.AccountName, AccountAddressLine1 = s.AccountAddressLine1, AccountAddressLine2 = s.AccountAddressLine2, AccountAddressLine3 = s.AccountAddressLine3, AccountAddressLine4 = s.AccountAddressLine4, AccountAddressPostcode = s.AccountAddressPostcode, AddressNo = s.AddressNo, AddressLine2 = s.AddressLine2, AddressLine3 = s.AddressLine3, AddressLine4 = s.AddressLine4, AddressPostcode = s.AddressPostcode, Area = s.Area, Zone = s.Zone, Rep = s.Rep, Outlet = s.Outlet, InvoiceNo = s.InvoiceNo, InvoiceDate = s.InvoiceDate, Posted = s.Posted, NominalAccCode = s.NominalAccCode, NominalCostCode = s.NominalCostCode, NominalDeptCode = s.NominalDeptCode }).ToList();
                        break;
                }

            }
            // Null if exportFormat held a value other than null, CSV, PDF or XLSX.
            return model;
        }

        
        /// <summary>
        /// Loads one transaction by whichever id is supplied first and flattens it, its items and
        /// related records into a TransactionOut for a ticket or invoice printout. Precedence runs
        /// skip ticket, material ticket, batch ticket, weighbridge ticket, collection, then
        /// transaction id; later ids are ignored once an earlier one is non-null. invoiceId narrows
        /// the skip and material lookups and the item list. dcImage is the separate store that
        /// holds uploaded images and signatures.
        /// </summary>
        public static TransactionOut GetTransactionDetailsComplete(long? skipTicketId, long? materialTicketId, long? batchTicketId, long? weighbridgeTicketId, long? collectionId, long? invoiceId, long? transactionId, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            // Three settings are read once up front: the client code gates estimated weights for
            // trade collections, the grouping flag narrows the trade child collections to one
            // product, and the image flag is forwarded to every weighbridge ticket report built
            // below.
            var clientCode = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));
            var groupByProductWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportgrouptradecollectionbyproductwastetype", dc), false);
            var invoiceOutputImagesOnWeighbridgeJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoiceoutputimagesonweighbridgejob", dc), false);
            // Starts as a new Transaction and is replaced by whichever lookup runs.
            var query = new Transaction();
            // Each branch replaces query with a lookup result; only the skip and material lookups
            // also receive invoiceId.
            if (skipTicketId != null)
            {
                query = TransactionBase.GetTransactionBySkipTicketId(skipTicketId, invoiceId, dc);
            }
            else if (materialTicketId != null)
            {
                query = TransactionBase.GetTransactionByMaterialTicketId(materialTicketId, invoiceId, dc);
            }
            else if (batchTicketId != null)
            {
                query = TransactionBase.GetTransactionByBatchTicketId(batchTicketId, dc);
            }
            else if (weighbridgeTicketId != null)
            {
                query = TransactionBase.GetTransactionByWeighbridgeTicketId(weighbridgeTicketId, dc);
            }
            else if (collectionId != null)
            {
                query = TransactionBase.GetTransactionByCollectionId(collectionId, dc);
            }
            else if (transactionId != null)
            {
                // A bare transaction id is read directly from dc.Transactions; FirstOrDefault
                // gives null when no row has that id.
                query = dc.Transactions.FirstOrDefault(a => a.Id == transactionId);
            }

            // Returned even when no transaction is found, so callers get an object with default
            // values rather than null.
            var trans = new TransactionOut();
            // All mapping below is skipped when the lookup returned null.
            if (query != null)
            {
                // Type comes from the first item's unit of sale description, or an empty string
                // when the transaction has no items.
                trans.Type = query.TransactionItems.Count() > 0 && query.TransactionItems[0] != null ? query.TransactionItems[0].UnitOfSaleDescription : "";
                trans.TypeIn = query.EventTypeId;
                trans.OrderNo = query.ContractOrderNo;
                trans.TipTicketNo = query.TippTicketNo;
                trans.TicketNo = query.TicketNo;
                // A null CashSale reads as false.
                trans.CashSale = query.CashSale != null ? query.CashSale.Value : false;
                trans.DateIn = query.EventTimestamp;
                // A null event type becomes -1, so EventTypeId is always an int for the
                // comparisons further down.
                trans.EventTypeId = query.EventTypeId ?? -1;
                // Waste type and its description also come from the first item only; with no items
                // both are empty strings.
                trans.WasteType = query.TransactionItems.Count() > 0 ? query.TransactionItems[0].WasteType : "";
                trans.WasteTypeDescription = query.TransactionItems.Count() > 0 ? query.TransactionItems[0].WasteTypeDescription : "";
                trans.WasteTypeConfCode = query.WasteTypeConfCode;
                trans.WasteTypeConfDesc = query.WasteTypeConfDesc;
                // The EWC code here and the tip unit of sale below are looked up from the
                // confirmed waste type product code rather than read from the transaction.
                trans.WasteTypeConfEWCCode = ProductHelper.GetEWCCodeForProductCode(query.WasteTypeConfCode, dc);
                trans.Cancelled = query.Cancelled;
                trans.CancelledReason = query.CancelledReason;
                trans.WaitingTime = query.WaitingTime;
                trans.WaitingTimeCharge = Convert.ToString(query.WaitingTimeValue);
                trans.CustomerOrderNo = query.CustomerOrderNo;
                trans.AccountId = query.AccountId;
                trans.AccountNo = query.AccountCode;
                trans.AccountName = query.AccountName;
                trans.AccountAddressName = query.AccountAddressName;
                trans.AccountAddressLine1 = query.AccountAddress1;
                trans.AccountAddressLine2 = query.AccountAddress2;
                trans.AccountAddressLine3 = query.AccountAddress3;
                trans.AccountAddressLine4 = query.AccountAddress4;
                trans.AccountAddressPostcode = query.AccountPostcode;
                // True only when the linked account exists and its AttachImagesToInvoices flag is
                // set; a null flag or a missing account gives false.
                trans.AccountStopAttachImagesToInvoice = query.Account != null ? query.Account.AttachImagesToInvoices.GetValueOrDefault(false) : false;
                trans.AddressId = query.AddressId;
                trans.AddressNo = query.CollectionAddressNo;
                trans.AddressName = query.CollectionAddressName;
                trans.AddressLine1 = query.CollectionAddress1;
                trans.AddressLine2 = query.CollectionAddress2;
                trans.AddressLine3 = query.CollectionAddress3;
                trans.AddressLine4 = query.CollectionAddress4;
                trans.AddressPostcode = query.CollectionPostcode;
                trans.TipUnitOfSaleCode = UnitOfSaleHelper.GetUnitOfSaleCodeFromProductCode(query.WasteTypeConfCode, dc);

                // Address is dereferenced only when AddressId is set; with no address the four
                // external references stay null.
                if (query.AddressId != null)
                {
                    trans.DeliveryAddressExtRef1 = query.Address.ExternalReference1;
                    trans.DeliveryAddressExtRef2 = query.Address.ExternalReference2;
                    trans.DeliveryAddressExtRef3 = query.Address.ExternalReference3;
                    trans.DeliveryAddressExtRef4 = query.Address.ExternalReference4;
                }

                trans.Vehicle = query.VehicleReg;
                trans.Driver = query.VehicleDriver;
                trans.Notes = query.Notes;
                // Notes and ShortNotes receive the same text.
                trans.ShortNotes = query.Notes;
                trans.Directions = query.Directions;
                trans.EwcCode = query.EWCCode;
                trans.SicCode = query.SicCode;
                trans.SicDescription = SicCodeHelper.GetSicCodeDescriptionFromCode(query.SicCode, dc);
                trans.TimeOnSite = query.TimeOnSite;
                trans.TimeOffSite = query.TimeOffSite;
                trans.TimeStart = query.TimeStart;
                trans.TimeStop = query.TimeStop;
                // TimeComplete reuses TimeOffSite. For trade collections TimeOnSite and
                // TimeOffSite are recalculated further down, but TimeComplete keeps this value.
                trans.TimeComplete = query.TimeOffSite;
                // Outlet starts as the tip outlet code and is overwritten below when the first
                // item has its own outlet.
                trans.Outlet = query.TipOutletCode;

                // Tip outlet details are read from the outlet record by id; if the lookup returns
                // null these fields stay null while Outlet keeps the code copied above.
                if (query.TipOutletId != null)
                {
                    var outlet = OutletHelper.GetOutletFromId(query.TipOutletId.Value, dc);
                    if (outlet != null)
                    {
                        trans.TipOutletCode = outlet.Code;
                        trans.TipOutletName = outlet.Name;
                        trans.tipOutletInvoiceName = outlet.InvoiceName;
                        trans.TipOutletAddress1 = outlet.Address1;
                        trans.TipOutletAddress2 = outlet.Address2;
                        trans.TipOutletAddress3 = outlet.Address3;
                        trans.TipOutletTown = outlet.Town;
                        trans.TipOutletPostcode = outlet.Postcode;
                        trans.TipOutletWasteCode = outlet.WasteCode;
                        trans.TipOutletLicenceIssuedBy = outlet.LicenseIssuedBy;
                        trans.OutletDescription = outlet.Name;
                    }

                }
                // The first item's outlet, when it has one, overrides Outlet and fills OutletName
                // and the outlet address. Because this runs after the tip outlet block, the first
                // item's outlet code wins over the transaction's tip outlet code.
                if (query.TransactionItems.FirstOrDefault() != null && query.TransactionItems.FirstOrDefault().OutletId != null)
                {
                    var outlet = OutletHelper.GetOutletFromId(query.TransactionItems.FirstOrDefault().OutletId.Value, dc);
                    if (outlet != null)
                    {
                        trans.Outlet = outlet.Code;
                        trans.OutletName = outlet.Name;
                        trans.OutletAddressLine1 = outlet.Address1;
                        trans.OutletAddressLine2 = outlet.Address2;
                        trans.OutletAddressLine3 = outlet.Address3;
                        trans.OutletAddressTown = outlet.Town;
                        trans.OutletAddressPostcode = outlet.Postcode;
                    }

                }

                // DriverSignature and FromEmployeeSigniture are both built from
                // FromEmployeeSignature, each through its own CreateImage call.
                trans.DriverSignature = query.FromEmployeeSignature == null ? null : ImageHelper.CreateImage(query.FromEmployeeSignature);
                trans.DriverSignatureSignedBy = query.FromEmployeeSignatureSignedBy;
                trans.FromEmployeeSigniture = query.FromEmployeeSignature == null ? null : ImageHelper.CreateImage(query.FromEmployeeSignature);
                trans.FromEmployeeSignitureSignedBy = query.FromEmployeeSignatureSignedBy;
                // Each signature is decoded only when its bytes are present; a null source leaves
                // the image null.
                trans.FromOtherSignature = query.FromOtherSignature !=null?ImageHelper.CreateImage(query.FromOtherSignature) : null;
                trans.FromOtherSignatureSignedBy = query.FromOtherSignatureSignedBy;
                // ExternalSupplier is the negation of the internal check on the haulier code.
                trans.ExternalSupplier = !SupplierHelper.IsInternalFromCode(query.HaulierCode, dc);
                trans.DriverNotes = query.DriverFeedback;
                trans.ToOtherSignature = query.ToOtherSignature == null ? null : ImageHelper.CreateImage(query.ToOtherSignature);
                trans.ToOtherSignatureSignedBy = query.ToOtherSignatureSignedBy;
                trans.ToEmployeeSigniture = query.ToEmployeeSignature == null ? null : ImageHelper.CreateImage(query.ToEmployeeSignature);
                trans.ToEmployeeSignitureSignedBy = query.ToEmployeeSignatureSignedBy;
                // CarrierReg, Round and SealNo turn null into an empty string.
                trans.CarrierReg = query.CarrierId != null ? query.CarrierId : "";
                trans.HaulierCode = query.HaulierCode;
                trans.HaulierName = query.HaulierName;
                trans.HaulierRef = query.HaulierRef;
                // The waste carrier licence is looked up from the supplier by haulier code, not
                // read from the transaction.
                trans.WasteCarrierLicense = SupplierHelper.GetSupplierLicenseNo(query.HaulierCode, dc);
                trans.ParkingTicket = query.ParkingTicket;
                trans.ParkingTicketValue = query.ParkingTicketValue;
                trans.Round = query.Round != null ? query.Round : "";
                trans.SealNo = query.SealNo != null ? query.SealNo : "";
                trans.ColTicketNo = query.CollectionId;
                trans.SiteContact = query.ContactName;
                trans.SiteContactTel = query.ContactTel;
                // The vehicle type description is resolved from the vehicle id through
                // VehicleHelper.
                trans.VehicleTypeDescription = VehicleHelper.Get_VehicleTypeDescription_FromVehicleId(query.VehicleId, dc);

                // Payment figures come from the skip job whose id equals the skipTicketId
                // argument, not query.SkipTicketId. Only the four payment columns are selected.
                var skips = from x in dc.SkipJobs
                            where x.Id == skipTicketId
                            select new { x.PaymentNett, x.PaymentVatt, x.PaymentTotal, x.PaymentType };

                // When no skip job matches, PaymentNett, PaymentVatt and PaymentTotal keep their
                // defaults.
                var skip = skips.FirstOrDefault();
                if(skip != null)
                {
                    // Null payment amounts become 0.
                    trans.PaymentNett = skip.PaymentNett ?? 0;
                    trans.PaymentVatt = skip.PaymentVatt ?? 0;
                    trans.PaymentTotal = skip.PaymentTotal ?? 0;

                    // The authorisation code is fetched only for card payments.
                    if (skip.PaymentType.HasValue && skip.PaymentType == (int)PaymentMethodType.CardPayment)
                    {
                        // Takes the first non-deleted successful payment for this skip job, then
                        // the first non-deleted card transaction under it, and returns its
                        // TxAuthNo; with no match at either step the result is null.
                        trans.PaymentAuthCode = dc.Payments.Where(x => x.Deleted == false && x.Success == true && x.SkipJobId == skipTicketId).Select(x => x.CreditCardTransactions.Where(cp => cp.Deleted == false).Select(cp => cp.TxAuthNo).FirstOrDefault()).FirstOrDefault();
                    }
                }

                // Items are filtered to non-deleted ones, and to those on invoiceId when it is
                // given; without invoiceId every live item appears. Transaction-level fields such
                // as ticket number, account and event type are repeated on each item, which is why
                // the hire check below can test an item's EventTypeId. GrossValue is the whole
                // linked invoice's TotalGross, or 0 when uninvoiced. CustomerOrderNo falls back to
                // the transaction's when the item's is null or empty. Components exclude deleted
                // rows and turn a null quantity into 0.
                trans.TransactionItems = query.TransactionItems.Where(x => x.Deleted == false && (invoiceId == null || x.InvoiceId == invoiceId)).Select(x =>
                 new TransactionItemOut
                 {
                     InvoiceId = x.InvoiceId,
                     DateIn = x.Transaction.EventTimestamp,
                     TicketNo = x.Transaction.TicketNo,
                     AccountId = x.Transaction.AccountId,
                     AddressId = x.Transaction.AddressId,
                     Product = x.ProductCode,
                     EventItemTypeId = x.EventItemTypeId,
                     EventTypeId = x.Transaction.EventTypeId,
                     ProductDescription = x.ProductDescription,
                     IsProductExchange = x.IsProductExchange,
                     Area = x.AreaCode,
                     EwcCode = x.EWCCode,
                     EwcDescription = EWCHelper.GetEWCDescriptionFromCode(x.EWCCode, dc),
                     Outlet = x.OutletCode,
                     Quantity = x.Quantity,
                     CreditedQuantity = x.CreditedQuantity,
                     TareWeight = x.Tareweight,
                     TareDateTime = x.TareDateTime,
                     TareTally = x.TareTallyNo,
                     NetValue = x.TotalPrice,
                     GrossValue = x.Invoice != null ? x.Invoice.TotalGross : (decimal?)0.0,
                     CustomerOrderNo = x.CustomerOrderNo != null && (x.CustomerOrderNo != "") ? x.CustomerOrderNo : x.Transaction.CustomerOrderNo,
                     UnitValue = x.UnitPrice ?? (decimal?)0.0,
                     ColProduct = x.ProductCode != null ? x.ProductCode : "",
                     ColUnit = x.UnitOfSaleCode != null ? x.UnitOfSaleCode : "",
                     GrossWeight = x.Grossweight,
                     GrossDateTime = x.GrossDateTime,
                     SicCode = x.Transaction != null ? x.Transaction.SicCode : "",
                     GrossTally = x.GrossTallyNo,
                     Container = x.ContainedInProductCode,
                     ContainerDescription = x.ContainedInProductDescription,
                     NetWeight = x.Netweight,
                     PaymentTotal = x.TotalPrice,
                     ActivityType = x.ActivityCode,
                     UnitofSale = x.UnitOfSaleCode,
                     WasteType = x.WasteType,
                     SkipCollectedNo = x.SkipCollectedNo,
                     SkipDeliveredNo = x.SkipDeliveredNo,
                     UnitofSaleDescription = x.UnitOfSaleDescription,
                     TonnageOverTNS = x.TonnageOverTNS,
                     AssociatedComponents = x.TransactionItemComponents.Where(c => !c.Deleted).Select(c => new TransactionItemComponentOut()
                     {
                         Product = c.Name,
                         EwcCode = ProductHelper.GetEWCCodeForProductId(c.ProductId, dc),
                         ValueOf = c.ValueOf,
                         Quantity = c.Quantity.GetValueOrDefault(),
                         Description = c.Description,
                         UnitOfSaleCode = c.UnitOfSaleCode
                     }).ToList(),
                 }).ToList();



                // Weighbridge weights are copied from the transaction found by tip ticket number,
                // only when that number is neither null nor empty.
                if (query.TippTicketNo != null && query.TippTicketNo != "")
                {
                    // The weighbridge weight fields stay null when no transaction carries this tip
                    // ticket number.
                    var trp = TransactionBase.GetTransactionByTipTicketNo(query.TippTicketNo, dc);
                    if (trp != null)
                    {
                        trans.WeighbridgeGrossWeight = trp.Grossweight;
                        trans.WeighbridgeGrossWeightDateTime = trp.GrossDateTime;
                        trans.WeighbridgeTareWeight = trp.Tareweight;
                        trans.WeighbridgeTareWeightDateTime = trp.TareDateTime;
                        trans.WeighbridgeNetWeight = trp.Netweight;
                    }
                }

                // Picks the first item whose unit of sale is WL or COL, or EXC only when that item
                // carries a net weight. An EXC item with no net weight is passed over, so a later
                // WL or COL item can be chosen instead.
                var weighedItem = trans.TransactionItems.Where(a => a.UnitofSale == "WL" || a.UnitofSale == "COL" || (a.UnitofSale == "EXC" && a.NetWeight.HasValue)).FirstOrDefault();

                // Header gross, net and tare weights come from that one item; other items' weights
                // are not added together.
                if (weighedItem != null) // Basically just for skips
                {
                    trans.GrossWeight = weighedItem.GrossWeight;
                    trans.NetWeight = weighedItem.NetWeight;
                    trans.TareWeight = weighedItem.TareWeight;
                }

                // Each item's EventTypeId was copied from the transaction, so this finds the first
                // item whenever the transaction itself is a skip ticket and has items, and null
                // otherwise.
                var hire = trans.TransactionItems.Where(a => a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipTicket).FirstOrDefault(); //It's a hire, show the item info
                if (hire != null)
                {
                    trans.SkipProductCode = hire.Product;
                    trans.SkipProductDesc = hire.ProductDescription;
                    trans.SkipUnitOfSaleDesc = hire.UnitofSaleDescription;
                    trans.SkipTonnageOverTNS = hire.TonnageOverTNS;
                }

                // Tally numbers are copied to the header only when there is exactly one item; with
                // none or several the header tallies stay null.
                if (trans.TransactionItems.Count() == 1)
                {
                    trans.GrossTally = trans.TransactionItems[0].GrossTally;
                    trans.TareTally = trans.TransactionItems[0].TareTally;
                }

                // The event type decides which related records and image sets are gathered. The
                // weighbridge ticket check after these branches is a separate if statement rather
                // than another else branch.
                if (trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipTicket)
                {
                    // Links the weighbridge job through its SkipJobId and builds its ticket report
                    // with the image flag read at the start.
                    var weighbridgeJob = dc.WeighbridgeJobs.Where(a => a.SkipJobId == query.SkipTicketId).FirstOrDefault();
                    if (weighbridgeJob != null)
                    {
                        trans.WeighbridgeTicket = WeighbridgeHelper.GetTicketReportFromTransaction(weighbridgeJob.Id, dc, dcImage, invoiceOutputImagesOnWeighbridgeJob);
                    }
                    // FILE UPLOADS
                    var imgData = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.SkipJob && a.LookupId == query.SkipTicketId
                                                            && a.Name != "Photo1" && a.Name != "Photo2" && a.Internal == false).Select(a => a.ImageData).ToList();
                    if (imgData != null)
                    {
                        // AssociatedImages is replaced with a new list of every non-internal,
                        // non-deleted skip job upload except those named Photo1 and Photo2;
                        // GetTicketItem returns those two separately.
                        trans.AssociatedImages = new List<System.Drawing.Image>();
                        foreach (var data in imgData)
                        {
                            // When CreateImage returns null for a set of bytes the entry is left
                            // out, so the list can be shorter than imgData.
                            var img = ImageHelper.CreateImage(data);
                            if (img != null) trans.AssociatedImages.Add(img);
                        }
                    }

                }
                else if (trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.MaterialTicket)
                {
                    // Material tickets find their weighbridge job through MaterialJobId; their
                    // uploads below are not filtered by name.
                    var weighbridgeJob = dc.WeighbridgeJobs.Where(a => a.MaterialJobId == query.MaterialTicketId).FirstOrDefault();
                    if (weighbridgeJob != null)
                    {
                        trans.WeighbridgeTicket = WeighbridgeHelper.GetTicketReportFromTransaction(weighbridgeJob.Id, dc, dcImage, invoiceOutputImagesOnWeighbridgeJob);
                    }
                    // FILE UPLOADS
                    var imgData = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.MaterialJob && a.LookupId == query.MaterialTicketId && a.Internal == false).Select(a => a.ImageData).ToList();
                    if (imgData != null)
                    {
                        trans.AssociatedImages = new List<System.Drawing.Image>();
                        foreach (var data in imgData)
                        {
                            var img = ImageHelper.CreateImage(data);
                            if (img != null) trans.AssociatedImages.Add(img);
                        }
                    }
                }
                else if (trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.TradeCollection || trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SingleCollectionCompletion || trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.BinCompletion)
                {
                    // The collection is looked up by the collectionId argument, so signatures,
                    // times and trade job lines are filled only when the caller passed the id of
                    // an existing collection.
                    var collection = dc.Collections.FirstOrDefault(a => a.Id == collectionId);
                    if (collection != null)
                    {
                        // Signatures are first read from the image store by name, then replaced by
                        // the bytes stored on the collection row when those are present.
                        trans.TradeCustomerSignature = ImageHelper.GetImage("CustomerSignature", collectionId.Value, StoreType.Collection, dcImage);
                        trans.TradeDriverSignature = ImageHelper.GetImage("DriverSignature", collectionId.Value, StoreType.Collection, dcImage);

                        if (collection.CustomerSignature != null)
                        {
                            trans.TradeCustomerSignature = collection.CustomerSignature;
                        }

                        if (collection.DriverSignature != null)
                        {
                            trans.TradeDriverSignature = collection.DriverSignature;
                        }


                        // Time on site is the earliest MobileTimeOnSite among live collections for
                        // the same address and round.
                        var timeOnSite = dc.Collections.Where(a => a.Deleted == false && a.AddressId == collection.AddressId && a.RoundId == collection.RoundId && a.MobileTimeOnSite.HasValue).OrderBy(a => a.MobileTimeOnSite).Select(a => a.MobileTimeOnSite).FirstOrDefault();
                        // Time off site is the latest MobileTimeComplete among the same
                        // collections, limited to those that have a time on site.
                        var timeComplete = dc.Collections.Where(a => a.Deleted == false && a.AddressId == collection.AddressId && a.RoundId == collection.RoundId && a.MobileTimeOnSite.HasValue).OrderByDescending(a => a.MobileTimeComplete).Select(a => a.MobileTimeComplete).FirstOrDefault();
                        // Both times become short time strings in the current culture, or empty
                        // strings when no value was found.
                        trans.TimeOnSite = timeOnSite.HasValue ? timeOnSite.Value.ToShortTimeString() : "";
                        trans.TimeOffSite = timeComplete.HasValue ? timeComplete.Value.ToShortTimeString() : "";
                        trans.MobileCustomerSignedName = collection.MobileCustomerSignedName;
                        // Children share round, address and waste type with this collection, and
                        // also product when the grouping setting is on; deleted ones are dropped.
                        // Ordering by product then waste type sets the order of TradeJobList.
                        var children = dc.Collections.Where(c => c.RoundId == collection.RoundId && c.AddressId == collection.AddressId && c.WasteTypeId == collection.WasteTypeId && (groupByProductWasteType ? (c.ProductId == collection.ProductId) : true) && c.Deleted == false).OrderBy(c => c.ProductId).ThenBy(c => c.WasteTypeId).ToList();
                        foreach (var child in children)
                        {
                            TradeHelper.TradeJobDetailContent itemJob = new TradeHelper.TradeJobDetailContent();
                            itemJob.CollectionId = child.Id;
                            itemJob.WastType = ProductHelper.GetProductCode(child.WasteTypeId, dc);
                            itemJob.EWC = child.EWCCode != null ? child.EWCCode.Code : "";
                            itemJob.Product = child.Product != null ? child.Product.Description : "";
                            itemJob.LiftWeight = child.NetWeight;
                            itemJob.PermittedWeight = 0;
                            itemJob.ExcessWeight = 0;
                            // A child counts as lifted once it has a completed collection id.
                            itemJob.Lifted = child.CompletedCollectionId.HasValue;
                            itemJob.OrderNo = child.Order.ToString();
                            itemJob.CustomerOrderNo = child.CustomerOrderNo;
                            itemJob.ExceptionType = child.ExceptionType != null ? child.ExceptionType.Description : ""; ;
                            itemJob.MobileCompleteTime = child.MobileTimeComplete.HasValue ? child.MobileTimeComplete.Value.ToShortTimeString() : "";
                            itemJob.Qty = child.Qty;
                            itemJob.TicketNo = child.Id;
                            // PermittedWeight and ExcessWeight start at 0 and change only for a
                            // pay-by-weight contract item that has a PBWAbove threshold.
                            TradeContractItem contractItem = CollectionHelper.GetTradeContractItem(child.Id, dc);

                            if (contractItem != null && contractItem.PayByWeight && contractItem.PBWAbove != null)
                            {
                                itemJob.PermittedWeight = contractItem.PBWAbove.Value;
                                // Excess is the lift weight above the threshold. With PBWAbove 2
                                // and a lift weight of 2.6 the excess is 0.6; a lift weight of
                                // 1.8, zero or null leaves it 0.
                                if (itemJob.LiftWeight != null && itemJob.LiftWeight > 0 && itemJob.LiftWeight > itemJob.PermittedWeight)
                                {
                                    itemJob.ExcessWeight = itemJob.LiftWeight.Value - itemJob.PermittedWeight;
                                }
                                else itemJob.ExcessWeight = 0;
                            }


                            // Estimated weights apply only for ClientCode.EVDEVAN, only when no
                            // lift weight was recorded and the child has a product. This runs
                            // after the excess calculation, so an estimated weight does not
                            // produce an ExcessWeight.
                            if (itemJob.LiftWeight == null && child.ProductId != null && clientCode == ClientCode.EVDEVAN)
                            {
                                ProductEstimatedWeight productEstimatedWeight = ProductEstimatedWeightHelper.GetEstimatedWeight(child.ProductId.Value, child.WasteTypeId, child.AccountId, dc);
                                if (productEstimatedWeight != null)
                                {
                                    itemJob.LiftWeight = productEstimatedWeight.EstimatedWeight;
                                }

                            }

                            // TradeJobList was created by the TransactionItemOut constructor, so
                            // Add needs no null check.
                            trans.TradeJobList.Add(itemJob);
                        }
                    }

                    // Collection uploads are keyed on query.CollectionId, the transaction's own
                    // collection, and are gathered whether or not the collection row above was
                    // found.
                    var imgData = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.Collection && a.LookupId == query.CollectionId && a.Internal == false).Select(a => a.ImageData).ToList();
                    if (imgData != null)
                    {
                        trans.AssociatedImages = new List<System.Drawing.Image>();
                        foreach (var data in imgData)
                        {
                            var img = ImageHelper.CreateImage(data);
                            if (img != null) trans.AssociatedImages.Add(img);
                        }
                    }
                }
                else if (trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.BatchTicket)
                {
                    // Batch ticket uploads are keyed on the transaction's BatchTicketId in the
                    // BatchTicket store type.
                    var imgData = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.BatchTicket && a.LookupId == query.BatchTicketId && a.Internal == false).Select(a => a.ImageData).ToList();
                    if (imgData != null)
                    {
                        trans.AssociatedImages = new List<System.Drawing.Image>();
                        foreach (var data in imgData)
                        {
                            var img = ImageHelper.CreateImage(data);
                            if (img != null) trans.AssociatedImages.Add(img);
                        }
                    }
                }
                else if (trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SingleCharge)
                {
                    // Single charges search the skip job store type for uploads attached to either
                    // the transaction's skip ticket id or its material ticket id.
                    var imgData = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.SkipJob && (a.LookupId == query.SkipTicketId || a.LookupId == query.MaterialTicketId) && a.Internal == false).Select(a => a.ImageData).ToList();
                    if (imgData != null)
                    {
                        trans.AssociatedImages = new List<System.Drawing.Image>();
                        foreach (var data in imgData)
                        {
                            var img = ImageHelper.CreateImage(data);
                            if (img != null) trans.AssociatedImages.Add(img);
                        }
                    }
                }
                if (trans.EventTypeId == (int)Zalronia.Core.Transaction.EventType.WeighbridgeTicket)
                {
                     // Only a non-deleted weighbridge job with the transaction's
                     // WeighbridgeTicketId produces a ticket report.
                     var weighbridgeJob = dc.WeighbridgeJobs.Where(a => a.Id == query.WeighbridgeTicketId && a.Deleted == false).FirstOrDefault();
                    if (weighbridgeJob != null)
                    {
                        trans.WeighbridgeTicket = WeighbridgeHelper.GetTicketReportFromTransaction(weighbridgeJob.Id, dc, dcImage, invoiceOutputImagesOnWeighbridgeJob);
                    }

                }
            }
            return trans;
        }


        /// <summary>
        /// Flattens one transaction item and its parent transaction into a TransactionItemOut for a
        /// single-ticket printout. Values are first taken from the item, and some are then
        /// overridden by the outlet, product and invoice records.
        /// </summary>
        public static TransactionItemOut GetTicketItem(long transItemId, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            // Divisor applied to VatRate before it is multiplied by the item's total price.
            var calcResult = 100;
            var item = new TransactionItemOut();
            // Both the item and its parent transaction must be non-deleted; otherwise the returned
            // object keeps its defaults.
            var transaction = dc.TransactionItems.FirstOrDefault(ti => ti.Id == transItemId && ti.Deleted == false && ti.Transaction.Deleted == false);

            if (transaction != null)
            {
                item.EventItemTypeId = transaction.EventItemTypeId;
                item.WasteType = transaction.WasteType;
                item.WasteTypeDescription = transaction.WasteTypeDescription;
                item.Outlet = transaction.OutletCode;
                item.OutletDescription = transaction.Outlet;
                item.Quantity = transaction.Quantity;
                item.CreditedQuantity = transaction.CreditedQuantity;
                item.UnitofSale = transaction.UnitOfSaleCode;
                item.UnitofSaleDescription = transaction.UnitOfSaleDescription;
                item.Notes = transaction.Notes;
                item.EwcCode = transaction.EWCCode;
                item.EwcDescription = EWCHelper.GetEWCDescriptionFromCode(transaction.EWCCode, dc);
                item.TareWeight = transaction.Tareweight;
                item.GrossWeight = transaction.Grossweight;
                item.NetWeight = transaction.Netweight;
                item.ColUnit = transaction.UnitOfSaleCode;
                item.PaymentAmount = transaction.TotalPrice;
                item.UnitValue = transaction.UnitPrice;
                item.NetValue = transaction.TotalPrice;
                // PaymentVAT and VatValue get the same product, and PaymentTotal and GrossValue
                // both add it to TotalPrice.
                item.PaymentVAT = transaction.TotalPrice * (transaction.VatRate / calcResult);
                item.VatValue = transaction.TotalPrice * (transaction.VatRate / calcResult);
                item.PaymentTotal = transaction.TotalPrice + item.VatValue;
                item.GrossValue = transaction.TotalPrice + item.VatValue;
                item.ActivityType = transaction.ActivityCode;

                // The outlet record overrides the outlet code copied above when the item has an
                // OutletId and the lookup finds it.
                if (transaction.OutletId != null)
                {
                    var outlet = OutletHelper.GetOutletFromId(transaction.OutletId.Value, dc);
                    if (outlet != null)
                    {
                        item.Outlet = outlet.Code;
                        item.OutletName = outlet.Name;
                        item.OutletAddressLine1 = outlet.Address1;
                        item.OutletAddressLine2 = outlet.Address2;
                        item.OutletAddressLine3 = outlet.Address3;
                        item.OutletAddressPostcode = outlet.Postcode;
                        item.OutletAddressTown = outlet.Town;
                        item.OutletWasteCode = outlet.WasteCode;
                    }
                }

                // Product code and description come from the product record, and ColProduct gets
                // the same code.
                if (transaction.ProductId != null)
                {
                    var product = ProductHelper.GetProductFromId(transaction.ProductId.Value, dc);
                    if (product != null)
                    {
                        item.Product = product.Code;
                        item.ColProduct = product.Code;
                        item.ProductDescription = product.Description;

                        // Ready-mix details are filled only when the product has an RMC record;
                        // each missing sub-record becomes an empty string, while BatchBookRef is
                        // copied as it is.
                        if (product.RMCProduct != null)
                        {
                            item.RMCMinCementContent = product.RMCProduct.MinimumCemContent != null ? product.RMCProduct.MinimumCemContent.ToString() : "";
                            item.RMCAggregateSize = product.RMCProduct.RMCAggregateSize != null ? product.RMCProduct.RMCAggregateSize.Description : "";
                            item.RMCCementType = product.RMCProduct.RMCCementType != null ? product.RMCProduct.RMCCementType.Description : "";
                            item.RMCMixDescription = product.RMCProduct.RMCMixType != null ? product.RMCProduct.RMCMixType.Description : "";
                            item.RMCClassCode = product.RMCProduct.RMCClass != null ? product.RMCProduct.RMCClass.Code : "";
                            item.RMCSlump = product.RMCProduct.RMCSlump != null ? product.RMCProduct.RMCSlump.Code : "";
                            item.RMCBatchCode = product.RMCProduct.BatchBookRef;
                        }
                    }
                }

                // An invoiced item takes VatValue and GrossValue from the invoice totals,
                // replacing the values computed above, while PaymentVAT and PaymentTotal keep the
                // item-level figures. The invoice totals cover the whole invoice, not just this
                // item.
                if (transaction.Invoice != null)
                {
                    item.InvoiceNo = transaction.Invoice.DocumentId;
                    item.GrossValue = transaction.Invoice.TotalGross;
                    item.VatValue = transaction.Invoice.TotalVat;
                }

                // Header fields come from the parent transaction, which the query above already
                // required to be non-deleted.
                if (transaction.Transaction != null)
                {
                    item.AccountId = transaction.Transaction.AccountId;
                    item.AddressId = transaction.Transaction.AddressId;

                    item.EventTypeId = transaction.Transaction.EventTypeId;
                    item.TypeIn = transaction.Transaction.EventTypeId;

                    // OrderNo is the skip order id as text.
                    item.OrderNo = transaction.Transaction.SkipOrderId.ToString();
                    item.TicketNo = transaction.Transaction.TicketNo;
                    // The batch ticket number becomes an empty string when null.
                    item.WeighbridgeBatchTicketNo = transaction.Transaction.WeighbridgeBatchTicketNo != null ? transaction.Transaction.WeighbridgeBatchTicketNo.ToString() : "";
                    item.CashSale = transaction.Transaction.CashSale != null ? transaction.Transaction.CashSale.Value : false;
                    item.DateIn = transaction.Transaction.EventTimestamp;
                    item.CustomerOrderNo = transaction.Transaction.CustomerOrderNo;
                    item.AccountNo = transaction.Transaction.AccountCode;
                    item.AccountName = transaction.Transaction.AccountName;
                    item.AccountAddressName = transaction.Transaction.AccountAddressName;
                    item.AccountAddressLine1 = transaction.Transaction.AccountAddress1;
                    item.AccountAddressLine2 = transaction.Transaction.AccountAddress2;
                    item.AccountAddressLine3 = transaction.Transaction.AccountAddress3;
                    item.AccountAddressLine4 = transaction.Transaction.AccountAddress4;
                    item.AccountAddressPostcode = transaction.Transaction.AccountPostcode;
                    item.AccountStopAttachImagesToInvoice = transaction.Transaction.Account != null ? transaction.Transaction.Account.AttachImagesToInvoices.GetValueOrDefault(false) : false;
                    item.AddressNo = transaction.Transaction.CollectionAddressNo;
                    item.AddressName = transaction.Transaction.CollectionAddressName;
                    item.AddressLine1 = transaction.Transaction.CollectionAddress1;
                    item.AddressLine2 = transaction.Transaction.CollectionAddress2;
                    item.AddressLine3 = transaction.Transaction.CollectionAddress3;
                    item.AddressLine4 = transaction.Transaction.CollectionAddress4;
                    item.AddressPostcode = transaction.Transaction.CollectionPostcode;
                    if (transaction.Transaction.AddressId != null)
                    {
                        item.DeliveryAddressExtRef1 = transaction.Transaction.Address.ExternalReference1;
                        item.DeliveryAddressExtRef2 = transaction.Transaction.Address.ExternalReference2;
                        item.DeliveryAddressExtRef3 = transaction.Transaction.Address.ExternalReference3;
                        item.DeliveryAddressExtRef4 = transaction.Transaction.Address.ExternalReference4;
                    }
                    item.Vehicle = transaction.Transaction.VehicleReg;
                    item.Driver = transaction.Transaction.VehicleDriver;
                    item.ShortNotes = transaction.Transaction.Notes;
                    item.Directions = transaction.Transaction.Directions;

                    item.SicCode = transaction.Transaction.SicCode;
                    item.TipTicketNo = transaction.Transaction.TippTicketNo;
                    // TipOutletCode is first the stored code and is replaced below by the outlet
                    // record's code when the tip outlet id resolves.
                    item.TipOutletCode = transaction.Transaction.TipOutletCode;
                    item.TimeOnSite = transaction.Transaction.TimeOnSite;
                    item.TimeOffSite = transaction.Transaction.TimeOffSite;
                    item.SiteContact = transaction.Transaction.ContactName;
                    item.SiteContactTel = transaction.Transaction.ContactTel;
                    item.ColTicketNo = transaction.Transaction.CollectionId;

                    if (transaction.Transaction.TipOutletId != null)
                    {
                        var outlet = OutletHelper.GetOutletFromId(transaction.Transaction.TipOutletId.Value, dc);
                        if (outlet != null)
                        {
                            item.TipOutletCode = outlet.Code;
                            item.TipOutletName = outlet.Name;
                            item.TipOutletAddress1 = outlet.Address1;
                            item.TipOutletAddress2 = outlet.Address2;
                            item.TipOutletAddress3 = outlet.Address3;
                            item.TipOutletTown = outlet.Town;
                            item.TipOutletPostcode = outlet.Postcode;
                            item.TipOutletWasteCode = outlet.WasteCode;
                            item.TipOutletLicenceIssuedBy = outlet.LicenseIssuedBy;
                        }
                    }

                    // The account contact is the first non-deleted contact in the account's
                    // Contacts, giving its first name and office telephone.
                    if (transaction.Transaction.Account != null)
                    {
                        var contact = transaction.Transaction.Account.Contacts.FirstOrDefault(c => !c.Deleted);
                        if (contact != null)
                        {
                            item.AccountContact = contact.FirstName;
                            item.AccountContactTel = contact.OfficeTel;
                        }
                    }

                    // Here OperatorSignature is decoded from FromEmployeeSignature and
                    // DriverSignature from FromOtherSignature, whereas
                    // GetTransactionDetailsComplete builds DriverSignature from
                    // FromEmployeeSignature.
                    item.OperatorSignature = transaction.Transaction.FromEmployeeSignature != null ? ImageHelper.CreateImage(transaction.Transaction.FromEmployeeSignature) : null;
                    item.DriverSignature = transaction.Transaction.FromOtherSignature != null ? ImageHelper.CreateImage(transaction.Transaction.FromOtherSignature) : null;

                    // Photo1 and Photo2 are fetched by name as raw bytes from the skip job store;
                    // these are the two names left out of AssociatedImages in
                    // GetTransactionDetailsComplete.
                    if (transaction.Transaction.SkipTicketId != null)
                    {
                        item.Photo1 = ImageHelper.GetImage("Photo1", transaction.Transaction.SkipTicketId.Value, StoreType.SkipJob, dcImage);
                        item.Photo2 = ImageHelper.GetImage("Photo2", transaction.Transaction.SkipTicketId.Value, StoreType.SkipJob, dcImage);
                        
                    }
                    // Trade photos use the same names in the collection store, keyed on the
                    // transaction's collection id.
                    if (transaction.Transaction.CollectionId != null)
                    {
                        item.TradePhoto1 = ImageHelper.GetImage("Photo1", transaction.Transaction.CollectionId.Value, StoreType.Collection, dcImage);
                        item.TradePhoto2 = ImageHelper.GetImage("Photo2", transaction.Transaction.CollectionId.Value, StoreType.Collection, dcImage);
                    }
                }
            }
            return item;
        }

        #region Classes Sub Items

        /// <summary>
        /// Each member mirrors a Transaction.EventType value.
        /// </summary>
        public enum TransactionTypes
        {
            Skip = Zalronia.Core.Transaction.EventType.SkipTicket,
            Material = Zalronia.Core.Transaction.EventType.MaterialTicket,
            TonnageTransaction = Zalronia.Core.Transaction.EventType.WeighbridgeTicket
        }

        /// <summary>
        /// Pairs a flattened item with optional surcharge figures, an ad hoc tonnage flag and the
        /// skip order's tonnage charge, over and minimum values.
        /// </summary>
        public class SkipTransactionsBaseQuery
        {
            public TransactionItemOut TransactionItem { get; set; }
            public bool HasAdHocTonnageCharge { get; set; }
            public decimal? Surcharge { get; set; }
            public decimal? SurchargeAmountOver { get; set; }
            public decimal? SurchargeMin { get; set; }
            public decimal? SkipOrderTonnageChargeValue { get; set; }
            public decimal? SkipOrderTonnageOverTNS { get; set; }
            public decimal? SkipOrderTonnageMin { get; set; }

        }



        /// <summary>
        /// Top-level group for grouped views; its totals and averages are recomputed from SubItems
        /// on every read, so sub groups added after construction are included.
        /// </summary>
        public class GroupedHeaderOut
        {
            public string GroupedName { get; set; }
            /// <summary>
            /// Initialised in the constructor; every total below enumerates it, so it must not be
            /// set to null.
            /// </summary>
            public List<GroupedSubOut> SubItems;

            public GroupedHeaderOut()

            {
                this.SubItems = new List<GroupedSubOut>();
            }
            /// <summary>
            /// Weighed job count summed over the sub groups, each of which counts transactions that
            /// have a net weight.
            /// </summary>
            public decimal? WtJobs
            {
                get
                {
                    return this.SubItems.Sum(a => a.WtJobs ?? 0);
                }
            }

            /// <summary>
            /// Revenue job count summed over the sub groups, each of which counts transactions that
            /// have a net value.
            /// </summary>
            public decimal? RevJobs
            {
                get
                {
                    return this.SubItems.Sum(a => a.RevJobs ?? 0);
                }
            }
            /// <summary>
            /// Uses the current culture's currency format.
            /// </summary>
            public string AvgPrice
            {
                get
                {
                    return String.Format("{0:C}", this.AvgPriceValue);
                }
            }
            public decimal? AvgPriceValue
            {
                get
                {
                    // Sum of each sub group's PPU total divided by the total revenue job count, or
                    // 0 when there are none. Sub groups with PPU sums 300 and 100 over 3 and 1
                    // revenue jobs give 400 / 4 = 100.
                    return ((RevJobs != null && RevJobs > 0) ? this.SubItems.Sum(a => a.PPUValue) / this.RevJobs : 0);
                }
            }

            public decimal? AvgWeight
            {
                get
                {
                    // Total net weight divided by the weighed job count, 0 when nothing was
                    // weighed. Totals of 5 and 2.5 over 2 and 1 weighed jobs give 7.5 / 3 = 2.5.
                    var avgWeight = ((WtJobs != null && WtJobs > 0) ? this.SubItems.Sum(a => a.TotalWeight) / this.WtJobs : 0);
                    // Rounded to three decimals; a null quotient becomes 0.
                    return Math.Round(avgWeight ?? 0, 3);
                }
            }
            public decimal? GrossWeight
            {
                get
                {
                    return this.SubItems.Sum(a => a.GrossWeight ?? 0);
                }
            }
            public string Nett
            {
                get
                {
                    return String.Format("{0:C}", this.NettValue);
                }
            }
            /// <summary>
            /// Sum over nullable decimals skips nulls and gives 0 when there are no sub items.
            /// </summary>
            public decimal? NettValue
            {
                get
                {
                    return this.SubItems.Sum(a => a.NettValue);
                }

            }
            public string PPU
            {
                get
                {
                    return String.Format("{0:C}", this.PPUValue);
                }
            }
            public decimal? PPUValue
            {
                get
                {
                    return this.SubItems.Sum(a => a.PPUValue);
                }
            }
            public string DispR
            {
                get
                {
                    return String.Format("{0:C}", this.DispRValue);
                }
            }

            public decimal? DispRValue
            {
                get
                {
                    return this.SubItems.Sum(a => a.DispRValue);
                }
            }
            public string DispC
            {
                get
                {
                    return String.Format("{0:C}", this.DispCValue);
                }
            }
            public decimal? DispCValue
            {
                get
                {
                    return this.SubItems.Sum(a => a.DispCValue);
                }
            }
        }

        /// <summary>
        /// Second-level group holding the transactions themselves; every figure is recomputed from
        /// Transactions when read.
        /// </summary>
        public class GroupedSubOut
        {
            public string GroupedName { get; set; }
            public List<TransactionItemOut> Transactions { get; set; }

            public GroupedSubOut()
            {
                this.Transactions = new List<TransactionItemOut>();
            }

            /// <summary>
            /// Counts transactions with a net weight; GroupedHeaderOut uses it as the divisor for
            /// its average weight.
            /// </summary>
            public decimal? WtJobs
            {
                get
                {
                    return this.Transactions.Count(a => a.NetWeight != null);
                }
            }

            /// <summary>
            /// Counts transactions with a net value; GroupedHeaderOut uses it as the divisor for
            /// its average price.
            /// </summary>
            public decimal? RevJobs
            {
                get
                {
                    return this.Transactions.Count(a => a.NetValue != null);
                }
            }

            public decimal? AvgPriceValue
            {
                get
                {
                    // Average of the PPU values that are present, rounded to two places; with none
                    // present Average returns null and the result is 0. PPU values 10, 20 and 25.5
                    // give 18.5.
                    return Math.Round(this.Transactions.Where(a => a.PPUValue != null).Average(a => a.PPUValue) ?? 0, 2);
                }
            }

            public string AvgPrice
            {
                get
                {
                    return String.Format("{0:C}", this.AvgPriceValue);
                }
            }

            public decimal? AvgWeight
            {
                get
                {
                    // Null weights count as 0 here, so weights 4 and null average to 2. The
                    // selector yields plain decimals, and Average over an empty sequence of them
                    // throws InvalidOperationException, so this needs at least one transaction.
                    return this.Transactions.Average(a => a.NetWeight ?? 0);
                }
            }
            /// <summary>
            /// Null weights add nothing; an empty list gives 0.
            /// </summary>
            public decimal? TotalWeight
            {
                get
                {
                    return this.Transactions.Sum(a => a.NetWeight ?? 0);
                }
            }
            public decimal? GrossWeight
            {
                get
                {
                    return this.Transactions.Sum(a => a.GrossWeight ?? 0);
                }
            }

            /// <summary>
            /// Only present net values are summed; the result is 0 when none are.
            /// </summary>
            public decimal? NettValue
            {
                get
                {
                    return this.Transactions.Where(a => a.NetValue != null).Sum(a => a.NetValue);
                }
            }
            public string Nett
            {
                get
                {
                    return String.Format("{0:C}", this.NettValue);
                }
            }

            public decimal? PPUValue
            {
                get
                {
                    return this.Transactions.Where(a => a.PPUValue != null).Sum(a => a.PPUValue);
                }
            }

            /// <summary>
            /// Disposal cost and revenue count only transactions that carry a PPU value, whereas
            /// NettValue counts every net value.
            /// </summary>
            public decimal? DispCValue
            {
                get
                {
                    return this.Transactions.Where(a => a.PPUValue != null).Sum(a => a.DispCValue);
                }
            }

            public decimal? DispRValue
            {
                get
                {
                    return this.Transactions.Where(a => a.PPUValue != null).Sum(a => a.DispRValue);
                }
            }

            /// <summary>
            /// Net value minus disposal cost plus disposal revenue, with missing disposal figures
            /// taken as 0. Net 100, cost 40 and revenue 15 give 75.
            /// </summary>
            public decimal? ProfitValue
            {
                get
                {
                    if (NettValue != null)
                    {
                        decimal? a = NettValue;
                        a = a - (DispCValue ?? 0);
                        var b = DispRValue ?? 0;
                        return a + b;
                    }
                    return 0;
                }
            }

        }

        /// <summary>
        /// Inherits every TransactionItemOut field, so one object carries header values in the
        /// inherited fields (weights, addresses, outlets, signatures, images) and the per-item rows
        /// in TransactionItems.
        /// </summary>
        public class TransactionOut : TransactionItemOut
        {
            public string Type { get; set; }
            public DateTime? TimeStart { get; set; }
            public string TimeStop { get; set; }
            public string TimeComplete { get; set; }
            public string WasteTypeConfCode { get; set; }
            public string WasteTypeConfDesc { get; set; }
            public string WasteTypeConfEWCCode { get; set; }
            public bool ExternalSupplier { get; set; }
            public bool Cancelled { get; set; }
            public string CancelledReason { get; set; }
            public bool WaitingTime { get; set; }
            public string WaitingTimeCharge { get; set; }
            public string HaulierName { get; set; }
            public string HaulierCode { get; set; }
            public string HaulierRef { get; set; }
            public string WasteCarrierLicense { get; set; }
            public string ParkingTicket { get; set; }
            public string ParkingTicketValue { get; set; }

            // SKIP TICKET PAYMENT
            public decimal PaymentNett { get; set; }
            public decimal PaymentVatt { get; set; }
            public decimal PaymentGross { get; set; }

            // Handheld data
            public decimal PaymentHandheldTotal { get; set; }
            public string PaymentHandheldType { get; set; }

            /// <summary>
            /// Filled by GetTransactionDetailsComplete with the live items, narrowed to one invoice
            /// when an invoice id is given.
            /// </summary>
            public List<TransactionItemOut> TransactionItems { get; set; }
            /// <summary>
            /// Set only when a linked weighbridge job is found for a skip, material or weighbridge
            /// ticket.
            /// </summary>
            public WeighbridgeHelper.WeighbridgePdfTicket WeighbridgeTicket { get; set; }
            public string CarrierReg { get; set; }

        }

        /// <summary>
        /// Flat row for one transaction item, also the base of TransactionOut. Money values are
        /// nullable decimals with string companions: C formats use the current culture's currency,
        /// and F2 formats give two fixed decimals.
        /// </summary>
        public class TransactionItemOut
        {
            /// <summary>
            /// TradeJobList starts as an empty list, while AssociatedImages and
            /// AssociatedComponents stay null until a loader assigns them.
            /// </summary>
            public TransactionItemOut()
            {
                TradeJobList = new List<TradeHelper.TradeJobDetailContent>();
            }
            /// <summary>
            /// ChargeLine and Consignment take their values from Transaction.ItemType.Product and
            /// Transaction.ItemType.Surcharge.
            /// </summary>
            public enum ActivityCategory
            {
                ChargeLine = Zalronia.Core.Transaction.ItemType.Product,
                Consignment = Zalronia.Core.Transaction.ItemType.Surcharge
            }
            public long TicketId { get; set; }
            public long? InvoiceId { get; set; }
            public int? EventTypeId { get; set; }
            public int? EventItemTypeId { get; set; }
            /// <summary>
            /// Short job type code for TypeIn from SkipJobHelper, or empty when TypeIn is null.
            /// </summary>
            public string TicketType
            {
                get
                {
                    if (TypeIn != null)
                    {
                        return SkipJobHelper.GetShortCodeJobType((int)TypeIn);
                    }
                    else
                    {
                        return "";
                    }

                }
            }
            public int? TypeIn { get; set; }
            public string TicketNo { get; set; }
            public string WeighbridgeBatchTicketNo { get; set; }
            public string TransactionType { get; set; }
            public DateTime? DateIn { get; set; }
            /// <summary>
            /// Date part of DateIn in the current culture's short format, empty when null.
            /// </summary>
            public string Date
            {
                get
                {
                    return DateIn.HasValue ? DateIn.Value.ToShortDateString() : "";
                }
            }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AccountAddressName { get; set; }
            public string AccountAddressLine1 { get; set; }
            public string AccountAddressLine2 { get; set; }
            public string AccountAddressLine3 { get; set; }
            public string AccountAddressLine4 { get; set; }
            public string AccountAddressTown { get; set; }
            public string AccountAddressCounty { get; set; }
            public string AccountAddressPostcode { get; set; }
            public bool AccountStopAttachImagesToInvoice { get; set; }
            public string ActivityType { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressLine3 { get; set; }
            public string AddressLine4 { get; set; }
            public string AddressTown { get; set; }
            public string AddressCounty { get; set; }
            public string AddressPostcode { get; set; }
            public string DeliveryAddressExtRef1 { get; set; }
            public string DeliveryAddressExtRef2 { get; set; }
            public string DeliveryAddressExtRef3 { get; set; }
            public string DeliveryAddressExtRef4 { get; set; }
            public string Vehicle { get; set; }
            public int? VehicleId { get; set; }
            public string VehicleType { get; set; }
            public string VehicleTypeDescription { get; set; }
            public string Driver { get; set; }
            public string Notes { get; set; }
            public string ShortNotes { get; set; }
            public string DriverNotes { get; set; }
            public string Directions { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public bool Invoiced { get; set; }
            public bool CashSale { get; set; }
            public string OrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public decimal? Quantity { get; set; }
            public decimal? CreditedQuantity { get; set; }
            public string TipUnitOfSaleCode { get; set; }
            public decimal? NetWeight { get; set; }
            public decimal? GrossWeight { get; set; }
            public decimal? WeighbridgeGrossWeight { get; set; }
            public DateTime? WeighbridgeGrossWeightDateTime { get; set; }
            public decimal? WeighbridgeNetWeight { get; set; }
            public decimal? WeighbridgeTareWeight { get; set; }
            public DateTime? WeighbridgeTareWeightDateTime { get; set; }
            public string Round { get; set; }
            public string SealNo { get; set; }
            public long? ColTicketNo { get; set; }
            public string ColProduct { get; set; }
            public string ColUnit { get; set; }
            public DateTime? GrossDateTime { get; set; }
            public string GrossTally { get; set; }
            public decimal? TareWeight { get; set; }

            public string SkipProductCode { get; set; }
            public string SkipProductDesc { get; set; }
            public string SkipUnitOfSaleDesc { get; set; }
            public decimal? SkipTonnageOverTNS { get; set; }
            public DateTime? TareDateTime { get; set; }
            public string TareTally { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public bool IsProductExchange { get; set; }
            public string RMCMixDescription { get; set; }
            public string RMCAggregateSize { get; set; }
            public string RMCCementType { get; set; }
            public string RMCAdMixtures { get; set; }
            public string RMCSlump { get; set; }
            public string RMCMinCementContent { get; set; }
            public string RMCBatchCode { get; set; }
            public string RMCClassCode { get; set; }
            public string UnitofSale { get; set; }
            public string UnitofSaleDescription { get; set; }
            public decimal? TonnageOverTNS { get; set; }
            public string WasteType { get; set; }
            public string WasteTypeDescription { get; set; }
            public string Container { get; set; }
            public string ContainerDescription { get; set; }
            public string Outlet { get; set; }
            public string OutletName { get; set; }
            public string OutletAddressLine1 { get; set; }
            public string OutletAddressLine2 { get; set; }
            public string OutletAddressLine3 { get; set; }
            public string OutletAddressPostcode { get; set; }
            public string OutletAddressTown { get; set; }
            public string OutletWasteCode { get; set; }
            public string OutletDescription { get; set; }
            public string Area { get; set; }
            public string EwcCode { get; set; }
            public string EwcDescription { get; set; }
            public string Zone { get; set; }
            public string Rep { get; set; }
            public string SicCode { get; set; }
            public string SicDescription { get; set; }
            public string Contact { get; set; }
            public string AccountContact { get; set; }
            public string AccountContactTel { get; set; }
            public string SiteContact { get; set; }
            public string SiteContactTel { get; set; }
            public string SkipCollectedNo { get; set; }
            public string SkipDeliveredNo { get; set; }
            public string TipOutletCode { get; set; }
            public string TipOutletName { get; set; }
            public string tipOutletInvoiceName { get; set; }
            public string TipOutletAddress1 { get; set; }
            public string TipOutletAddress2 { get; set; }
            public string TipOutletAddress3 { get; set; }
            public string TipOutletTown { get; set; }
            public string TipOutletPostcode { get; set; }
            public string TipOutletWasteCode { get; set; }
            public string TipOutletLicenceIssuedBy { get; set; }
            public string TippedProduct { get; set; }

            public HaulageHelper.HaulageRatesOut HaulageRates { get; set; }
            /// <summary>
            /// 0 when no haulage rates are attached, otherwise the rates' Cost.
            /// </summary>
            public decimal HaulageCost
            {
                get
                {
                    if (HaulageRates == null)
                        return 0;
                    else
                        return HaulageRates.Cost;
                }
            }

            public HaulageHelper.HaulageRatesOut HaulageRatesVehicleType { get; set; }
            public decimal HaulageCostVehicle
            {
                get
                {
                    if (HaulageRatesVehicleType == null)
                        return 0;
                    else
                        return HaulageRatesVehicleType.Cost;
                }
            }

            public string PaymentAuthCode { get; set; }
            public decimal? PaymentAmount { get; set; }
            public int? PaymentType { get; set; }
            /// <summary>
            /// Parses the stored number as a PaymentMethodType and returns its name. Enum.Parse
            /// accepts a numeric string even for a number with no named member, in which case the
            /// text is just that number's digits.
            /// </summary>
            public string PaymentTypeDescription
            {
                get
                {
                    return PaymentType != null ? Convert.ToString((PaymentMethodType)Enum.Parse(typeof(PaymentMethodType), Convert.ToString(PaymentType))) : "";
                }
            }
            public decimal? PaymentVAT { get; set; }
            public decimal? PaymentTotal { get; set; }
            /// <summary>
            /// Currency string for PPUValue; a null value formats as an empty string.
            /// </summary>
            public string PPU
            {
                get
                {
                    return String.Format("{0:C}", this.PPUValue);
                }
            }
            public decimal? PPUValue { get; set; }
            public decimal? NetValue { get; set; }
            public string Nett
            {
                get
                {
                    return String.Format("{0:C}", this.NetValue);
                }
            }
            /// <summary>
            /// Prints two fixed decimals without a currency symbol, so 12.5 becomes 12.50; a null
            /// value gives an empty string.
            /// </summary>
            public string NetF2
            {
                get
                {
                    return String.Format("{0:F2}", this.NetValue);
                }
            }
            public decimal? VatValue { get; set; }
            public string Vat
            {
                get
                {
                    return String.Format("{0:C}", this.VatValue);
                }
            }
            public string VatF2
            {
                get
                {
                    return String.Format("{0:F2}", this.VatValue);
                }
            }
            public decimal? GrossValue { get; set; }
            public string Gross
            {
                get
                {
                    return String.Format("{0:C}", this.GrossValue);
                }
            }
            public string GrossF2
            {
                get
                {
                    return String.Format("{0:F2}", this.GrossValue);
                }
            }
            public decimal? UnitValue { get; set; }


            public decimal? DispRValue { get; set; }
            public string DispR
            {
                get
                {
                    return String.Format("{0:C}", this.DispRValue);
                }
            }
            public decimal? DispCValue { get; set; }
            public string DispC
            {
                get
                {
                    return String.Format("{0:C}", this.DispCValue);
                }
            }
            public decimal? DispC_PTValue { get; set; }
            public string DispC_PT
            {
                get
                {
                    return String.Format("{0:C}", this.DispC_PTValue);
                }
            }
            /// <summary>
            /// Net value minus disposal cost plus disposal revenue; null when NetValue is null,
            /// whereas GroupedSubOut.ProfitValue returns 0 in that case.
            /// </summary>
            public decimal? ProfitValue
            {
                get
                {
                    if (NetValue != null)
                    {
                        decimal? a = NetValue;
                        a = a - (DispCValue ?? 0);
                        var b = DispRValue ?? 0;
                        return a + b;
                    }
                    return null;
                }
            }
            public string Profit
            {
                get
                {
                    return String.Format("{0:C}", this.ProfitValue);
                }
            }
            public string TipTicketNo { get; set; }

            public long? InvoiceNo { get; set; }
            public DateTime? InvoiceDate { get; set; }
            public string Posted { get; set; }
            public string NominalAccCode { get; set; }
            public string NominalCostCode { get; set; }
            public string NominalDeptCode { get; set; }
            /// <summary>
            /// Signature properties hold decoded images; which source column feeds each one depends
            /// on the loader method that filled the object.
            /// </summary>
            public System.Drawing.Image OperatorSignature { get; set; }
            public System.Drawing.Image FromOtherSignature { get; set; }
            public System.Drawing.Image ToOtherSignature { get; set; }
            public System.Drawing.Image DriverSignature { get; set; }
            public System.Drawing.Image ToEmployeeSigniture { get; set; }
            public string ToEmployeeSignitureSignedBy { get; set; }
            public System.Drawing.Image FromEmployeeSigniture { get; set; }
            public string FromEmployeeSignitureSignedBy { get; set; }
            public string DriverSignatureSignedBy { get; set; }
            public string FromOtherSignatureSignedBy { get; set; }
            public string ToOtherSignatureSignedBy { get; set; }
            /// <summary>
            /// Photos are raw bytes from the image store, whereas the signature and Photo3/Photo4
            /// properties hold decoded Image objects.
            /// </summary>
            public byte[] Photo1 { get; set; }
            public byte[] Photo2 { get; set; }
            public byte[] TradePhoto1 { get; set; }
            public byte[] TradePhoto2 { get; set; }
            public System.Drawing.Image Photo3 { get; set; }
            public System.Drawing.Image Photo4 { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeOffSite { get; set; }
            public decimal TonnageCharge { get; set; }
            public string TonnageChargeString { get; set; }
            public decimal TonnageOver { get; set; }
            public decimal TonnageMin { get; set; }
            public string MobileCustomerSignedName { get; set; }
            public byte[] TradeCustomerSignature { get; set; }
            public byte[] TradeDriverSignature { get; set; }
            /// <summary>
            /// Decoded uploads; null until GetTransactionDetailsComplete reaches an event type
            /// branch that loads them.
            /// </summary>
            public List<System.Drawing.Image> AssociatedImages { get; set; }
            public List<TransactionItemComponentOut> AssociatedComponents { get; set; }
            public List<TradeHelper.TradeJobDetailContent> TradeJobList { get; set; }
        }

        /// <summary>
        /// Component line attached to an item; Quantity is a plain decimal, so a missing component
        /// quantity arrives as 0.
        /// </summary>
        public class TransactionItemComponentOut
        {
            public string EwcCode { get; set; }
            public string Product { get; set; }
            public decimal? ValueOf { get; set; }
            public decimal Quantity { get; set; }
            public string Description { get; set; }
            public string UnitOfSaleCode { get; set; }
        }

        public class TransactionSkipReportGroupLevelOneOut
        {
            public string GroupedName { get; set; }
            public int Id { get; set; }
        }



        /// <summary>
        /// Row shape for the skip transaction report; which properties are filled depends on the
        /// export format chosen in GetSkipTransactionReportBySP.
        /// </summary>
        public class SkipTransactions
        {
            public DateTime? DateIn { get; set; }
            public string Date
            {
                get
                {
                    return DateIn.HasValue ? DateIn.Value.ToShortDateString() : "";
                }
            }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string UnitofSale { get; set; }
            public string AccountNo { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string TicketNo { get; set; }
            public decimal? Quantity { get; set; }
            public decimal? DispRValue { get; set; }
            /// <summary>
            /// DispR prints with no fixed decimals, while DispC, Nett and Profit use two, so 12.5
            /// shows as 12.5 here and as 12.50 there.
            /// </summary>
            public string DispR
            {
                get
                {
                    return String.Format("{0}", this.DispRValue);
                }
            }
            public decimal? DispCValue { get; set; }
            public string DispC
            {
                get
                {
                    return String.Format("{0:0.00}", this.DispCValue);
                }
            }
            public decimal? PPU { get; set; }
            public decimal? NetValue { get; set; }
            public string Nett
            {
                get
                {
                    return String.Format("{0:0.00}", this.NetValue);
                }
            }
            /// <summary>
            /// Same profit rule as TransactionItemOut: net minus disposal cost plus disposal
            /// revenue, null when there is no net value.
            /// </summary>
            public decimal? ProfitValue
            {
                get
                {
                    if (NetValue != null)
                    {
                        decimal? a = NetValue;
                        a = a - (DispCValue ?? 0);
                        var b = DispRValue ?? 0;
                        return a + b;
                    }
                    return null;
                }
            }
            public string Profit
            {
                get
                {
                    return String.Format("{0:0.00}", this.ProfitValue);
                }
            }

            public decimal? NetWeight { get; set; }
            public int? PaymentType { get; set; }
            /// <summary>
            /// Same numeric-string parse as TransactionItemOut.PaymentTypeDescription.
            /// </summary>
            public string PaymentTypeDescription
            {
                get
                {
                    return PaymentType != null ? Convert.ToString((PaymentMethodType)Enum.Parse(typeof(PaymentMethodType), Convert.ToString(PaymentType))) : "";
                }
            }
            public decimal? TonnageCharge { get; set; }
            public decimal? TonnageOver { get; set; }
            public decimal? TonnageMin { get; set; }
            public decimal? DispC_PT { get; set; }
            public string TipOutletCode { get; set; }
            /// <summary>
            /// Internal setters: code outside this assembly can read these but not assign them; the
            /// PDF and XLSX projection fills them.
            /// </summary>
            public int? TicketId { get; internal set; }
            public string Vehicle { get; internal set; }
            public int? VehicleId { get; internal set; }
            public string TippedProduct { get; internal set; }
            public string EwcCode { get; internal set; }
            public string AccountName { get; internal set; }
            public string AccountAddressLine1 { get; internal set; }
            public string AccountAddressLine2 { get; internal set; }
            public string AccountAddressLine3 { get; internal set; }
            public string AccountAddressLine4 { get; internal set; }
            public string AccountAddressPostcode { get; internal set; }
            public string AddressNo { get; internal set; }
            public string AddressLine2 { get; internal set; }
            public string AddressLine3 { get; internal set; }
            public string AddressLine4 { get; internal set; }
            public string AddressPostcode { get; internal set; }
            public string Area { get; internal set; }
            public string Zone { get; internal set; }
            public string Rep { get; internal set; }
            public string Outlet { get; internal set; }
            public long? InvoiceNo { get; internal set; }
            public DateTime? InvoiceDate { get; internal set; }
            public string Posted { get; internal set; }
            public string NominalAccCode { get; internal set; }
            public string NominalDeptCode { get; internal set; }
            public string NominalCostCode { get; internal set; }
            public HaulageHelper.HaulageRatesOut HaulageRatesVehicleType { get; set; }
            /// <summary>
            /// 0 when no vehicle type rates are attached, otherwise the rates' Cost.
            /// </summary>
            public decimal HaulageCostVehicle
            {
                get
                {
                    if (HaulageRatesVehicleType == null)
                        return 0;
                    else
                        return HaulageRatesVehicleType.Cost;
                }
            }


        }

        #endregion

        #region SKIP SALES BY ZONE
        /// <summary>
        /// Counts items per zone, month and product for the skip sales by zone report.
        /// GetReportData builds one TableOut per zone, and GetXLSStream writes those tables one
        /// under another on a single worksheet. TableOut derives its column totals, row order and
        /// grand total from its Fields on each read.
        /// </summary>
        public static class SkipSalesByZoneReport
        {
            /// <summary>
            /// Filters live, dated items of the fixed item and event types, applies each optional
            /// filter from param, then groups in memory by zone. Every table gets a column for each
            /// product code in the whole filtered result and a row for each month in which that
            /// zone had items, so cells with no items hold 0.
            /// </summary>
            public static List<TableOut> GetReportData(SearchParams param, ZalroniaDataContext dc)
            {
                const int eventItemType = 0; //Default
                const int eventType = 3; //It's a Hire

                // Only items and transactions not marked deleted and with an event timestamp are
                // counted; the null check also lets the month label below read
                // EventTimestamp.Value.
                var query = dc.TransactionItems.Where(ti => ti.Deleted == false && ti.Transaction.Deleted == false && ti.Transaction.EventTimestamp != null && ti.EventItemTypeId == eventItemType && ti.Transaction.EventTypeId == eventType);

                // From date
                if (param.FromDate.ToNullDateTime() != null)
                {
                    query = query.Where(ti => ti.Transaction.EventTimestamp >= param.FromDate.ToNullDateTime());
                }

                // To date
                var toDate = param.ToDate.ToNullDateTime();
                if (toDate != null)
                {
                    // The upper bound is exclusive, so moving it to midnight at the start of the
                    // next day keeps events from any time on the ToDate day.
                    toDate = toDate.Value.AddDays(1); // Include whole day
                    query = query.Where(ti => ti.Transaction.EventTimestamp < toDate);
                }

                //# Zone
                var zoneId = ZoneHelper.GetZoneIdFromCode(param.ZoneCode, dc);
                // Zone, product type and product filters apply only when their helper returns an
                // id; when it returns null the query is left unfiltered on that field.
                if (zoneId != null)
                {
                    query = query.Where(ti => ti.ZoneId == zoneId);
                }

                // # Product Type
                var productTypeId = ProductTypeHelper.GetProductTypeIdFromCode(param.ProductTypeCode, dc);
                if (productTypeId != null)
                {
                    query = query.Where(ti => ti.ProductGroupId == productTypeId);
                }

                // # Product
                var productId = ProductHelper.GetProductIdFromCode(param.ProductCode, dc);
                if (productId != null)
                {
                    query = query.Where(ti => ti.ProductId == productId);
                }

                // # List of accounts
                if (!string.IsNullOrWhiteSpace(param.AccountNos))
                {
                    // Account numbers are split on commas without trimming, resolved one by one,
                    // and duplicate ids are dropped.
                    var accountIds = new List<int>();
                    var accNos = param.AccountNos.Split(',');
                    foreach (var accNo in accNos)
                    {
                        var accountId = AccountHelper.GetAccountIdFromAccountNo(accNo, dc);
                        if (accountId != null && !accountIds.Contains(accountId.Value))
                        {
                            accountIds.Add(accountId.Value);
                        }
                    }

                    // When none of the numbers resolves, no account filter is applied at all, so
                    // the report covers every account rather than none.
                    if (accountIds.Any())
                    {
                        query = query.Where(ti => accountIds.Contains(ti.Transaction.AccountId.Value));
                    }
                }

                // # List of unit of sales i.e. JobTypes
                if (!string.IsNullOrWhiteSpace(param.SkipJobTypes))
                {
                    // Unit of sale codes are matched exactly as split, with no trimming, so "A, B"
                    // looks for " B".
                    var unitOfSaleCodes = param.SkipJobTypes.Split(',');
                    if (unitOfSaleCodes.Any())
                    {
                        query = query.Where(ti => unitOfSaleCodes.Contains(ti.UnitOfSaleCode));
                    }
                }

                // Product codes are taken from the whole filtered query, not per zone, and sorted;
                // every zone table later gets one column for each of them.
                var productCodes = query.Select(ti => ti.ProductCode).Distinct().OrderBy(ti => ti).ToList();

                // The query runs again here and the rows are grouped in memory by zone code. Month
                // labels use the "MMMM yyyy" format in the current culture; the numeric year and
                // month travel with them because the labels alone would sort alphabetically.
                // Distinct compares the anonymous month objects by value, so each month appears
                // once per zone. Data holds one count per product and month present for that zone.
                var result = query.ToList().Select(ti => new
                {
                    ti.ZoneCode,
                    MonthYear = ti.Transaction.EventTimestamp.Value.ToString("MMMM yyyy"),
                    ti.Transaction.EventTimestamp,
                    ti.ProductCode
                }).GroupBy(g => new { g.ZoneCode }).Select(ti => new
                {
                    ti.Key.ZoneCode,
                    ProductCodes = productCodes,
                    MonthYears = ti.Select(x => new
                    {
                        x.MonthYear,
                        OrderBy1 = x.EventTimestamp.Value.Year,
                        OrderBy2 = x.EventTimestamp.Value.Month
                    }).Distinct(),
                    Data = ti.Select(x => new
                    {
                        x.ProductCode,
                        x.MonthYear
                    }).GroupBy(x => new { x.ProductCode, x.MonthYear }).Select(x => new
                    {
                        x.Key.ProductCode,
                        x.Key.MonthYear,
                        Count = x.Count()
                    })
                });

                var model = new List<TableOut>();
                foreach (var r in result)
                {
                    var table = new TableOut
                    {
                        TableName = r.ZoneCode,
                        RowHeaders = r.MonthYears.Select(x => new RowHeader
                        {
                            Identifier = x.MonthYear,
                            OrderBy1 = x.OrderBy1,
                            OrderBy2 = x.OrderBy2
                        }).ToList(),
                    };

                    // Fills every product and month cell; a pair with no items sums an empty set
                    // to 0. A zone with two items of product A in one month and one of B in
                    // another gets four cells: 2, 0, 0 and 1.
                    foreach (var pc in r.ProductCodes)
                    {
                        foreach (var row in table.RowHeaders)
                        {
                            table.Fields.Add(new FieldData()
                            {
                                ColumnIdentifier = pc,
                                RowIdentifier = row.Identifier,
                                Value = r.Data.Where(x => x.ProductCode == pc && x.MonthYear == row.Identifier).Sum(x => x.Count)
                            });
                        }
                    }

                    model.Add(table);
                }

                // Tables are ordered by zone code, which is the order they appear on the
                // worksheet.
                var ordered = model.OrderBy(a => a.TableName).ToList();

                return ordered;

            }

            /// <summary>
            /// Writes the tables from GetReportData to a worksheet in a new workbook and returns
            /// the MemoryStream it was saved into. Each table takes a title row, a header row, one
            /// row per month, a column totals row and a percentage row, followed by a gap before
            /// the next table.
            /// </summary>
            public static MemoryStream GetXLSStream(SearchParams param, ZalroniaDataContext dc)
            {
                var stream = new MemoryStream();
                var model = GetReportData(param, dc);

                // The package is disposed when the using block ends, after SaveAs has written it
                // to the stream; the stream itself is returned undisposed.
                using (var package = new ExcelPackage())
                {
                    // **********Start - Loop Worksheets**********
                    {
                        // Every zone table shares this one worksheet.
                        var worksheet = package.Workbook.Worksheets.Add("Data");

                        int row = 1; // Row excel starts at 1

                        foreach (var table in model)
                        {
                            var col = 1; // Column excell starts at 1

                            // Zone code as a bold title in column A.
                            worksheet.Cells[row, col].Value = table.TableName;
                            worksheet.Cells[row, col].Style.Font.Bold = true;
                            row++;

                            // Headers
                            // Row Header Column
                            col = 2;
                            // Product headers start in column B, leaving column A for month
                            // labels. ColumnData lists them in the same sorted order used for each
                            // row's fields, so values line up under their headers.
                            foreach (var columnHeader in table.ColumnData)
                            {
                                worksheet.Cells[row, col].Value = columnHeader.ColumnHeader;
                                worksheet.Cells[row, col].Style.Font.Bold = true;
                                worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                                worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                                col++;
                            }

                            // Totals Header
                            worksheet.Cells[row, col].Value = "TOTAL";
                            // The TOTAL header sits in the column just past the last product,
                            // where the loop left col, and gets the same bold grey style as the
                            // product headers.
                            worksheet.Cells[row, col].Style.Font.Bold = true;
                            worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                            worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                            // Data
                            col = 1;
                            row++;
                            // RowData yields months ordered by year then month number.
                            foreach (var r in table.RowData)
                            {

                                // Row Header Column
                                worksheet.Cells[row, col].Value = r.RowHeader;
                                worksheet.Cells[row, col].Style.Font.Bold = true;
                                col++;

                                // Fields
                                foreach (var value in r.Fields)
                                {
                                    worksheet.Cells[row, col].Value = value.Value;
                                    col++;
                                }

                                // Totals
                                worksheet.Cells[row, col].Value = r.Total;
                                // The row total sits in the column after the last product and is
                                // styled like the headers.
                                worksheet.Cells[row, col].Style.Font.Bold = true;
                                worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                                worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                                // Column resets to A and the row advances for the next month.
                                col = 1;
                                row++;
                            }

                            // TOTALS FOR EACH COLUMN...
                            worksheet.Cells[row, col].Value = "TOTAL";
                            // The column totals row starts with a TOTAL label in column A; col was
                            // reset to 1 after the last data row, or is still 1 when there were no
                            // rows.
                            worksheet.Cells[row, col].Style.Font.Bold = true;
                            worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                            worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                            col++;

                            // Column totals in product order, followed by the table's grand total
                            // in the TOTAL column.
                            foreach (var c in table.ColumnData)
                            {
                                worksheet.Cells[row, col].Value = c.Total;
                                worksheet.Cells[row, col].Style.Font.Bold = true;
                                worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                                worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                                col++;
                            }
                            // Grand total for the table, in the same column as the row totals.
                            worksheet.Cells[row, col].Value = table.Total;
                            worksheet.Cells[row, col].Style.Font.Bold = true;
                            worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                            worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                            // PERCENTAGES
                            row++;
                            col = 1;

                            worksheet.Cells[row, col].Value = "%";
                            worksheet.Cells[row, col].Style.Font.Bold = true;
                            worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                            worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                            col++;

                            // Percentages follow the same product order as the headers and totals
                            // above.
                            foreach (var p in table.ColumnData)
                            {
                                // Each product's share of the table total, the whole-number string
                                // from ColumnData.Percentage converted with ToNullInt32.
                                worksheet.Cells[row, col].Value = p.Percentage.ToNullInt32();
                                worksheet.Cells[row, col].Style.Font.Bold = true;
                                worksheet.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                                worksheet.Cells[row, col].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                                col++;
                            }

                            // Skipping three rows leaves two empty rows between this percentage
                            // row and the next table's title.
                            row += 3;
                        }
                    }
                    // **********End - Loop Worksheets**********

                    package.SaveAs(stream);
                }
                return stream;

            }

            /// <summary>
            /// Filters arrive as strings: the dates are parsed with ToNullDateTime, and AccountNos
            /// and SkipJobTypes are comma-separated lists.
            /// </summary>
            public class SearchParams
            {
                public string FromDate { get; set; }
                public string ToDate { get; set; }
                public string ZoneCode { get; set; }
                public string ProductTypeCode { get; set; }
                public string AccountNos { get; set; }
                public string ProductCode { get; set; }
                public string SkipJobTypes { get; set; }
            }

            /// <summary>
            /// One zone's grid. Only TableName, RowHeaders and Fields are stored; column data, row
            /// data and totals are computed from Fields each time they are read.
            /// </summary>
            public class TableOut
            {
                public TableOut()
                {
                    Fields = new List<FieldData>();
                }

                public string TableName { get; set; }
                public List<RowHeader> RowHeaders { get; set; }
                public List<FieldData> Fields { get; set; }

                /// <summary>
                /// Distinct product codes among the fields, sorted.
                /// </summary>
                private List<string> ColumnHeaders
                {
                    get { return Fields.Select(x => x.ColumnIdentifier).Distinct().OrderBy(x => x).ToList(); }
                }

                public List<ColumnData> ColumnData
                {
                    get
                    {
                        // Per-product totals, each carrying the table total so the percentage can
                        // be derived from the ColumnData item alone. With cells A = 2 and B = 1
                        // the totals are 2 and 1 and TableTotal is 3.
                        return ColumnHeaders.Select(x => new ColumnData() { ColumnHeader = x, Total = Fields.Where(f => f.ColumnIdentifier == x).Sum(f => f.Value), TableTotal = Total }).ToList();
                    }
                }

                public List<RowData> RowData
                {
                    get
                    {
                        // Months are ordered by year then month; OrderBy1 and OrderBy2 hold boxed
                        // ints, which the default comparer orders numerically. Each row's fields
                        // are sorted by product code, matching ColumnHeaders.
                        return RowHeaders.OrderBy(x => x.OrderBy1).ThenBy(x => x.OrderBy2).Select(x => new RowData() { RowHeader = x.Identifier, Fields = Fields.Where(f => f.RowIdentifier == x.Identifier).OrderBy(f => f.ColumnIdentifier).ToList() }).ToList();
                    }
                }

                /// <summary>
                /// Sum of every cell in the table.
                /// </summary>
                public int Total
                {
                    get { return Fields.Select(x => x.Value).Sum(); }
                }
            }

            public class RowHeader
            {
                public string Identifier { get; set; }
                /// <summary>
                /// Typed as object but filled with the year and month ints from GetReportData.
                /// </summary>
                public object OrderBy1 { get; set; }
                public object OrderBy2 { get; set; }
            }

            /// <summary>
            /// Sorted cells for one month; Total sums them for the right-hand TOTAL column.
            /// </summary>
            public class RowData
            {
                public string RowHeader { get; set; }
                public int Order1 { get; set; }
                public int Order2 { get; set; }
                public List<FieldData> Fields { get; set; }
                public int Total
                {
                    get { return Fields.Select(x => x.Value).Sum(); }
                }
            }

            public class ColumnData
            {
                public string ColumnHeader { get; set; }
                public int Total { get; set; }
                public int TableTotal { get; set; }

                /// <summary>
                /// Column share of the table as a whole-number percentage string, "0" when either
                /// total is zero, so no division by zero occurs. With totals 2 and 1 out of 3 the
                /// strings are "67" and "33".
                /// </summary>
                public string Percentage {
                    get {
                    return (TableTotal == 0) || (Total == 0) ? "0" : String.Format("{0:0}", ((double)Total / (double)TableTotal) * 100);
                    }
                }
            }

            /// <summary>
            /// One cell: product code as the column, month label as the row, and the item count as
            /// the value.
            /// </summary>
            public class FieldData
            {
                public string ColumnIdentifier { get; set; }
                public string RowIdentifier { get; set; }
                public int Value { get; set; }
            }


            #endregion
        }
    }
}
