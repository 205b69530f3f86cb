/*
 * Builds the per-address, per-product rows for one round's collections. The round is loaded by id,
 * and its collections with a live address are grouped in memory by a composite key. Part of that
 * key comes from the collection and part from helper lookups against the same data context. Each
 * group becomes one RoundAddressItem with counts of due and completed collections, and rows for
 * on-stop addresses can then be dropped.
 */
using System;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using System.Data;
using FenbeNia;

namespace FenbeNia
{
    public partial class RoundHelper
    {

        public static RoundAddressItem[] GetAddressItems(int roundId, ZalroniaDataContext dc, bool excludeOnStopCollections = false, bool templateOrderAdvanced = false)
        {
            Round round = dc.Rounds.FirstOrDefault(r => r.Id == roundId);

            // Runs in memory over the round's loaded collections. Each live-address collection is
            // paired with its own product on the round, so a round with no products yields no rows.
            var collections = from o in round.Collections
                              let address = o.Address
                              where address != null && address.Live
                              from product in round.Products
                              where product.Id == o.ProductId
                              group o by new {
                                    // Every key field splits groups, so collections for one
                                    // address and product give separate rows when, say, one is
                                    // one-off or their waste types or units of sale differ; the
                                    // helper lookups here run once per collection, not per group.
                                    OneOff = o.OneOff,
                                    AddressId = o.AddressId,
                                    ProductId = o.ProductId,
                                    Name = address.Name,
                                    Line1 = address.Line1,
                                    Line2 = address.Line2,
                                    Postcode = address.Postcode,
                                    Code = product.Code,
                                    Order = templateOrderAdvanced ? round.Collections.Where(c => c.AddressId == o.AddressId && c.ProductId == o.ProductId && c.WasteTypeId == o.WasteTypeId && c.Order != null).OrderBy(c => c.Order).Select(c => c.Order).FirstOrDefault() : round.Collections.Where(c => c.AddressId == o.AddressId && c.Order != null).OrderBy(c => c.Order).Select(c => c.Order).FirstOrDefault(),
                                    OnStop = OnStopHelper.IsOnStop(o.AddressId, dc),
                                    InSusp = SuspensionHelper.IsAddressProductSuspended(o.AddressId.Value, o.ProductId, o.Round.Date, o.Bin == null ? (int?)null : o.Bin.ProductContracts.Where(v => v.ToDate == null && v.Deleted == false && v.ContractItemId.HasValue && v.TradeContractItem != null).Select(v => v.TradeContractItem.ContractId).FirstOrDefault(), dc),
                                    InvoiceType = !o.OneOff ? (o.BinId == null ? (int?)null : o.Bin.ProductContracts.Where(p => p.ToDate == null && p.TradeContractItem != null).Select(p => p.TradeContractItem.TradeContract.InvoiceTypeId).FirstOrDefault()) : 999,
                                    o.RoundId,
                                    o.WasteTypeId,
                                    Code1 = ProductHelper.GetProductCode(o.WasteTypeId, dc),
                                    HasCost = o.Bin == null ? (o.CollectionPrices.Any() ? (o.CollectionPrices.Any(v => (v.OverridePrice.HasValue ? v.OverridePrice.Value : v.Price.Value) > 0) ? true : false) : false) : TradeContractHelper.HasContractItemGotCost(o.BinId.Value, dc),
                                    KeyCustomer = o.Account != null ? (o.Account.KeyCustomer ? "keyCustomer" : "") : "",
                                    Brooker = "",
                                    UnitOfSale = o.UnitOfSale != null ? o.UnitOfSale.Code : ""
                              };

            var items = (from g in collections
                         select new RoundAddressItem()
                         {   Order = g.Key.Order,
                             AddressId = g.Key.AddressId,
                             Product = g.Key.Code,
                             ProductCompleteCountOut = dc.Collections.Where(a => a.Collected == true && a.AddressId == g.Key.AddressId && a.ProductId == g.Key.ProductId && a.RoundId == g.Key.RoundId && (g.Key.WasteTypeId != null ? a.WasteTypeId == g.Key.WasteTypeId : a.WasteTypeId == null)).Select(a => g).Count(),
                             AccountOnStop = g.Key.OnStop,
                             ProductToCompleteActual = g.Count(),
                             ProductToComplete = g.Key.OnStop || g.Key.InSusp ? 0 : g.Count(),
                             ProductId = g.Key.ProductId,
                             Name = g.Key.Name + ", " + g.Key.Line1,
                             Postcode = g.Key.Postcode + "&nbsp;",
                             TaxTransactions = 0,
                             RoundId = g.Key.RoundId.Value,
                             InvoiceType = g.Key.InvoiceType,
                             HasCost = g.Key.HasCost,
                             WasteTypeId = g.Key.WasteTypeId,
                             KeyCustomer = g.Key.KeyCustomer,
                             Brooker = g.Key.Brooker,
                             UnitOfSale = g.Key.UnitOfSale
                         }).ToArray();

            // The filter runs on the built array, so on-stop rows are fully computed before being
            // dropped; with the flag off every row is kept.
            items = items.Where(a=> excludeOnStopCollections ? !a.AccountOnStop : true).ToArray();

            return items;
        }
    }

}
