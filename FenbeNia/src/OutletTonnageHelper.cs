/*
 * Turns transaction items into outlet tonnage report output. GetData filters undeleted,
 * uncancelled items by a time window and optional criteria, and flattens each one into an
 * OutletTonnageReportData row. The summary, detail and pivot methods then group, sort and reshape
 * those rows. The royalty variants fetch their own rows and attach rates from the first
 * non-deleted royalty record for the same outlet and product. BuildDelimitedFile writes finished
 * summary and detail lists as CSV or TSV, choosing columns by format code, financial flag, client
 * code and a stored setting. AddDataWorksheet loads pivot rows into a sheet and returns the range
 * that AddTestAnalysis builds its pivot table on.
 */
using OfficeOpenXml;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    ///     Helper class for controlling
    ///     the OutletTonnage data output
    /// </summary>
    public partial class OutletTonnageHelper
    {
        /// <summary>
        ///     Static helper method to fetch the live transaction items of the outlet tonnage report.
        /// </summary>
        /// <param name="fromDate">Date - search from</param>
        /// <param name="toDate">Date - search to, the whole day included</param>
        /// <param name="AccountId">Int - Account</param>
        /// <param name="AddressId">Int - Address</param>
        /// <param name="OutletIds">List[Int] - Outlets, the tip outlet when searchTipOutlet</param>
        /// <param name="ProductIds">List[Int] - Products</param>
        /// <param name="InternalAccount">Bool - internal accounts only, or external only</param>
        /// <param name="includeLoads">Bool - include items sold by the load</param>
        /// <param name="unitCode">Str - only this unit of sale</param>
        /// <param name="internalHauler">Bool - internal hauliers only, or external only</param>
        /// <param name="useWeighbridgeOnlyData">Bool - only transactions from weighbridge tickets</param>
        /// <param name="excludeAccountIds">List[Int] - accounts left out</param>
        /// <param name="searchTipOutlet">Bool - OutletIds are matched against the tip outlet</param>
        /// <param name="fromTime">Time of day on fromDate the search starts at</param>
        /// <param name="toTime">Time of day on toDate the search ends at</param>
        /// <param name="userCompanyId">Int - only items of this company</param>
        /// <param name="dc">Zalronia datacontext</param>
        /// <returns>A list of OutletTonnageReportData rows, one per transaction item</returns>
        public static List<OutletTonnageReportData> GetData(DateTime fromDate, DateTime toDate, int? AccountId, int? AddressId, List<int> OutletIds, List<int> ProductIds,
                                                            bool? InternalAccount, bool includeLoads, string unitCode, bool? internalHauler, bool useWeighbridgeOnlyData,
                                                            List<int> excludeAccountIds, bool searchTipOutlet, DateTime? fromTime, DateTime? toTime, int? userCompanyId,
                                                            ZalroniaDataContext dc)
        {
            // The window starts at midnight on fromDate. When fromTime is given, it starts instead
            // at fromTime's time of day on fromDate, and the date part of fromTime is ignored. For
            // example, a fromTime of 06:00 makes the search begin at 06:00 on fromDate, so items
            // stamped between midnight and 06:00 that day are left out.
            DateTime start = fromTime.HasValue ? fromDate.Date.Add(fromTime.Value.TimeOfDay) : fromDate.Date;
            // The end bound is exclusive. Without toTime it is midnight after toDate, so all of
            // toDate is included. With a toTime of 17:30, the end is 17:30 on toDate, and an item
            // stamped exactly 17:30 falls outside because the base filter uses a strict less-than.
            DateTime end = toTime.HasValue ? toDate.Date.Add(toTime.Value.TimeOfDay) : toDate.Date.AddDays(1);

            // The base query needs both the item and its transaction to be undeleted, the
            // transaction to be uncancelled, and its EventTimestamp to lie in the half-open range
            // from start to end. Every filter below is composed onto this one query. Nothing is
            // read until the ToList at the end, so all the filters narrow a single fetch.
            var items = dc.TransactionItems.Where(a => a.Deleted == false && a.Transaction.Deleted == false && a.Transaction.Cancelled == false &&
                                                       a.Transaction.EventTimestamp >= start && a.Transaction.EventTimestamp < end);

            // A null AccountId means any account. A value keeps only items whose transaction is on
            // that account, so items whose transaction has no account drop out.
            if (AccountId.HasValue)
            {
                items = items.Where(a => a.Transaction.AccountId == AccountId);
            }
            // A null AddressId leaves addresses unfiltered. A value keeps only items whose
            // transaction carries that address id.
            if (AddressId.HasValue)
            {
                items = items.Where(a => a.Transaction.AddressId == AddressId);
            }
            // A null or empty list leaves outlets unfiltered. With searchTipOutlet, the ids are
            // matched against the transaction's TipOutletId; otherwise they are matched against
            // the item's own OutletId. Either way, rows whose compared id is null are dropped, so
            // a tip-outlet search never returns tickets without a tip outlet.
            if (OutletIds != null && OutletIds.Count > 0)
            {
                items = searchTipOutlet ? items.Where(a => a.Transaction.TipOutletId.HasValue && OutletIds.Contains(a.Transaction.TipOutletId.Value))
                                        : items.Where(a => a.OutletId.HasValue && OutletIds.Contains(a.OutletId.Value));
            }
            // A null or empty list leaves products unfiltered. Otherwise items without a ProductId
            // are dropped along with those whose product is not listed.
            if (ProductIds != null && ProductIds.Count > 0)
            {
                items = items.Where(a => a.ProductId.HasValue && ProductIds.Contains(a.ProductId.Value));
            }
            // When set, transactions with no account are dropped as well as those whose account's
            // Internal flag differs. So both true and false exclude account-less transactions, and
            // only null keeps them.
            if (InternalAccount.HasValue)
            {
                items = items.Where(a => a.Transaction.Account != null && a.Transaction.Account.Internal == InternalAccount.Value);
            }
            // Loads are recognised in two ways: by the literal code LOAD, or by any code whose
            // UnitOfSales record has IsLoad set. With includeLoads false, an item survives only if
            // neither test matches. The same UnitOfSales lookup is repeated in the projection to
            // fill UnitIsLoad.
            if (!includeLoads)
            {
                items = items.Where(a => a.UnitOfSaleCode != "LOAD" && !dc.UnitOfSales.Any(u => u.Code == a.UnitOfSaleCode && u.IsLoad));
            }
            // A null or empty unitCode means no unit filter; otherwise the item's code must match
            // exactly. This runs after the load filter, so asking for a load unit while
            // includeLoads is false yields no rows at all.
            if (!string.IsNullOrEmpty(unitCode))
            {
                items = items.Where(a => a.UnitOfSaleCode == unitCode);
            }
            // A null internalHauler leaves hauliers unfiltered. True or false keeps only
            // transactions whose HaulierInternal flag equals that value.
            if (internalHauler.HasValue)
            {
                items = items.Where(a => a.Transaction.HaulierInternal == internalHauler.Value);
            }
            // Keeps only transactions linked to a weighbridge ticket. Items keyed in without a
            // ticket disappear when this flag is set.
            if (useWeighbridgeOnlyData)
            {
                items = items.Where(a => a.Transaction.WeighbridgeTicketId != null);
            }
            // Listed accounts are removed, but items whose transaction has no AccountId are kept.
            // This differs from the InternalAccount filter, which drops them.
            if (excludeAccountIds != null && excludeAccountIds.Count > 0)
            {
                items = items.Where(a => !a.Transaction.AccountId.HasValue || !excludeAccountIds.Contains(a.Transaction.AccountId.Value));
            }
            // Every call to GetData inside this class passes null here. Only a value supplied from
            // elsewhere narrows the items to one company.
            if (userCompanyId.HasValue)
            {
                items = items.Where(a => a.CompanyId == userCompanyId);
            }

            // Each surviving item becomes one row. Account, address, vehicle, haulier, ticket and
            // transaction-level order fields come from the parent transaction, while outlet,
            // product, group, activity, area, codes, quantities, weights and prices come from the
            // item. TipOutletCode is copied from the transaction whether or not searchTipOutlet
            // was set. UnitIsLoad is looked up from UnitOfSales, so the grouping code can treat
            // load units whose code is not LOAD as loads.
            return items.Select(a => new OutletTonnageReportData
            {
                TicketNo = a.Transaction.TicketNo,
                EventTimestamp = a.Transaction.EventTimestamp,
                AccountNo = a.Transaction.AccountCode,
                AccountName = a.Transaction.AccountName,
                CollectionAddressName = a.Transaction.CollectionAddressName,
                CollectionAddressLine1 = a.Transaction.CollectionAddress1,
                UnitOfSaleCode = a.UnitOfSaleCode,
                UnitIsLoad = dc.UnitOfSales.Any(u => u.Code == a.UnitOfSaleCode && u.IsLoad),
                OutletId = a.OutletId,
                OutletCode = a.OutletCode,
                TipOutletCode = a.Transaction.TipOutletCode,
                ProductGroupCode = a.ProductGroupCode,
                ProductGroupDescription = a.ProductGroupDesc,
                ActivityCode = a.ActivityCode,
                AreaCode = a.AreaCode,
                VehicleRegistration = a.Transaction.VehicleReg,
                ProductId = a.ProductId,
                ProductCode = a.ProductCode,
                ProductDescription = a.ProductDescription,
                Quantity = a.Quantity,
                NetWeight = a.Netweight,
                ProductPrice = a.ProductPrice,
                TotalProductPrice = a.TotalProductPrice,
                HaulBuyPrice = a.HaulBuyPrice,
                HaulSellPrice = a.HaulSellPrice,
                UnitPrice = a.UnitPrice,
                Tax = a.Tax,
                TotalPrice = a.TotalPrice,
                CashSale = a.Transaction.CashSale,
                HaulierCode = a.Transaction.HaulierCode,
                ContractOrderNo = a.Transaction.ContractOrderNo,
                EWCCode = a.EWCCode,
                PENCode = a.PenCode,
                SupplierFromTicketNo = a.Transaction.SupplierFromTicketNo,
                ItemCustomerOrderNo = a.CustomerOrderNo,
                CustomerOrderNo = a.Transaction.CustomerOrderNo,
                OutletName = a.Outlet,
                WasteTypeCode = a.WasteType,
                WasteTypeDescription = a.WasteTypeDescription
            }).ToList();
        }

        /// <summary>
        ///     Static helper method to prduce DataSummaryRows from given data.
        /// </summary>
        /// <param name="data">Data to group</param>
        /// <param name="dc">Zalronia datacontext</param>
        /// <returns>A list of DataSummaryRows grouped from the supplied data</returns>
        public static List<DataSummaryRow> GetSummaryData(List<OutletTonnageReportData> data, ZalroniaDataContext dc)
        {
            // The two settings are read once per call, with false passed as the fallback to
            // CastAsBool. The first makes Tonnes for load units come from net weight instead of
            // quantity. The second switches the average price from a plain mean of ProductPrice to
            // total price per tonne.
            bool tonnesIsNetWeightForLoads = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tonnescolumnisnetweightforloads", dc), false);
            bool avgTonnesByTotalByQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outlettonnagereportavgtonnestotalbyqty", dc), false);

            // Rows that share unit code, load flag, outlet code and name, product group, activity,
            // product code and description form one summary line. Because the unit is part of the
            // key, one product sold both by weight and by the load at the same outlet yields two
            // lines. Groups are sorted only by outlet, product group and activity. That sort is
            // stable, so ties keep the order in which each group first appeared in data.
            return data.GroupBy(a => new
            {
                UnitCode = a.UnitOfSaleCode,
                UnitIsLoad = a.UnitIsLoad,
                Outlet = a.OutletCode,
                OutLetName = a.OutletName,
                ProductGroup = a.ProductGroupCode,
                ActivityCode = a.ActivityCode,
                ProductCode = a.ProductCode,
                Product = a.ProductDescription,
            })
            .OrderBy(g => g.Key.Outlet)
            .ThenBy(g => g.Key.ProductGroup)
            .ThenBy(g => g.Key.ActivityCode)
            .Select(g =>
            {
                // Only the identifying columns are copied from the key here. Every measure below
                // is computed from the group's own rows.
                var retRow = new DataSummaryRow
                {
                    Outlet = g.Key.Outlet,
                    ProductGroup = g.Key.ProductGroup,
                    ActivityCode = g.Key.ActivityCode,
                    ProductCode = g.Key.ProductCode
                };

                retRow.Product = tonnesIsNetWeightForLoads && g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? g.Key.Product + " - LOAD" : g.Key.Product;

                // The count of rows in the group, which is one per transaction item returned by
                // GetData.
                retRow.Transactions = g.Count();
                // Sum skips null quantities, and a group whose quantities are all null totals 0.
                retRow.Qty = g.Sum(t => t.Quantity);
                // For non-load groups, the summed net weight is divided by 1000, or the result is
                // 0 when the sum is not positive; rows of 12000 and 8000 give 20. For load groups
                // with the setting on, each row's net weight over 1000 is summed. With the setting
                // off, the quantity sum is used, so three single-load rows give 3.
                retRow.Tonnes = g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight) / 1000 : 0) : (tonnesIsNetWeightForLoads ? g.Sum(x => x.NetWeight / 1000) : g.Sum(x => x.Quantity));

                // The Tonnes expression is written out again here, twice, rather than read from
                // retRow.Tonnes, so a change to the Tonnes rule must be repeated in each copy.
                // With the setting on and tonnes not zero, the result is the TotalPrice sum over
                // tonnes: 300 and 200 over 20 tonnes give 25. Otherwise it is the average of the
                // non-null ProductPrice values, which is null when all of them are null.
                retRow.AvProdPrice = avgTonnesByTotalByQty && !(g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight) / 1000 : 0) : (tonnesIsNetWeightForLoads ? g.Sum(x => x.NetWeight / 1000) : g.Sum(x => x.Quantity))).Equals(0.00m) ? g.Sum(t => t.TotalPrice) / (g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight) / 1000 : 0) : (tonnesIsNetWeightForLoads ? g.Sum(x => x.NetWeight / 1000) : g.Sum(x => x.Quantity))) : g.Average(t => t.ProductPrice);
                // For non-load groups, each row's net weight over 1000 is multiplied by its
                // ProductPrice and the results are summed; a row with either value null adds
                // nothing, and a non-positive net weight sum gives 0. For load groups, quantity
                // times ProductPrice is summed, so 2 loads at 40 and 1 at 50 give 130. The tonnes
                // setting has no effect here.
                retRow.ProdRevenue = g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight / 1000 * t.ProductPrice) : 0) : g.Sum(x => x.Quantity * x.ProductPrice);
                // Haulage buy and sell, tax and total price are plain sums over the group, with
                // null values skipped.
                retRow.HaulageCost = g.Sum(t => t.HaulBuyPrice);
                retRow.HaulageSell = g.Sum(t => t.HaulSellPrice);
                retRow.Tax = g.Sum(t => t.Tax);
                // This is the same TotalPrice sum used as the numerator of the per-tonne average
                // above.
                retRow.NetTotal = g.Sum(t => t.TotalPrice);

                // OutletName is part of the grouping key. Rows with one outlet code but different
                // names therefore land on separate lines.
                retRow.OutletName = g.Key.OutLetName;

                return retRow;
            }
            ).ToList();
        }

        /// <summary>
        /// Fetches its own rows through GetData over whole days, with no time bounds or company
        /// filter, then groups them by unit, outlet, product and royalty rates. Unlike
        /// GetSummaryData, it has no product group, activity or outlet name level and no haulage
        /// totals. Its output is sorted by outlet and then product code.
        /// </summary>
        public static List<DataSummaryRoyaltyRow> GetSummaryDataRoyalties(DateTime fromDate,
                                                                          DateTime toDate,
                                                                          int? AccountId,
                                                                          int? AddressId, List<int> OutletIds,
                                                                          List<int> ProductIds,
                                                                          bool? InternalAccount,
                                                                          bool includeLoads, string unitCode,
                                                                          bool? internalHaulier,
                                                                          bool useWeighbridgeOnlyData,
                                                                          List<int> excludeAccountIds,
                                                                          bool searchTipOutlet, ZalroniaDataContext dc)
        {
            // These are the same two settings and fallbacks as in GetSummaryData. They drive the
            // Product text, Tonnes and average price below exactly as they do there.
            bool tonnesIsNetWeightForLoads = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tonnescolumnisnetweightforloads", dc), false);
            bool avgTonnesByTotalByQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outlettonnagereportavgtonnestotalbyqty", dc), false);

            // The three nulls are fromTime, toTime and userCompanyId, so the range runs from
            // midnight on fromDate to the end of toDate, for every company.
            var data = GetData(fromDate, toDate, AccountId, AddressId, OutletIds, ProductIds, InternalAccount, includeLoads, unitCode, internalHaulier, useWeighbridgeOnlyData,
                excludeAccountIds, searchTipOutlet, null, null, null, dc);

            // Each transaction is matched with the non-deleted royalty records for the same outlet
            // and product and enters its group once, whether it has no matching record or
            // several, so Transactions, Qty, Tonnes and the totals count it once. Percent and
            // UnitPrice are read
            // from the first matching record; the Any checks only decide whether that first record
            // is read at all. Both fall back to 0 when nothing matches. Because both rates are
            // part of the key, the same outlet and product splits into separate lines per rate
            // pair. The element selector passes the plain transaction rows on to the summary
            // below.
            return data.GroupJoin(dc.RoyaltyPercentages.Where(t => t.Deleted == false),
                                                          a => new { outletId = a.OutletId, productId = a.ProductId },
                                                          r => new { outletId = r.OutletId, productId = r.ProductId },
                                                          (a, recycledPercentages) => new { a, recycledPercentages }).Select(a => new { a, j2 = a.recycledPercentages.FirstOrDefault() }).GroupBy(a => new
                                                          {
                                                              UnitCode = a.a.a.UnitOfSaleCode,
                                                              UnitIsLoad = a.a.a.UnitIsLoad,
                                                              Outlet = a.a.a.OutletCode,
                                                              ProductCode = a.a.a.ProductCode,
                                                              Product = a.a.a.ProductDescription,
                                                              Percent = a.a.recycledPercentages != null && a.a.recycledPercentages.Any(h => h.RoyaltyPercent != null) ? a.a.recycledPercentages.First().RoyaltyPercent : 0.0m,
                                                              UnitPrice = a.a.recycledPercentages != null && a.a.recycledPercentages.Any(k => k.RoyaltyUnitPrice != null) ? a.a.recycledPercentages.First().RoyaltyUnitPrice : 0.0m
                                                          }, a => a.a.a)
                                                         .OrderBy(g => g.Key.Outlet)
                                                         .ThenBy(g => g.Key.ProductCode)
                                                         .Select(g =>
                                                         {
                                                             // The royalty row has no product group, activity or
                                                             // outlet name fields. Only outlet and product code
                                                             // are copied from the key.
                                                             var retRow = new DataSummaryRoyaltyRow
                                                             {
                                                                 Outlet = g.Key.Outlet,
                                                                 ProductCode = g.Key.ProductCode
                                                             };

                                                             retRow.Product = tonnesIsNetWeightForLoads && g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? g.Key.Product + " - LOAD" : g.Key.Product;

                                                             // This counts transactions, each once however many
                                                             // royalty records match it.
                                                             retRow.Transactions = g.Count();
                                                             // Sums the non-null quantities of the grouped
                                                             // transactions, giving 0 if none have one.
                                                             retRow.Qty = g.Sum(t => t.Quantity);
                                                             // Same Tonnes rule as the plain summary: non-load
                                                             // groups use net weight over 1000, floored at 0, and
                                                             // load groups use net weight or quantity according
                                                             // to the setting. RoyaltyAmount's unit-price path
                                                             // multiplies this value, so 20 tonnes at a unit
                                                             // price of 1.5 gives 30.
                                                             retRow.Tonnes = g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight) / 1000 : 0) : (tonnesIsNetWeightForLoads ? g.Sum(x => x.NetWeight / 1000) : g.Sum(x => x.Quantity));

                                                             // Same average price logic as GetSummaryData, with
                                                             // the Tonnes expression repeated twice inside it. A
                                                             // change to the Tonnes rule has to be made in those
                                                             // copies too.
                                                             retRow.AvProdPrice = avgTonnesByTotalByQty && !(g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight) / 1000 : 0) : (tonnesIsNetWeightForLoads ? g.Sum(x => x.NetWeight / 1000) : g.Sum(x => x.Quantity))).Equals(0.00m) ? g.Sum(t => t.TotalPrice) / (g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ? (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight) / 1000 : 0) : (tonnesIsNetWeightForLoads ? g.Sum(x => x.NetWeight / 1000) : g.Sum(x => x.Quantity))) : g.Average(t => t.ProductPrice);
                                                             // This revenue feeds RoyaltyAmount's percentage
                                                             // path, so 500 of revenue at a 2 percent rate gives
                                                             // a royalty of 10. As in the plain summary, load
                                                             // groups use quantity times ProductPrice.
                                                             retRow.ProdRevenue = g.Key.UnitCode != "LOAD" && !g.Key.UnitIsLoad ?
                                                                 (g.Sum(t => t.NetWeight) > 0 ? g.Sum(t => t.NetWeight / 1000 * t.ProductPrice) : 0) :
                                                                            g.Sum(x => x.Quantity * x.ProductPrice);
                                                             // The royalty row carries no haulage figures, only
                                                             // the tax and total price sums.
                                                             retRow.Tax = g.Sum(t => t.Tax);
                                                             retRow.NetTotal = g.Sum(t => t.TotalPrice);
                                                             // Both rates come from the key, so every transaction
                                                             // in the group shares them. RoyaltyAmount is derived
                                                             // from these and the group totals each time it is
                                                             // read.
                                                             retRow.RoyaltyPercent = g.Key.Percent;
                                                             retRow.RoyaltyUnitPrice = g.Key.UnitPrice;

                                                             return retRow;
                                                         }
                                                         ).ToList();
        }

        /// <summary>
        ///   Static helper method to prduce DataDRows from given data.
        /// </summary>
        /// <param name="data">Data to group</param>
        /// <param name="dc">Zalronia datacontext</param>
        /// <returns>A list of DataDRows built from the supplied data</returns>
        public static List<DataDRow> GetDetailedData(List<OutletTonnageReportData> data, ZalroniaDataContext dc)
        {
            return
                data.OrderBy(a => a.OutletCode)
                .ThenBy(a => a.ProductGroupCode)
                .ThenBy(a => a.ActivityCode)
                .ThenBy(a => a.AccountName)
                .ThenBy(a => a.EventTimestamp)
                .Select(a => new DataDRow
                {
                    Outlet = a.OutletCode,
                    ProductGroup = a.ProductGroupCode,
                    ProductGroupDesc = a.ProductGroupDescription,
                    ActivityCode = a.ActivityCode,
                    ProductCode = a.ProductCode,
                    Product = a.ProductDescription,
                    Registration = a.VehicleRegistration,
                    Date = a.EventTimestamp,
                    TicketNo = a.TicketNo != null ? a.TicketNo.Replace(".0000", "") : "",
                    AccountCode = a.AccountNo,
                    AccountName = a.AccountName,
                    CashAccount = a.CashSale != null ? a.CashSale.Value ? "Cash" : "Account" : "Account",
                    Address = string.IsNullOrEmpty(a.CollectionAddressName) ? a.CollectionAddressLine1 : a.CollectionAddressName,
                    Unit = a.UnitOfSaleCode,
                    Area = a.AreaCode,
                    Qty = a.Quantity,
                    Netweight = a.NetWeight,
                    PPU = a.UnitPrice,
                    TotalGross = a.TotalPrice,
                    Vehicle = a.VehicleRegistration,
                    HaulierCode = a.HaulierCode,
                    ProductPrice = a.ProductPrice,
                    HaulageCost = a.HaulBuyPrice,
                    HaulageSell = a.HaulSellPrice,
                    Nett = a.TotalPrice,
                    ContractOrderNo = a.ContractOrderNo,
                    EWCCode = a.EWCCode,
                    TipOutlet = a.TipOutletCode,
                    PEN = a.PENCode,
                    SupplierFromTicketNo = a.SupplierFromTicketNo,
                    ItemCustomerOrderNo = a.ItemCustomerOrderNo,
                    CustomerOrderNo = a.CustomerOrderNo,
                    OutletName = a.OutletName,
                                WasteTypeCode = a.WasteTypeCode,
                                WasteTypeDescription = a.WasteTypeDescription

                }).ToList();
        }

        /// <summary>
        /// This fetches the transactions itself and returns one royalty detail row per transaction.
        /// </summary>
        public static List<DataDRowRoyaltyRow> GetDetailedDataRoyalties(DateTime fromDate, DateTime toDate, int? AccountId,
                                                                        int? AddressId, List<int> OutletIds, List<int> ProductIds,
                                                                        bool? InternalAccount, bool includeLoads, string unitCode,
                                                                        bool? internalHauler, bool useWeighbridgeOnlyData, List<int> excludeAccountIds,
                                                                        bool searchTipOutlet, ZalroniaDataContext dc)
        {
            // Fetches whole days with no time or company filter, as the royalty summary does.
            // Ticket, cash and address formatting follow GetDetailedData. The row carries
            // TotalProductPrice rather than haulage columns, because RoyaltyAmount's percentage
            // path uses it.
            var data = GetData(fromDate, toDate, AccountId, AddressId, OutletIds, ProductIds, InternalAccount, includeLoads, unitCode, internalHauler,
                                useWeighbridgeOnlyData, excludeAccountIds, searchTipOutlet, null, null, null , dc);

            // This uses the same outlet and product join as the royalty summary. It gives one
            // detail row per transaction, however many non-deleted royalty records match it, with
            // zero rates when there is none. Rates come from the first match for the transaction.
            // Unlike the plain detail list, the ordering is by outlet, product, account name and
            // time, with no product group or activity level.
            return data.GroupJoin(dc.RoyaltyPercentages.Where(t => t.Deleted == false),
                                                          a => new { outletId = a.OutletId, productId = a.ProductId },
                                                          r => new { outletId = r.OutletId, productId = r.ProductId },
                                                          (a, recycledPercentages) => new { a, recycledPercentages }).Select(a => new { a, j2 = a.recycledPercentages.FirstOrDefault() }).OrderBy(a => a.a.a.OutletCode)
                                            .ThenBy(a => a.a.a.ProductCode)
                                            .ThenBy(a => a.a.a.AccountName)
                                            .ThenBy(a => a.a.a.EventTimestamp)
                                            .Select(a => new DataDRowRoyaltyRow
                                            {
                                                Outlet = a.a.a.OutletCode,
                                                ProductCode = a.a.a.ProductCode,
                                                Product = a.a.a.ProductDescription,
                                                Registration = a.a.a.VehicleRegistration,
                                                Date = a.a.a.EventTimestamp,
                                                TicketNo = a.a.a.TicketNo != null ? a.a.a.TicketNo.Replace(".0000", "") : "",
                                                AccountCode = a.a.a.AccountNo,
                                                AccountName = a.a.a.AccountName,
                                                CashAccount = a.a.a.CashSale != null ? a.a.a.CashSale.Value ? "Cash" : "Account" : "Account",
                                                Address = string.IsNullOrEmpty(a.a.a.CollectionAddressName) ? a.a.a.CollectionAddressLine1 : a.a.a.CollectionAddressName,
                                                Unit = a.a.a.UnitOfSaleCode,
                                                Area = a.a.a.AreaCode,
                                                Qty = a.a.a.Quantity,
                                                Netweight = a.a.a.NetWeight,
                                                PPU = a.a.a.UnitPrice,
                                                TotalGross = a.a.a.TotalPrice,
                                                Vehicle = a.a.a.VehicleRegistration,
                                                HaulierCode = a.a.a.HaulierCode,
                                                ProductPrice = a.a.a.ProductPrice,
                                                Nett = a.a.a.TotalPrice,
                                                ContractOrderNo = a.a.a.ContractOrderNo,
                                                EWCCode = a.a.a.EWCCode,
                                                RoyaltyPercent = a.a.recycledPercentages != null && a.a.recycledPercentages.Any(e => e.RoyaltyPercent != null) ? a.a.recycledPercentages.First().RoyaltyPercent : 0.0m,
                                                RoyaltyUnitPrice = a.a.recycledPercentages != null && a.a.recycledPercentages.Any(i => i.RoyaltyUnitPrice != null) ? a.a.recycledPercentages.First().RoyaltyUnitPrice : 0.0m,
                                                TotalProductPrice = a.a.a.TotalProductPrice

                                            }).ToList();
        }

        /// <summary>
        ///  Static helper method to prduce DataForPivot from given data.
        /// </summary>
        /// <param name="fromDate">Date - search from</param>
        /// <param name="toDate">Date - search to</param>
        /// <param name="AccountId">Int - Account</param>
        /// <param name="AddressId">Int - Address</param>
        /// <param name="OutletIds">List[Int] - Outlets</param>
        /// <param name="ProductIds">List[Int] - Products</param>
        /// <param name="InternalAccount">Bool - </param>
        /// <param name="includeLoads">Bool - </param>
        /// <param name="unitCode">Str - </param>
        /// <param name="internalHauler">Bool - </param>
        /// <param name="dc">Zalronia DataContext</param>
        /// <returns>A list of DataForPivot row</returns>
        public static List<DataForPivot> GetPivotData(DateTime fromDate, DateTime toDate, int? AccountId,
                                            int? AddressId, List<int> OutletIds, List<int> ProductIds,
                                            bool? InternalAccount, bool includeLoads, string unitCode,
                                            bool? internalHauler, bool useWeighbridgeOnlyData, List<int> excludeAccountIds,
                                            bool searchTipOutlet,
                                            DateTime? fromTime, DateTime? toTime, 
                                            ZalroniaDataContext dc)
        {
            // Unlike the royalty variants, this passes fromTime and toTime through, so a pivot can
            // cover a part-day range; only the company filter stays null. Sorting and the ticket,
            // cash and address formatting match GetDetailedData, and Tax is carried as well. The
            // property order of DataForPivot decides the worksheet columns later written by
            // AddDataWorksheet.
            return GetData(fromDate, toDate, AccountId, AddressId, OutletIds, ProductIds, InternalAccount, includeLoads, unitCode, internalHauler, useWeighbridgeOnlyData, excludeAccountIds,
                searchTipOutlet, fromTime, toTime, null, dc).OrderBy(a => a.OutletCode)
                .ThenBy(a => a.ProductGroupCode)
                .ThenBy(a => a.ActivityCode)
                .ThenBy(a => a.AccountName)
                .ThenBy(a => a.EventTimestamp)
                .Select(a => new DataForPivot
                {
                    Outlet = a.OutletCode,
                    ProductGroup = a.ProductGroupCode,
                    ActivityCode = a.ActivityCode,
                    ProductCode = a.ProductCode,
                    Product = a.ProductDescription,
                    Registration = a.VehicleRegistration,
                    Date = a.EventTimestamp,
                    TicketNo = a.TicketNo != null && a.TicketNo != "" ? a.TicketNo.Replace(".0000", "") : "",
                    AccountCode = a.AccountNo,
                    AccountName = a.AccountName,
                    CashAccount = a.CashSale != null ? a.CashSale.Value ? "Cash" : "Account" : "Account",
                    Address = string.IsNullOrEmpty(a.CollectionAddressName) ? a.CollectionAddressLine1 : a.CollectionAddressName,
                    Unit = a.UnitOfSaleCode,
                    Area = a.AreaCode,
                    Qty = a.Quantity,
                    Netweight = a.NetWeight,
                    PPU = a.UnitPrice,
                    TotalGross = a.TotalPrice,
                    Tax = a.Tax,
                    HaulierCode = a.HaulierCode,
                    ProductPrice = a.ProductPrice,
                    HaulageCost = a.HaulBuyPrice,
                    HaulageSell = a.HaulSellPrice,
                    Nett = a.TotalPrice
                }).ToList();
        }

        /// <summary>
        ///  Static helper method to prduce DataForPivotRoyalty from given data.
        /// </summary>
        /// <param name="fromDate">Date - search from</param>
        /// <param name="toDate">Date - search to</param>
        /// <param name="AccountId">Int - Account</param>
        /// <param name="AddressId">Int - Address</param>
        /// <param name="OutletIds">List[Int] - Outlets</param>
        /// <param name="ProductIds">List[Int] - Products</param>
        /// <param name="InternalAccount">Bool - </param>
        /// <param name="includeLoads">Bool - </param>
        /// <param name="unitCode">Str - </param>
        /// <param name="internalHauler">Bool - </param>
        /// <param name="dc">Zalronia DataContext</param>
        /// <returns>A list of DataForPivotRoyalty row</returns>
        public static List<DataForPivotRoyalty> GetPivotDataRoyalties(DateTime fromDate, DateTime toDate, int? AccountId,
                                 int? AddressId, List<int> OutletIds, List<int> ProductIds,
                                 bool? InternalAccount, bool includeLoads, string unitCode,
                                 bool? internalHauler, bool useWeighbridgeOnlyData, List<int> excludeAccountIds,
                                 bool searchTipOutlet, ZalroniaDataContext dc)
        {
            // Shaping is the same as in GetPivotData, but no time bounds are passed to GetData.
            // Each row is matched with the non-deleted royalty records for its outlet and product,
            // as in the royalty detail, and takes its rates from the first match, or zero rates
            // when there is none.
            return GetData(fromDate, toDate, AccountId, AddressId, OutletIds, ProductIds, InternalAccount, includeLoads, unitCode, internalHauler,
                            useWeighbridgeOnlyData, excludeAccountIds, searchTipOutlet, null, null, null, dc).OrderBy(a => a.OutletCode)
                .ThenBy(a => a.ProductGroupCode)
                .ThenBy(a => a.ActivityCode)
                .ThenBy(a => a.AccountName)
                .ThenBy(a => a.EventTimestamp)
                .GroupJoin(dc.RoyaltyPercentages.Where(t => t.Deleted == false),
                           a => new { outletId = a.OutletId, productId = a.ProductId },
                           r => new { outletId = r.OutletId, productId = r.ProductId },
                           (a, recycledPercentages) => new DataForPivotRoyalty
                {
                    Outlet = a.OutletCode,
                    ProductGroup = a.ProductGroupCode,
                    ActivityCode = a.ActivityCode,
                    ProductCode = a.ProductCode,
                    Product = a.ProductDescription,
                    Registration = a.VehicleRegistration,
                    Date = a.EventTimestamp,
                    TicketNo = a.TicketNo != null && a.TicketNo != "" ? a.TicketNo.Replace(".0000", "") : "",
                    AccountCode = a.AccountNo,
                    AccountName = a.AccountName,
                    CashAccount = a.CashSale != null ? a.CashSale.Value ? "Cash" : "Account" : "Account",
                    Address = string.IsNullOrEmpty(a.CollectionAddressName) ? a.CollectionAddressLine1 : a.CollectionAddressName,
                    Unit = a.UnitOfSaleCode,
                    Area = a.AreaCode,
                    Qty = a.Quantity,
                    Netweight = a.NetWeight,
                    PPU = a.UnitPrice,
                    TotalGross = a.TotalPrice,
                    HaulageCost = a.HaulBuyPrice,
                    HaulageSell = a.HaulSellPrice,
                    Tax = a.Tax,
                    HaulierCode = a.HaulierCode,
                    ProductPrice = a.ProductPrice,
                    Nett = a.TotalPrice,
                    RoyaltyPercent = recycledPercentages != null && recycledPercentages.Any(e => e.RoyaltyPercent != null) ? recycledPercentages.First().RoyaltyPercent : 0.0m,
                    RoyaltyUnitPrice = recycledPercentages != null && recycledPercentages.Any(i => i.RoyaltyUnitPrice != null) ? recycledPercentages.First().RoyaltyUnitPrice : 0.0m,
                    TotalProductPrice = a.TotalProductPrice
                }).ToList();
        }

        /// <summary>
        ///     Create delimited file from given data of a specified type - this has heavily evolved over time.
        /// </summary>
        /// <param name="OutputType">[CSV/TSV] - outputted file type</param>
        /// <param name="dataSummary"> List of SummaryData to be output </param>
        /// <param name="dataDetailed">List of DetailedData to be output</param>
        /// <param name="client">ClientCode enum</param>
        /// <param name="dc">ZalroniaDataContext</param>
        /// <returns>The delimited file contents</returns>
        public static string BuildDelimitedFile(FileOutputType OutputType, bool ExcludeFinancialValues, string OutputFormat, 
                                                List<DataSummaryRow> dataSummary, List<DataDRow> dataDetailed, 
                                                ClientCode client, ZalroniaDataContext dc)
        {
            // Stays empty when OutputType matches neither case in the switch below, and that empty
            // string is then returned.
            string OutputFile = "";
            // When this setting is true, formats e and g and the default layout skip the summary
            // block and its blank separator line, leaving only detail. Formats b and f never write
            // a summary, whatever the setting says.
            bool excludesummary = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outlettonnageexcludesummaryfromcsv", dc), false);

            // These are the general summary headers, fourteen columns. The default layout writes
            // exactly fourteen values per summary row in this order when financial values are
            // included.
            string[] dataSummaryHeaders =
                {
                    "Outlet",
                    "Outlet Name",
                    "Product Group",
                    "Activity Code",
                    "Product Code",
                    "Product",
                    "Transactions",
                    "Qty",
                    "Tonnes",
                    "Av Prod Price",
                    "Prod Revenue",
                    "Haulage Cost",
                    "Haulage Sell",
                    "Net Total"
                };
            // These are the general detail headers for the financial layout, twenty-eight columns.
            // They match the twenty-eight values written for clients without their own layout in
            // the default format.
            string[] dataDetailedHeaders =
                {
                    "Outlet",
                    "Outlet Name",
                    "ProductGroup",
                    "ActivityCode",
                    "ProductCode",
                    "Product",
                    "Date",
                    "TicketNo",
                    "AccountCode",
                    "Address",
                    "Unit",
                    "Area",
                    "EWC",
                    "Pen",
                    "Vehicle",
                    "Haulier",
                    "Product Price",
                    "Haulage Cost",
                    "Haulage Sell",
                    "Nett",
                    "Qty",
                    "Net Weight",
                    "PPU",
                    "Total Gross",
                    "Tip Outlet",
                    "SupplierFromTicketNo",
                    "ItemCustomerOrderNo",
                    "CustomerOrderNo"
                };

            // Excluding financial values trims the summary headers to nine and the detail headers
            // to fifteen, dropping prices, haulage and totals. These replacement headers use
            // spaced names such as Ticket No and Account Code.
            if (ExcludeFinancialValues)
            {
                dataSummaryHeaders = new string[]
                {
                    "Outlet",
                    "Outlet Name",
                    "Product Group",
                    "Activity Code",
                    "Product Code",
                    "Product",
                    "Transactions",
                    "Qty",
                    "Tonnes",
                };

                dataDetailedHeaders = new string[]
                {
                    "Outlet",
                    "Outlet Name",
                    "Product Group",
                    "Activity Code",
                    "Product Code",
                    "Product",
                    "Date",
                    "Ticket No",
                    "Account Code",
                    "Address",
                    "Unit",
                    "Area",
                    "Pen",
                    "Qty",
                    "Net Weight"
                };
            }

            // override certain things with client specfic headers/values
            switch (client)
            {
                // Client overrides replace only the detail headers, and they run after the
                // financial choice above, so they take precedence over it. GALBERO adds
                // AccountName after Account Code in both variants.
                case ClientCode.GALBERO:
                    {
                        // Without financial values, GALBERO gets sixteen detail headers: the
                        // fifteen general ones with AccountName inserted after Account Code.
                        if (ExcludeFinancialValues)
                        {
                            dataDetailedHeaders = new string[]
                            {
                                "Outlet",
                                "Outlet Name",
                                "Product Group",
                                "Activity Code",
                                "Product Code",
                                "Product",
                                "Date",
                                "Ticket No",
                                "Account Code",
                                "AccountName",
                                "Address",
                                "Unit",
                                "Area",
                                "Pen",
                                "Qty",
                                "Net Weight"
                            };
                        }
                        else
                        {
                            // The financial GALBERO headers have twenty-nine columns. They match
                            // the twenty-nine values written for GALBERO in the default layout,
                            // with AccountName after AccountCode.
                            dataDetailedHeaders =
                                new string[]
                                {
                                    "Outlet",
                                    "Outlet Name",
                                    "ProductGroup",
                                    "ActivityCode",
                                    "ProductCode",
                                    "Product",
                                    "Date",
                                    "TicketNo",
                                    "AccountCode",
                                    "AccountName",
                                    "Address",
                                    "Unit",
                                    "Area",
                                    "EWC",
                                    "Pen",
                                    "Vehicle",
                                    "Haulier",
                                    "Product Price",
                                    "Haulage Cost",
                                    "Haulage Sell",
                                    "Nett",
                                    "Qty",
                                    "Net Weight",
                                    "PPU",
                                    "Total Gross",
                                    "Tip Outlet",
                                    "SupplierFromTicketNo",
                                    "ItemCustomerOrderNo",
                                    "CustomerOrderNo"
                                };
                        }
                        break;
                    }
                // Clients other than GALBERO and LIME match no case in this switch and keep the
                // headers chosen before it.
                case ClientCode.LIME:
                    {
                        // LIME's detail headers without financial values are the same fifteen
                        // names as the general set.
                        if (ExcludeFinancialValues)
                        {
                            dataDetailedHeaders = new string[]
                            {
                                "Outlet",
                                "Outlet Name",
                                "Product Group",
                                "Activity Code",
                                "Product Code",
                                "Product",
                                "Date",
                                "Ticket No",
                                "Account Code",
                                "Address",
                                "Unit",
                                "Area",
                                "Pen",
                                "Qty",
                                "Net Weight"
                            };
                        }
                        else
                        {
                            // The financial LIME headers add WasteType as a twenty-ninth column
                            // after CustomerOrderNo. This matches the LIME rows in the CSV default
                            // layout, which end with WasteTypeCode.
                            dataDetailedHeaders =
                                new string[]
                                {
                                    "Outlet",
                                    "Outlet Name",
                                    "ProductGroup",
                                    "ActivityCode",
                                    "ProductCode",
                                    "Product",
                                    "Date",
                                    "TicketNo",
                                    "AccountCode",
                                    "Address",
                                    "Unit",
                                    "Area",
                                    "EWC",
                                    "Pen",
                                    "Vehicle",
                                    "Haulier",
                                    "Product Price",
                                    "Haulage Cost",
                                    "Haulage Sell",
                                    "Nett",
                                    "Qty",
                                    "Net Weight",
                                    "PPU",
                                    "Total Gross",
                                    "Tip Outlet",
                                    "SupplierFromTicketNo",
                                    "ItemCustomerOrderNo",
                                    "CustomerOrderNo", "WasteType"
                                };
                        }
                        break;
                    }
            }

            // build csv and add values
            CsvBuilder builder;
            // Each builder is created and read only inside its own OutputType case, so only one of
            // them is ever used per call.
            TsvBuilder builder2;
            // OutputFormat must be non-null for either output type, because it is lowercased
            // before matching. The lowercasing makes the format codes case-insensitive, so B and b
            // pick the same layout.
            switch (OutputType)
            {
                case FileOutputType.CSV:
                    builder = new CsvBuilder();
                    // CSV has layouts for the codes b, e, f and g, plus a default layout for any
                    // other code, including an empty one.
                    switch (OutputFormat.ToLower())
                    {
                        case "b":// blank
                            // The blank layout writes a fixed seven-column header and one row per
                            // detail record. It writes no summary, and the financial flag and
                            // client code play no part.
                            builder.AppendRecord(new object[] { "Date", "Ticket No", "Vehicle", "Address", "Product", "Qty", "Outlet" });
                            foreach (DataDRow row in dataDetailed)
                            {
                                // Registration fills the Vehicle column. Outlet is the last column
                                // here, unlike the other layouts, where it comes first.
                                builder.AppendRecord(new object[]
                                    {
                                        row.Date,
                                        row.TicketNo,
                                        row.Registration,
                                        row.Address,
                                        row.Product,
                                        row.Qty,
                                        row.Outlet
                                    });
                            }
                            break;
                        case "e":// exante
                            // Format e starts with the same seven-name heading line as b. It then
                            // writes the summary block, unless excludesummary is set, followed by
                            // the chosen detail headers and rows.
                            builder.AppendRecord(new object[] { "Date", "Ticket No", "Vehicle", "Address", "Product", "Qty", "Outlet" });
                            if (!excludesummary)
                            {
                                // The header row is the summary array chosen above, so it still
                                // names Outlet Name and Qty.
                                builder.AppendRecord(dataSummaryHeaders);
                                foreach (DataSummaryRow row in dataSummary)
                                {
                                    // Without financial values, a summary row has seven values:
                                    // outlet, group, activity, product code, product, transaction
                                    // count and tonnes. With them, average price, revenue, haulage
                                    // cost and sell, and net total follow, making twelve.
                                    if (ExcludeFinancialValues)
                                        builder.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Tonnes
                                        });
                                    else
                                        builder.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Tonnes,
                                        row.AvProdPrice,
                                        row.ProdRevenue,
                                        row.HaulageCost,
                                        row.HaulageSell,
                                        row.NetTotal
                                        });
                                }
                                // A record with one empty field puts a blank line between the
                                // summary block and the detail block.
                                builder.AppendRecord(new object[] { "" });
                            }
                            // The detail header row is whichever array the financial and client
                            // choices above left in dataDetailedHeaders.
                            builder.AppendRecord(dataDetailedHeaders);
                            foreach (DataDRow row in dataDetailed)
                            {
                                // Without financial values, each row has thirteen values, ending
                                // in Qty and Netweight. The financial row inserts vehicle,
                                // haulier, product price, haulage cost and sell, and Nett between
                                // Area and Qty, and adds PPU and TotalGross at the end, making
                                // twenty-one values.
                                if (ExcludeFinancialValues)
                                {
                                    builder.AppendRecord(new object[]
                                    {
                                            row.Outlet,
                                            row.ProductGroup,
                                            row.ActivityCode,
                                            row.ProductCode,
                                            row.Product,
                                            row.Date,
                                            row.TicketNo,
                                            row.AccountCode,
                                            row.Address,
                                            row.Unit,
                                            row.Area,
                                            row.Qty,
                                            row.Netweight
                                    });
                                }
                                else
                                {
                                    builder.AppendRecord(new object[]
                                        {
                                            row.Outlet,
                                            row.ProductGroup,
                                            row.ActivityCode,
                                            row.ProductCode,
                                            row.Product,
                                            row.Date,
                                            row.TicketNo,
                                            row.AccountCode,
                                            row.Address,
                                            row.Unit,
                                            row.Area,
                                            row.Vehicle,
                                            row.HaulierCode,
                                            row.ProductPrice,
                                            row.HaulageCost,
                                            row.HaulageSell,
                                            row.Nett,
                                            row.Qty,
                                            row.Netweight,
                                            row.PPU,
                                            row.TotalGross
                                        });
                                }
                            }
                            break;
                        case "f":
                            {
                                // Format f writes twelve detail columns with no summary. The last
                                // column, headed PO, carries ContractOrderNo. The financial flag
                                // is not checked, so prices and totals are always written.
                                builder.AppendRecord(new object[] { "Outlet", "Product", "Date", "Ticket No", "Account Code", "Address", "Unit", "Vehicle", "Product Price", "Net Weight", "Total Gross", "PO" });
                                foreach (DataDRow row in dataDetailed)
                                {
                                    builder.AppendRecord(new object[]
                                    {
                                        row.Outlet,
                                        row.Product,
                                        row.Date,
                                        row.TicketNo,
                                        row.AccountCode,
                                        row.Address,
                                        row.Unit,
                                        row.Registration,
                                        row.ProductPrice,
                                        row.Netweight,
                                        row.TotalGross,
                                        row.ContractOrderNo
                                    });
                                }
                            }
                            break;
                        case "g":// exante alt
                            // Format g follows e up to the end of the summary. It then writes its
                            // own fixed fourteen-name detail header, which includes
                            // ProductGroupDesc, instead of the headers chosen above.
                            builder.AppendRecord(new object[] { "Date", "Ticket No", "Vehicle", "Address", "Product", "Qty", "Outlet" });
                            if (!excludesummary)
                            {
                                builder.AppendRecord(dataSummaryHeaders);
                                foreach (DataSummaryRow row in dataSummary)
                                {
                                    if (ExcludeFinancialValues)
                                        builder.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Tonnes
                                        });
                                    else
                                        builder.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Tonnes,
                                        row.AvProdPrice,
                                        row.ProdRevenue,
                                        row.HaulageCost,
                                        row.HaulageSell,
                                        row.NetTotal
                                        });
                                }
                                builder.AppendRecord(new object[] { "" });
                            }
                            builder.AppendRecord(new object[] { "Outlet", "ProductGroup", "ProductGroupDesc", "ActivityCode", "ProductCode", "Product", "Date", "TicketNo", "AccountCode", "Address", "Unit", "Area", "EWC", "Pen" });
                            foreach (DataDRow row in dataDetailed)
                            {
                                // Compared with format e, each row adds ProductGroupDesc after
                                // ProductGroup. That gives fourteen values without financial
                                // values and twenty-two with them.
                                if (ExcludeFinancialValues)
                                {
                                    builder.AppendRecord(new object[]
                                    {
                                            row.Outlet,
                                            row.ProductGroup,
                                            row.ProductGroupDesc,
                                            row.ActivityCode,
                                            row.ProductCode,
                                            row.Product,
                                            row.Date,
                                            row.TicketNo,
                                            row.AccountCode,
                                            row.Address,
                                            row.Unit,
                                            row.Area,
                                            row.Qty,
                                            row.Netweight
                                    });
                                }
                                else
                                {
                                    builder.AppendRecord(new object[]
                                        {
                                            row.Outlet,
                                            row.ProductGroup,
                                            row.ProductGroupDesc,
                                            row.ActivityCode,
                                            row.ProductCode,
                                            row.Product,
                                            row.Date,
                                            row.TicketNo,
                                            row.AccountCode,
                                            row.Address,
                                            row.Unit,
                                            row.Area,
                                            row.Vehicle,
                                            row.HaulierCode,
                                            row.ProductPrice,
                                            row.HaulageCost,
                                            row.HaulageSell,
                                            row.Nett,
                                            row.Qty,
                                            row.Netweight,
                                            row.PPU,
                                            row.TotalGross
                                        });
                                }
                            }
                            break;
                        // In the default layout the summary rows carry OutletName and Qty, which
                        // formats e and g leave out.
                        default:
                            // The default summary block, written unless excludesummary is set. It
                            // uses the full header array and includes OutletName and Qty.
                            if (!excludesummary)
                            {
                                builder.AppendRecord(dataSummaryHeaders);
                                foreach (DataSummaryRow row in dataSummary)
                                {
                                    // Nine values without financial values and fourteen with them,
                                    // in the same order as the matching summary headers.
                                    if (ExcludeFinancialValues)
                                        builder.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                        row.OutletName,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Qty,
                                        row.Tonnes
                                        });
                                    else
                                        builder.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                            row.OutletName,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Qty,
                                        row.Tonnes,
                                        row.AvProdPrice,
                                        row.ProdRevenue,
                                        row.HaulageCost,
                                        row.HaulageSell,
                                        row.NetTotal
                                        });
                                }
                                builder.AppendRecord(new object[] { "" });
                            }
                            // The detail header row here is the array left by the financial and
                            // client choices above. The row shapes below follow the same two
                            // choices.
                            builder.AppendRecord(dataDetailedHeaders);
                            foreach (DataDRow row in dataDetailed)
                            {
                                if (ExcludeFinancialValues)
                                {
                                    // Without financial values, the row shape follows the client.
                                    // Each shape has OutletName second and PEN just before Qty.
                                    switch (client)
                                    {
                                        case ClientCode.GALBERO:
                                                                                    // Sixteen values for GALBERO, with AccountName after
                                                                                    // AccountCode, matching its sixteen headers.
                                                                                    builder.AppendRecord(new object[]
                                                                                    {
                                                                                        row.Outlet,
                                                                                        row.OutletName,
                                                                                        row.ProductGroup,
                                                                                        row.ActivityCode,
                                                                                        row.ProductCode,
                                                                                        row.Product,
                                                                                        row.Date,
                                                                                        row.TicketNo,
                                                                                        row.AccountCode,
                                                                                        row.AccountName,
                                                                                        row.Address,
                                                                                        row.Unit,
                                                                                        row.Area,
                                                                                        row.PEN,
                                                                                        row.Qty,
                                                                                        row.Netweight
                                                                                    });
                                                                                    break;
                                        case ClientCode.LIME:
                                            {
                                                                                    // LIME's row ends with WasteTypeCode after
                                                                                    // Netweight.
                                                                                    builder.AppendRecord(new object[]
                                                                                    {
                                                                                        row.Outlet,
                                                                                        row.OutletName,
                                                                                        row.ProductGroup,
                                                                                        row.ActivityCode,
                                                                                        row.ProductCode,
                                                                                        row.Product,
                                                                                        row.Date,
                                                                                        row.TicketNo,
                                                                                        row.AccountCode,
                                                                                        row.Address,
                                                                                        row.Unit,
                                                                                        row.Area,
                                                                                        row.PEN,
                                                                                        row.Qty,
                                                                                        row.Netweight,
                                                                                        row.WasteTypeCode
                                                                                    });
                                                                                    break;
                                            }
                                        default:
                                                                                    // Fifteen values for every other client, in the
                                                                                    // order of the general headers used when financial
                                                                                    // values are excluded.
                                                                                    builder.AppendRecord(new object[]
                                                                                    {
                                                                                        row.Outlet,
                                                                                        row.OutletName,
                                                                                        row.ProductGroup,
                                                                                        row.ActivityCode,
                                                                                        row.ProductCode,
                                                                                        row.Product,
                                                                                        row.Date,
                                                                                        row.TicketNo,
                                                                                        row.AccountCode,
                                                                                        row.Address,
                                                                                        row.Unit,
                                                                                        row.Area,
                                                                                        row.PEN,
                                                                                        row.Qty,
                                                                                        row.Netweight
                                                                                    });
                                                                                    break;
                                    }
                                    
                                }
                                else
                                {
                                    // Financial rows also follow the client: GALBERO adds
                                    // AccountName, and LIME appends WasteTypeCode.
                                    switch (client)
                                    {
                                        case ClientCode.GALBERO:
                                            {
                                                builder.AppendRecord(new object[]
                                                {
                                                    row.Outlet,
                                                    row.OutletName,
                                                    row.ProductGroup,
                                                    row.ActivityCode,
                                                    row.ProductCode,
                                                    row.Product,
                                                    row.Date,
                                                    row.TicketNo,
                                                    row.AccountCode,
                                                    row.AccountName,
                                                    row.Address,
                                                    row.Unit,
                                                    row.Area,
                                                    row.EWCCode,
                                                    row.PEN,
                                                    row.Vehicle,
                                                    row.HaulierCode,
                                                    row.ProductPrice,
                                                    row.HaulageCost,
                                                    row.HaulageSell,
                                                    row.Nett,
                                                    row.Qty,
                                                    row.Netweight,
                                                    row.PPU,
                                                    row.TotalGross,
                                                    row.TipOutlet,
                                                    row.SupplierFromTicketNo,
                                                    row.ItemCustomerOrderNo,
                                                    row.CustomerOrderNo
                                                });
                                                break;
                                            }
                                        case ClientCode.LIME:
                                            {
                                                builder.AppendRecord(new object[]
                                                {
                                                    row.Outlet,
                                                    row.OutletName,
                                                    row.ProductGroup,
                                                    row.ActivityCode,
                                                    row.ProductCode,
                                                    row.Product,
                                                    row.Date,
                                                    row.TicketNo,
                                                    row.AccountCode,
                                                    row.Address,
                                                    row.Unit,
                                                    row.Area,
                                                    row.EWCCode,
                                                    row.PEN,
                                                    row.Vehicle,
                                                    row.HaulierCode,
                                                    row.ProductPrice,
                                                    row.HaulageCost,
                                                    row.HaulageSell,
                                                    row.Nett,
                                                    row.Qty,
                                                    row.Netweight,
                                                    row.PPU,
                                                    row.TotalGross,
                                                    row.TipOutlet,
                                                    row.SupplierFromTicketNo,
                                                    row.ItemCustomerOrderNo,
                                                    row.CustomerOrderNo,
                                                    row.WasteTypeCode
                                                });
                                                break;
                                            }
                                        default:
                                            {
                                                // For every other client, twenty-eight values in the
                                                // order of the general financial detail headers.
                                                builder.AppendRecord(new object[]
                                                {
                                                    row.Outlet,
                                                    row.OutletName,
                                                    row.ProductGroup,
                                                    row.ActivityCode,
                                                    row.ProductCode,
                                                    row.Product,
                                                    row.Date,
                                                    row.TicketNo,
                                                    row.AccountCode,
                                                    row.Address,
                                                    row.Unit,
                                                    row.Area,
                                                    row.EWCCode,
                                                    row.PEN,
                                                    row.Vehicle,
                                                    row.HaulierCode,
                                                    row.ProductPrice,
                                                    row.HaulageCost,
                                                    row.HaulageSell,
                                                    row.Nett,
                                                    row.Qty,
                                                    row.Netweight,
                                                    row.PPU,
                                                    row.TotalGross,
                                                    row.TipOutlet,
                                                    row.SupplierFromTicketNo,
                                                    row.ItemCustomerOrderNo,
                                                    row.CustomerOrderNo
                                                });
                                                break;
                                            }
                                    }
                                }
                            }

                            break;
                    }
                    // The CSV text is taken once, after every record for the chosen format has
                    // been appended.
                    OutputFile = builder.ToString();
                    break;
                case FileOutputType.TSV:
                    builder2 = new TsvBuilder();
                    // TSV handles only b, f and a default layout. The codes e and g, and any other
                    // code, fall into the default layout here.
                    switch (OutputFormat.ToLower())
                    {
                        case "b":// blank
                            // The TSV blank layout has six columns with no Outlet, one fewer than
                            // the CSV blank layout.
                            builder2.AppendRecord(new string[]
                                {
                                        "Date",
                                        "Ticket No",
                                        "Vehicle",
                                        "Address",
                                        "Product",
                                        "Qty"
                                });
                            foreach (DataDRow row in dataDetailed)
                            {
                                builder2.AppendRecord(new object[]
                                    {
                                        row.Date,
                                        row.TicketNo,
                                        row.Registration,
                                        row.Address,
                                        row.Product,
                                        row.Qty,
                                    });
                            }
                            break;
                        case "f":
                            {
                                // The same twelve-column f layout as in CSV, headed PO for
                                // ContractOrderNo and written regardless of the financial flag.
                                builder2.AppendRecord(new string[]
                                    {
                                        "Outlet",
                                        "Product",
                                        "Date",
                                        "Ticket No",
                                        "Account Code",
                                        "Address",
                                        "Unit",
                                        "Vehicle",
                                        "Product Price",
                                        "Net Weight",
                                        "Total Gross",
                                        "PO"
                                    });
                                foreach (DataDRow row in dataDetailed)
                                {
                                    builder2.AppendRecord(new object[]
                                    {
                                        row.Outlet,
                                        row.Product,
                                        row.Date,
                                        row.TicketNo,
                                        row.AccountCode,
                                        row.Address,
                                        row.Unit,
                                        row.Registration,
                                        row.ProductPrice,
                                        row.Netweight,
                                        row.TotalGross,
                                        row.ContractOrderNo
                                    });
                                }
                            }
                            break;
                        default:
                            // The same summary block as the CSV default, including the blank
                            // separator line and the nine- or fourteen-value row shapes.
                            if (!excludesummary)
                            {
                                builder2.AppendRecord(dataSummaryHeaders);
                                foreach (DataSummaryRow row in dataSummary)
                                {
                                    if (ExcludeFinancialValues)
                                        builder2.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                        row.OutletName,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Qty,
                                        row.Tonnes
                                        });
                                    else
                                        builder2.AppendRecord(new object[]
                                        {
                                        row.Outlet,
                                        row.OutletName,
                                        row.ProductGroup,
                                        row.ActivityCode,
                                        row.ProductCode,
                                        row.Product,
                                        row.Transactions,
                                        row.Qty,
                                        row.Tonnes,
                                        row.AvProdPrice,
                                        row.ProdRevenue,
                                        row.HaulageCost,
                                        row.HaulageSell,
                                        row.NetTotal
                                        });
                                }
                                builder2.AppendRecord(new object[] { "" });
                            }
                            // The detail header row comes from the financial and client choices
                            // made above, just as in the CSV default.
                            builder2.AppendRecord(dataDetailedHeaders);
                            foreach (DataDRow row in dataDetailed)
                            {
                                // Rows without financial values follow the detail headers:
                                // GALBERO adds AccountName, every other client gets the general
                                // layout.
                                if (ExcludeFinancialValues && client == ClientCode.GALBERO)
                                {
                                    builder2.AppendRecord(new object[]
                                                                {
                                                                    row.Outlet,
                                                                    row.OutletName,
                                                                    row.ProductGroup,
                                                                    row.ActivityCode,
                                                                    row.ProductCode,
                                                                    row.Product,
                                                                    row.Date,
                                                                    row.TicketNo,
                                                                    row.AccountCode,
                                                                    row.AccountName,
                                                                    row.Address,
                                                                    row.Unit,
                                                                    row.Area,
                                                                    row.PEN,
                                                                    row.Qty,
                                                                    row.Netweight
                                                                });
                                }
                                else if (ExcludeFinancialValues)
                                {
                                    builder2.AppendRecord(new object[]
                                                                {
                                                                    row.Outlet,
                                                                    row.OutletName,
                                                                    row.ProductGroup,
                                                                    row.ActivityCode,
                                                                    row.ProductCode,
                                                                    row.Product,
                                                                    row.Date,
                                                                    row.TicketNo,
                                                                    row.AccountCode,
                                                                    row.Address,
                                                                    row.Unit,
                                                                    row.Area,
                                                                    row.PEN,
                                                                    row.Qty,
                                                                    row.Netweight
                                                                });
                                }
                                else
                                {
                                    // Only GALBERO has its own TSV layout. LIME and every other
                                    // client use the default rows, which have no WasteTypeCode.
                                    switch (client)
                                    {
                                        case ClientCode.GALBERO:
                                            {
                                                builder2.AppendRecord(new object[]
                                                {
                                                    row.Outlet,
                                                    row.OutletName,
                                                    row.ProductGroup,
                                                    row.ActivityCode,
                                                    row.ProductCode,
                                                    row.Product,
                                                    row.Date,
                                                    row.TicketNo,
                                                    row.AccountCode,
                                                    row.AccountName,
                                                    row.Address,
                                                    row.Unit,
                                                    row.Area,
                                                    row.EWCCode,
                                                    row.PEN,
                                                    row.Vehicle,
                                                    row.HaulierCode,
                                                    row.ProductPrice,
                                                    row.HaulageCost,
                                                    row.HaulageSell,
                                                    row.Nett,
                                                    row.Qty,
                                                    row.Netweight,
                                                    row.PPU,
                                                    row.TotalGross,
                                                    row.TipOutlet,
                                                    row.SupplierFromTicketNo,
                                                    row.ItemCustomerOrderNo,
                                                    row.CustomerOrderNo
                                                });
                                                break;
                                            }
                                        default:
                                            {
                                                builder2.AppendRecord(new object[]
                                                {
                                                    row.Outlet,
                                                    row.OutletName,
                                                    row.ProductGroup,
                                                    row.ActivityCode,
                                                    row.ProductCode,
                                                    row.Product,
                                                    row.Date,
                                                    row.TicketNo,
                                                    row.AccountCode,
                                                    row.Address,
                                                    row.Unit,
                                                    row.Area,
                                                    row.EWCCode,
                                                    row.PEN,
                                                    row.Vehicle,
                                                    row.HaulierCode,
                                                    row.ProductPrice,
                                                    row.HaulageCost,
                                                    row.HaulageSell,
                                                    row.Nett,
                                                    row.Qty,
                                                    row.Netweight,
                                                    row.PPU,
                                                    row.TotalGross,
                                                    row.TipOutlet,
                                                    row.SupplierFromTicketNo,
                                                    row.ItemCustomerOrderNo,
                                                    row.CustomerOrderNo
                                                });
                                                break;
                                            }
                                    }
                                }
                            }
                            break;
                    }
                    // The TSV text is taken once all records have been appended.
                    OutputFile = builder2.ToString();
                    break;
            }
            
            // Returns either builder's text, or the empty string for any other output type.
            return OutputFile;

        }

        /// <summary>
        ///     Build a worksheet based on a pivot table, given a set a data to work with
        /// </summary>
        /// <param name="pck">The excel package to add the worksheet to</param>
        /// <param name="items">List of Pivot Data</param>
        /// <returns>Populated Excel Range</returns>
        public static ExcelRangeBase AddDataWorksheet(ExcelPackage pck, List<DataForPivot> items)
        {
            // The new sheet is always named Data.
            ExcelWorksheet ws = pck.Workbook.Worksheets.Add("Data");
            // LoadFromCollection writes a header row of DataForPivot property names starting at
            // A1, with one row per item below it. The returned range covers the headers and the
            // data. AddTestAnalysis needs the headers because it looks up pivot fields by those
            // names.
            var dataRange = ws.Cells["A1"].LoadFromCollection(items, true);

            // Column G is formatted as a date because Date is the seventh DataForPivot property.
            // Moving or adding properties before Date would shift the dates out of column G.
            ws.Cells["G:G"].Style.Numberformat.Format = "yyyy/mm/dd";

            return dataRange;
        }

        /// <summary>
        ///     Build a worksheet based on a pivot table with the dataRange included as an arguemnt
        /// </summary>
        /// <param name="pck">The excel package to add the worksheet to</param>
        /// <param name="dataRange">Range holding the Pivot Data</param>
        public static void AddTestAnalysis(ExcelPackage pck, ExcelRangeBase dataRange)
        {
                // The pivot goes on its own sheet, named Example Pivot, and the Data sheet is left
                // as loaded.
                ExcelWorksheet ws = pck.Workbook.Worksheets.Add("Example Pivot");

            // The pivot starts at A3 and reads from dataRange, which must be the range
            // AddDataWorksheet returned, headers included. An empty name is passed for the pivot.
            var pt = ws.PivotTables.Add(ws.Cells["A3"], dataRange, "");

                // There are three row levels, outlet, then product group, then activity: the same
                // nesting as the summary grouping.
                var rowField1 = pt.RowFields.Add(pt.Fields["Outlet"]);

                var rowField2 = pt.RowFields.Add(pt.Fields["ProductGroup"]);
                var rowField3 = pt.RowFields.Add(pt.Fields["ActivityCode"]);

                // Field names must match DataForPivot property names, so renaming one of those
                // properties breaks this lookup. Each data field sums its column and shows it in a
                // pound currency format with thousands separators and two decimals.
                var dataField3 = pt.DataFields.Add(pt.Fields["HaulageCost"]);
                dataField3.Name = "Sum of HaulBuyPrice";
                dataField3.Function = OfficeOpenXml.Table.PivotTable.DataFieldFunctions.Sum;
                dataField3.Format = "£#,##0.00";

                // The label names HaulSellPrice because GetPivotData fills HaulageSell from that
                // report field.
                var dataField4 = pt.DataFields.Add(pt.Fields["HaulageSell"]);
                dataField4.Name = "Sum of HaulSellPrice";
                dataField4.Function = OfficeOpenXml.Table.PivotTable.DataFieldFunctions.Sum;
                dataField4.Format = "£#,##0.00";

                // Nett holds each row's TotalPrice, which is why the label names TotalPrice.
                var dataField5 = pt.DataFields.Add(pt.Fields["Nett"]);
                dataField5.Name = "Sum of TotalPrice";
                dataField5.Function = OfficeOpenXml.Table.PivotTable.DataFieldFunctions.Sum;
                dataField5.Format = "£#,##0.00";

                // With DataOnRows false, the three sums appear as side-by-side value columns
                // instead of being stacked under each row item.
                pt.DataOnRows = false;
        }

        /// <summary>
        /// The columns are the class properties
        /// </summary>
        /// <returns>Columns that the datatable will have</returns>
        public static List<TableOutputSubtotalHelper.Column> GetOutletTonnageColumns()
        {
            // One column is added per public property of DataDRow, in the order reflection returns
            // them. Adding a property to DataDRow therefore adds a column here.
            var columns = new List<TableOutputSubtotalHelper.Column>();

            foreach (PropertyInfo item in typeof(DataDRow).GetProperties())
            {
                // Each column's type string comes from StringHelper's mapping of the property's
                // type, so nullable decimals and dates map according to that helper.
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = item.Name, ColumnType = StringHelper.GetPropertyTypeStringFromType(item.PropertyType) });
            }

            return columns;
        }

        /// <summary>
        ///     Helper class for representing a single row of OutletTonnageReport data
        /// </summary>
        public class OutletTonnageReportData
        {
            /// <summary>
            ///     Str - Transaction TicketNo
            /// </summary>
            public string TicketNo { get; set; }
            /// <summary>
            ///     Date - ActivityDateTime (Datetime + Tare/Gross from Trans)
            /// </summary>
            public DateTime? EventTimestamp { get; set; }
            /// <summary>
            ///     Str - Transaction AccountNo
            /// </summary>
            public string AccountNo { get; set; }
            /// <summary>
            ///     Str - Transaction AccountName
            /// </summary>
            public string AccountName { get; set; }
            /// <summary>
            ///     Str - Transaction CollectionAddressName
            /// </summary>
            public string CollectionAddressName { get; set; }
            /// <summary>
            ///     Str - Transaction CollectionAddressAdd1
            /// </summary>
            public string CollectionAddressLine1 { get; set; }
            /// <summary>
            ///     Str - UnitOfSale Reference
            /// </summary>
            public string UnitOfSaleCode { get; set; }
            /// <summary>
            ///     Bool - UnitOfSale isLoad
            /// </summary>
            public bool UnitIsLoad { get; set; }
            /// <summary>
            ///     Int - Outlet Id
            /// </summary>
            public int? OutletId { get; set; }
            /// <summary>
            ///     Str - Outlet Reference
            /// </summary>
            public string OutletCode { get; set; }
            /// <summary>
            /// Copied from the transaction, so every item on a ticket shares it. It is written as
            /// the TipOutlet detail column. The searchTipOutlet filter works on the transaction's
            /// id, not on this code.
            /// </summary>
            public string TipOutletCode { get; set; }
            /// <summary>
            ///     Str - ProductGroup Reference
            /// </summary>
            public string ProductGroupCode { get; set; }
            /// <summary>
            ///     Str - ProductGroup Description
            /// </summary>
            public string ProductGroupDescription { get; set; }
            /// <summary>
            ///     Str - Activity Reference
            /// </summary>
            public string ActivityCode { get; set; }
            /// <summary>
            ///     AreaCode = Transaction.FromAreasReference
            ///     Str - 
            /// </summary>
            public string AreaCode { get; set; }
            /// <summary>
            ///     Str - AssetVehicle Registration
            /// </summary>
            public string VehicleRegistration { get; set; }
            /// <summary>
            ///     Int - Product Id
            /// </summary>
            public int? ProductId { get; set; }
            /// <summary>
            ///     Str - Product Reference
            /// </summary>
            public string ProductCode { get; set; }
            /// <summary>
            ///     Str - Product Description
            /// </summary>
            public string ProductDescription { get; set; }
            /// <summary>
            ///      Decimal - ProductQuantity 
            /// </summary>
            public decimal? Quantity { get; set; }
            /// <summary>
            ///     Decimal - Net Weight
            /// </summary>
            public decimal? NetWeight { get; set; }
            /// <summary>
            ///     Decimal - Product Price
            /// </summary>
            public decimal? ProductPrice { get; set; }
            /// <summary>
            ///     Decimal - Total Product Price
            /// </summary>
            public decimal? TotalProductPrice { get; set; }
            /// <summary>
            ///     Decimal - Haul Buy Price
            /// </summary>
            public decimal? HaulBuyPrice { get; set; }
            /// <summary>
            ///     Decimal - HaulSellPrice
            /// </summary>
            public decimal? HaulSellPrice { get; set; }
            /// <summary>
            ///     Decimal - Unit Price
            /// </summary>
            public decimal? UnitPrice { get; set; }
            /// <summary>
            ///     Decimal - Tax amount
            /// </summary>
            public decimal? Tax { get; set; }
            /// <summary>
            ///     Decimal - TotalPrice
            /// </summary>
            public decimal? TotalPrice { get; set; }
            /// <summary>
            ///     Bool - Cash Sale
            /// </summary>
            public bool? CashSale { get; set; }
            /// <summary>
            /// Taken from the transaction, so it is the same for every item on a ticket.
            /// </summary>
            public string HaulierCode { get; set; }
            /// <summary>
            /// Taken from the transaction. Format f writes it under the PO header.
            /// </summary>
            public string ContractOrderNo { get; set; }
            /// <summary>
            /// Taken from the item, so items on one ticket can differ.
            /// </summary>
            public string EWCCode { get; set; }
            /// <summary>
            /// Taken from the item. It is copied into the DataDRow field named PEN.
            /// </summary>
            public string PENCode { get; set; }
            /// <summary>
            /// Taken from the transaction and written unchanged in the financial detail layouts.
            /// </summary>
            public string SupplierFromTicketNo { get; set; }
            /// <summary>
            /// The order number stored on the item itself, as opposed to CustomerOrderNo, which
            /// comes from the transaction. The financial detail layouts write both side by side.
            /// </summary>
            public string ItemCustomerOrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            /// <summary>
            /// Filled from the item's Outlet field. It is part of the summary grouping key.
            /// </summary>
            public string OutletName { get; set; }

            /// <summary>
            /// Waste Type
            /// </summary>
            public string WasteTypeCode { get; set; }
            /// <summary>
            /// Waste Type Description
            /// </summary>
            public string WasteTypeDescription { get; set; }

        }

        /// <summary>
        ///     Helper class for representing OutletTonnage detail data, which may be grouped into DataSummaryRows.
        /// </summary>
        public class DataDRow
        {
            /// <summary>
            /// Holds the outlet code, not the outlet name; the name is in OutletName.
            /// </summary>
            public string Outlet { get; set; }
            public string ProductGroup { get; set; }
            public string ActivityCode { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            /// <summary>
            /// Holds the vehicle registration. Vehicle holds the same value, and the b and f
            /// layouts write this one.
            /// </summary>
            public string Registration { get; set; }
            public DateTime? Date { get; set; }
            /// <summary>
            /// The ticket number with every '.0000' removed, or empty when the source is null.
            /// </summary>
            public string TicketNo { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            /// <summary>
            /// Holds the text Cash or Account; a null CashSale gives Account.
            /// </summary>
            public string CashAccount { get; set; }
            public string Address { get; set; }
            public string Unit { get; set; }
            public string Area { get; set; }
            public decimal? Qty { get; set; }
            public decimal? Netweight { get; set; }
            /// <summary>
            /// Per-unit price, filled from the report row's UnitPrice.
            /// </summary>
            public decimal? PPU { get; set; }
            /// <summary>
            /// Holds TotalPrice, the same value as Nett.
            /// </summary>
            public decimal? TotalGross { get; set; }
            public string Vehicle { get; set; }
            public string HaulierCode { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? HaulageCost { get; set; }
            public decimal? HaulageSell { get; set; }
            /// <summary>
            /// Holds TotalPrice, the same value as TotalGross.
            /// </summary>
            public decimal? Nett { get; set; }
            /// <summary>
            /// PO number field
            /// </summary>
            public string ContractOrderNo { get; set; }
            /// <summary>
            /// EWC Code
            /// </summary>
            public string EWCCode { get; set; }
            /// <summary>
            /// Tip Outlet Code
            /// </summary>
            public string TipOutlet { get; set; }
            /// <summary>
            /// PEN Code
            /// </summary>
            public string PEN { get; set; }
            /// <summary>
            /// Filled from the product group description. Among the delimited layouts, only format
            /// g writes it.
            /// </summary>
            public string ProductGroupDesc { get; set; }
            public string SupplierFromTicketNo { get; set; }
            public string ItemCustomerOrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            /// <summary>
            /// Written as the second column of every default-layout detail row.
            /// </summary>
            public string OutletName { get; set; }

            /// <summary>
            /// Waste Type
            /// </summary>
            public string WasteTypeCode { get; set; }
            /// <summary>
            /// Waste Type Description
            /// </summary>
            public string WasteTypeDescription { get; set; }
        }

        /// <summary>
        ///     Helper class for representing OutletTonnage detail data including royalties. 
        /// </summary>
        public class DataDRowRoyaltyRow
        {
            public string Outlet { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            public string Registration { get; set; }
            public DateTime? Date { get; set; }
            public string TicketNo { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string CashAccount { get; set; }
            public string Address { get; set; }
            public string Unit { get; set; }
            public string Area { get; set; }
            public decimal? Qty { get; set; }
            public decimal? Netweight { get; set; }
            public decimal? PPU { get; set; }
            public decimal? TotalGross { get; set; }
            public string Vehicle { get; set; }
            public string HaulierCode { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? Nett { get; set; }
            public string ContractOrderNo { get; set; }
            public string EWCCode { get; set; }
            /// <summary>
            /// The rate in percent, taken from the first matching royalty record, or 0 when no
            /// record matches.
            /// </summary>
            public decimal? RoyaltyPercent                  // recycled percentage
            {
                get;
                set;
            }
            /// <summary>
            /// The per-tonne rate, taken from the first matching royalty record, or 0 when no
            /// record matches.
            /// </summary>
            public decimal? RoyaltyUnitPrice                // recycled percentage unit price
            {
                get;
                set;
            } 
            /// <summary>
            /// Computed on every read. The percentage path wins whenever RoyaltyPercent is non-zero
            /// and TotalProductPrice is present; otherwise the per-tonne path applies; otherwise
            /// the result is 0.
            /// </summary>
            public decimal? RoyaltyAmount                   // the EA amount
            { 
                get
                {
                    // Starts at 0, so a row without a usable rate reports 0 rather than null.
                    decimal? RA = 0;

                    int EACalculationDivider = 100;

                    // For example, TotalProductPrice 250 at 4 percent gives 250 / 100 * 4 = 10.
                    // Without a percent, a Netweight of 12000 at a unit price of 2.5 gives 12000 /
                    // 1000 * 2.5 = 30.
                    if (RoyaltyPercent != null && RoyaltyPercent != 0.0m && TotalProductPrice != null)
                        RA = (TotalProductPrice / EACalculationDivider) * (decimal)RoyaltyPercent;
                    else if (RoyaltyUnitPrice != null && RoyaltyUnitPrice != 0.0m && Netweight != null)
                        RA = (Netweight / 1000) * (decimal)RoyaltyUnitPrice;

                    return RA;
                }
                // Assignments are discarded, so the value always comes from the getter.
                set { }
            }
            /// <summary>
            /// The item's total product price, used as the base of the percentage path in
            /// RoyaltyAmount.
            /// </summary>
            public decimal? TotalProductPrice           // the total product price
            {
                get;
                set;
            }
        }

        /// <summary>
        ///     Helper class for representing OutletTonnage summaryrow data, where DataDRows are grouped, and appropriate functions performed.
        /// </summary>
        public class DataSummaryRow
        {
            public string Outlet { get; set; }
            public string ProductGroup { get; set; }
            public string ActivityCode { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            /// <summary>
            /// The number of transaction items grouped into the row.
            /// </summary>
            public int Transactions { get; set; }
            public decimal? Qty { get; set; }
            /// <summary>
            /// Net weight over 1000 for non-load units. For load units it is net weight over 1000
            /// or quantity, depending on a stored setting.
            /// </summary>
            public decimal? Tonnes { get; set; }
            /// <summary>
            /// Either total price per tonne or the mean ProductPrice, depending on a stored
            /// setting.
            /// </summary>
            public decimal? AvProdPrice { get; set; }
            /// <summary>
            /// Weight-based for non-load units and quantity-based for load units.
            /// </summary>
            public decimal? ProdRevenue { get; set; }
            public decimal? HaulageCost { get; set; }
            public decimal? HaulageSell { get; set; }
            public decimal? Tax { get; set; }
            public decimal? NetTotal { get; set; }
            /// <summary>
            /// Part of the grouping key, and written only in the default delimited layouts.
            /// </summary>
            public string OutletName { get; set; }

            public List<DataDRow> Tonnages;
        }

        /// <summary>
        ///     Helper class for representing OutletTonnage summaryrow data including royalties recycled amounts and percentages
        ///     where DataDRows are grouped, and appropriate functions performed.
        /// </summary>
        public class DataSummaryRoyaltyRow
        {
            public string Outlet { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            /// <summary>
            /// Each matching transaction is counted once, however many royalty records it matched.
            /// </summary>
            public int Transactions { get; set; }
            public decimal? Qty { get; set; }
            public decimal? Tonnes { get; set; }
            public decimal? AvProdPrice { get; set; }
            public decimal? ProdRevenue { get; set; }
            public decimal? Tax { get; set; }
            public decimal? NetTotal { get; set; }
            public decimal? RoyaltyPercent          // recycled percentage to be paid i.e 0.27p
            {
                get;
                set;
            }
            public decimal? RoyaltyUnitPrice        // recycled amount in weight per tonne
            {
                get;
                set;
            } 
            /// <summary>
            /// Computed from the group's totals rather than summed from per-row amounts, each time
            /// it is read.
            /// </summary>
            public decimal? RoyaltyAmount
            {
                get
                {
                    decimal? RA = 0;

                    int EACalculationDivider = 100;

                    // For example, ProdRevenue 500 at 2 percent gives 500 / 100 * 2 = 10. Without
                    // a percent, 20 Tonnes at a unit price of 1.5 gives 30. Tonnes is already a
                    // tonne figure here, so it is not divided by 1000.
                    if (RoyaltyPercent != null && RoyaltyPercent != 0.0m && ProdRevenue != null)
                        RA = (ProdRevenue / EACalculationDivider) * (decimal)RoyaltyPercent;
                    else if (RoyaltyUnitPrice != null && RoyaltyUnitPrice != 0.0m && Tonnes != null)
                        RA = (Tonnes * RoyaltyUnitPrice);

                    return RA;
                }
                // Assignments are discarded, so the value always comes from the getter.
                set { }
            }
            public List<DataDRow> Tonnages;
        }

        /// <summary>
        /// The row shape of the Data worksheet, where each public property becomes a column. Date
        /// must stay the seventh property for the date format on column G. Outlet, ProductGroup,
        /// ActivityCode, HaulageCost, HaulageSell and Nett are looked up by name when the pivot is
        /// built.
        /// </summary>
        public class DataForPivot
        {
            public string Outlet { get; set; }
            public string ProductGroup { get; set; }
            public string ActivityCode { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            public string Registration { get; set; }
            public DateTime? Date { get; set; }
            public string TicketNo { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string CashAccount { get; set; }
            public string Address { get; set; }
            public string Unit { get; set; }
            public string Area { get; set; }
            public string HaulierCode { get; set; }
            /// <summary>
            /// Filled from the report row's tax amount; the pivot does not use it.
            /// </summary>
            public decimal? Tax { get; set; }
            public decimal? NetTotal { get; set; }
            public decimal? Qty { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? Netweight { get; set; }
            public decimal? PPU { get; set; }
            public decimal? TotalGross { get; set; }
            public decimal? HaulageCost { get; set; }
            public decimal? HaulageSell { get; set; }
            /// <summary>
            /// Holds TotalPrice and is summed in the pivot as Sum of TotalPrice.
            /// </summary>
            public decimal? Nett { get; set; }
        }

        /// <summary>
        /// The same columns as DataForPivot, plus the two royalty rates, the derived RoyaltyAmount
        /// and TotalProductPrice, which the percentage path needs.
        /// </summary>
        public class DataForPivotRoyalty
        {
            public string Outlet { get; set; }
            public string ProductGroup { get; set; }
            public string ActivityCode { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            public string Registration { get; set; }
            public DateTime? Date { get; set; }
            public string TicketNo { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string CashAccount { get; set; }
            public string Address { get; set; }
            public string Unit { get; set; }
            public string Area { get; set; }
            public string HaulierCode { get; set; }
            public decimal? Tax { get; set; }
            public decimal? NetTotal { get; set; }
            public decimal? Qty { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? Netweight { get; set; }
            public decimal? PPU { get; set; }
            public decimal? TotalGross { get; set; }
            public decimal? HaulageCost { get; set; }
            public decimal? HaulageSell { get; set; }
            public decimal? Nett { get; set; }
            public decimal? RoyaltyPercent                  // recycled percentage to be paid i.e 0.27p
            {
                get;
                set;
            }
            public decimal? RoyaltyUnitPrice                // recycled amount in weight per tonne
            {
                get;
                set;
            }         
            /// <summary>
            /// Computed on every read. The percentage path needs a non-zero RoyaltyPercent and a
            /// present TotalProductPrice; otherwise the per-tonne path applies; otherwise the
            /// result is 0.
            /// </summary>
            public decimal? RoyaltyAmount                   // EA amount  
            {
                get
                {
                    decimal? RA = 0;

                    int EACalculationDivider = 100;
                    // Net weight is divided by this before the per-tonne rate is applied, the same
                    // 1000 that DataDRowRoyaltyRow writes inline.
                    int RecycledCalculationDivider = 1000;

                    // For example, TotalProductPrice 250 at 4 percent gives 10. Without a percent,
                    // a Netweight of 8000 at a unit price of 3 gives 8000 / 1000 * 3 = 24.
                    if (RoyaltyPercent != null && RoyaltyPercent != 0.0m && TotalProductPrice != null)
                        RA = (TotalProductPrice / EACalculationDivider) * (decimal)RoyaltyPercent;
                    else if (RoyaltyUnitPrice != null && RoyaltyUnitPrice != 0.0m && Netweight != null)
                        RA = (Netweight / RecycledCalculationDivider) * (decimal)RoyaltyUnitPrice;

                    return RA;
                }
                // Assignments are discarded, so the value always comes from the getter.
                set { }
            }
            /// <summary>
            /// The item's total product price, used as the base of the percentage path in
            /// RoyaltyAmount.
            /// </summary>
            public decimal? TotalProductPrice         // total product price
            {
                get;
                set;
            }
        }
    }
}
