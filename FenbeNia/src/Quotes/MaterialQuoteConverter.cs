/*
 * Turns accepted quote items into material order records through the shared data context.
 * CreateMaterialOrderFromQuote builds a new order from the quote header and the first item, then
 * adds one order item per quote item. It also rebuilds any parent links between those items and
 * may push the order to the web portal. CreateMaterialOrderItemFromQuote appends items to an order
 * that already exists and sends each item to the portal on its own. Both paths flag every quote
 * item as converted, work out haulage totals with CalculateHaulageTotal, and finish by writing a
 * change log entry that lists the converted quote item ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.External.WebPortal;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia.Quotes
{
    class MaterialQuoteConverter
    {
        /// <summary>
        /// Creates and saves a new material order for the quote, then saves each item and links
        /// parents to children. The contact, address, zone, notes and reference fields come from
        /// the quote. The supplier, haulier and customer order number come from the first item
        /// only, so callers should put the item that should drive those fields first.
        /// </summary>
        public static MaterialOrder CreateMaterialOrderFromQuote(Quote materialQuote, List<QuoteItem> itemsToConvert, string userName, ZalroniaDataContext dc)
        {
            if (itemsToConvert.Count == 0)
            {
                // An empty list is rejected before anything is written, so no order header is
                // saved without items.
                throw new Exception("There are no items to convert.");
            }

            // The list is known to be non-empty here, so masterItem is never null.
            var masterItem = itemsToConvert.FirstOrDefault();

            var order = new MaterialOrder();
            order.Created = DateTime.Now;
            order.CreatedBy = userName;
            order.LastModified = DateTime.Now;
            order.LastModifiedBy = userName;
            order.Status = (int)Core.Modules.Material.OrderStatusType.Live; 
            // The order number is taken from settings before the save, because each item's
            // converted flag and the final log message use it.
            order.OrderNo = SettingsHelper.GetNextMaterialOrderNo(dc);
            order.Date = materialQuote.StartDate;
            order.AccountId = materialQuote.AccountId;

            order.LoadSize = materialQuote.LoadSize;
            order.HaulageRequired = 'H';

            order.ContactName = materialQuote.SiteContactName;
            order.ContactSurname = materialQuote.SiteContactSurname;
            order.ContactTypeId = materialQuote.SiteContactTypeId;
            order.ContactTel = materialQuote.SiteContactTel;
            order.ContactMobile = materialQuote.SiteContactTel;
            order.ContactSMSSend = materialQuote.SiteContactReceiveSMS;
            order.ContactEmail = materialQuote.SiteContactEmail;
            order.ContactEmailSend = materialQuote.SiteContactReceiveEmail;
            order.AddressId = materialQuote.DeliveryAddressId;
            order.DeliveryAddressNo = materialQuote.Address.AddressNo;
            order.DeliveryAddressName = materialQuote.Address.Name;
            order.DeliveryAddressLine1 = materialQuote.Address.Line1;
            order.DeliveryAddressLine2 = materialQuote.Address.Line2;
            order.DeliveryAddressLine3 = materialQuote.Address.Line3;
            order.DeliveryAddressLine4 = materialQuote.Address.Town;
            order.DeliveryAddressPostcode = materialQuote.Address.Postcode;

            // Geocoding is only tried when the postcode is not blank, and it uses the URL,
            // country, type and key held in settings. If the lookup returns null, Latitude and
            // Longitude stay unset and are filled from the stored address further down.
            if (!string.IsNullOrWhiteSpace(order.DeliveryAddressPostcode))
            {
                var sresult = GeocodeHelper.GetPositionFromAddress(SettingsHelper.LoadSetting("geocodeurl", dc), order.DeliveryAddressName, order.DeliveryAddressLine1, order.DeliveryAddressLine2,
                                                                   order.DeliveryAddressLine3, order.DeliveryAddressLine4, order.DeliveryAddressPostcode, "",
                                                                   SettingsHelper.LoadSetting("mapsearchcountry", dc), GeocodeHelper.GetType(SettingsHelper.LoadSetting("geocodetype", dc)),
                                                                   SettingsHelper.LoadSetting("mapkey", dc));
                if (sresult != null)
                {
                    order.Latitude = Convert.ToDecimal(sresult.Latitude);
                    order.Longitude = Convert.ToDecimal(sresult.Longitude);
                }
            }

            order.ZoneId = materialQuote.ZoneId;
            order.AreaId = materialQuote.AreaCodeId;
            order.RepId = materialQuote.SalesRepId;

            order.AddressTypeId = materialQuote.Address.AddressTypeId;

            order.Notes = materialQuote.Notes;
            order.NotesPrivate = materialQuote.NotesPrivate;

            // SupplierId is set only when the first item's supplier is loaded and is not internal.
            // HaulierId, on the next line, always takes that item's SupplierId.
            if (masterItem.Supplier != null)
            {
                if (masterItem.Supplier.Internal == false)
                {
                    order.SupplierId = masterItem.SupplierId;
                }
            }
        
            order.HaulierId = masterItem.SupplierId;

            // The item's CustOrderNo wins when it is not empty. Otherwise the order gets
            // CustomerReference only when the config flag is off. When the flag is on,
            // CustomerReference is copied onto each order item in the loop instead.
            if (!string.IsNullOrEmpty(masterItem.CustOrderNo))
            {
                order.CustOrderNo = masterItem.CustOrderNo;
            }
            else if (!AppConfig.Value.Quote.ItemCustomerOrderNoToMaterialCustomerOrderNo)
            {
                order.CustOrderNo = masterItem.CustomerReference;
            }

            order.CustOrderNoExpires = masterItem.CustOrderNoExpiresDate;
            order.CustOrderNoExpiresJobCount = masterItem.CustOrderNoExpiresJobCount;

            // The null-coalescing keeps a geocoded position when there is one, so the address
            // coordinates are only a fallback.
            order.Latitude = order.Latitude ?? materialQuote.Address.Latitude;
            order.Longitude = order.Longitude ?? materialQuote.Address.Longitude;

            order.CashSale = materialQuote.CashQuote;

            order.SourceId = SourceHelper.GetSourceIdFromCode(materialQuote.QuoteSource, dc);

            order.SicCodeId = materialQuote.Address?.SicCodeId;

            order.OrderedBy = materialQuote.QuoteContactName;
            order.OrderedByContactSurname = materialQuote.QuoteContactSurname;
            order.OrderedByContactTypeId = materialQuote.QuoteContactTypeId;
            order.OrderedByTel = materialQuote.QuoteContactTel;
            order.OrderedBySMSSend = materialQuote.QuoteContactReceiveSMS;
            order.OrderedByEmail = materialQuote.QuoteContactEmail;
            order.OrderedByEmailSend = materialQuote.QuoteContactReceiveEmail;
            // A missing Ref1, Ref2 or Ref3 is stored as a single space rather than null.
            order.Reference2 = materialQuote.Ref1 == null ? " " : materialQuote.Ref1;
            order.Reference3 = materialQuote.Ref2 == null ? " " : materialQuote.Ref2;
            order.Reference4 = materialQuote.Ref3 == null ? " " : materialQuote.Ref3;
            // The order header is saved before any items exist, so the order is already in the
            // database when items are added to its collection.
            dc.MaterialOrders.InsertOnSubmit(order);
            dc.SubmitChanges();

            var interemIdConvertLookup = new List<InteremIdConvertLookupItem>();

            foreach (var materialQuoteItem in itemsToConvert)
            {
                var item = new MaterialOrderItem();
                item.Created = DateTime.Now;
                item.CreatedBy = userName;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = userName;

                item.ProductId = materialQuoteItem.ProductId;
                item.EWCCodeId = materialQuoteItem.EWCCodeId;
                item.UnitId = materialQuoteItem.UnitOfSaleId;
                item.OutletId = materialQuoteItem.OutletId;
                item.QtyReqd = materialQuoteItem.Quantity;
                item.ProductPrice = materialQuoteItem.ProductPrice;
                item.ProductPriceBuyOrSell = materialQuoteItem.ProductPriceBuyOrSell;
                item.UnitPrice = materialQuoteItem.PricePerUnit;
             
                item.HaulierId = materialQuoteItem.SupplierId;
                item.VehicleTypeId = materialQuoteItem.VehicleTypeId;
                item.StartDate = materialQuoteItem.StartDate;

                item.HaulierCostCode = materialQuoteItem.HaulageBuyCode;
                item.HaulierUnitCost = materialQuoteItem.HaulageBuy;
                // A missing buy code is treated as 'U' (per unit) and a missing quantity as 0. So
                // a per-unit haulage buy of 15 with no quantity totals 0, while a 'L' code still
                // gives 15.
                item.HaulierCost = CalculateHaulageTotal(materialQuoteItem.HaulageBuy, materialQuoteItem.HaulageBuyCode ?? 'U',
                                                 materialQuoteItem.Quantity ?? 0);

                item.HaulierSellCode = materialQuoteItem.HaulageSellCode;
                item.HaulierUnitSell = materialQuoteItem.HaulageSell;
                // The sell total follows the same defaults as the buy total, using the sell amount
                // and code.
                item.HaulierSell = CalculateHaulageTotal(materialQuoteItem.HaulageSell, materialQuoteItem.HaulageSellCode ?? 'U',
                                                 materialQuoteItem.Quantity ?? 0);
                
                item.SupplierUnitCost = materialQuoteItem.ProductPriceCH;
                item.SupplierBuy = materialQuoteItem.UnitPriceCH;
                // Goes with the order-level choice above: with the flag on, each item carries its
                // own customer reference.
                if (AppConfig.Value.Quote.ItemCustomerOrderNoToMaterialCustomerOrderNo)
                {
                    item.CustomerOrderNo = materialQuoteItem.CustomerReference;
                }

                item.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(materialQuoteItem.TaxCode, dc);
                item.TaxAmount = materialQuoteItem.TaxAmount;

                item.Nett = materialQuoteItem.Nett;
                item.VatCodeId = VATCodeHelper.GetVatCodeIdFromCode(materialQuoteItem.VATCode, dc);
                item.Vat = materialQuoteItem.VATAmount;
                item.Total = materialQuoteItem.Total;
                item.PriceUpdateType = materialQuoteItem.PriceUpdateType;
                item.PriceUpdateFixedTo = materialQuoteItem.PriceUpdateFixedTo;
                item.PenId = materialQuoteItem.PenId;
                item.Notes = materialQuoteItem.Notes;
                item.AllowQuantityExceededOnCreate = true;
                item.QuoteItemId = materialQuoteItem.Id;

                item.MinPrice = materialQuoteItem.MinPrice;
                item.MaxPrice = materialQuoteItem.MaxPrice;
                item.PriceId = materialQuoteItem.LastPriceId;

                order.MaterialOrderItems.Add(item);

                // The quote item is tagged with the new order number before the save below, so the
                // flag is saved in the same SubmitChanges call as the order item.
                QuoteHelper.FlagItemAsConverted(materialQuoteItem, userName, order.OrderNo.ToString());

                // Saving once per item means item.Id is filled in before it is recorded in the
                // lookup list just below.
                dc.SubmitChanges();

                //To Carry ParentId as this may reference a new item in the loop hence manaul insert of id later on
                //If we find a ParentId not 0 then we change it to 0 and insert our current Id into this list of lookup items
                //This way we can clone parent/child relationships of a quote to a Material order priority
                //We will query the items that have a parentId outside this loop (which is the first loop - for each QuoteItem to see its order of insertion and its new parentId
                var convertLookupItem = new InteremIdConvertLookupItem()
                {
                    QuoteItemId = materialQuoteItem.Id, 
                    ParentId = materialQuoteItem.ParentQuoteItemId == null ? (long?) null : materialQuoteItem.ParentQuoteItemId.GetValueOrDefault(),
                     MaterialItemId = item.Id                    
                };
                interemIdConvertLookup.Add(convertLookupItem);
            }


            // This second pass runs after every item is saved, so a parent can be found wherever
            // it appeared in the list. For example, quote items 10 and 11 (parent 10) become order
            // items 501 and 502. The entry for 11 finds the entry whose QuoteItemId is 10, and
            // item 502 gets ParentOrderItemId 501. A parent that was not among the converted items
            // is skipped, and the child keeps no parent link.
            foreach (var interemIdConvertLookupItem in interemIdConvertLookup.Where(a => a.ParentId.HasValue))
            {
                var qfil = interemIdConvertLookup.Where(a => a.QuoteItemId == interemIdConvertLookupItem.ParentId.GetValueOrDefault() && interemIdConvertLookupItem.ParentId.HasValue).FirstOrDefault();
                if (qfil == null)
                    continue;
                var qil = qfil.MaterialItemId;

                // The saved item is fetched again by its new id through the context, and each
                // parent change is saved on its own.
                var item = dc.MaterialOrderItems.Where(a => a.Id == interemIdConvertLookupItem.MaterialItemId).FirstOrDefault();
                if (item != null)
                {
                    item.ParentOrderItemId = qil;
                    dc.SubmitChanges();
                }
            }

            // The whole order goes to the web portal only when the order has an account, that
            // account is web enabled, and the portal is switched on in config.
            if (order.Account != null)
                if (order.Account.WebEnabled && AppConfig.Value.WebPortalEnabled) 
                    WebPortalHelper.SendMaterialOrder(order.Id, userName, true, dc);

            // The log text joins the converted quote item ids with commas, for example "…Converted
            // QuoteItemIds: 10,11".
            var changesMessage = string.Format("Material order no {0} created from quote no {1}. Converted QuoteItemIds: {2}", order.OrderNo, materialQuote.QuoteNumber,string.Join(",",itemsToConvert.Select(i=>i.Id.ToString()).ToArray()));
            LoggedDataHelper.Log(Core.LogAction.Change, changesMessage, order.AccountId, order.AddressId, order.Id.ToString(), Core.LogType.MaterialOrder, dc, true);

            return order;
        }

        /// <summary>
        /// Adds converted items to the existing order with the given id and returns that order.
        /// This path copies fewer fields than CreateMaterialOrderFromQuote: no supplier cost,
        /// min/max price or price id. It also does not rebuild parent links. The quote number is
        /// passed in only for the log message.
        /// </summary>
        public static MaterialOrder CreateMaterialOrderItemFromQuote(long materialOrderId, List<QuoteItem> itemsToConvert, string quoteNumber, string userName, ZalroniaDataContext dc)
        {
            if (itemsToConvert.Count == 0)
            {
                throw new Exception("There are no items to convert.");
            }

            var masterItem = itemsToConvert.FirstOrDefault();

            // The order is looked up by id through the same context, so the new items attach to
            // that tracked order.
            var order = dc.MaterialOrders.FirstOrDefault(a => a.Id == materialOrderId);

            foreach (var materialQuoteItem in itemsToConvert)
            {
                var item = new MaterialOrderItem();
                item.Created = DateTime.Now;
                item.CreatedBy = userName;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = userName;

                item.ProductId = materialQuoteItem.ProductId;
                item.EWCCodeId = materialQuoteItem.EWCCodeId;
                item.UnitId = materialQuoteItem.UnitOfSaleId;
                item.OutletId = materialQuoteItem.OutletId;
                item.QtyReqd = materialQuoteItem.Quantity;
                item.ProductPrice = materialQuoteItem.ProductPrice;
                item.ProductPriceBuyOrSell = materialQuoteItem.ProductPriceBuyOrSell;
                item.UnitPrice = materialQuoteItem.PricePerUnit;

                item.HaulierId = materialQuoteItem.SupplierId;
                item.VehicleTypeId = materialQuoteItem.VehicleTypeId;
                item.StartDate = materialQuoteItem.StartDate;
                if (AppConfig.Value.Quote.ItemCustomerOrderNoToMaterialCustomerOrderNo)
                {
                    item.CustomerOrderNo = materialQuoteItem.CustomerReference;
                }

                item.HaulierCostCode = materialQuoteItem.HaulageBuyCode;
                item.HaulierUnitCost = materialQuoteItem.HaulageBuy;
                item.HaulierCost = CalculateHaulageTotal(materialQuoteItem.HaulageBuy, materialQuoteItem.HaulageBuyCode ?? 'U',
                                                 materialQuoteItem.Quantity ?? 0);

                item.HaulierSellCode = materialQuoteItem.HaulageSellCode;
                item.HaulierUnitSell = materialQuoteItem.HaulageSell;
                item.HaulierSell = CalculateHaulageTotal(materialQuoteItem.HaulageSell, materialQuoteItem.HaulageSellCode ?? 'U',
                                                 materialQuoteItem.Quantity ?? 0);

                item.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(materialQuoteItem.TaxCode, dc);
                item.TaxAmount = materialQuoteItem.TaxAmount;

                item.Nett = materialQuoteItem.Nett;
                item.VatCodeId = VATCodeHelper.GetVatCodeIdFromCode(materialQuoteItem.VATCode, dc);
                item.Vat = materialQuoteItem.VATAmount;
                item.Total = materialQuoteItem.Total;
                item.PriceUpdateType = materialQuoteItem.PriceUpdateType;

                item.PenId = materialQuoteItem.PenId;
                item.PriceUpdateType = materialQuoteItem.PriceUpdateType;
                item.PriceUpdateFixedTo = materialQuoteItem.PriceUpdateFixedTo;

                item.Notes = materialQuoteItem.Notes;
                item.AllowQuantityExceededOnCreate = true;

                item.QuoteItemId = materialQuoteItem.Id;

                order.MaterialOrderItems.Add(item);

                // Each item is saved before the portal call, because SendMaterialOrderItem is
                // given item.Id.
                dc.SubmitChanges();


                // The item reaches its order and account through the association set by adding it
                // to order.MaterialOrderItems. The portal gets one call per item, under the same
                // account and config checks as a new order.
                if (item.MaterialOrder != null)
                {
                    if (item.MaterialOrder.Account != null)
                    {
                        if(item.MaterialOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled) 
                            WebPortalHelper.SendMaterialOrderItem(item.Id, userName, dc);
                    }
                }

                // Here the converted flag is set after the item's save and portal send, so it is
                // not part of that item's SubmitChanges.
                QuoteHelper.FlagItemAsConverted(materialQuoteItem, userName, order.OrderNo.ToString());
            }

            var changesMessage = string.Format("Material order item created on order no {0} created from quote no {1}. Converted QuoteItemIds: {2}", order.OrderNo, quoteNumber, string.Join(",", itemsToConvert.Select(i => i.Id.ToString()).ToArray()));
            LoggedDataHelper.Log(Core.LogAction.Change, changesMessage, order.AccountId, order.AddressId, order.Id.ToString(), Core.LogType.MaterialOrder, dc, true);

            return order;
        }

        /// <summary>
        /// Works out a haulage total from a unit amount. Codes 'T' and 'U' multiply by the
        /// quantity, so 12.50 × 20 = 250. Code 'L' and any other code return the unit amount as a
        /// flat figure, so 12.50 stays 12.50.
        /// </summary>
        private static decimal CalculateHaulageTotal(decimal haulierUnitAmount, char haulierUnitCode, decimal quantity)
        {
            switch (haulierUnitCode)
            {
                case 'T':
                    return haulierUnitAmount * quantity;
                case 'U':
                    return haulierUnitAmount * quantity;
                case 'L':
                    return haulierUnitAmount;
                default:
                    return haulierUnitAmount;
            }
        }

        /// <summary>
        /// One entry per converted quote item, pairing the quote item id with its parent quote item
        /// id (null when it has none) and the id of the saved order item. The parent pass uses
        /// these entries to match children with parents.
        /// </summary>
        public class InteremIdConvertLookupItem
        {
            public long QuoteItemId { get; set; }
            public long MaterialItemId { get; set; }
            public long? ParentId { get; set; }
        }
    }
}
