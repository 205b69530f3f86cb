/*
 * Turns a skip quote item into a live skip order in the main database, and separately writes an
 * item's tonnage charge into the price tables. CreateSkipOrderFromQuote first checks that the item
 * and its sub-items have suitable products. It then copies header, address, contact, tonnage and
 * tracking data from the quote and item onto a new SkipOrder, with PopulatePrices deciding which
 * price fields the item's price lands in. Sub-items become order charges, converted items are
 * flagged with the new order number, and the order is saved with one SubmitChanges. Only after
 * that save, once the order has its Id, do the optional component, document, web portal and log
 * steps run.
 */
using System;
using System.Collections.Generic;
using all = Zalronia.DataBase;
using System.Linq;
using FenbeNia.Prices;
using FenbeNia.External.WebPortal;
using Core = Zalronia.Core;

namespace FenbeNia.Quotes
{
    class SkipQuoteConverter
    {
        /// <summary>
        /// Writes the item's tonnage charge into the price tables, and only when the item is
        /// tonnage-charged. It first looks for an existing tonnage price with the same product,
        /// account, delivery address, waste type and supplier, at the item's start date or at the
        /// current time if there is none. That price's Id is passed on, so CreateUpdateTonnagePrice
        /// receives null when no price was found.
        /// </summary>
        public static void CreateTonnagePrices(all.Quote skipQuote, all.QuoteItem skipItem, string userName, all.ZalroniaDataContext dc)
        {
            if (skipItem.TonnageCharge)
            {
                var productId = skipItem.ProductId;
                var accountId = skipQuote.AccountId;
                var addressId = skipQuote.DeliveryAddressId;
                var wasteTypeId = skipItem.WasteTypeProductId;
                var supplierId = skipItem.SupplierId;

                var priceIn = PriceHelper.GetTonnagePrice(productId, accountId, addressId, wasteTypeId, supplierId, null, skipItem.StartDate.HasValue ? skipItem.StartDate.Value : DateTime.Now, dc);
                int? priceInId = null;
                if(priceIn != null)
                {
                    priceInId = priceIn.Id;
                }
                int? tnsOver = null;
                if(skipItem.TonnageOverTNS != null)
                {
                    // The over-tonnage figure is passed on as a whole number through
                    // Convert.ToInt32, and null stays null.
                    tnsOver = Convert.ToInt32(skipItem.TonnageOverTNS);
                }

                PriceHelper.CreateUpdateTonnagePrice(priceInId, skipQuote.Account.Id, skipQuote.Address.Id, skipItem.ProductId, skipItem.WasteTypeProductId, skipItem.SupplierId, null, skipItem.TonnageChargeValue, tnsOver, skipItem.StartDate, skipItem.TonnageMin, skipItem.TonnageMax,
              skipItem.ProductPriceBuyOrSell, skipItem.TonnageCustOrderNo, userName, dc);
            }
        }

