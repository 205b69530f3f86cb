/*
 * Turns stored transaction items into exchange messages for the web portal and hands them to
 * SaveToQue with TargetType.WebPortal. SendTransactionItem loads an item when none is passed and
 * builds a header with a "wid" record. It then does one of two things: it lists every field as a
 * named string record, or it serializes one LanbeZo.TransactionItem, with the components gathered
 * by GetTransactionCompoents, into a single "singledata" record. In field mode the components
 * follow through SendTransactionItemComponents after the item is queued; in single-object mode a
 * component cleardown message is queued first and the components travel inside the serialized
 * object. SendWeighbridgeTransactionJob finds the transaction tied to a weighbridge ticket and
 * passes it to SendTransaction, and both send methods read through the ZalroniaDataContext they
 * are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zalronia.Core.External;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using DataType = Zalronia.Core.External.DataType;
using Transaction = Zalronia.DataBase.Transaction;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Sends the transaction linked to a weighbridge ticket. dcStore is only passed through to
        /// SendTransaction; this method does not read it itself.
        /// </summary>
        public static void SendWeighbridgeTransactionJob(long weighbridgeJobId, bool deleteOnPortal, string wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, Transaction transaction =null)
        {
            // FirstOrDefault takes whichever matching row comes first, since no ordering is
            // applied. If several transactions carry the same ticket id, only that one is handed
            // on.
            var weighbridgeTransaction = dc.Transactions.Where(a => a.WeighbridgeTicketId == weighbridgeJobId).FirstOrDefault();
             // A ticket with no transaction makes the call return without queuing anything and
             // without raising an error.
             if (weighbridgeTransaction != null)
             {
                // The weighbridge job id is forwarded as SendTransaction's first argument,
                // together with the transaction row just found.
                SendTransaction(weighbridgeJobId, deleteOnPortal, wscreatedby, dc, dcStore, weighbridgeTransaction);
             }
        }

        /// <summary>
        /// Queues one transaction item for the portal. Passing transactionItem skips the database
        /// lookup by transactionItemId. useSingleDataObject chooses between the field-per-record
        /// layout and one serialized object. deleteOnPortal marks the item for removal on the
        /// portal even when it is not deleted locally.
        /// </summary>
        public static void SendTransactionItem(long transactionItemId, bool deleteOnPortal, string wscreatedby, bool useSingleDataObject, ZalroniaDataContext dc, TransactionItem transactionItem = null)
        {
             // The lookup only happens when no entity was supplied. A supplied entity is used as
             // is, so its Id, not transactionItemId, becomes the header key, the "wid" value and
             // the queue key.
             if (transactionItem == null)
                 transactionItem = dc.TransactionItems.Where(a => a.Id == transactionItemId).FirstOrDefault();

             // An id with no matching row ends the method quietly: no header, no cleardown and no
             // component messages are queued.
             if (transactionItem != null)
             {
                 // The item id as a string serves both as the header key (converted back to long
                 // just below) and as the queue key passed to SaveToQue at the end. For an item
                 // with Id 42, the header is keyed 42, the "wid" record holds "42" and the queue
                 // key is "42".
                 var send_key_value = transactionItem.Id.ToString();
                 // The header is always DataType.Normal, even for a deletion notice. Removal is
                 // signalled by the "deleted" record, not by the header type.
                 ExchangeItem exchangeItem = CreateHeaderSection(Convert.ToInt64(send_key_value), "transactionitem", DataType.Normal);
                 // The "wid" record is added before the branches split, so every message this
                 // method builds carries it, including a bare deletion notice.
                 exchangeItem.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = transactionItem.Id.ToString() });

                 // The product is fetched once and shared by both branches. Every use goes through
                 // ?., so a missing product, RMC product or concrete grade yields null values
                 // instead of an exception.
                 var product = ProductHelper.cq_GetProduct_ById(transactionItem.ProductId, dc);

                 // Both branches read transactionItem.Transaction for the account code and the tip
                 // ticket number, so the item's Transaction must be reachable here or that member
                 // access throws a NullReferenceException.
                 if (!useSingleDataObject)
                 {
                     // Field-record mode only. An item deleted locally, or one the caller asks to
                     // remove with deleteOnPortal, goes out as a deletion notice instead of its
                     // data. In single-object mode the serialized object is marked deleted
                     // when the item is deleted or deleteOnPortal is set.
                     if (!transactionItem.Deleted && !deleteOnPortal)
                     {
                         // Each field becomes one name/value pair under a fixed lowercase name.
                         // Non-string values go through GetString or Convert.ToString, and the two
                         // signatures go into ImageDataField rather than Value. The account code
                         // and tip ticket number come from the parent transaction; the concrete
                         // grade and extra description come from the product. The "deleted" record
                         // in this list always carries false, because only items with Deleted
                         // false and deleteOnPortal false reach this branch.
                         exchangeItem.Items.AddRange( new List<ExchangeRecordItem>
                             {
                                 new ExchangeRecordItem() { Name = "acccode", Value = transactionItem.Transaction.AccountCode},
                                 new ExchangeRecordItem() { Name = "transwid", Value = transactionItem.TransactionId.ToString() },
                                 new ExchangeRecordItem() { Name = "created", Value = GetString(transactionItem.Created) },
                                 new ExchangeRecordItem() { Name = "createdby", Value = transactionItem.CreatedBy },
                                 new ExchangeRecordItem() { Name = "eventitemtypeid", Value = GetString(transactionItem.EventItemTypeId) },
                                 new ExchangeRecordItem() { Name = "productcode", Value = transactionItem.ProductCode },
                                 new ExchangeRecordItem() { Name = "productdescription", Value = transactionItem.ProductDescription },
                                 new ExchangeRecordItem() { Name = "productcapacity", Value = GetString(transactionItem.ProductCapacity) },
                                 new ExchangeRecordItem() { Name = "containedinproductcode", Value = transactionItem.ContainedInProductCode },
                                 new ExchangeRecordItem() { Name = "containedinproductdescription", Value = transactionItem.ContainedInProductDescription },
                                 new ExchangeRecordItem() { Name = "quantity", Value = GetString(transactionItem.Quantity) },
                                 new ExchangeRecordItem() { Name = "unitprice", Value = GetString(transactionItem.UnitPrice) },
                                 new ExchangeRecordItem() { Name = "unitpriceoverride", Value = GetString(transactionItem.UnitPriceOverride) },
                                 new ExchangeRecordItem() { Name = "chunitprice", Value = GetString(transactionItem.CHUnitPrice) },
                                 new ExchangeRecordItem() { Name = "totalprice", Value = GetString(transactionItem.TotalPrice) },
                                 new ExchangeRecordItem() { Name = "wastetype", Value = transactionItem.WasteType }, 
                                 new ExchangeRecordItem() { Name = "wastetypedescription", Value = transactionItem.WasteTypeDescription },
                                 new ExchangeRecordItem() { Name = "unitofsalecode", Value = transactionItem.UnitOfSaleCode },
                                 new ExchangeRecordItem() { Name = "unitofsaledescription", Value = transactionItem.UnitOfSaleDescription },
                                 new ExchangeRecordItem() { Name = "outletwid", Value = GetString(transactionItem.OutletId) },
                                 new ExchangeRecordItem() { Name = "outletcode", Value = transactionItem.OutletCode },
                                 new ExchangeRecordItem() { Name = "outlet", Value = transactionItem.Outlet },
                                 new ExchangeRecordItem() { Name = "productid", Value = GetString(transactionItem.ProductId) },
                                 new ExchangeRecordItem() { Name = "grossweight", Value = GetString(transactionItem.Grossweight) },
                                 new ExchangeRecordItem() { Name = "tareweight", Value = GetString(transactionItem.Tareweight) },
                                 new ExchangeRecordItem() { Name = "netweight", Value = GetString(transactionItem.Netweight) },
                                 new ExchangeRecordItem() { Name = "zonecode", Value = transactionItem.ZoneCode },
                                 new ExchangeRecordItem() { Name = "zonedescription", Value = transactionItem.ZoneDescription },
                                 new ExchangeRecordItem() { Name = "areacode", Value = transactionItem.AreaCode },
                                 new ExchangeRecordItem() { Name = "areadescription", Value = transactionItem.AreaDescription },
                                 new ExchangeRecordItem() { Name = "volume", Value = GetString(transactionItem.Volume) },
                                 new ExchangeRecordItem() { Name = "quality", Value = transactionItem.Quality },
                                 new ExchangeRecordItem() { Name = "tonnes", Value = GetString(transactionItem.Tonnes) },
                                 new ExchangeRecordItem() { Name = "invoiceid", Value = GetString(transactionItem.InvoiceId) },
                                 new ExchangeRecordItem() { Name = "vatcode", Value = transactionItem.VatCode },
                                 new ExchangeRecordItem() { Name = "vatrate", Value = GetString(transactionItem.VatRate) },
                                 new ExchangeRecordItem() { Name = "taxcode", Value = transactionItem.TaxCode },
                                 new ExchangeRecordItem() { Name = "taxrate", Value = GetString(transactionItem.TaxRate) },
                                 new ExchangeRecordItem() { Name = "tax", Value = GetString(transactionItem.Tax) },
                                 new ExchangeRecordItem() { Name = "taxliable", Value = GetString(transactionItem.TaxLiable) },
                                 new ExchangeRecordItem() { Name = "taxinclusive", Value = GetString(transactionItem.TaxInclusive) },
                                 new ExchangeRecordItem() { Name = "haulsellprice", Value = GetString(transactionItem.HaulSellPrice) },
                                 new ExchangeRecordItem() { Name = "notes", Value = transactionItem.Notes },
                                 new ExchangeRecordItem() { Name = "lastmodified", Value = GetString(transactionItem.LastModified) },
                                 new ExchangeRecordItem() { Name = "lastmodifiedby", Value = transactionItem.LastModifiedBy },
                                 new ExchangeRecordItem() { Name = "deleted", Value = GetString(transactionItem.Deleted) },
                                 new ExchangeRecordItem() { Name = "tippnett", Value = GetString(transactionItem.TippNett) },
                                 new ExchangeRecordItem() { Name = "ewccode", Value = GetString(transactionItem.EWCCode) },
                                 new ExchangeRecordItem() { Name = "createinvoice", Value = GetString(transactionItem.CreateInvoice) },
                                 new ExchangeRecordItem() { Name = "locationcode", Value = transactionItem.LocationCode },
                                 new ExchangeRecordItem() { Name = "locationdescription", Value = transactionItem.LocationDescription },
                                 new ExchangeRecordItem() { Name = "activitycode", Value = transactionItem.ActivityCode },
                                 new ExchangeRecordItem() { Name = "activitydescription", Value = transactionItem.ActivityDescription },
                                 new ExchangeRecordItem() { Name = "signature1", ImageDataField = transactionItem.Signature1 },
                                 new ExchangeRecordItem() { Name = "signature2", ImageDataField = transactionItem.Signature2 },
                                 new ExchangeRecordItem() { Name = "signature1signedby", Value = transactionItem.Signature1SignedBy },
                                 new ExchangeRecordItem() { Name = "signature2signedby", Value = transactionItem.Signature2SignedBy },
                                 new ExchangeRecordItem() { Name = "quantityrequired", Value = GetString(transactionItem.QuantityRequired) },
                                 new ExchangeRecordItem() { Name = "taredatetime", Value = GetString(transactionItem.TareDateTime) },
                                 new ExchangeRecordItem() { Name = "grossdatetime", Value = GetString(transactionItem.GrossDateTime) },
                                 new ExchangeRecordItem() { Name = "taretype", Value = transactionItem.TareType },
                                 new ExchangeRecordItem() { Name = "grosstype", Value = transactionItem.GrossType },
                                 new ExchangeRecordItem() { Name = "credittransactionitemid", Value = GetString(transactionItem.CreditTransactionItemId) },
                                 new ExchangeRecordItem() { Name = "haulbuyunit", Value = GetString(transactionItem.HaulBuyUnit) },
                                 new ExchangeRecordItem() { Name = "haulbuyunitprice", Value = GetString(transactionItem.HaulBuyUnitPrice) },
                                 new ExchangeRecordItem() { Name = "haulbuyprice", Value = GetString(transactionItem.HaulBuyPrice) },
                                 new ExchangeRecordItem() { Name = "haulsellunitprice", Value = GetString(transactionItem.HaulSellUnitPrice) },
                                 new ExchangeRecordItem() { Name = "productprice", Value = GetString(transactionItem.ProductPrice) },
                                 new ExchangeRecordItem() { Name = "priceperunitmodifiedatweighbridge", Value = GetString(transactionItem.PricePerUnitModifiedAtWeighbridge) },
                                 new ExchangeRecordItem() { Name = "analysis1", Value = transactionItem.Analysis1 },
                                 new ExchangeRecordItem() { Name = "analysis2", Value = transactionItem.Analysis2 },
                                 new ExchangeRecordItem() { Name = "analysis3", Value = transactionItem.Analysis3 },
                                 new ExchangeRecordItem() { Name = "minmaxpriceadjusted", Value = GetString(transactionItem.MinMaxPriceAdjusted) },
                                 new ExchangeRecordItem() { Name = "tbc", Value = GetString(transactionItem.TBC) },
                                 new ExchangeRecordItem() { Name = "handheldcalcprices", Value = GetString(transactionItem.HandheldCalcPrices) },
                                 new ExchangeRecordItem() { Name = "productgroupcode", Value = transactionItem.ProductGroupCode },
                                 new ExchangeRecordItem() { Name = "productgroupdesc", Value = transactionItem.ProductGroupDesc },
                                 new ExchangeRecordItem() { Name = "haulsellunit", Value = GetString(transactionItem.HaulSellUnit) },
                                 new ExchangeRecordItem() { Name = "tippticketno", Value = transactionItem.Transaction.TippTicketNo },
                                 new ExchangeRecordItem() { Name = "skipdeliveredno", Value = transactionItem.SkipDeliveredNo },
                                 new ExchangeRecordItem() { Name = "skipcollectedno", Value = transactionItem.SkipCollectedNo },
                                 new ExchangeRecordItem() { Name = "haulierselfbilleddocid", Value = GetString(transactionItem.HaulierSelfBilledDocId) },
                                 new ExchangeRecordItem() { Name = "isproductexchange", Value = GetString(transactionItem.IsProductExchange) },
                                 new ExchangeRecordItem() { Name = "grosstallyno", Value = transactionItem.GrossTallyNo },
                                 new ExchangeRecordItem() { Name = "taretallyno", Value = transactionItem.TareTallyNo },
                                 new ExchangeRecordItem() { Name = "rmcmixtypecode", Value = transactionItem.RMCMixTypeCode },
                                 new ExchangeRecordItem() { Name = "rmcmixtypedescription", Value = transactionItem.RMCMixTypeDescription },
                                 new ExchangeRecordItem() { Name = "rmcaggregatesizecode", Value = transactionItem.RMCAggregateSizeCode },
                                 new ExchangeRecordItem() { Name = "rmcaggregatesizedescription", Value = transactionItem.RMCAggregateSizeDescription },
                                 new ExchangeRecordItem() { Name = "rmcminimumcemcontent", Value = Convert.ToString(transactionItem.RMCMinimumCemContent) },
                                 new ExchangeRecordItem() { Name = "rmcslumpcode", Value = transactionItem.RMCSlumpCode },
                                 new ExchangeRecordItem() { Name = "rmcbatchbookref", Value = transactionItem.RMCBatchBookRef },
                                 new ExchangeRecordItem() { Name = "rmccementtypecode", Value = transactionItem.RMCCementTypeCode },
                                 new ExchangeRecordItem() { Name = "rmccementrypedescription", Value = transactionItem.RMCCementTypeDescription },
                                 new ExchangeRecordItem() { Name = "rmcclasscode", Value = transactionItem.RMCClassCode },
                                 new ExchangeRecordItem() {Name = "tonnageovertns", Value = transactionItem.TonnageOverTNS.ToString()},
                                 new ExchangeRecordItem() {Name = "companyid", Value = Convert.ToString(transactionItem.CompanyId)},
                                 new ExchangeRecordItem() {Name = "companycode", Value = transactionItem.CompanyCode},
                                 new ExchangeRecordItem() { Name = "customerorderno",Value = transactionItem.CustomerOrderNo },
                                 new ExchangeRecordItem() { Name = "originaltransactionitemid",Value=GetString(transactionItem.OriginalTransactionItemId)},
                                 new ExchangeRecordItem() { Name = "originalunitprice", Value= GetString(transactionItem.OriginalUnitPrice) },
                                 new ExchangeRecordItem() { Name = "licenseno", Value= transactionItem.LicenseNo},
                                 new ExchangeRecordItem() { Name = "licensendesc", Value = transactionItem.LicenseDescription},
                                 new ExchangeRecordItem() { Name = "tonnagemin", Value = Convert.ToString(transactionItem.TonnageMin) },
                                 new ExchangeRecordItem() { Name = "tonnagemax", Value = Convert.ToString(transactionItem.TonnageMax) },
                                 new ExchangeRecordItem() { Name = "minprice", Value = Convert.ToString(transactionItem.MinPrice) },
                                 new ExchangeRecordItem() { Name = "maxprice", Value = Convert.ToString(transactionItem.MaxPrice) },
                                 new ExchangeRecordItem() { Name = "rmcaggregatetypecode", Value = transactionItem.RMCAggregateTypeCode},
                                 new ExchangeRecordItem() { Name = "rmcmaxwcratio", Value = transactionItem.RMCMaxWCRatio},
                                 new ExchangeRecordItem() { Name = "rmcaggregatetypedescription", Value = transactionItem.RMCAggregateTypeDescription },
                                 new ExchangeRecordItem() { Name = "rmcslumpdescription", Value = transactionItem.RMCSlumpDescription },
                                 new ExchangeRecordItem() { Name = "rmcslumpvalue", Value = GetString(transactionItem.RMCSlumpValue) },
                                 new ExchangeRecordItem() { Name = "permitexpiry", Value = GetString(transactionItem.PermitExpiry) },
                                 new ExchangeRecordItem() { Name = "permitref", Value = transactionItem.PermitRef },
                                 new ExchangeRecordItem() { Name = "tippunitofsalecode", Value = transactionItem.TippUnitOfSaleCode },
                                 new ExchangeRecordItem() { Name = "tippunitofsaledescription", Value = transactionItem.TippUnitOfSaleDescription },
                                 new ExchangeRecordItem() { Name = "rmcconcretegradecode", Value = product?.RMCProduct?.RMCConcreteGrade?.Code },
                                 new ExchangeRecordItem() { Name = "rmcconcretegradedescription", Value = product?.RMCProduct?.RMCConcreteGrade?.Description },
                                 new ExchangeRecordItem() { Name = "creditedquantity", Value = Convert.ToString(transactionItem.CreditedQuantity) },
                                 new ExchangeRecordItem() { Name = "productpricebuyorsell", Value = Convert.ToString(transactionItem.ProductPriceBuyOrSell) },
                                 new ExchangeRecordItem() { Name = "createinvoicepurchase", Value = Convert.ToString(transactionItem.CreateInvoicePurchase) },
                                 new ExchangeRecordItem() { Name = "totalproductprice", Value = Convert.ToString(transactionItem.TotalProductPrice) },
                                 new ExchangeRecordItem() { Name = "productextradescription", Value = Convert.ToString(product?.ExtraDescription)}
                             });
                     }
                     else
                     {
                         // Only "wid" and this flag are sent, so a deletion notice carries no
                         // field data; true.ToString() gives "True". For example, an item with
                         // Deleted false but deleteOnPortal true still lands here.
                         exchangeItem.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = true.ToString() });
                     }
                 }
                 else
                 {
                     // The capitalised local TransactionItem is the LanbeZo object that gets
                     // serialized; the lowercase transactionItem is the database row it copies
                     // from. Deleted is forced to true when deleteOnPortal is set and copied
                     // otherwise, so unlike field mode a deletion still carries the full data. For
                     // example, Deleted false with deleteOnPortal true serializes Deleted = true
                     // with every other field filled.
                     LanbeZo.TransactionItem TransactionItem = new LanbeZo.TransactionItem
                     {
                         AccountCode = transactionItem.Transaction.AccountCode,
                         TransactionId = transactionItem.TransactionId,
                         TransactionItemId = transactionItem.Id,
                         Created = transactionItem.Created,
                         CreatedBy = transactionItem.CreatedBy,
                         EventItemTypeId = transactionItem.EventItemTypeId,
                         ProductCode = transactionItem.ProductCode,
                         ProductDescription = transactionItem.ProductDescription,
                         ProductCapacity = transactionItem.ProductCapacity,
                         ContainedInProductCode = transactionItem.ContainedInProductCode,
                         ContainedInProductDescription = transactionItem.ContainedInProductDescription,
                         Quantity = transactionItem.Quantity,
                         UnitPrice = transactionItem.UnitPrice,
                         UnitPriceOverride = transactionItem.UnitPriceOverride,
                         CHUnitPrice = transactionItem.CHUnitPrice,
                         TotalPrice = transactionItem.TotalPrice,
                         WasteType = transactionItem.WasteType,
                         WasteTypeDescription = transactionItem.WasteTypeDescription,
                         UnitOfSaleCode = transactionItem.UnitOfSaleCode,
                         UnitOfSaleDescription = transactionItem.UnitOfSaleDescription,
                         OutletId = transactionItem.OutletId,
                         OutletCode = transactionItem.OutletCode,
                         Outlet = transactionItem.Outlet,
                         ProductId = transactionItem.ProductId,
                         Grossweight = transactionItem.Grossweight,
                         Tareweight = transactionItem.Tareweight,
                         Netweight = transactionItem.Netweight,
                         ZoneCode = transactionItem.ZoneCode,
                         ZoneDescription = transactionItem.ZoneDescription,
                         AreaCode = transactionItem.AreaCode,
                         AreaDescription = transactionItem.AreaDescription,
                         Volume = transactionItem.Volume,
                         Quality = transactionItem.Quality,
                         Tonnes = transactionItem.Tonnes,
                         InvoiceId = transactionItem.InvoiceId,
                         VatCode = transactionItem.VatCode,
                         VatRate = transactionItem.VatRate,
                         TaxCode = transactionItem.TaxCode,
                         TaxRate = transactionItem.TaxRate,
                         Tax = transactionItem.Tax,
                         TaxLiable = transactionItem.TaxLiable,
                         TaxInclusive = transactionItem.TaxInclusive,
                         HaulSellPrice = transactionItem.HaulSellPrice,
                         Notes = transactionItem.Notes,
                         LastModified = transactionItem.LastModified,
                         LastModifiedBy = transactionItem.LastModifiedBy,
                         Deleted = deleteOnPortal ? true : transactionItem.Deleted,
                         TippNett = transactionItem.TippNett,
                         EWCCode = transactionItem.EWCCode,
                         CreateInvoice = transactionItem.CreateInvoice,
                         LocationCode = transactionItem.LocationCode,
                         LocationDescription = transactionItem.LocationDescription,
                         ActivityCode = transactionItem.ActivityCode,
                         ActivityDescription = transactionItem.ActivityDescription,
                         Signature1 = transactionItem.Signature1,
                         Signature2 = transactionItem.Signature2,
                         Signature1SignedBy = transactionItem.Signature1SignedBy,
                         Signature2SignedBy = transactionItem.Signature2SignedBy,
                         QuantityRequired = transactionItem.QuantityRequired,
                         TareDateTime = transactionItem.TareDateTime,
                         GrossDateTime = transactionItem.GrossDateTime,
                         TareType = transactionItem.TareType,
                         GrossType = transactionItem.GrossType,
                         CreditTransactionItemId = transactionItem.CreditTransactionItemId,
                         HaulBuyUnit = transactionItem.HaulBuyUnit,
                         HaulBuyUnitPrice = transactionItem.HaulBuyUnitPrice,
                         HaulBuyPrice = transactionItem.HaulBuyPrice,
                         HaulSellUnitPrice = transactionItem.HaulSellUnitPrice,
                         ProductPrice = transactionItem.ProductPrice,
                         PricePerUnitModifiedAtWeighbridge = transactionItem.PricePerUnitModifiedAtWeighbridge,
                         Analysis1 = transactionItem.Analysis1,
                         Analysis2 = transactionItem.Analysis2,
                         Analysis3 = transactionItem.Analysis3,
                         MinMaxPriceAdjusted = transactionItem.MinMaxPriceAdjusted,
                         TBC = transactionItem.TBC,
                         HandheldCalcPrices = transactionItem.HandheldCalcPrices,
                         ProductGroupCode = transactionItem.ProductGroupCode,
                         ProductGroupDesc = transactionItem.ProductGroupDesc,
                         HaulSellUnit = transactionItem.HaulSellUnit,
                         TippTicketNo = transactionItem.Transaction.TippTicketNo,
                         SkipDeliveredNo = transactionItem.SkipDeliveredNo,
                         SkipCollectedNo = transactionItem.SkipCollectedNo,
                         HaulierSelfBilledDocId = transactionItem.HaulierSelfBilledDocId,
                         IsProductExchange = transactionItem.IsProductExchange,
                         GrossTallyNo = transactionItem.GrossTallyNo,
                         TareTallyNo = transactionItem.TareTallyNo,
                         RMCMixTypeCode = transactionItem.RMCMixTypeCode,
                         RMCMixTypeDescription = transactionItem.RMCMixTypeDescription,
                         RMCAggregateSizeCode = transactionItem.RMCAggregateSizeCode,
                         RMCAggregateSizeDescription = transactionItem.RMCAggregateSizeDescription,
                         RMCMinimumCemContent = transactionItem.RMCMinimumCemContent,
                         RMCSlumpCode = transactionItem.RMCSlumpCode,
                         RMCBatchBookRef = transactionItem.RMCBatchBookRef,
                         RMCCementTypeCode = transactionItem.RMCCementTypeCode,
                         RMCCementTypeDescription = transactionItem.RMCCementTypeDescription,
                         RMCClassCode = transactionItem.RMCClassCode,
                         TonnageOverTNS = transactionItem.TonnageOverTNS,
                         CompanyId = transactionItem.CompanyId,
                         CompanyCode = transactionItem.CompanyCode,
                         CustomerOrderNo = transactionItem.CustomerOrderNo,
                         OriginalTransactionItemId = transactionItem.OriginalTransactionItemId,
                         OriginalUnitPrice = transactionItem.OriginalUnitPrice,
                         LicenseNo = transactionItem.LicenseNo,
                         LicenseDescription = transactionItem.LicenseDescription,
                         TonnageMin = transactionItem.TonnageMin,
                         TonnageMax = transactionItem.TonnageMax,
                         MinPrice = transactionItem.MinPrice,
                         MaxPrice = transactionItem.MaxPrice,
                         RMCAggregateTypeCode=transactionItem.RMCAggregateTypeCode,
                         RMCMaxWCRatio= transactionItem.RMCMaxWCRatio,
                         RMCAggregateTypeDescription = transactionItem.RMCAggregateTypeDescription,
                         RMCSlumpDescription = transactionItem.RMCSlumpDescription,
                         RMCSlumpValue = transactionItem.RMCSlumpValue,
                         PermitExpiry = transactionItem.PermitExpiry,
                         PermitRef = transactionItem.PermitRef,
                         TippUnitOfSaleCode = transactionItem.TippUnitOfSaleCode,
                         TippUnitOfSaleDescription = transactionItem.TippUnitOfSaleDescription,
                         RMCConcreteGradeCode = product?.RMCProduct?.RMCConcreteGrade?.Code,
                         RMCConcreteGradeDescription = product?.RMCProduct?.RMCConcreteGrade?.Description,
                         CreditedQuantity = transactionItem.CreditedQuantity,
                         ProductExtraDescription= product?.ExtraDescription
                     };

                     // A cleardown message of type "transactionitemcomponentcleardown" is built
                     // with header key 0 rather than the item id. It is queued before the item
                     // message below, and the item's fresh component list is attached to the
                     // serialized object only afterwards.
                     ExchangeItem exchangeComponentItem = CreateHeaderSection(0, "transactionitemcomponentcleardown", DataType.Normal);
                     // Its "wid" holds the transactionItemId argument, whereas the item message
                     // uses transactionItem.Id. The two are equal whenever the item was looked up
                     // from that id.
                     exchangeComponentItem.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = transactionItemId.ToString() });
                     // This is queued with key "0" and ahead of the item itself. Within this call,
                     // the cleardown therefore sits in the queue before the message that carries
                     // the new component list.
                     SaveToQue(TargetType.WebPortal, exchangeComponentItem, "0", wscreatedby, dc);


                     // All component rows stored for the item, including those flagged deleted, go
                     // inside the serialized object. This is why no separate component messages
                     // are sent in this mode.
                     TransactionItem.TransactionItemComponents = GetTransactionCompoents(transactionItem.Id, dc);//Transfer the transaction item components

                     // These three values are set after the initializer rather than inside it.
                     // They still reach the portal like every other field, because serialization
                     // only happens at the next step.
                     TransactionItem.ProductPriceBuyOrSell = transactionItem.ProductPriceBuyOrSell;
                     TransactionItem.CreateInvoicePurchase = transactionItem.CreateInvoicePurchase;
                     TransactionItem.TotalProductPrice = transactionItem.TotalProductPrice;

                     // SerializationHelper.ConvertClassToString turns the whole object, components
                     // included, into one string. Together with "wid", it makes up the item
                     // message's records.
                     exchangeItem.Items.Add(new ExchangeRecordItem() {Name = "singledata", Value = SerializationHelper.ConvertClassToString(TransactionItem)});
                 }

                 // A single queue call serves both modes, keyed by the item id string. In
                 // single-object mode this runs after the cleardown has already been queued.
                 SaveToQue(TargetType.WebPortal, exchangeItem, send_key_value.ToString(), wscreatedby, dc);
                 // Components are sent separately only in field mode, after the item message. This
                 // also happens when the item went out as a bare deletion notice.
                 if (!useSingleDataObject)
                 {
                     // useSingleDataObject is always false at this point, so
                     // SendTransactionItemComponents receives the field-record setting.
                     SendTransactionItemComponents(transactionItem.Id, wscreatedby, useSingleDataObject, dc);
                 }
             }
        }

        /// <summary>
        /// Copies every component row of one transaction item into the LanbeZo container used for
        /// serialization. transactionId is compared with TransactionItemId, so it takes a
        /// transaction item id; SendTransactionItem passes transactionItem.Id.
        /// </summary>
        private static LanbeZo.TransactionItemComponents GetTransactionCompoents(long transactionId, ZalroniaDataContext dc)
        {
            // A new container is created on each call, so repeated sends never share or append to
            // an earlier component list.
            LanbeZo.TransactionItemComponents TransactionItemComponents = new LanbeZo.TransactionItemComponents();


            // The query has no Deleted filter and no ordering. Deleted components are included
            // with their flag set, and the list follows whatever order the database returns.
            List<TransactionItemComponent> lstTransactionItemComponents = dc.TransactionItemComponents.Where(a => a.TransactionItemId == transactionId).ToList();
            // An item with no component rows skips this loop, and the method returns the container
            // with nothing added rather than null.
            foreach (TransactionItemComponent transactionItemComponent in lstTransactionItemComponents)
            {
                // Each row maps to a fresh Component with lowercase member names. wid is the
                // component's own id and transitemwid is its parent item id.
                LanbeZo.TransactionItemComponents.Component component = new LanbeZo.TransactionItemComponents.Component();
                component.wid = transactionItemComponent.Id;
                // The Deleted flag is copied as is, so deleted components travel as flagged
                // entries instead of being left out of the list.
                component.Deleted = transactionItemComponent.Deleted;
                component.transitemwid = transactionItemComponent.TransactionItemId;
                component.productwid = transactionItemComponent.ProductId;
                component.name = transactionItemComponent.Name;
                component.description = transactionItemComponent.Description;
                component.unitofsalecode = transactionItemComponent.UnitOfSaleCode;
                component.unitofsaledescription = transactionItemComponent.UnitOfSaleDescription;
                component.valueof = transactionItemComponent.ValueOf;
                component.quantity = transactionItemComponent.Quantity;
                component.cost = transactionItemComponent.Cost;
                component.sell = transactionItemComponent.Sell;
                component.calculated = transactionItemComponent.Calculated;
                component.recyle = transactionItemComponent.Recyle;
                component.recycledpercentage = transactionItemComponent.RecycledPercentage;
                component.recycledamount = transactionItemComponent.RecycledAmount;
                component.energyrecovered = transactionItemComponent.EnergyRecovered;
                component.energyrecoveredpercentage = transactionItemComponent.EnergyRecoveredPercentage;
                component.energyrecoveredamount = transactionItemComponent.EnergyRecoveredAmount;
                component.landfilledamount = transactionItemComponent.LandfilledAmount;
                // Components are appended one per row in query order, so the serialized list
                // mirrors the rows read above.
                TransactionItemComponents.Components.Add(component);
            }
            // The container goes back to SendTransactionItem, which stores it on the serialized
            // object; nothing is queued or saved here.
            return TransactionItemComponents;
        }
    }
}
