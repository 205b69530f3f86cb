/*
 * Builds a price-exceptions report by recalculating the expected unit price of unbilled
 * transaction items and keeping only those whose stored price differs. Run reads the queue entry
 * and JSON parameters, filters items through GetQuery, and sends each item to a material, skip or
 * weighbridge pricing routine chosen by its event type. Rows are written into a per-queue
 * temporary table, and the queue's progress count is committed after every item. GetReportRows
 * reads that table back into view models by the column names Run created, and GetExport reuses it
 * to produce a UTF-16 CSV.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using FenbeNia;
using FenbeNia.Models.Reporting.Finance.Pricing;
using FenbeNia.Prices;
using FenbeNia.Reporting;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.DataBase;
using RenbeTix;

namespace Zalronia.Reporting.Finance.Pricing
{
    public class PriceExceptionsReportHelper
    {
        /// <summary>
        /// Result of one price lookup; every member is nullable so a lookup can report a price
        /// without a price id or zone rate id, and Run compares FoundUnitPrice with the item's
        /// stored UnitPrice.
        /// </summary>
        private class PriceReturn
        {
            public long? ProductPriceId { get; set; }

            public long? ZoneRateId { get; set; }

            public decimal? FoundUnitPrice { get; set; }
        }
        /// <summary>
        /// Filter set deserialized from the queued JSON by JavaScriptSerializer, so property names
        /// must match the keys sent by the caller; a null or blank member means no filter on that
        /// field.
        /// </summary>
        public class PriceExceptionsReportParams
        {
            public DateTime? FromDate { get; set; }

            public DateTime? ToDate { get; set; }

            public string AccountNo { get; set; }

            public string AddressNo { get; set; }

            public string ProductCode { get; set; }

            public int[] OutletIds { get; set; }

            public int? EventType { get; set; }
        }

        /// <summary>
        /// Returns a status string for the scheduler: empty on success, or when the queue row or
        /// parameters are missing, and "No results", "Cancelled by user" or "Error occurred: ..."
        /// otherwise. Progress is stored on the ReportQueue row in sdc, while prices and orders are
        /// read through dc.
        /// </summary>
        public static string Run(string serialisedParams, long reportQueueId, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            bool cancelled = false;

            try
            {
                ReportQueue reportQueue = sdc.ReportQueues.FirstOrDefault(a => a.Id == reportQueueId);
                if (reportQueue != null)
                {
                    var jss = new JavaScriptSerializer();
                    var param = (PriceExceptionsReportParams)jss.Deserialize(serialisedParams, typeof(PriceExceptionsReportParams));
                    if (param != null)
                    {
                        // The settings are read once before the loop and passed into the pricing
                        // helpers, so a setting changed mid-run does not affect the report. 1 is
                        // passed to ToDefaultedInt32 as the fallback load size.
                        int defaultLoadSize = SettingsHelper.LoadSetting("defaultorderloadsize", dc).ToDefaultedInt32(1);
                        bool setPPUFromPriceLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("pricesetppufrompricelookup", dc), false);
                        bool purchasingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false);
                        // Rebate credit notes count as enabled only when purchasing is off and the
                        // rebate type is CreditNote; GetMaterialUnitPrice then skips haulage for
                        // buy prices.
                        bool rebateCreditNotesEnabled = !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false) && RebateHelper.GetRebateType(SettingsHelper.LoadSetting("rebatetype", dc)) == RebateHelper.RebateType.CreditNote;
                        bool allowZeroPrices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceallowzeroprices", dc), false);

                        // Get results
                        var query = GetQuery(param, dc).AsEnumerable();

                        reportQueue.CurrentCount = 0;
                        // Because the query was turned into an IEnumerable, Count runs it against
                        // the database here and the foreach below runs it again.
                        reportQueue.TotalCount = query.Count();

                        // Committing the zero progress and the total before any rows exist lets a
                        // progress display show the full size of the job.
                        sdc.SubmitChanges();

                        // Column order must match the object array passed to InsertItem below, and
                        // GetReportRows reads these same names back, so any column change has to
                        // be made in all three places.
                        List<string> insertColumns = new List<string>
                        {
                            "TransactionItemId bigint",
                            "EventType int",
                            "TicketNo nvarchar(MAX)",
                            "EventTimestamp datetime",
                            "ProductCode nvarchar(MAX)",
                            "ProductDescription nvarchar(MAX)",
                            "WasteTypeCode nvarchar(MAX)",
                            "WasteTypeDescription nvarchar(MAX)",
                            "UnitPrice nvarchar(MAX)",
                            "PriceUnitPrice nvarchar(MAX)",
                            "OutletCode nvarchar(MAX)",
                            "UnitOfSaleCode nvarchar(MAX)",
                            "OrderId bigint",
                            "OrderNo nvarchar(MAX)",
                            "ProductPriceId bigint",
                            "ZoneRateId bigint",
                            "TransactionModified bit"
                        };

                        // The table is created before the empty check, so a run with no matching
                        // items still leaves an empty result table for GetReportRows.
                        ReportQueueHelper.CreateTempReportTable(reportQueue.Id, insertColumns, sdc);

                        if (reportQueue.TotalCount == 0)
                        {
                            return "No results";
                        }

                        int counter = 1;

                        // Items are priced one at a time; a cancellation is seen only between
                        // items, and the current item always finishes first.
                        foreach(var ti in query)
                        {
                            // Refresh the ReportQueue to see if it has been cancelled
                            sdc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, reportQueue);

                            if (!reportQueue.Cancelled)
                            {
                                // orderNo stays empty for weighbridge tickets, and fr stays null
                                // for any event type outside the three cases, so those items never
                                // produce a row.
                                string orderNo = "";
                                long? orderId = null;
                                PriceReturn fr = null;

                                // Get Order no and the price for this tranItem based on event type
                                switch (ti.Transaction.EventTypeId)
                                {
                                    case (int)Zalronia.Core.Transaction.EventType.MaterialTicket:
                                        {
                                            // Material items take their order number from the
                                            // material order; no lookup is made when the
                                            // transaction has no order.
                                            orderId = ti.Transaction.MaterialOrderId ?? null;
                                            if (orderId != null)
                                            {
                                                orderNo = MaterialOrderHelper.GetOrderNoFromId(orderId.Value, dc);
                                            }

                                            fr = GetMaterialUnitPrice(ti, defaultLoadSize, rebateCreditNotesEnabled, setPPUFromPriceLookup, purchasingEnabled, dc);
                                        }
                                        break;
                                    case (int)Zalronia.Core.Transaction.EventType.SkipTicket:
                                        {
                                            orderId = ti.Transaction.SkipOrderId ?? null;
                                            if (orderId != null)
                                            {
                                                orderNo = SkipOrderHelper.GetOrderNoFromId(orderId.Value, dc);
                                            }

                                            fr = GetSkipUnitPrice(ti, allowZeroPrices, dc);
                                        }
                                        break;
                                    case (int)Zalronia.Core.Transaction.EventType.WeighbridgeTicket:
                                        {
                                            // Weighbridge items report the weighbridge ticket id
                                            // in the OrderId column and leave OrderNo empty.
                                            orderId = ti.Transaction.WeighbridgeTicketId;

                                            fr = GetWeighbridgeUnitPrice(ti, dc);
                                        }
                                        break;
                                }

                                // A row is written only when a price was found and it differs from
                                // the stored UnitPrice. With lifted nullable comparison a null
                                // stored price against a found price of 12.50 counts as different,
                                // while two nulls count as equal. The comparison uses UnitPrice,
                                // but the UnitPrice column stores UnitPriceOverride when present.
                                if (fr != null && ti.UnitPrice != fr.FoundUnitPrice)
                                {
                                    // Need to condense down to a bool
                                    var transactionItemModified = dc.LoggedValues.Where(w => w.Deleted == false && w.TableId == ti.Id.ToString() && w.Table == LogTableType.TransactionItem.ToString()).Any();

                                    // Insert results into the report_queueXXX tables
                                    ReportQueueHelper.InsertItem(reportQueue.Id, sdc, new object[] {
                                                ti.Id,
                                                ti.Transaction.EventTypeId.GetValueOrDefault(),
                                                ti.Transaction.TicketNo ?? "",
                                                ti.Transaction.EventTimestamp ?? DateTime.Now,
                                                ti.ProductCode ?? "",
                                                ti.ProductDescription ?? "",
                                                ti.WasteType ?? "",
                                                ti.WasteTypeDescription ?? "",
                                                ti.UnitPriceOverride ?? ti.UnitPrice ?? 0,
                                                fr.FoundUnitPrice ?? 0,
                                                ti.OutletCode ?? "",
                                                ti.UnitOfSaleCode ?? "",
                                                Convert.ToString(orderId),
                                                orderNo ?? "",
                                                Convert.ToString(fr.ProductPriceId),
                                                Convert.ToString(fr.ZoneRateId),
                                                transactionItemModified
                                            }
                                    );
                                }

                                // The counter counts processed items, not inserted rows, so
                                // CurrentCount reaches TotalCount even when few exceptions are
                                // found.
                                reportQueue.CurrentCount = counter;
                                sdc.SubmitChanges();

                                counter += 1;
                            }
                            else
                            {
                                cancelled = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the whole run; rows already inserted stay in the temporary
                // table and the message is both logged and returned to the caller.
                LogHelper.LogErrorTo4Net(string.Format("Error occurred in PriceExceptionsReportHelper.Run() reportQueueId {0}: {1}", reportQueueId, e.Message));
                return "Error occurred: " + e.Message;
            }

            return cancelled ? "Cancelled by user" : "";
        }

        /// <summary>
        /// Prices a material ticket line: a product price lookup gives the price per unit, an
        /// optional haulage lookup adds a haulage rate, and PriceHelper.GetMaterialUnitPrice
        /// combines them. Returns null only when the product code does not resolve; otherwise a
        /// price is returned even if both parts stay zero.
        /// </summary>
        private static PriceReturn GetMaterialUnitPrice(TransactionItem ti, int? defaultLoadSize, bool rebateCreditNotesEnabled, bool setPPUFromPriceLookup, bool purchasingEnabled, ZalroniaDataContext dc)
        {
            PriceReturn fieldResult = null;

            Product product = ProductHelper.cq_GetProduct_ByCode(ti.ProductCode, dc);

            if (product != null)
            {
                int? foundProductPriceId = null;
                int? foundZoneRateId = null;
                int? UnitOfSaleID = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(ti.UnitOfSaleCode, dc);
                int product_id = product.Id;
                int? unitId = UnitOfSaleID;
                int? outletId = ti.OutletId;
                // The lookup uses the transaction's account code, collection address, event
                // timestamp and quantity, so the price is recalculated as of the ticket's date
                // rather than today.
                PriceHelper.PriceResult results = MaterialPriceHelper.CalculateMaterialProductPrice(product_id, unitId, outletId, ti.Transaction.HaulierId != null ? ti.Transaction.HaulierId : null, ti.ZoneId, ti.Transaction.AccountCode, ti.Transaction.CollectionAddressNo, false, ti.Transaction.EventTimestamp, null, false, ti.Quantity, null, dc);

                bool cashSale = ti.Transaction.CashSale.GetValueOrDefault();

                // Defaults are a sell price of zero per unit; they hold when no price matches, so
                // a missing price comes out as the combination of zero and any haulage rate.
                decimal? PPU = 0;
                decimal? HAR = 0;
                string BuyOrSell = "S";
                string UOM = "U";
                // A result counts only if it has a price for the sale type: cash sales need
                // PriceCash and account sales need PriceAccount. A result with just the other
                // price leaves the price id empty and the price at zero.
                if (results != null && ((cashSale == true && results.PriceCash.HasValue) || (cashSale == false && results.PriceAccount.HasValue)))
                {
                    foundProductPriceId = results.Id;
                    PPU = (cashSale == false ? results.PriceAccount : results.PriceCash) ?? 0;
                    // CheckFlatRate receives the quantity, or zero when it is null, together with
                    // the result's FlatRate flag, and its return value replaces the unit price.
                    PPU = MaterialPriceHelper.CheckFlatRate(PPU, ti.Quantity ?? 0, results.FlatRate);
                    BuyOrSell = results.BuyOrSell;
                }

                // If Credit notes and its a Buy, then set HAR to 0 
                if (rebateCreditNotesEnabled && BuyOrSell == "B")
                {
                    HAR = 0;
                }
                else
                {
                    // Otherwise we need to get the haulier price
                    string haulCode = "";
                    if (ti.Transaction.MaterialOrderId != null)
                    {
                        // The haulier pay code comes from the linked material order; without an
                        // order it stays empty and no haulage is added.
                        haulCode = dc.MaterialOrders.Where(a => a.Id == ti.Transaction.MaterialOrderId).Select(a => a.HaulierPayCode).FirstOrDefault();
                    }

                    // Haulage is added only for pay codes H or X and only when the product is not
                    // excluded from haulage calculations.
                    if ((haulCode == "H" || haulCode == "X") && PPU != null && product.ExcludeHaulageCalculations != true)
                    {
                        Vehicle vehicle = null;
                        if (ti.Transaction.VehicleId != null)
                        {
                            vehicle = VehicleHelper.GetVehicleFromId(ti.Transaction.VehicleId.Value, dc);
                        }

                        // Load size falls back from the vehicle's own value to the configured
                        // default and then to 1, so a ticket without a vehicle still prices. The
                        // vehicle type code is empty when either the vehicle or its type is
                        // missing.
                        HaulageHelper.HaulagePriceResult haulagePrices = HaulageHelper.CalculateHaulageSellPrice(results, ti.Transaction.AddressId, product.Id, ti.OutletId,
                            ti.ZoneId, ti.Transaction.HaulierId != null ? ti.Transaction.HaulierId : null, (int)(vehicle?.Loadsize ?? defaultLoadSize ?? 1), ti.Quantity ?? 0, PPU.GetValueOrDefault(), ti.HaulBuyUnit,
                            ti.HaulSellUnit, ti.UnitOfSaleCode, vehicle != null && vehicle.VehicleType != null ? vehicle.VehicleType.Code : "", dc);

                        if (haulagePrices != null)
                        {
                            foundZoneRateId = haulagePrices.ZoneRateId;
                            HAR = haulagePrices.HaulageSell ?? 0;

                            // With the setting on, PPUEdited recalculates the price per unit from
                            // the current value and the haulage rate, using the haul sell unit or
                            // "U" when that is empty.
                            if (setPPUFromPriceLookup)
                            {
                                PPU = MaterialOrderHelper.PPUEdited(PPU.GetValueOrDefault(), HAR.GetValueOrDefault(), ti.HaulSellUnit.ToDefaultedString("U"));
                            }
                        }
                    }
                }

                // The int ids are widened to long to fit PriceReturn; the unit of measure passed
                // on is always "U" here.
                fieldResult = new PriceReturn
                {
                    ProductPriceId = foundProductPriceId != null ? (long?)foundProductPriceId : null,
                    ZoneRateId = foundZoneRateId != null ? (long?)foundZoneRateId : null,
                    FoundUnitPrice = PriceHelper.GetMaterialUnitPrice(BuyOrSell, PPU.GetValueOrDefault(), HAR.GetValueOrDefault(), UOM, purchasingEnabled),
                };
            }

            return fieldResult;
        }

        /// <summary>
        /// Prices a skip ticket line through the skip cost calculation, quoted "EACH", with the
        /// waste type code resolved to a product id as the contained product. The price id comes
        /// from the result and no zone rate id is set; null means no price was found and Run writes
        /// no row.
        /// </summary>
        private static PriceReturn GetSkipUnitPrice(TransactionItem ti, bool allowZeroPrices, ZalroniaDataContext dc)
        {
            PriceReturn fieldResult = null;

            int? containedInProductCode = ProductHelper.cq_GetProductId_ByCode((ti.WasteType), dc);
            int? UnitOfSaleID = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(ti.UnitOfSaleCode, dc);

            PriceHelper.PriceResultSmall found_price = SkipPriceHelper.CalculateSkipCost("EACH", ti.ProductId, containedInProductCode, ti.Transaction.HaulierId != null ? ti.Transaction.HaulierId : null, ti.ZoneId, ti.OutletId, UnitOfSaleID,
                ti.Transaction.AddressId, ti.Transaction.AccountId, false, false, ti.Transaction.CashSale.GetValueOrDefault(), ti.Transaction.EventTimestamp, allowZeroPrices, dc);

            if (found_price != null)
            {
                fieldResult = new PriceReturn
                {
                    FoundUnitPrice = found_price.Value,
                    ProductPriceId = found_price.PriceId
                };
            }

            return fieldResult;
        }

        /// <summary>
        /// Tries three weighbridge lookups in turn and keeps the first that finds a price:
        /// restricted lookup without an account id, restricted lookup with the transaction's
        /// account id, then an unrestricted lookup without an account id. Returns null when all
        /// three fail.
        /// </summary>
        private static PriceReturn GetWeighbridgeUnitPrice(TransactionItem ti, ZalroniaDataContext dc)
        {
            PriceReturn fieldResult = CaclCostBase(ti, true, false, dc);

            if (fieldResult == null)
            {
                fieldResult = CaclCostBase(ti, true, true, dc);

                if (fieldResult == null)
                {
                    fieldResult = CaclCostBase(ti, false, false, dc);
                }
            }

            return fieldResult;
        }

        /// <summary>
        /// Runs one product price lookup for a weighbridge line. checkOnlyAccAddValues is passed
        /// straight through as CheckOnlyAccAddValues, and withAccount decides whether the
        /// transaction's account id is sent; the address, outlet, zone, container, event date and
        /// quantity are always sent.
        /// </summary>
        private static PriceReturn CaclCostBase(TransactionItem ti, bool checkOnlyAccAddValues, bool withAccount, ZalroniaDataContext dc)
        {
            PriceReturn fieldResult = null;
            PriceHelper ph = new PriceHelper();

            int? UnitOfSaleID = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(ti.UnitOfSaleCode, dc);
            int? containedInProductId = ProductHelper.cq_GetProductId_ByCode(ti.ContainedInProductCode, dc);

            int? accountId = null;

            if (withAccount)
                accountId = ti.Transaction.AccountId;

            PriceHelper.ProductPriceArguments productPriceArgs = new PriceHelper.ProductPriceArguments
            {
                ProductId = ti.ProductId,
                UnitId = UnitOfSaleID,
                WasteTypeId = null,
                AddressId = ti.Transaction.AddressId,
                AccountId = accountId,
                OutletId = ti.OutletId,
                ZoneId = ti.ZoneId,
                PriceGroupId = ti.Transaction.Account == null ? (int?)null : ti.Transaction.Account.PriceGroupId,
                IsSupplierId = null,
                ContainerId = containedInProductId,
                CheckOnlyAccAddValues = checkOnlyAccAddValues,
                JobDate = ti.Transaction.EventTimestamp,
                JobQuantity = ti.Quantity
            };

            PriceHelper.PriceResult priceOverride = ph.GetProductPrice(productPriceArgs, dc);

            // A result with Id 0 is treated as no price, so GetWeighbridgeUnitPrice moves on to
            // its next lookup.
            if (priceOverride == null || (priceOverride != null && priceOverride.Id == 0))
            {
                return null;
            }

            fieldResult = new PriceReturn
            {
                ProductPriceId = priceOverride == null ? (long?)null : priceOverride.Id
            };

            // Only CashSale true uses the cash price; false or null use the account price, which
            // may itself be null and then makes Run compare against null.
            if (ti.Transaction.CashSale == true)
            {
                fieldResult.FoundUnitPrice = priceOverride?.PriceCash;
            }
            else
            {
                fieldResult.FoundUnitPrice = priceOverride?.PriceAccount;
            }

            return fieldResult;
        }

        /// <summary>
        /// Builds the item filter without running it; every optional filter is added with another
        /// Where. The base filter keeps non-deleted, uninvoiced, non-container lines of non-deleted
        /// transactions, and drops weighbridge tickets on internal accounts.
        /// </summary>
        private static IQueryable<TransactionItem> GetQuery(PriceExceptionsReportParams param, ZalroniaDataContext dc)
        {
            IQueryable<TransactionItem> query = dc.TransactionItems.Where(a =>
                            a.Deleted == false
                            && a.Transaction.Deleted == false
                            // Only unbilled items
                            && a.InvoiceId == null
                            // Not a container line
                            && a.EventItemTypeId == 0
                            && (a.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.WeighbridgeTicket ? a.Transaction.Account.Internal == false : true) // Discount internal accounts
                        );

            if (param.FromDate.HasValue)
            {
                query = query.Where(a => a.Transaction.EventTimestamp >= param.FromDate);
            }

            if (param.ToDate.HasValue)
            {
                // ToDate is moved forward by one day and compared with less-than, so an end date
                // at midnight takes in the whole of that day. This changes the caller's param
                // object, so calling this method twice with the same object would move the end
                // date twice.
                param.ToDate = param.ToDate.Value.AddDays(1);
                query = query.Where(a => a.Transaction.EventTimestamp < param.ToDate);
            }

            if (!string.IsNullOrWhiteSpace(param.AccountNo))
            {
                query = query.Where(a => a.Transaction.AccountCode == param.AccountNo);
            }

            if (!string.IsNullOrWhiteSpace(param.AddressNo))
            {
                query = query.Where(a => a.Transaction.CollectionAddressNo == param.AddressNo);
            }

            if (!string.IsNullOrWhiteSpace(param.ProductCode))
            {
                query = query.Where(a => a.ProductCode == param.ProductCode);
            }

            // A non-empty outlet list keeps only items whose OutletId is in the list; items
            // without an outlet are dropped.
            if (param.OutletIds.Any())
            {
                query = query.Where(a => a.OutletId.HasValue ? param.OutletIds.Contains(a.OutletId.Value) : false);
            }

            // Manually filter on event types 
            // This is so we can group them together in the front and page end as they use the same results
            // Event Types = Skip, Material, Weighbridge
            if (param.EventType.HasValue)
            {
                // A supplied event type is matched exactly. Types other than the three priced by
                // Run are counted in the total but never produce rows.
                query = query.Where(a => a.Transaction.EventTypeId == param.EventType);
            }
            else
            {
                query = query.Where(a => a.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.MaterialTicket
                    || a.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipTicket
                    || a.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.WeighbridgeTicket);
            }

            return query;
        }

        /// <summary>
        /// Reads one page of stored rows back from the queue's temporary table and maps them to
        /// view models, using the column names Run created. TotalRows is set whenever report data
        /// exists, even if the page is empty.
        /// </summary>
        public static PriceExceptionsReportResultsVM GetReportRows(long reportQueueId, int pageSize, int currentPage, ZalroniaDataContext dc)
        {
            PriceExceptionsReportResultsVM results = new PriceExceptionsReportResultsVM();

            // EventTimestamp is passed as the column name, so it must stay a column of the table
            // Run creates.
            ReportQueueHelper.ReportData data = ReportQueueHelper.GetReportData(reportQueueId, pageSize, currentPage, "EventTimestamp", dc);
            if (data != null)
            {
                results.TotalRows = data.TotalCount;
                if (data.DataTable != null && data.DataTable.Rows.Count > 0)
                {
                    // The id and decimal columns are read with a fallback of 0. The nullable ids
                    // were stored as text by Convert.ToString, so an empty string maps back to
                    // null. The modified flag falls back to false.
                    results.Rows = data.DataTable.AsEnumerable().Select(a => new PriceExceptionsReportRowVM
                    {
                        TransactionItemId = a["TransactionItemId"].ToInt64(0).Value,
                        EventType = TransactionReportHelper.GetTextTransactionType((Zalronia.Core.Transaction.EventType)a["EventType"].ToInt32(0).Value),
                        TicketNo = Convert.ToString(a["TicketNo"]),
                        EventTimestamp = a["EventTimestamp"].ToShortDateString(),
                        ProductCode = Convert.ToString(a["ProductCode"]),
                        ProductDescription = Convert.ToString(a["ProductDescription"]),
                        WasteTypeCode = Convert.ToString(a["WasteTypeCode"]),
                        WasteTypeDescription = Convert.ToString(a["WasteTypeDescription"]),
                        UnitPrice = a["UnitPrice"].ToDecimal(0).Value,
                        PriceUnitPrice = a["PriceUnitPrice"].ToDecimal(0).Value,
                        OutletCode = Convert.ToString(a["OutletCode"]),
                        UnitOfSaleCode = Convert.ToString(a["UnitOfSaleCode"]),
                        OrderId = Convert.ToString(a["OrderId"]).ToNullInt64(),
                        OrderNo = Convert.ToString(a["OrderNo"]),
                        ProductPriceId = Convert.ToString(a["ProductPriceId"]).ToNullInt64(),
                        ZoneRateId = Convert.ToString(a["ZoneRateId"]).ToNullInt64(),
                        TransactionModified = Convert.ToString(a["TransactionModified"]).ToDefaultedBoolean(false)
                    }).ToList();
                }
            }


            return results;
        }

        /// <summary>
        /// Every type value reaches the default case, so the export is always CSV. It reads the
        /// rows through GetReportRows with a page size and page of 0, and the header order must
        /// match the field order built for each row.
        /// </summary>
        public static System.IO.MemoryStream GetExport(long reportQueueId, string type, ZalroniaDataContext dc)
        {
            switch (type)
            {
                default:
                    var csv = new CsvBuilder();

                    // Add header field
                    var headerFields = new string[]{
                        "Event Type",
                        "Order No",
                        "Ticket No",
                        "Date",
                        "Product Code",
                        "Product Description",
                        "Waste Type",
                        "Waste Type Description",
                        "Unit",
                        "Outlet",
                        "Unit Price",
                        "Found Price",
                        "Price Id",
                        "Zone Rate Id"
                    };

                    csv.AppendRecord(headerFields);

                    // Build csv results
                    PriceExceptionsReportResultsVM results = GetReportRows(reportQueueId, 0, 0, dc);
                    // TransactionItemId and TransactionModified from the row are not exported.
                    foreach (PriceExceptionsReportRowVM row in results.Rows)
                    {
                        var fields = new object[]{
                            row.EventType,
                            row.OrderNo,
                            row.TicketNo,
                            row.EventTimestamp,
                            row.ProductCode,
                            row.ProductDescription,
                            row.WasteTypeCode,
                            row.WasteTypeDescription,
                            row.UnitOfSaleCode,
                            row.OutletCode,
                            row.UnitPrice,
                            row.PriceUnitPrice,
                            row.ProductPriceId,
                            row.ZoneRateId,
                        };

                        csv.AppendRecord(fields);
                    }

                    // Encoding.Unicode is UTF-16 little-endian and GetBytes writes no byte-order
                    // mark, so the reader has to be told the encoding.
                    var data = Encoding.Unicode.GetBytes(csv.ToString());

                    // The stream starts at position 0 over the encoded bytes and is ready to read;
                    // the caller owns and disposes it.
                    return new System.IO.MemoryStream(data);
            }
        }
    }
}