        /// <summary>
        /// Builds, saves and returns a SkipOrder for skipItem, turning each of subItems into a
        /// charge on it. Every validation failure throws before anything is written. dcDocument is
        /// used only for copying address documents after the order exists.
        /// </summary>
        public static all.SkipOrder CreateSkipOrderFromQuote(all.Quote skipQuote, all.QuoteItem skipItem, List<all.QuoteItem> subItems, string userName, all.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcDocument)
        {
            if (skipItem.Product == null)
            {
                throw new Exception("Unable to convert item. No product has been specified.");
            }

            // The main item must be a container whose trimmed activity code is "K". A null
            // activity code fails this test.
            if (!(skipItem.Product.Container && skipItem.Product.ActivityCode != null && skipItem.Product.ActivityCode.Code.Trim() == "K"))
            {
                throw new Exception("Unable to convert item to a Skip Order. The product is not a Skip.");
            }

            foreach (all.QuoteItem qi in subItems)
            {
                if (qi.Product == null)
                {
                    throw new Exception("Sub-item does not have a product.");
                }

                // Sub-items must be non-containers with activity code "K" unless
                // DisableSubItemChecks is set. A sub-item with no product throws even when the
                // checks are disabled.
                if (!(!qi.Product.Container && qi.Product.ActivityCode != null && qi.Product.ActivityCode.Code.Trim() == "K") && !AppConfig.Value.Quote.DisableSubItemChecks)
                {
                    throw new Exception("Sub-item '" + qi.Product.Description + "' cannot be converted.");
                }
            }

            all.SkipOrder o = new all.SkipOrder();

            #region Setup Header
            o.Created = DateTime.Now;
            o.CreatedBy = userName;
            o.LastModified = DateTime.Now;
            o.LastModifiedBy = userName;

            o.AccountId = skipQuote.AccountId;
            o.AddressId = skipQuote.DeliveryAddressId;
            // The order number comes from SettingsHelper and is also written onto every converted
            // quote item further down.
            o.OrderNo = SettingsHelper.GetNextSkipOrderNo(dc).ToString();
            o.CreatedUserDate = DateTime.Now;
            o.Date = skipItem.StartDate;
            o.CustOrderNo = skipItem.CustOrderNo;
            o.CustOrderNoExpiresDate = skipItem.CustOrderNoExpiresDate;
            o.CustOrderNoExpiresJobCount = skipItem.CustOrderNoExpiresJobCount;
            o.OutletId = skipItem.OutletId;
            o.TipOutletId = skipItem.TipOutletId;

            // In agency mode the supplier is taken from the outlet's code rather than from the
            // quote item's supplier.
            if (AppConfig.Value.Agency.Enabled && skipItem.Outlet != null)
            {
                o.SupplierId = SupplierHelper.GetSupplierIdFromCode(skipItem.Outlet.Code, dc);
            }

            // Copy notes
            if (AppConfig.Value.Skip.SkipQuoteConversionUseItemNotes && !String.IsNullOrEmpty(skipItem.Notes))
            {
                // Item notes are used only when the setting is on and the item has notes; in every
                // other case the quote's notes are copied.
                o.Notes = skipItem.Notes;
            }
            else
            {
                o.Notes = skipQuote.Notes;
            }
            o.NotesPrivate = skipQuote.NotesPrivate;

            o.DeliveryAddressNo = skipQuote.Address.AddressNo;
            o.DeliveryAddressName = skipQuote.Address.Name;
            o.DeliveryAddressLine1 = skipQuote.Address.Line1;
            o.DeliveryAddressLine2 = skipQuote.Address.Line2;
            o.DeliveryAddressLine3 = skipQuote.Address.Line3;
            // The address has no fourth line, so the town is stored in DeliveryAddressLine4.
            o.DeliveryAddressLine4 = skipQuote.Address.Town;
            o.DeliveryAddressPostcode = skipQuote.Address.Postcode;

            // Geocoding runs only when there is a postcode. Its coordinates take priority; the
            // address's stored coordinates are used further down only where this step leaves them
            // null.
            if (!String.IsNullOrWhiteSpace(o.DeliveryAddressPostcode))
            {
                // The geocode URL, search country, provider type and map key all come from stored
                // settings.
                var gc = GeocodeHelper.GetPositionFromAddress(
                    SettingsHelper.LoadSetting("geocodeurl", dc),
                    o.DeliveryAddressName, o.DeliveryAddressLine1, o.DeliveryAddressLine2, o.DeliveryAddressLine3, o.DeliveryAddressLine4, o.DeliveryAddressPostcode, "",
                    SettingsHelper.LoadSetting("mapsearchcountry", dc),
                    GeocodeHelper.GetType(SettingsHelper.LoadSetting("geocodetype", dc)),
                    SettingsHelper.LoadSetting("mapkey", dc));

                if (gc != null)
                {
                    o.Latitude = Convert.ToDecimal(gc.Latitude);
                    o.Longitude = Convert.ToDecimal(gc.Longitude);
                }
            }

            o.RepId = skipQuote.SalesRepId;
            o.ZoneId = skipQuote.ZoneId;
            o.AreaId = skipQuote.AreaCodeId;
            // The TTBC flag comes from the skippretickorderttbc setting, with false passed to
            // CastAsBool as the fallback.
            o.TTBC = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippretickorderttbc", dc), false);

            // Contact details
            o.ContactName = skipQuote.SiteContactName;
            o.ContactTel = skipQuote.SiteContactTel;
            o.ContactSMSSend = skipQuote.SiteContactReceiveSMS;
            o.ContactEmail = skipQuote.SiteContactEmail;
            o.ContactEmailSend = skipQuote.SiteContactReceiveEmail;

            o.ProductId = skipItem.ProductId;
            o.WasteTypeId = skipItem.WasteTypeProductId;

            // The ewc code from the quote item can be the parent code, want to override this
            if (skipItem.EWCCodeId != null)
            {
                o.EWCCodeId = skipItem.EWCCodeId;
            }
            else
            {
                // Without an item EWC code, the waste type product's own code is used. If that
                // product is not found, EWCCodeId is left unset.
                var wasteProduct = dc.Products.FirstOrDefault(p => p.Id == o.WasteTypeId);
                if (wasteProduct != null)
                {
                    o.EWCCodeId = wasteProduct.EWCCodeId;
                }
            }

            o.SicCode = skipQuote.Address != null ? skipQuote.Address.SicCode : null;
            o.SourceId = SourceHelper.GetSourceIdFromCode(skipQuote.QuoteSource, dc);

            // Only an external supplier is attached to the order and marks it cross-hired. An
            // internal or missing supplier leaves CrossHired false.
            if (skipItem.Supplier != null && !skipItem.Supplier.Internal)
            {
                o.Supplier = SupplierHelper.GetSupplierFromId(skipItem.SupplierId.Value, dc);
            }

            o.CrossHired = skipItem.Supplier != null && !skipItem.Supplier.Internal;

            bool quickQuote = skipQuote.IsQuickQuote.HasValue ? skipQuote.IsQuickQuote.Value : false;

            // A quick quote is always a cash sale; otherwise the quote's CashQuote flag decides.
            // This has to be set before PopulatePrices, which uses it to check chargeability.
            if (quickQuote)
                o.CashSale = true;
            else
                o.CashSale = skipQuote.CashQuote;

            // With no unit of sale, or a zero or null quantity, no prices are set.
            if (skipItem.UnitOfSale != null && skipItem.Quantity != null && skipItem.Quantity != 0)
            {
                // The unit code is upper-cased before matching, so "del" and "DEL" both set the
                // delivery price.
                PopulatePrices(o, skipItem.UnitOfSale.Code.ToUpper(), skipItem.PricePerUnit, skipItem.ProductPriceCH, o.CashSale, dc);
            }
            #endregion
            #region Setup Tonnage

            // Tonnage values are copied unchanged, with the item's CH values going into the
            // order's CH fields beside the normal ones.
            o.TonnageCharge = skipItem.TonnageCharge;
            o.TonnageChargeValue = skipItem.TonnageChargeValue;
            o.CHTonnageChargeValue = skipItem.TonnageChargeValueCH;
            o.TonnageOverTNS = skipItem.TonnageOverTNS;
            o.CHTonnageOverTNS = skipItem.TonnageOverTNSCH;
            o.TonnageBuySell = skipItem.ProductPriceBuyOrSell;
            o.TonnageCustOrderNo = skipItem.TonnageCustOrderNo;
            o.TonnageMin = skipItem.TonnageMin;
            o.TonnageMax = skipItem.TonnageMax;
            #endregion
            #region Setup Tracking

            // This runs after geocoding, so the address's stored coordinates fill in only what the
            // geocoder did not supply.
            o.Latitude = o.Latitude ?? skipQuote.Address.Latitude;
            o.Longitude = o.Longitude ?? skipQuote.Address.Longitude;
            o.OrderedBy = skipQuote.QuoteContactName;
            o.OrderedByTel = skipQuote.QuoteContactTel;
            o.OrderedBySMSSend = skipQuote.QuoteContactReceiveSMS;
            o.OrderedByEmail = skipQuote.QuoteContactEmail;
            o.OrderedByEmailSend = skipQuote.QuoteContactReceiveEmail;
            // A missing reference is stored as a single space rather than null.
            o.ExternalRef1 = skipQuote.Ref1 == null ? " " : skipQuote.Ref1;
            o.ExternalRef2 = skipQuote.Ref2 == null ? " " : skipQuote.Ref2;
            o.ExternalRef3 = skipQuote.Ref3 == null ? " " : skipQuote.Ref3;
            o.QuoteItemId = skipItem.Id;
            #endregion
            #region Setup Charges
            // Each sub-item becomes one charge linked to the still-unsaved order through
            // oc.SkipOrder. The sub-item is then flagged as converted with the new order number.
            foreach (all.QuoteItem qi in subItems)
            {
                all.SkipOrderCharge oc = new all.SkipOrderCharge();
                oc.Created = DateTime.Now;
                oc.LastModified = DateTime.Now;
                oc.LastModifiedBy = userName;
                oc.SkipOrder = o;
                oc.ProductId = qi.ProductId;
                oc.UnitOfSaleId = qi.UnitOfSaleId;
                oc.OutletId = qi.OutletId;
                oc.Ref = qi.CustomerReference;
                // Quantity is stored as an integer count, while the price per unit, the override
                // price and the net total are copied unchanged.
                oc.Qty = Convert.ToInt32(qi.Quantity);
                oc.AssociatedDate = qi.StartDate;

                oc.PPU = qi.PricePerUnit;
                oc.CHPPU = qi.ProductPriceCH;
                oc.Total = qi.Nett;

                o.SkipOrderCharges.Add(oc);

                QuoteHelper.FlagItemAsConverted(qi, userName, o.OrderNo);
            }
            #endregion

            // The order and its charges are queued together and written by the single
            // SubmitChanges below. The main item is flagged just before that call.
            dc.SkipOrders.InsertOnSubmit(o);
            QuoteHelper.FlagItemAsConverted(skipItem, userName, o.OrderNo);
            // Every step after this line needs o.Id, which is assigned only once the order has
            // been inserted.
            dc.SubmitChanges();

            // When enabled, the waste type's code is recorded on the order as a product component
            // at 100 KG. The component is obtained through GetOrCreateProductComponentFromCode.
            if (AppConfig.Value.Skip.AutoAddComponentFromWasteType && o.WasteTypeId.HasValue)
            {
                var wasteTypeCode = ProductHelper.GetProductCode(o.WasteTypeId, dc);

                ProductComponentHelper.AddComponentToOrder(o.Id,
                    ProductHelper.GetOrCreateProductComponentFromCode(wasteTypeCode, wasteTypeCode, userName, dc).Id,
                    UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc, true),
                    Convert.ToDecimal(100),
                    userName, dc);
            }

