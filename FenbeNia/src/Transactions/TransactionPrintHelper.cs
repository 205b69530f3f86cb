/*
 * Builds the data objects that printed tickets are rendered from, starting from a set of optional
 * ids. GetPrintDetails picks one kind of ticket by which id is set: skip, material or weighbridge
 * jobs go to their own helpers, and anything else is built here as a generic transaction ticket.
 * For that generic ticket, GetTransactionDetails finds one Transaction and copies its header,
 * party, signature and photo data into a TransactionOut. It then calls GetTransactionItemDetails
 * for each non-deleted line to fill the item list, including prices with VAT. All lookups share
 * the caller's two data contexts, one for records and one for stored images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Image = System.Drawing.Image;
using TransactionEventType = Zalronia.Core.Transaction.EventType;

namespace FenbeNia.Transactions
{
    public class TransactionPrintHelper : TransactionBase
    {
        /// <summary>
        /// Request ids for a print. Each is nullable and is read only when non-null. Where several
        /// are set, the checks in GetPrintDetails and GetTransactionDetails fix which one wins.
        /// </summary>
        public class PrintParams
        {
            public long? TransactionItemId { get; set; }
            public long? TransactionId { get; set; }
            public long? SkipJobId { get; set; }
            public long? MaterialJobId { get; set; }
            public long? WeighbridgeJobId { get; set; }
            public long? BatchJobId { get; set; }
            /// <summary>
            /// Spelled as it stands; it selects the transaction by its collection and outranks
            /// every other transaction id in GetTransactionDetails.
            /// </summary>
            public long? CollectonId { get; set; }
        }
        
        /// <summary>
        /// Result of GetPrintDetails. Exactly one of the four ticket properties is assigned per
        /// call, so callers tell the ticket kind by which one is non-null.
        /// </summary>
        public class PrintOut
        {
            public TransactionOut Ticket { get; set; }

            public SkipJobHelper.SkipJobDetails SkipTicket { get; set; }

            public MaterialJobHelper.MaterialJobDetails MaterialTicket { get; set; }

            public WeighbridgeHelper.WeighbridgePdfTicket WeighbridgeTicket { get; set; }

        }

        /// <summary>
        /// Flattened, print-ready view of a transaction header with its item lines. Fields stay
        /// null when the transaction or a related record is not found.
        /// </summary>
        public class TransactionOut
        {
            /// <summary>
            /// Both lists start empty, so a ticket with no transaction, no items or no tip-out
            /// images still iterates safely.
            /// </summary>
            public TransactionOut()
            {
                TicketItems = new List<TransactionItemOut>();
                Images = new List<Image>();
            }

            public string TicketNo { get; set; }
            /// <summary>
            /// Short date text in the current culture, or an empty string when the transaction has
            /// no event timestamp; DateTime keeps the raw value.
            /// </summary>
            public string Date { get; set; }
            public DateTime? DateTime { get; set; }
            public string CustOrderNo { get; set; }
            public string OrderCustOrderNo { get; set; }
            public string SicCode { get; set; }
            public string SicCodeDesc { get; set; }
            public string VehicleReg { get; set; }
            public string Driver { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeOffSite { get; set; }

            public string ContactName { get; set; }
            public string ContactTel { get; set; }
            public string Notes { get; set; }
            public string ShortNotes { get; set; }
            public string Directions { get; set; }

            /// <summary>
            /// False when the stored CashSale flag is null.
            /// </summary>
            public bool CashSale { get; set; }

            public string TipTicketNo { get; set; }

            /// <summary>
            /// Taken from the first non-deleted contact on the linked account, not from the
            /// transaction itself.
            /// </summary>
            public string AccountContactName { get; set; }
            public string AccountContactTel { get; set; }

            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AccountAddressName { get; set; }
            public string AccountAddressLine1 { get; set; }
            public string AccountAddressLine2 { get; set; }
            public string AccountAddressLine3 { get; set; }
            public string AccountAddressLine4 { get; set; }
            public string AccountCounty { get; set; }
            public string AccountPostcode { get; set; }

            public string CustomerAddressNo { get; set; }
            public string CustomerAddressName { get; set; }
            public string CustomerAddressLine1 { get; set; }
            public string CustomerAddressLine2 { get; set; }
            public string CustomerAddressLine3 { get; set; }
            public string CustomerAddressLine4 { get; set; }
            public string CustomerCounty { get; set; }
            public string CustomerPostcode { get; set; }

            public string SupplierCode { get; set; }
            public string SupplierName { get; set; }
            public string SupplierAddressLine1 { get; set; }
            public string SupplierAddressLine2 { get; set; }
            public string SupplierAddressLine3 { get; set; }
            public string SupplierCounty { get; set; }
            public string SupplierPostcode { get; set; }
            public string SupplierLicense { get; set; }

            public string HaulierRef { get; set; }
            public string HaulierCode { get; set; }
            public string HaulierName { get; set; }
            public string HaulierAddressLine1 { get; set; }
            public string HaulierAddressLine2 { get; set; }
            public string HaulierAddressLine3 { get; set; }
            public string HaulierCounty { get; set; }
            public string HaulierPostcode { get; set; }
            public string HaulierLicense { get; set; }

            public string TipOutletCode { get; set; }
            public string TipOutletName { get; set; }
            public string TipOutletAddressLine1 { get; set; }
            public string TipOutletAddressLine2 { get; set; }
            public string TipOutletAddressLine3 { get; set; }
            public string TipOutletCounty { get; set; }
            public string TipOutletPostcode { get; set; }
            public string TipOutletWasteLicense { get; set; }
            public string TipOutletLicenseIssuedBy { get; set; }

            /// <summary>
            /// Set only when the request carried a TransactionItemId that matches a non-deleted
            /// item of the transaction; TicketItems always holds every such item.
            /// </summary>
            public TransactionItemOut TicketItem { get; set; }
            public List<TransactionItemOut> TicketItems { get; set; }

            public Image FromOtherSignature { get; set; }
            public string FromOtherSignatureSignedBy { get; set; }
            public Image FromEmployeeSignature { get; set; }
            public string FromEmployeeSignatureSignedBy { get; set; }
            
            public Image ToOtherSignature { get; set; }
            public string ToOtherSignatureSignedBy { get; set; }
            public Image ToEmployeeSignature { get; set; }
            public string ToEmployeeSignatureSignedBy { get; set; }

            /// <summary>
            /// Photo1 and Photo2 come from the batch ticket image store, while TradePhoto1 and
            /// TradePhoto2 come from the trade collection store under the same names.
            /// </summary>
            public byte[] Photo1 { get; set; }
            public byte[] Photo2 { get; set; }

            public byte[] TradePhoto1 { get; set; }
            public byte[] TradePhoto2 { get; set; }

            /// <summary>
            /// Filled only for tip-out transactions that have a batch ticket, with every
            /// non-deleted batch ticket image.
            /// </summary>
            public List<Image> Images { get; set; }
        }

        /// <summary>
        /// Print-ready view of one transaction item with its outlet, weights and priced totals.
        /// </summary>
        public class TransactionItemOut
        {
            public string ProductCode { get; set; }
            public string ProductDesc { get; set; }

            public string WasteTypeCode { get; set; }
            public string WasteTypeDesc { get; set; }

            public string EwcCode { get; set; }
            public string EwcDesc { get; set; }

            public string UnitCode { get; set; }
            public string UnitDesc { get; set; }
            public decimal Quantity { get; set; }
            /// <summary>
            /// Text of the stored nullable quantity. It is empty when the quantity is null, while
            /// Quantity falls back to 0.
            /// </summary>
            public string QuantityString { get; set; }
            public string CustOrderNo { get; set; }
            public string Notes { get; set; }
            public string ItemType { get; set; }

            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public string OutletAddressLine1 { get; set; }
            public string OutletAddressLine2 { get; set; }
            public string OutletAddressLine3 { get; set; }
            public string OutletCounty { get; set; }
            public string OutletPostcode { get; set; }
            public string OutletWasteLicense { get; set; }
            public string OutletLicenseIssuedBy { get; set; }

            public decimal? TareWeight { get; set; }
            public decimal? NetWeight { get; set; }
            public decimal? GrossWeight { get; set; }

            /// <summary>
            /// Net is the stored total price; Vat and Gross are derived from it in
            /// GetTransactionItemDetails.
            /// </summary>
            public decimal? Net { get; set; }

            /// <summary>
            /// Two decimal places in the current culture. For example, 12.5 gives "12.50", and a
            /// null Net formats as an empty string.
            /// </summary>
            public string NetString
            {
                get { return String.Format("{0:F2}", Net); }
            }

            public decimal? Vat { get; set; }

            public string VatString
            {
                get { return String.Format("{0:F2}", Vat); }
               
            }

            public decimal? Gross { get; set; }

            public string GrossString
            {
                get { return String.Format("{0:F2}", Gross); }

            }
        }

        /// <summary>
        /// Chooses the ticket kind in a fixed order: SkipJobId, then MaterialJobId, then
        /// WeighbridgeJobId, and only when all three are null the generic transaction ticket. For
        /// example, a request with both MaterialJobId and TransactionId set returns only
        /// MaterialTicket and ignores TransactionId. The skip job call passes true as its second
        /// argument. Each specialised helper receives both contexts so it can load its own images.
        /// </summary>
        public static PrintOut GetPrintDetails(PrintParams param, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var output = new PrintOut();

            if (param.SkipJobId != null)
            {
                output.SkipTicket = SkipJobHelper.GetSkipJobDetailedByTransaction(param.SkipJobId.Value, true, dc, dcImage);
            }
            else if (param.MaterialJobId != null)
            {
                output.MaterialTicket = MaterialJobHelper.GetMaterialJobDetailedByTransaction(param.MaterialJobId.Value, dc, dcImage);
            }
            else if (param.WeighbridgeJobId != null)
            {
                output.WeighbridgeTicket = WeighbridgeHelper.GetTicketReportFromTransaction(param.WeighbridgeJobId.Value, dc, dcImage);
            }
            else
            {
                output.Ticket = GetTransactionDetails(param, dc, dcImage);
            }

            return output;
        }

        /// <summary>
        /// Resolves one Transaction by the first non-null id in the order CollectonId, BatchJobId,
        /// TransactionItemId, TransactionId. When none is set or nothing is found, it returns an
        /// empty TransactionOut with its lists initialised.
        /// </summary>
        private static TransactionOut GetTransactionDetails(PrintParams param, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            Transaction _trans = null;

            var output = new TransactionOut();

            if (param.CollectonId != null)
            {
                _trans = GetTransactionByCollectionId(param.CollectonId.Value, dc);
            }
            else if (param.BatchJobId != null)
            {
                _trans = GetTransactionByBatchTicketId(param.BatchJobId.Value, dc);
            }
            else if (param.TransactionItemId != null)
            {
                _trans = GetTransactionByTransItemId(param.TransactionItemId.Value, dc);
            }
            else if (param.TransactionId != null)
            {
                // SingleOrDefault yields null when no row has this id and throws when more than
                // one does.
                _trans = dc.Transactions.SingleOrDefault(t => t.Id == param.TransactionId.Value);
            }

            if (_trans != null)
            {
                output.TicketNo = _trans.TicketNo;
                output.Date = _trans.EventTimestamp.HasValue ? _trans.EventTimestamp.Value.ToShortDateString() : "";
                output.DateTime = _trans.EventTimestamp;
                output.CustOrderNo = _trans.CustomerOrderNo;
                output.SicCode = _trans.SicCode;
                // The description is looked up by code through the record context; the code itself
                // is copied unchanged.
                output.SicCodeDesc = SicCodeHelper.GetSicCodeDescriptionFromCode(_trans.SicCode, dc);
                output.VehicleReg = _trans.VehicleReg;
                output.Driver = _trans.VehicleDriver;
                output.TimeOnSite = _trans.TimeOnSite;
                output.TimeOffSite = _trans.TimeOffSite;

                output.HaulierRef = _trans.HaulierRef;

                output.ContactName = _trans.ContactName;
                output.ContactTel = _trans.ContactTel;

                output.CashSale = _trans.CashSale.GetValueOrDefault();

                output.TipTicketNo = _trans.TippTicketNo;

                output.Notes = _trans.Notes;
                output.Directions = _trans.Directions;
                output.ShortNotes = _trans.SmallNotes;
                output.AccountNo = _trans.AccountCode;
                output.AccountName = _trans.AccountName;
                output.AccountAddressName = _trans.AccountAddressName;
                output.AccountAddressLine1 = _trans.AccountAddress1;
                output.AccountAddressLine2 = _trans.AccountAddress2;
                output.AccountAddressLine3 = _trans.AccountAddress3;
                output.AccountAddressLine4 = _trans.AccountAddress4;
                output.AccountCounty = _trans.AccountCounty;
                output.AccountPostcode = _trans.AccountPostcode;

                output.CustomerAddressNo = _trans.CollectionAddressNo;
                output.CustomerAddressName = _trans.CollectionAddressName;
                output.CustomerAddressLine1 = _trans.CollectionAddress1;
                output.CustomerAddressLine2 = _trans.CollectionAddress2;
                output.CustomerAddressLine3 = _trans.CollectionAddress3;
                output.CustomerAddressLine4 = _trans.CollectionAddress4;
                output.CustomerCounty = _trans.CollectionCounty;
                output.CustomerPostcode = _trans.CollectionPostcode;

                // Account contact details are optional: a missing account id, a missing account or
                // no non-deleted contact leaves both fields null.
                if (_trans.AccountId != null)
                {
                    var account = AccountHelper.GetAccountFromAccountId(_trans.AccountId.Value, dc);
                    if (account != null)
                    {
                        var contact = account.Contacts.FirstOrDefault(c => !c.Deleted);
                        if (contact != null)
                        {
                            // Joined with a single space, so a missing first name still yields a
                            // leading space before the surname.
                            output.AccountContactName = contact.FirstName + " " + contact.Surname;
                            // Prefers the mobile number and falls back to the office number only
                            // when the mobile is null or empty.
                            output.AccountContactTel = !string.IsNullOrEmpty(contact.MobileTel) ? contact.MobileTel : contact.OfficeTel;
                        }
                    }
                }

                // The supplier block is filled only when both the id is set and the supplier
                // record is found; otherwise those fields stay null.
                if (_trans.SupplierFromId != null)
                {
                    var supplier = SupplierHelper.GetSupplierFromId(_trans.SupplierFromId.Value, dc);
                    if (supplier != null)
                    {
                        output.SupplierCode = supplier.Code;
                        output.SupplierName = supplier.Name;
                        output.SupplierAddressLine1 = supplier.Address1;
                        output.SupplierAddressLine2 = supplier.Address2;
                        output.SupplierAddressLine3 = supplier.Address3;
                        output.SupplierCounty = supplier.County;
                        output.SupplierPostcode = supplier.Postcode;
                        output.SupplierLicense = supplier.WasteCarriersId;

                    }
                }

                // Hauliers are read through the same supplier lookup as the supplier above. The id
                // is narrowed to int first, and Convert.ToInt32 throws OverflowException for
                // values outside the int range.
                if (_trans.HaulierId != null)
                {
                    var haulier = SupplierHelper.GetSupplierFromId(Convert.ToInt32(_trans.HaulierId.Value), dc);
                    if (haulier != null)
                    {
                        output.HaulierCode = haulier.Code;
                        output.HaulierName = haulier.Name;
                        output.HaulierAddressLine1 = haulier.Address1;
                        output.HaulierAddressLine2 = haulier.Address2;
                        output.HaulierAddressLine3 = haulier.Address3;
                        output.HaulierCounty = haulier.County;
                        output.HaulierPostcode = haulier.Postcode;
                        output.HaulierLicense = haulier.WasteCarriersId;

                    }
                }

                // Tip outlet details come from the outlet record; the license fields map from its
                // WasteCode and LicenseIssuedBy.
                if (_trans.TipOutletId != null)
                {
                    var outlet = OutletHelper.GetOutletFromId(_trans.TipOutletId.Value, dc);
                    if (outlet != null)
                    {
                        output.TipOutletCode = outlet.Code;
                        output.TipOutletName = outlet.Name;
                        output.TipOutletAddressLine1 = outlet.Address1;
                        output.TipOutletAddressLine2 = outlet.Address2;
                        output.TipOutletAddressLine3 = outlet.Address3;
                        output.TipOutletPostcode = outlet.Postcode;
                        output.TipOutletWasteLicense = outlet.WasteCode;
                        output.TipOutletLicenseIssuedBy = outlet.LicenseIssuedBy;
                    }
                }

                // Batch ticket photos are fetched by name from the image context, keyed on the
                // batch ticket id and the BatchTicket store type.
                if (_trans.BatchTicketId != null)
                {
                    output.Photo1 = ImageHelper.GetImage("Photo1", _trans.BatchTicketId, StoreType.BatchTicket, dcImage);
                    output.Photo2 = ImageHelper.GetImage("Photo2", _trans.BatchTicketId, StoreType.BatchTicket, dcImage);
                }

                // Trade photos use the same names as the batch photos but are told apart by the
                // TradeCollection store type and the collection id.
                if (_trans.CollectionId != null)
                {
                    output.TradePhoto1 = ImageHelper.GetImage("Photo1", _trans.CollectionId, StoreType.TradeCollection, dcImage);
                    output.TradePhoto2 = ImageHelper.GetImage("Photo2", _trans.CollectionId, StoreType.TradeCollection, dcImage);
                }

                // The four signatures are turned into Image objects whatever their stored content,
                // and each is paired with its signer text.
                output.FromOtherSignature = ImageHelper.CreateImage(_trans.FromOtherSignature);
                output.FromOtherSignatureSignedBy = _trans.FromOtherSignatureSignedBy;
                output.FromEmployeeSignature = ImageHelper.CreateImage(_trans.FromEmployeeSignature);
                output.FromEmployeeSignatureSignedBy = _trans.FromEmployeeSignatureSignedBy;

                output.ToOtherSignature = ImageHelper.CreateImage(_trans.ToOtherSignature);
                output.ToOtherSignatureSignedBy = _trans.ToOtherSignatureSignedBy;
                output.ToEmployeeSignature = ImageHelper.CreateImage(_trans.ToEmployeeSignature);
                output.ToEmployeeSignatureSignedBy = _trans.ToEmployeeSignatureSignedBy;

                // Only tip-out transactions tied to a batch ticket collect the full image set.
                // Other event types leave Images empty even when a batch ticket exists.
                if (_trans.EventTypeId == (int)TransactionEventType.TipOut && _trans.BatchTicketId != null)
                {
                    // Loads raw image bytes for every non-deleted batch ticket image of this
                    // transaction in one query. No ordering is applied, so the print order follows
                    // whatever the store returns.
                    var images = dcImage.Images.Where(a => !a.Deleted && a.Type == (int)StoreType.BatchTicket && a.LookupId == _trans.BatchTicketId).Select(a => a.ImageData).ToList();
                    if (images != null)
                    {
                        foreach (var imgByte in images)
                        {
                            output.Images.Add(ImageHelper.CreateImage(imgByte));
                        }
                    }
                }


                // Deleted items are dropped here, so they appear in neither TicketItems nor
                // TicketItem.
                var transItem = _trans.TransactionItems.Where(ti => !ti.Deleted);

                if (transItem != null && transItem.Any())
                {
                    foreach (var item in transItem)
                    {
                        // Each item is reloaded by id through GetTransactionItemDetails rather
                        // than mapped from the entity already in hand, so the output reflects what
                        // GetTransactionItemById returns.
                        output.TicketItems.Add(GetTransactionItemDetails(item.Id, dc));

                        // The item lookup by id also works when the transaction was found through
                        // a collection or batch id. TicketItem is then set whenever the requested
                        // item belongs to the transaction.
                        if (param.TransactionItemId != null && param.TransactionItemId.Value == item.Id)
                        {
                            output.TicketItem = GetTransactionItemDetails(item.Id, dc);
                        }

                    }
                }
            }

            return output;
        }
        /// <summary>
        /// Loads a transaction item by id and maps it into a TransactionItemOut, adding the item
        /// type text, VAT-inclusive totals and outlet details. An unknown id returns an output with
        /// every field at its default.
        /// </summary>
        private static TransactionItemOut GetTransactionItemDetails(long transItemId, ZalroniaDataContext dc)
        {
            // Divisor that turns a stored percentage rate into a fraction in the VAT calculation
            // below.
            var maxVatCent = 100;

            var output = new TransactionItemOut();

            var transItem = GetTransactionItemById(transItemId, dc);

            if (transItem != null)
            {
                output.ProductCode = transItem.ProductCode;
                output.ProductDesc = transItem.ProductDescription;
                output.WasteTypeCode = transItem.WasteType;
                output.WasteTypeDesc = transItem.WasteTypeDescription;
                output.EwcCode = transItem.EWCCode;
                // The EWC description is resolved from the code through the record context, as the
                // SIC description is for the header.
                output.EwcDesc = EWCHelper.GetEWCDescriptionFromCode(transItem.EWCCode, dc);
                output.UnitCode = transItem.UnitOfSaleCode;
                output.UnitDesc = transItem.UnitOfSaleDescription;
                output.Quantity = transItem.Quantity.GetValueOrDefault();
                output.QuantityString = Convert.ToString(transItem.Quantity);
                output.TareWeight = transItem.Tareweight;
                output.NetWeight = transItem.Netweight;
                output.GrossWeight = transItem.Grossweight;
                output.CustOrderNo = transItem.CustomerOrderNo;
                output.Notes = transItem.Notes;

                // Requires EventItemTypeId to be set on every item, since .Value throws
                // InvalidOperationException when it is null. The number is cast to ItemType before
                // it is converted to text.
                output.ItemType =
                    TransactionHelper.GetItemTypeAsString((ItemType)transItem.EventItemTypeId.Value);

                output.Net = transItem.TotalPrice;
                // Uses lifted nullable arithmetic, so a null TotalPrice or VatRate makes Vat null,
                // and then Gross null too. For example, a TotalPrice of 50 with a VatRate of 20
                // gives 50 × (20 / 100), so Vat is 10 and Gross below is 60.
                output.Vat = transItem.TotalPrice * (transItem.VatRate / maxVatCent);
                // Gross reuses the Vat just computed, so any change to the VAT formula carries
                // through to it.
                output.Gross = transItem.TotalPrice + output.Vat;

                // Item outlet details are filled only when the item names an outlet and that
                // outlet is found; otherwise the outlet fields stay null.
                if (transItem.OutletId != null)
                {
                    var outlet = OutletHelper.GetOutletFromId(transItem.OutletId.Value, dc);
                    if (outlet != null)
                    {
                        output.OutletCode = outlet.Code;
                        output.OutletName = outlet.Name;
                        output.OutletAddressLine1 = outlet.Address1;
                        output.OutletAddressLine2 = outlet.Address2;
                        output.OutletAddressLine3 = outlet.Address3;
                        output.OutletPostcode = outlet.Postcode;
                        output.OutletWasteLicense = outlet.WasteCode;
                        output.OutletLicenseIssuedBy = outlet.LicenseIssuedBy;

                    }
                }
            }

            return output;
        }
    }
}
