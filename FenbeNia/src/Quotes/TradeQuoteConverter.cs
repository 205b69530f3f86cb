/*
 * Converts selected quote items into trade contract items, either on a new contract built from the
 * quote header or on an existing contract looked up by id. Both methods run the same per-item
 * path: copy quote item fields onto a new TradeContractItem, attach it to the contract and submit,
 * then optionally take bins from stock, create any shortfall, link every bin to the contract
 * address and item, and flag the quote item as converted. All reads and writes go through the
 * caller's ZalroniaDataContext, and SubmitChanges runs several times rather than once, so ids
 * exist before later steps use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using LanbeZo;
using FenbeNia.Modules.Trade;

namespace FenbeNia.Quotes
{
    /// <summary>
    /// Stateless helper; both methods are static and share nothing but the data context passed in.
    /// </summary>
    internal class TradeQuoteConverter
    {
        /// <summary>
        /// Requires a non-null quote and item list. The first item alone decides the contract's
        /// supplier, salesRepId and zoneId go onto every item, and the returned contract is already
        /// inserted and submitted.
        /// </summary>
        public static TradeContract CreateTradeContractFromQuote(Quote quote, List<QuoteItem> itemsToConvert, int? salesRepId, int? zoneId, string userName, ZalroniaDataContext dc)
        {
            // An empty list throws before anything is inserted, so no empty contract is ever
            // created.
            if (itemsToConvert.Count == 0)
            {
                throw new Exception("There are no items to convert.");
            }

            // Because the list is non-empty, this is its first element, used only for the supplier
            // check below.
            QuoteItem quoteItem = itemsToConvert.FirstOrDefault();

            // Create new contract
            TradeContract tc = new TradeContract();
            tc.Created = DateTime.Now;
            tc.CreatedBy = userName;
            tc.LastModified = DateTime.Now;
            tc.LastModifiedBy = userName;
            tc.AccountId = quote.AccountId;
            tc.AddressId = quote.DeliveryAddressId;
            tc.Contact = quote.QuoteContactName;
            tc.Email = quote.QuoteContactEmail;
            tc.Live = true;
            tc.StartDate = quote.JobStartDate;
            tc.EndDate = quote.JobEndDate;
            tc.RoundGenerateFrom = quote.RoundStartDate;
            tc.RoundGenerateTo = quote.RoundEndDate;
            tc.InvoiceFrom = quote.InvoiceFrom;
            tc.InvoiceTo = quote.InvoiceTo;
            tc.InvoiceTypeId = quote.InvoiceTypeId;
            tc.Notes = quote.Notes;
            // SupplierId is copied only when the first item's supplier is loaded and not internal;
            // otherwise the contract keeps no supplier, whatever later items hold.
            if (quoteItem.Supplier != null && !quoteItem.Supplier.Internal)
            {
                tc.SupplierId = quoteItem.SupplierId;
            }

            // Duty of care comes from the "tradedutyofcarenewenabled" setting, read through
            // CastAsBool with true passed as its second argument.
            tc.DutyOfCareRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedutyofcarenewenabled", dc), true);
            // A null reference is stored as a single space rather than null; an empty string is
            // kept as is.
            tc.ExternalReference1 = quote.Ref1 == null ? " " : quote.Ref1;
            tc.ExternalReference2 = quote.Ref2 == null ? " " : quote.Ref2;
            tc.ExternalReference3 = quote.Ref3 == null ? " " : quote.Ref3;
            // Inserting and submitting here gives the contract its database identity before items
            // are added and before tc.Id is used in the log.
            dc.TradeContracts.InsertOnSubmit(tc);
            dc.SubmitChanges();

            // The contract number is set after the first submit, so it reaches the database only
            // with the SubmitChanges inside the loop, which always runs at least once because the
            // list is non-empty.
            tc.ContractNo = SettingsHelper.GetNewTradeContractNo(dc).ToString();

            foreach (QuoteItem quoteItemToConvert in itemsToConvert)
            {
                TradeContractItem tradeContractItem = new TradeContractItem();
                tradeContractItem.Created = DateTime.Now;
                tradeContractItem.CreatedBy = userName;
                tradeContractItem.ModifiedDate = DateTime.Now;
                tradeContractItem.ModifiedBy = userName;
                // Pay-by-weight fields map from the quote's tonnage fields: TonnageChargeValue
                // becomes PBWRate, TonnageOverTNS becomes PBWAbove, and the CH variants map the
                // same way.
                tradeContractItem.PayByWeight = quoteItemToConvert.TonnageCharge;
                tradeContractItem.PBWRate = quoteItemToConvert.TonnageChargeValue;
                tradeContractItem.PBWAbove = quoteItemToConvert.TonnageOverTNS;
                tradeContractItem.PBWBuyOrSell = quoteItemToConvert.ProductPriceBuyOrSell;
                tradeContractItem.CHPBWRate = quoteItemToConvert.TonnageChargeValueCH;
                tradeContractItem.CHPBWAbove = quoteItemToConvert.TonnageOverTNSCH;
                tradeContractItem.ScheduledFor = quoteItemToConvert.StartDate;
                tradeContractItem.CreateInvoiceData = true;
                tradeContractItem.SalesRepId = salesRepId;
                tradeContractItem.ZoneId = zoneId;
                tradeContractItem.ProductPriceCH = quoteItemToConvert.ProductPriceCH;

                tradeContractItem.ProductId = quoteItemToConvert.ProductId;
                tradeContractItem.WasteTypeId = quoteItemToConvert.WasteTypeProductId;
                tradeContractItem.UnitOfSaleId = quoteItemToConvert.UnitOfSaleId;
                tradeContractItem.OutletId = quoteItemToConvert.OutletId;
                // Qty holds lifts per week, while QtyOfBins holds the quoted quantity; if that
                // quantity is fractional, Convert.ToInt32 rounds to the nearest integer with ties
                // to even, so 2.5 gives 2 and 3.5 gives 4.
                tradeContractItem.Qty = quoteItemToConvert.LiftsPerWeek;
                tradeContractItem.QtyOfBins = Convert.ToInt32(quoteItemToConvert.Quantity);
                // The quoted product price fills both ProdPrice and PricePerUnit.
                tradeContractItem.ProdPrice = quoteItemToConvert.ProductPrice;
                tradeContractItem.PricePerUnit = quoteItemToConvert.ProductPrice;
                // VatCodeId is looked up only when a VAT code text is present; otherwise it keeps
                // its default.
                if (!string.IsNullOrEmpty(quoteItemToConvert.VATCode))
                {
                    tradeContractItem.VatCodeId = VATCodeHelper.GetVatCodeIdFromCode(quoteItemToConvert.VATCode, dc);
                }

                tradeContractItem.CustomerOrderNo = quoteItemToConvert.CustOrderNo;
                tradeContractItem.Frequency = quoteItemToConvert.Frequency;
                tradeContractItem.EWCCodeId = quoteItemToConvert.EWCCodeId;
                // A null SelfContainedCharge counts as false, so no up-to date is copied.
                tradeContractItem.SelfContainedCharge = quoteItemToConvert.SelfContainedCharge.GetValueOrDefault();
                tradeContractItem.Notes = quoteItemToConvert.Notes;
                if (tradeContractItem.SelfContainedCharge)
                {
                    // A missing up-to date converts to DateTime.MinValue rather than throwing.
                    tradeContractItem.SelfChargeUptoDate = Convert.ToDateTime(quoteItemToConvert.SelfChargeUptoDate);
                }

                tradeContractItem.ExternalReference = quoteItemToConvert.Ref1;

                // Items without a loaded product are never excluded; otherwise the product code
                // decides.
                tradeContractItem.ExcludeFromDOC = quoteItemToConvert.Product != null ? ProductHelper.SetIfExcludedProduct(quoteItemToConvert.Product.Code, dc) : false;

                tc.TradeContractItems.Add(tradeContractItem);
                // Submitting each item here gives it an Id, which AddBinToContractItem needs
                // below.
                dc.SubmitChanges();

                // Create any bins for address
                if (quoteItemToConvert.CreateBinsForAddress.GetValueOrDefault() && quoteItemToConvert.Frequency != "Monthly" && tradeContractItem.QtyOfBins.HasValue)
                {
                    // Bins are only set up when the item asks for them and its frequency is not
                    // exactly "Monthly" (case-sensitive comparison).
                    var bins = new List<Bin>();

                    // Stock bins are fetched only when product, outlet and outlet location are all
                    // known; tc.AddressId must have a value, as .Value throws otherwise.
                    if (tradeContractItem.ProductId.HasValue && tradeContractItem.Outlet != null && tradeContractItem.Outlet.LocationId.HasValue)
                    {
                        bins = BinStockHelper.GetBinsFromStock(tradeContractItem.QtyOfBins.Value, "", tradeContractItem.ProductId.Value, tradeContractItem.WasteTypeId, tradeContractItem.Outlet.LocationId.Value, tc.AddressId.Value, userName, dc);
                    }

                    // The outlet's location id, or null when there is none, is handed to CreateBin
                    // for each new bin.
                    int? whichBin = null;
                    if (tradeContractItem.Outlet != null && tradeContractItem.Outlet.LocationId.HasValue)
                    {
                        whichBin = tradeContractItem.Outlet.LocationId;
                    }

                    // Tops up to the requested count, e.g. QtyOfBins 5 with 3 stock bins creates 2
                    // new bins; if stock returned 5 or more, none are created.
                    while (tradeContractItem.QtyOfBins > bins.Count)
                    {
                        bins.Add(BinHelper.CreateBin(userName, "", "", "", tradeContractItem.ProductId, tradeContractItem.WasteTypeId, true, whichBin, false, dc));
                    }

                    foreach (var bin in bins)
                    {
                        // Every gathered bin is placed at the contract address and then linked to
                        // this item; bin.ProductId must have a value.
                        BinHelper.AddBinToAddress(userName, tc.AddressId.Value, bin.Id, dc);
                        TradeContractHelper.AddBinToContractItem(bin.Id, tc.AddressId.Value, tradeContractItem.Id, bin.ProductId.Value, userName, dc);
                    }
                }

                // The quote item is stamped with the contract number so it is recorded as
                // converted.
                QuoteHelper.FlagItemAsConverted(quoteItemToConvert, userName, Convert.ToString(tc.ContractNo));
            }

            // Lists every converted quote item id comma-joined, e.g. "12,15".
            string logMessage = string.Format("Trade Contract No {0} created from quote no {1}. Converted QuoteItemIds: {2}", tc.ContractNo, quote.QuoteNumber, string.Join(",", itemsToConvert.Select(i => i.Id.ToString()).ToArray()));
            LoggedDataHelper.Log(LogAction.View, logMessage, tc.AccountId, tc.AddressId, tc.Id.ToString(), LogType.TradeContract, dc);

            return tc;
        }

        /// <summary>
        /// Adds items to an existing contract without changing its header; the contract must exist,
        /// have an address if bins are made and a contract number, and quoteNumber is used only in
        /// the log text.
        /// </summary>
        public static TradeContract CreateTradeItemFromQuote(long tradeContractId, List<QuoteItem> itemsToConvert, string quoteNumber, int? salesRepId, int? zoneId, string userName, ZalroniaDataContext dc)
        {
            if (itemsToConvert.Count == 0)
            {
                throw new Exception("There are no items to convert.");
            }

            QuoteItem quoteItem = itemsToConvert.FirstOrDefault();

            // Get existing TradeContract
            var tc = dc.TradeContracts.FirstOrDefault(a => a.Id == tradeContractId);

            // Fill the TradeContractItems using the QuoteItems
            foreach (QuoteItem quoteItemToConvert in itemsToConvert)
            {
                // Item mapping matches CreateTradeContractFromQuote field for field; changing one
                // without the other makes the two paths build different items.
                TradeContractItem tradeContractItem = new TradeContractItem();
                tradeContractItem.Created = DateTime.Now;
                tradeContractItem.CreatedBy = userName;
                tradeContractItem.ModifiedDate = DateTime.Now;
                tradeContractItem.ModifiedBy = userName;
                tradeContractItem.PayByWeight = quoteItemToConvert.TonnageCharge;
                tradeContractItem.PBWRate = quoteItemToConvert.TonnageChargeValue;
                tradeContractItem.PBWAbove = quoteItemToConvert.TonnageOverTNS;
                tradeContractItem.PBWBuyOrSell = quoteItemToConvert.ProductPriceBuyOrSell;
                tradeContractItem.CHPBWRate = quoteItemToConvert.TonnageChargeValueCH;
                tradeContractItem.CHPBWAbove = quoteItemToConvert.TonnageOverTNSCH;
                tradeContractItem.ScheduledFor = quoteItemToConvert.StartDate;
                tradeContractItem.CreateInvoiceData = true;
                tradeContractItem.SalesRepId = salesRepId;
                tradeContractItem.ZoneId = zoneId;
                tradeContractItem.ProductPriceCH = quoteItemToConvert.ProductPriceCH;

                tradeContractItem.ProductId = quoteItemToConvert.ProductId;
                tradeContractItem.EWCCodeId = quoteItemToConvert.EWCCodeId;
                tradeContractItem.WasteTypeId = quoteItemToConvert.WasteTypeProductId;
                tradeContractItem.UnitOfSaleId = quoteItemToConvert.UnitOfSaleId;
                tradeContractItem.OutletId = quoteItemToConvert.OutletId;
                tradeContractItem.Qty = quoteItemToConvert.LiftsPerWeek;
                tradeContractItem.QtyOfBins = Convert.ToInt32(quoteItemToConvert.Quantity);
                tradeContractItem.ProdPrice = quoteItemToConvert.ProductPrice;
                tradeContractItem.PricePerUnit = quoteItemToConvert.ProductPrice;
                if (!string.IsNullOrEmpty(quoteItemToConvert.VATCode))
                {
                    tradeContractItem.VatCodeId = VATCodeHelper.GetVatCodeIdFromCode(quoteItemToConvert.VATCode, dc);
                }

                tradeContractItem.CustomerOrderNo = quoteItemToConvert.CustOrderNo;
                tradeContractItem.Frequency = quoteItemToConvert.Frequency;
                tradeContractItem.EWCCodeId = quoteItemToConvert.EWCCodeId;
                tradeContractItem.SelfContainedCharge = quoteItemToConvert.SelfContainedCharge.GetValueOrDefault();
                tradeContractItem.Notes = quoteItemToConvert.Notes;
                if (tradeContractItem.SelfContainedCharge)
                {
                    tradeContractItem.SelfChargeUptoDate = Convert.ToDateTime(quoteItemToConvert.SelfChargeUptoDate);
                }

                tradeContractItem.ExternalReference = quoteItemToConvert.Ref1;

                tradeContractItem.ExcludeFromDOC = quoteItemToConvert.Product != null ? ProductHelper.SetIfExcludedProduct(quoteItemToConvert.Product.Code, dc) : false;

                // tc is null when no contract has tradeContractId, and this line then throws
                // NullReferenceException before anything is saved.
                tc.TradeContractItems.Add(tradeContractItem);
                dc.SubmitChanges();

                // Create any bins for address
                if (quoteItemToConvert.CreateBinsForAddress.GetValueOrDefault() && quoteItemToConvert.Frequency != "Monthly" && tradeContractItem.QtyOfBins.HasValue)
                {
                    var bins = new List<Bin>();

                    if (tradeContractItem.ProductId.HasValue && tradeContractItem.Outlet != null && tradeContractItem.Outlet.LocationId.HasValue)
                    {
                        // The existing contract's AddressId must have a value here, as .Value
                        // throws otherwise.
                        bins = BinStockHelper.GetBinsFromStock(tradeContractItem.QtyOfBins.Value, "", tradeContractItem.ProductId.Value, tradeContractItem.WasteTypeId, tradeContractItem.Outlet.LocationId.Value, tc.AddressId.Value, userName, dc);
                    }

                    int? whichBin = null;
                    if (tradeContractItem.Outlet != null && tradeContractItem.Outlet.LocationId.HasValue)
                    {
                        whichBin = tradeContractItem.Outlet.LocationId;
                    }

                    while (tradeContractItem.QtyOfBins > bins.Count)
                    {
                        bins.Add(BinHelper.CreateBin(userName, "", "", "", tradeContractItem.ProductId, tradeContractItem.WasteTypeId, true, whichBin, false, dc));
                    }

                    foreach (var bin in bins)
                    {
                        BinHelper.AddBinToAddress(userName, tc.AddressId.Value, bin.Id, dc);
                        TradeContractHelper.AddBinToContractItem(bin.Id, tc.AddressId.Value, tradeContractItem.Id, bin.ProductId.Value, userName, dc);
                    }
                }

                // ToString is called directly, so the existing contract's ContractNo must not be
                // null.
                QuoteHelper.FlagItemAsConverted(quoteItemToConvert, userName, tc.ContractNo.ToString());
            }

            string logMessage = string.Format("Contract order item created on order no {0} created from quote no {1}. Converted QuoteItemIds: {2}", tc.ContractNo, quoteNumber, string.Join(",", itemsToConvert.Select(i => i.Id.ToString()).ToArray()));
            // Logged as LogType.QuoteItem, unlike the new-contract path, which logs as
            // LogType.TradeContract.
            LoggedDataHelper.Log(LogAction.View, logMessage, tc.AccountId, tc.AddressId, tc.Id.ToString(), LogType.QuoteItem, dc);

            // Returns the same tracked contract, now holding the added items.
            return tc;
        }
    }
}