            // Document copying is controlled by two separate settings. Global address documents
            // need only an address; supplier documents need both a supplier and an address.
            if (AppConfig.Value.Documents.OrderCreationMoveGlobal && o.AddressId.HasValue)
            {
                DocumentHelper.CopyAddressDocumentFromGlobal(Core.DocumentTargetType.Order, o.AddressId.Value, userName, dc, dcDocument);
            }

            if (AppConfig.Value.Documents.OrderCreationMoveSupplier && o.SupplierId.HasValue && o.AddressId.HasValue)
            {
                DocumentHelper.CopyAddressDocumentFromSupplier(Core.DocumentTargetType.Order, o.SupplierId.Value, o.AddressId.Value, userName, dc, dcDocument);
            }

            // The order goes to the web portal only when the portal is enabled and the order's
            // account is web-enabled.
            if (o.Account != null && o.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                WebPortalHelper.SendSkipOrder(o.Id, userName, dc, null);

            // The log entry records the order number, the quote number and the converted item Id
            // against the order's account and address.
            string message = "Skip order no " + o.OrderNo + " created from quote no " + skipQuote.QuoteNumber + ". Converted QuoteItemId: " + skipItem.Id;
            LoggedDataHelper.Log(Core.LogAction.Add, message, o.AccountId, o.AddressId, o.Id.ToString(), Core.LogType.Quote, dc, true);

            return o;
        }

