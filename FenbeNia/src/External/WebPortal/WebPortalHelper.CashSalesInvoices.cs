/*
 * Copies cash-sale records sent by the web portal into the local database: transaction items, one
 * invoice, and invoice items. Each method finds the local row whose PortalId matches and that is
 * not deleted, creates one if there is none, and overwrites it with the portal values. It submits
 * straight away so the generated Id can be returned. Links to other tables are stored as local
 * Ids, found by looking up the portal's id or code, and are only filled while still empty. Invoice
 * items find their invoice and transaction item by PortalId, so those must be submitted first;
 * each matched transaction item is then marked as invoiced.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using LanbeZo;
using InvoiceItem = Zalronia.DataBase.InvoiceItem;
using TransactionItem = Zalronia.DataBase.TransactionItem;
using ZalroniaStoreDatabase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.UI.WebControls;
using FenbeNia.Invoice;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Upserts every portal transaction item and returns, for each, the portal id paired with
        /// the local row Id and its resolved foreign keys. The response object and image context
        /// parameters are not read here.
        /// </summary>
        private static List<CashSalesPart2ResponseTransactionItem> CreateTransactionItemsForCashSalesPart2(CashSalesPart2 cashSalesPart2, CashSalesPart2Response cashSalesPart2Response, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {

            var result = new List<CashSalesPart2ResponseTransactionItem>();

            foreach (var transactionItem in cashSalesPart2.TransactionItems)
            {
                var insert = false;
                var portalId = transactionItem.TransactionItemId;
                // Only non-deleted rows match, so a row previously marked deleted for this
                // PortalId is ignored and a fresh row is created instead.
                var rec = dc.TransactionItems.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
                if (rec == null)
                {
                    rec = new TransactionItem() { PortalId = portalId, Created = DateTime.Now, CreatedBy = user };
                    insert = true;
                }
                rec.PortalCreated = true;

                // Foreign keys are filled only while still 0, so a value resolved on an earlier
                // call is kept when the portal resends. Example: portal TransactionId 57 matching
                // a local Transaction with PortalId 57 and Id 12 stores 12; with no match,
                // FirstOrDefault yields 0, the field stays 0 and the lookup is retried next time.
                if (transactionItem.TransactionId > 0 && rec.TransactionId == 0)
                {
                    var TransactionId = dc.Transactions.Where(x => x.PortalId == transactionItem.TransactionId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (TransactionId != 0)
                        rec.TransactionId = TransactionId;
                }

                // The activity is resolved by code among non-deleted activity codes, and the code
                // text is stored only when an Id is found. The description below is overwritten on
                // every call.
                if (!string.IsNullOrEmpty(transactionItem.ActivityCode) && rec.ActivityId == 0)
                {
                    var ActivityId = dc.ActivityCodes.Where(x => x.Code == transactionItem.ActivityCode && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (ActivityId != 0)
                    {
                        rec.ActivityId = ActivityId;
                        rec.ActivityCode = transactionItem.ActivityCode;
                    }
                }
                rec.ActivityDescription = transactionItem.ActivityDescription;

                // Area and zone Ids are taken directly from the portal values without a local
                // lookup.
                if (transactionItem.AreaCodeTypeId > 0 && rec.AreaId == 0)
                {
                    rec.AreaId = transactionItem.AreaCodeTypeId;
                    rec.AreaCode = transactionItem.AreaCodeCode;
                }

                rec.AreaDescription = transactionItem.AreaDescription;

                // GetValueOrDefault treats a null EventItemTypeId the same as 0, so both count as
                // unset.
                if (transactionItem.EventItemTypeId > 0 && rec.EventItemTypeId.GetValueOrDefault() == 0)
                {
                    rec.EventItemTypeId = transactionItem.EventItemTypeId;
                }
                rec.EWCCode = transactionItem.EWCCode;
                // Every upsert marks the item TBC; the invoice-item step clears it once an invoice
                // item refers to this row.
                rec.TBC = true;
                rec.Notes = transactionItem.Notes;

                // Outlet, product and product group are matched by code among non-deleted rows. A
                // code with no match leaves the Id unset.
                if (!string.IsNullOrEmpty(transactionItem.OutletCode) && rec.OutletId.GetValueOrDefault() == 0)
                {
                    var OutletId = dc.Outlets.Where(x => x.Code == transactionItem.OutletCode && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (OutletId != 0)
                    {
                        rec.OutletId = OutletId;
                        rec.OutletCode = transactionItem.OutletCode;
                    }
                }
                rec.Outlet = transactionItem.ActivityDescription;

                if (!string.IsNullOrEmpty(transactionItem.ProductCode) && rec.ProductId.GetValueOrDefault() == 0)
                {
                    var ProductId = dc.Products.Where(x => x.Code == transactionItem.ProductCode && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (ProductId > 0)
                    {
                        rec.ProductId = ProductId;
                        rec.ProductCode = transactionItem.ProductCode;
                    }
                }
                rec.ProductDescription = transactionItem.ProductDescription;
                if (!string.IsNullOrEmpty(transactionItem.ProductGroupCode) && rec.ProductGroupId.GetValueOrDefault() == 0)
                {
                    var ProductTypeId = dc.ProductTypes.Where(x => x.Code == transactionItem.ProductGroupCode && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (ProductTypeId != 0)
                    {
                        rec.ProductGroupId = ProductTypeId;
                        rec.ProductGroupCode = transactionItem.ProductGroupCode;
                    }
                }
                rec.ProductGroupDesc = transactionItem.ProductGroupDesc;
                // Prices, quantity and VAT fields are copied as sent; nothing here recomputes
                // TotalPrice from Quantity and UnitPrice.
                rec.ProductPrice = transactionItem.ProductPrice;
                rec.Quantity = transactionItem.Quantity;
                rec.TotalPrice = transactionItem.TotalPrice;
                rec.UnitPrice = transactionItem.UnitPrice;
                rec.UnitOfSaleCode = transactionItem.UnitOfSaleCode;
                rec.UnitOfSaleDescription = transactionItem.UnitOfSaleDescription;
                rec.VatCode = transactionItem.VatCode;
                rec.VatRate = transactionItem.VatRate;
                rec.WasteType = transactionItem.WasteType;

                if (transactionItem.ZalroniaZoneId > 0 && rec.ZoneId == 0)
                {
                    rec.ZoneId = transactionItem.ZalroniaZoneId;
                    rec.ZoneCode = transactionItem.ZoneCode;
                }

                rec.ZoneDescription = transactionItem.ZoneDescription;
                // Deleted comes from the portal, and a row saved as deleted will not be found by
                // the PortalId lookup on the next call.
                rec.Deleted = transactionItem.Deleted;
                // The portal's audit values replace the Created and CreatedBy stamps set when a
                // new row was constructed.
                rec.CreatedBy = transactionItem.CreatedBy;
                rec.Created = transactionItem.Created;
                rec.LastModifiedBy = transactionItem.EditedBy;
                rec.LastModified = transactionItem.LastEdited;



                // The skip order charge is resolved from its portal id, and only a positive local
                // Id is stored.
                if (transactionItem.SkipOrderChargeId > 0 && rec.SkipOrderChargeId.GetValueOrDefault() == 0)
                {
                    var SkipOrderChangeId = dc.SkipOrderCharges.Where(x => x.PortalId == transactionItem.SkipOrderChargeId).Select(x => x.Id).FirstOrDefault();
                    if (SkipOrderChangeId > 0)
                        rec.SkipOrderChargeId = SkipOrderChangeId;
                }

                // The company Id is taken as sent, and its code is fetched through CompanyHelper.
                if (transactionItem.CompanyId > 0 && rec.CompanyId.GetValueOrDefault() == 0)
                {
                    rec.CompanyId = transactionItem.CompanyId;
                    rec.CompanyCode = CompanyHelper.GetCompanyCodeFromId(rec.CompanyId, dc);
                }
            

                if (insert)
                {
                    dc.TransactionItems.InsertOnSubmit(rec);
                }

                // Submitting per item gives rec.Id its generated value before the response is
                // built. If a later item fails, the earlier items have already been submitted.
                dc.SubmitChanges();
                // InvoiceWid reflects whatever InvoiceId the row holds, which is set by the
                // invoice-item step rather than here.
                var resultItem = new CashSalesPart2ResponseTransactionItem() { PortalId = portalId, ZalroniaId = rec.Id, InvoiceWid = rec.InvoiceId, OutletWid = rec.OutletId, ProductWid = rec.ProductId, TransactionWid = rec.TransactionId };
                result.Add(resultItem);
            }


            return result;
        }


        /// <summary>
        /// Upserts the single invoice in the payload, records an invoice run tracker for it, and
        /// returns the local invoice Id, account and document number.
        /// </summary>
        private static CashSalesPart2ResponseInvoice CreateInvoiceForCashSalesPart2(CashSalesPart2 cashSalesPart2, CashSalesPart2Response cashSalesPart2Response, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        { 
            var insert = false;
            var portalId = cashSalesPart2.Invoice.InvoiceId;
            // A missing invoice date falls back to the current time, but only for the tracker
            // values; the invoice row gets the raw, possibly null, date below.
            var invoiceDate = cashSalesPart2.Invoice.InvoiceDate.HasValue ? cashSalesPart2.Invoice.InvoiceDate.Value : DateTime.Now;
            // The company comes from the first transaction item with a positive CompanyId. With
            // none, companyId is null and companyCode stays empty for the tracker and document
            // number.
            var companyId = cashSalesPart2.TransactionItems.FirstOrDefault(ti => ti.CompanyId > 0)?.CompanyId;
            var companyCode = "";
            if (companyId.HasValue)
            {
                companyCode = CompanyHelper.GetCompanyCodeFromId(companyId.Value, dc);
            }
            // A tracker row is created on every call, including when the invoice already exists.
            // Its dates are passed as strings.
            var invoiceRunTracker = InvoiceHelper.CreateInoviceTracker(10, user, invoiceDate.ToString(), invoiceDate.ToString(), "", false, "", invoiceDate.ToString(), companyCode, dc);
            var rec = dc.Invoices.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
            if (rec == null)
            {
                // Only a new invoice gets the authorised flag, the tracker link, a new document
                // number and the company. An existing invoice keeps its DocumentId, TrackerId and
                // company.
                rec = new Zalronia.DataBase.Invoice() { PortalId = portalId, CreatedDate = DateTime.Now, CreatedBy = user, IsAuthorized = true, TrackerId = invoiceRunTracker.Id };
                rec.DocumentId = SettingsHelper.GetNewInvoiceDocId(companyCode, dc);
                if (companyId.HasValue)
                {
                    rec.CompanyId = companyId.Value;
                    rec.CompanyCode = companyCode;
                }
                insert = true;
            }
            rec.PortalCreated = true;

            // The account is resolved from the portal account id among non-deleted accounts and
            // filled only while unset.
            if (cashSalesPart2.Invoice.AccountId > 0 && rec.AccountId.GetValueOrDefault() == 0)
            {
                var accountId = dc.Accounts.Where(x => x.PortalId == cashSalesPart2.Invoice.AccountId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                if (accountId != 0)
                    rec.AccountId = accountId;
            }
            rec.InvoiceDate = cashSalesPart2.Invoice.InvoiceDate;
            rec.IsEmailed = cashSalesPart2.Invoice.IsEmailed;
            rec.IsSetForEmail = cashSalesPart2.Invoice.IsSetForEmail;
            rec.RunType = cashSalesPart2.Invoice.RunType;
            rec.ToDate = cashSalesPart2.Invoice.ToDate;
            rec.TotalGross = cashSalesPart2.Invoice.TotalGross;
            rec.TotalNett = cashSalesPart2.Invoice.TotalNett;
            rec.TotalVat = cashSalesPart2.Invoice.TotalVat;
            rec.VatRate = cashSalesPart2.Invoice.VatRate;
            rec.VatCode = cashSalesPart2.Invoice.VatCode;
            rec.Deleted = cashSalesPart2.Invoice.Deleted;
            // As with transaction items, the portal's created values overwrite those set at
            // construction.
            rec.CreatedBy = cashSalesPart2.Invoice.CreatedBy;
            rec.CreatedDate = cashSalesPart2.Invoice.Created;
            rec.LastModifiedBy = cashSalesPart2.Invoice.EditedBy;
            rec.LastModified = cashSalesPart2.Invoice.LastEdited;
            if (insert)
                dc.Invoices.InsertOnSubmit(rec);

            // The invoice is saved first. The tracker's start and end are then both set to its
            // DocumentId, so the tracker covers this one document, and a second submit saves that
            // change.
            dc.SubmitChanges();
            invoiceRunTracker.InvoiceStartId = rec.DocumentId;
            invoiceRunTracker.InvoiceEndId = rec.DocumentId;
            dc.SubmitChanges();
            var result = new CashSalesPart2ResponseInvoice() { PortalId = portalId, ZalroniaId = rec.Id, AccountWid = rec.AccountId, DocumentId = rec.DocumentId };

            return result;
        }


        /// <summary>
        /// Upserts every portal invoice item, links it to the local invoice and transaction item,
        /// and returns the portal id paired with the local Ids.
        /// </summary>
        private static List<CashSalesPart2ResponseInvoiceItem> CreateInvoiceItemsForCashSalesPart2(CashSalesPart2 cashSalesPart2, CashSalesPart2Response cashSalesPart2Response, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var result = new List<CashSalesPart2ResponseInvoiceItem>();
            foreach (var invoiceItem in cashSalesPart2.InvoiceItems)
            {
                var insert = false;
                var portalId = invoiceItem.InvoiceItemId;
                var rec = dc.InvoiceItems.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
                if (rec == null)
                {
                    rec = new InvoiceItem() { PortalId = portalId, Created = DateTime.Now, CreatedBy = user };
                    insert = true;
                }
                rec.PortalCreated = true;
                rec.AccountName = invoiceItem.AccountName;

                if (invoiceItem.AddressId > 0 && rec.AddressId.GetValueOrDefault() == 0)
                {
                    var AddressId = dc.Addresses.Where(x => x.PortalId == invoiceItem.AddressId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (AddressId != 0)
                        rec.AddressId = AddressId;
                }
                rec.CollectionAddressName = invoiceItem.CollectionAddressName;

                // This finds the invoice only if CreateInvoiceForCashSalesPart2 has already
                // submitted a row with this PortalId; otherwise InvoiceId stays 0.
                if (invoiceItem.InvoiceId > 0 && rec.InvoiceId == 0)
                {
                    var invoiceId = dc.Invoices.Where(x => x.PortalId == invoiceItem.InvoiceId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (invoiceId != 0)
                        rec.InvoiceId = invoiceId;
                }

                // The matched transaction item is moved out of TBC and flagged for invoicing. Its
                // InvoiceId copies rec.InvoiceId, which is 0 if the invoice was not resolved
                // above.
                var transactionItem = dc.TransactionItems.Where(x => x.PortalId == invoiceItem.TransactionItemId && x.Deleted == false).FirstOrDefault();
                if (transactionItem != null)
                {
                    rec.TransactionItemId = transactionItem.Id;
                    transactionItem.TBC = false;
                    transactionItem.CreateInvoice = true;
                    transactionItem.InvoiceId = rec.InvoiceId;
                }

                rec.Notes = invoiceItem.Notes;
                rec.Outlet = invoiceItem.OutletName;
                // The transaction item is read again by its local Id, which may come from this
                // call or from an earlier one. Its OutletId is copied as is, even when null, while
                // company fields are copied only when CompanyId is set.
                var transaction = dc.TransactionItems.Where(x => x.Id == rec.TransactionItemId && x.Deleted == false).FirstOrDefault();
                if (transaction != null)
                {
                    rec.OutletId = transaction.OutletId;
                    if (transaction.CompanyId != null)
                    {
                        rec.CompanyId = transaction.CompanyId;
                        rec.CompanyCode = transaction.CompanyCode;
                    }
                }

                // The product Id comes from ProductHelper and is assigned without a zero check,
                // but only while the row has no product yet.
                if (!string.IsNullOrEmpty(invoiceItem.ProductCode) && rec.ProductId.GetValueOrDefault() == 0)
                {
                    rec.ProductId = ProductHelper.GetProductIdFromCode(invoiceItem.ProductCode, dc);
                    rec.ProductCode = invoiceItem.ProductCode;
                }

                rec.ProductDescription = invoiceItem.ProductDescription;
                rec.Quantity = invoiceItem.Quantity;
                rec.TotalPrice = invoiceItem.TotalPrice;
                rec.UnitOfSaleCode = invoiceItem.UnitOfSaleCode;
                rec.UnitOfSaleDescription = invoiceItem.UnitOfSaleDescription;
                rec.UnitPrice = invoiceItem.UnitPrice;
                rec.UnitPriceOverride = invoiceItem.UnitPriceOverride;
                rec.VatRate = invoiceItem.VatRate;
                rec.Vat = invoiceItem.Vat;
                rec.EventTimestamp = invoiceItem.EventTimestamp;
                rec.WasteType = invoiceItem.WasteType;
                rec.VatCode = invoiceItem.VatCode;
                rec.CollectionAddress1 = invoiceItem.CollectionAddress1;
                rec.CollectionAddress2 = invoiceItem.CollectionAddress2;
                rec.CollectionAddress3 = invoiceItem.CollectionAddress3;
                rec.CollectionTown = invoiceItem.CollectionAddressTown;
                rec.CollectionCounty = invoiceItem.CollectionAddressCounty;
                rec.CollectionPostcode = invoiceItem.CollectionAddressPostcode;
                rec.AccountAddress1 = invoiceItem.AccountAddress1;
                rec.AccountAddress2 = invoiceItem.AccountAddress2;
                rec.AccountAddress3 = invoiceItem.AccountAddress3;
                rec.AccountTown = invoiceItem.AccountAddressTown;
                rec.AccountCounty = invoiceItem.AccountAddressCounty;
                rec.AccountPostcode = invoiceItem.AccountAddressPostcode;
                rec.Deleted = invoiceItem.Deleted;
                if (insert)
                {
                    dc.InvoiceItems.InsertOnSubmit(rec);
                }

                // This submit also saves the flag changes made to the transaction item, because
                // the same context tracks both rows.
                dc.SubmitChanges();

                // The response carries the local Ids after submit, so a new row's generated Id is
                // included.
                var resultItem = new CashSalesPart2ResponseInvoiceItem() { PortalId = portalId, ZalroniaId = rec.Id, AddressWid = rec.AddressId, InvoiceWid = rec.InvoiceId, ProductWid = rec.ProductId, TransactionItemWid = rec.TransactionItemId };
                result.Add(resultItem);
            }

            return result;
        }
    }
}
