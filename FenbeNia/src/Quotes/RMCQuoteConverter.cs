/*
 * Turns chosen quote items into live RMC order lines, either on a new order whose header is copied
 * from the quote or on an existing order found by id. Both public methods pass the items to
 * AddItems and then write one change-log entry naming the order number, the quote number and the
 * converted item ids. The new order is inserted and submitted before its lines are built, because
 * each line takes the order's Id, which is read only after SubmitChanges. Each line is in turn
 * submitted before its mix is saved, since that step looks the line up by item.Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Models.Modules.RMC;
using FenbeNia.Modules.RMC;
using Zalronia.DataBase;
using Zalronia.Core.Modules.RMC;
using Core = Zalronia.Core;

namespace FenbeNia.Quotes
{
    /// <summary>
    /// Holds no state; every method works only through the data context passed in and commits with
    /// SubmitChanges during the call.
    /// </summary>
    class RMCQuoteConverter
    {
        /// <summary>
        /// Makes a live RMC order for the quote's account and delivery address with a line for
        /// each quote item, as MaterialQuoteConverter does for material orders. The first item
        /// supplies the customer order number and its expiry.
        /// </summary>
        public static RMCOrder CreateRMCOrderFromQuote(Quote rmcQuote, List<QuoteItem> itemsToConvert, bool useSimplePolyRoute, string userName, ZalroniaDataContext dc)
        {
            // An empty list is refused before any order number is drawn or any row is written,
            // since the header needs a first item.
            if (itemsToConvert.Count == 0)
            {
                throw new Exception("There are no items to convert.");
            }

            var masterItem = itemsToConvert.First();

            var order = new RMCOrder();
            order.Created = DateTime.Now;
            order.CreatedBy = userName;
            order.LastModified = DateTime.Now;
            order.LastModifiedBy = userName;
            order.Status = (int)OrderStatusType.Live;
            // The order number is drawn before the insert and later appears in the log message and
            // on every quote item flagged as converted.
            order.OrderNo = SettingsHelper.GetNextRMCOrderNo(dc);
            // The order date is the quote's start date, while the audit fields use the current
            // time.
            order.Date = rmcQuote.StartDate;
            order.AccountId = rmcQuote.AccountId;
            order.CashSale = rmcQuote.CashQuote;

            // The quote's site contact becomes the order contact, and its quote contact becomes
            // the OrderedBy fields further down.
            order.ContactName = rmcQuote.SiteContactName;
            order.ContactSurname = rmcQuote.SiteContactSurname;
            order.ContactTel = rmcQuote.SiteContactTel;
            order.ContactSMSSend = rmcQuote.SiteContactReceiveSMS;
            order.ContactEmail = rmcQuote.SiteContactEmail;
            order.ContactEmailSend = rmcQuote.SiteContactReceiveEmail;

            order.AddressId = rmcQuote.DeliveryAddressId;
            // rmcQuote.Address must be loaded: a null Address throws here, after the order number
            // has already been drawn. Town is stored in DeliveryAddressLine4.
            order.DeliveryAddressNo = rmcQuote.Address.AddressNo;
            order.DeliveryAddressName = rmcQuote.Address.Name;
            order.DeliveryAddressLine1 = rmcQuote.Address.Line1;
            order.DeliveryAddressLine2 = rmcQuote.Address.Line2;
            order.DeliveryAddressLine3 = rmcQuote.Address.Line3;
            order.DeliveryAddressLine4 = rmcQuote.Address.Town;
            order.DeliveryAddressPostcode = rmcQuote.Address.Postcode;
            order.Latitude = rmcQuote.Address.Latitude;
            order.Longitude = rmcQuote.Address.Longitude;
            order.AddressTypeId = rmcQuote.Address.AddressTypeId;

            order.ZoneId = rmcQuote.ZoneId;
            order.AreaId = rmcQuote.AreaCodeId;
            order.RepId = rmcQuote.SalesRepId;
            // The quote keeps its source as a code, which is looked up to an id through the same
            // context.
            order.SourceId = SourceHelper.GetSourceIdFromCode(rmcQuote.QuoteSource, dc);

            order.Notes = rmcQuote.Notes;
            order.NotesPrivate = rmcQuote.NotesPrivate;

            // A null or empty CustOrderNo falls back to CustomerReference, so CustOrderNo "" with
            // CustomerReference "P-77" gives "P-77".
            order.CustOrderNo = !string.IsNullOrEmpty(masterItem.CustOrderNo) ? masterItem.CustOrderNo : masterItem.CustomerReference;
            order.CustOrderNoExpires = masterItem.CustOrderNoExpiresDate;
            order.CustOrderNoExpiresJobCount = masterItem.CustOrderNoExpiresJobCount;

            order.OrderedBy = rmcQuote.QuoteContactName;
            order.OrderedByContactSurname = rmcQuote.QuoteContactSurname;
            order.OrderedByTel = rmcQuote.QuoteContactTel;
            order.OrderedBySMSSend = rmcQuote.QuoteContactReceiveSMS;
            order.OrderedByEmail = rmcQuote.QuoteContactEmail;
            order.OrderedByEmailSend = rmcQuote.QuoteContactReceiveEmail;
            order.Reference1 = rmcQuote.Ref1;
            order.Reference2 = rmcQuote.Ref2;
            order.Reference3 = rmcQuote.Ref3;

            // Submitting here fills order.Id, which AddItems puts on every line and the log entry
            // records.
            dc.RMCOrders.InsertOnSubmit(order);
            dc.SubmitChanges();

            AddItems(order, itemsToConvert, useSimplePolyRoute, userName, dc);

            // For example, order 1001 from quote Q5 with items 7 and 9 logs "RMC order no 1001
            // created from quote no Q5. Converted QuoteItemIds: 7,9".
            var changesMessage = string.Format("RMC order no {0} created from quote no {1}. Converted QuoteItemIds: {2}", order.OrderNo, rmcQuote.QuoteNumber, string.Join(",", itemsToConvert.Select(i => i.Id.ToString()).ToArray()));
            LoggedDataHelper.Log(Core.LogAction.Change, changesMessage, order.AccountId, order.AddressId, order.Id.ToString(), Core.LogType.RMCOrder, dc, true);

            return order;
        }

        /// <summary>
        /// Adds a line for each quote item to an existing RMC order; no order of that id gives null.
        /// </summary>
        public static RMCOrder CreateRMCOrderItemFromQuote(long rmcOrderId, List<QuoteItem> itemsToConvert, string quoteNumber, bool useSimplePolyRoute, string userName, ZalroniaDataContext dc)
        {
            var order = dc.RMCOrders.FirstOrDefault(a => a.Id == rmcOrderId);
            if (order == null)
            {
                return null;
            }

            // The order's header is left as it is; only lines are added, using its existing Id and
            // OrderNo.
            AddItems(order, itemsToConvert, useSimplePolyRoute, userName, dc);

            var changesMessage = string.Format("RMC order no {0} items added from quote no {1}. Converted QuoteItemIds: {2}", order.OrderNo, quoteNumber, string.Join(",", itemsToConvert.Select(i => i.Id.ToString()).ToArray()));
            LoggedDataHelper.Log(Core.LogAction.Change, changesMessage, order.AccountId, order.AddressId, order.Id.ToString(), Core.LogType.RMCOrder, dc, true);

            return order;
        }

        /// <summary>
        /// Makes a live order line from each quote item with the quoted product, quantity, prices
        /// and the concrete details of its RMC quote item, builds the line's mix from its batch
        /// book and flags the quote item as converted.
        /// </summary>
        private static void AddItems(RMCOrder order, List<QuoteItem> itemsToConvert, bool useSimplePolyRoute, string userName, ZalroniaDataContext dc)
        {
            // Each pass inserts one line, flags its quote item and submits, so items are saved one
            // at a time in list order.
            foreach (var quoteItem in itemsToConvert)
            {
                var item = new RMCOrderItem();
                item.Created = DateTime.Now;
                item.CreatedBy = userName;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = userName;
                item.Status = (int)OrderItemStatusType.Live;
                item.OrderId = order.Id;

                item.ProductId = quoteItem.ProductId;
                item.EWCCodeId = quoteItem.EWCCodeId;
                item.UnitId = quoteItem.UnitOfSaleId;
                item.OutletId = quoteItem.OutletId;
                item.QtyReqd = quoteItem.Quantity;
                item.UnitPrice = quoteItem.PricePerUnit;
                // The quote item's supplier becomes the line's haulier, and its haulage buy and
                // sell codes become the haulier cost and sell codes.
                item.HaulierId = quoteItem.SupplierId;
                item.VehicleTypeId = quoteItem.VehicleTypeId;
                item.StartDate = quoteItem.StartDate;
                item.HaulierCostCode = quoteItem.HaulageBuyCode;
                item.HaulierSellCode = quoteItem.HaulageSellCode;
                item.CustomerOrderNo = quoteItem.CustomerReference;
                // Tax and VAT codes are held on the quote item as codes and are turned into ids
                // here, with one lookup each per line.
                item.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(quoteItem.TaxCode, dc);
                item.TaxAmount = quoteItem.TaxAmount;
                item.Nett = quoteItem.Nett;
                item.VatCodeId = VATCodeHelper.GetVatCodeIdFromCode(quoteItem.VATCode, dc);
                item.Vat = quoteItem.VATAmount;
                item.Total = quoteItem.Total;
                item.PriceUpdateType = quoteItem.PriceUpdateType;
                item.PriceUpdateFixedTo = quoteItem.PriceUpdateFixedTo;
                item.PenId = quoteItem.PenId;
                item.Notes = quoteItem.Notes;
                item.PriceId = quoteItem.LastPriceId;

                var rmcItem = quoteItem.RMCQuoteItem;
                // When an RMC quote item is present, its concrete details and its full product and
                // haulier cost and sell figures are copied as quoted.
                if (rmcItem != null)
                {
                    item.BatchBookRef = rmcItem.BatchBookRef;
                    item.Margin = rmcItem.Margin;
                    item.ActualCemCont = rmcItem.ActualCemCont;
                    item.CustCemCont = rmcItem.CustCemCont;
                    item.NewtonStrength = rmcItem.NewtonStrength;
                    item.ProductUnitCost = rmcItem.ProductUnitCost;
                    item.ProductCost = rmcItem.ProductCost;
                    item.ProductUnitSell = rmcItem.ProductUnitSell;
                    item.ProductSell = rmcItem.ProductSell;
                    item.HaulierUnitCost = rmcItem.HaulierUnitCost;
                    item.HaulierCost = rmcItem.HaulierCost;
                    item.HaulierUnitSell = rmcItem.HaulierUnitSell;
                    item.HaulierSell = rmcItem.HaulierSell;
                }
                else
                {
                    // Without one, only the sell-side product figures and the unit haulier prices
                    // are set. For example, ProductPrice 50 and Quantity 6 give ProductSell 300,
                    // while ProductUnitCost, ProductCost, HaulierCost and HaulierSell are left
                    // unset.
                    item.ProductUnitSell = quoteItem.ProductPrice;
                    item.ProductSell = quoteItem.ProductPrice * quoteItem.Quantity;
                    item.HaulierUnitCost = quoteItem.HaulageBuy;
                    item.HaulierUnitSell = quoteItem.HaulageSell;
                }

                dc.RMCOrderItems.InsertOnSubmit(item);
                // The quote item is flagged with the order number as text before the submit that
                // follows.
                QuoteHelper.FlagItemAsConverted(quoteItem, userName, order.OrderNo.ToString());
                // This submit assigns item.Id, which the mix step below needs.
                dc.SubmitChanges();

                // A line with no product gets no mix record.
                if (item.ProductId.HasValue)
                {
                    var model = new OrderInputProductPriceVM
                    {
                        OrderId = order.Id,
                        OrderItemId = item.Id,
                        Product = RMCOrderHelper.GetOrderProduct(item.ProductId.Value, item.Id, dc),
                        Price = RMCOrderHelper.GetOrderItemPrice(item.Id, item.ProductId, order.Id, true, dc),
                    };
                    // The mix is saved with the product's slump and the caller's route flag, using
                    // the price found for this line.
                    RMCOrderHelper.SaveOrderItemItem(model, useSimplePolyRoute, model.Product.Slump, userName, dc);
                }
            }
        }
    }
}