        /// <summary>
        /// Sets the order's price fields for one unit-of-sale code, putting price in the normal
        /// field and overridePrice in the matching CH field. A code that matches no case leaves
        /// every price untouched.
        /// </summary>
        private static void PopulatePrices(all.SkipOrder o, string unitOfSaleCode, decimal price, decimal? overridePrice, bool cashSale, all.ZalroniaDataContext dc)
        {
            // A non-deleted unit with this code and a non-empty QuoteConvertedUnitCode redirects
            // the price. For example, if that unit's converted code is "COL", the price becomes
            // the collection price. Without such a unit the original code is used.
            all.UnitOfSale unitOfSale = dc.UnitOfSales.Where(a => a.Code == unitOfSaleCode && a.Deleted == false && a.QuoteConvertedUnitCode != null && a.QuoteConvertedUnitCode != "").FirstOrDefault();

            if (unitOfSale != null)
            {
                if (!string.IsNullOrEmpty(unitOfSale.QuoteConvertedUnitCode))
                {
                    unitOfSaleCode = unitOfSale.QuoteConvertedUnitCode;
                }
            }


            // Matching is case-sensitive. The caller upper-cases the item's code, but a converted
            // code is used exactly as stored.
            switch (unitOfSaleCode)
            {
                case "DEL":
                    o.DeliveryPrice = price;
                    o.CHDeliveryPrice = overridePrice;
                    break;

                case "EXC":
                    o.ExchangePrice = price;
                    o.CHExchangePrice = overridePrice;
                    break;

                case "COL":
                    o.CollectionPrice = price;
                    o.CHCollectionPrice = overridePrice;
                    break;

                case "REP":
                    o.RepositionPrice = price;
                    o.CHRepositionPrice = overridePrice;
                    break;

                // WL and WNL both set the wait and load price.
                case "WL":
                case "WNL":
                    o.WaitandLoadPrice = price;
                    o.CHWaitandLoadPrice = overridePrice;
                    break;

                // EACHOTHER puts the same price on both exchange and collection, and leaves
                // delivery unset.
                case "EACHOTHER":
                    o.ExchangePrice = price;
                    o.CHExchangePrice = overridePrice;
                    o.CollectionPrice = price;
                    o.CHCollectionPrice = overridePrice;
                    break;

                // EACH applies the one price to every chargeable movement. For delivery, exchange
                // and collection, chargeability comes from the supplier's own rules when the
                // supplier has UnitChargeOverride, and from the global unit of sale otherwise.
                // Wait and load always uses the global rule.
                case "EACH":
                    
                    bool overrideOutlet = o.Supplier != null ? o.Supplier.UnitChargeOverride : false;

                    bool isDeliveryUnitChargeable = overrideOutlet ? SupplierHelper.GetUnitOfSaleChargableFromCode(o.SupplierId.Value, "DEL", cashSale, dc) : UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("DEL", cashSale, dc);
                    if (isDeliveryUnitChargeable)
                    {
                        o.DeliveryPrice = price;
                        o.CHDeliveryPrice = overridePrice;
                    }

                    bool isExchangeUnitChargeable = overrideOutlet ? SupplierHelper.GetUnitOfSaleChargableFromCode(o.SupplierId.Value, "EXC", cashSale, dc) : UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("EXC", cashSale, dc);
                    if (isExchangeUnitChargeable)
                    {
                        o.ExchangePrice = price;
                        o.CHExchangePrice = overridePrice;
                    }

                    bool isCollectionUnitChargeable = overrideOutlet ? SupplierHelper.GetUnitOfSaleChargableFromCode(o.SupplierId.Value, "COL", cashSale, dc) : UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("COL", cashSale, dc);
                    if (isCollectionUnitChargeable)
                    {
                        o.CollectionPrice = price;
                        o.CHCollectionPrice = overridePrice;
                    }

                    if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("WL", cashSale, dc))
                    {
                        o.WaitandLoadPrice = price;
                        o.CHWaitandLoadPrice = overridePrice;
                    }

                    break;
            }
        }
    }
}
