/*
 * Builds the stop list for one round. Each row is an address and bin drawn from the round's
 * collections, carrying account, contract, waste and supplier details and counts of bins out, bins
 * to complete and bins in. Two settings, read first, decide which stop order field is used and
 * whether on-hold accounts are dropped. Collections are filtered, grouped on a key of display
 * fields, turned into one RoundAddressItem per group and then sorted. The whole build reads data
 * and never submits changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Data.SqlClient;
using System.Web.Services;
using System.Data;
using Newtonsoft.Json;
using FenbeNia.Messaging;
using FenbeNia.External;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public partial class RoundHelper
    {
        public static List<RoundAddressItem> GetRoundCollectionAddressList(int roundId, ZalroniaDataContext dc)
        {
            // With templateOrderAdvanced on, a collection's StopOrderAdvanced replaces StopOrder
            // as its stop order when it is not null. With excludeOnStopCollections on, rows whose
            // account is on hold are dropped after sorting.
            var templateOrderAdvanced = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradetemplateorderadvanced", dc), false);
            var excludeOnStopCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeexcludeonstopcollections", dc), false);
            // SingleOrDefault throws if more than one round has this id, and no match leads to the
            // empty list below.
            var round = dc.Rounds.SingleOrDefault(r => r.Id == roundId);

            // trans is the earliest-created transaction at the collection's address that is
            // neither cancelled nor deleted. jobData is the highest-Id undeleted job ticket for
            // the collection's job and bin product. firstPrice is the address's undeleted price
            // with the lowest WEEK for that bin product, and a collection without a bin matches on
            // product id 0. The where clause keeps a collection when trans is null, when its IsOut
            // is null, when the collection's product is null or not trade, or when IsOut equals
            // the trade flag of trans's bin product.
            if (round != null)
            {
                // round.Collections is an in-memory entity set, so this whole query runs as LINQ
                // to Objects. Each "let" runs its own database query per collection, and a
                // collection with no Account throws when the group key is built.
                var firstBin = from a in round.Collections //show all, so the on stop/suspended statuses can be seen
                               join aa in dc.Addresses on a.AddressId equals aa.Id
                               join b in dc.Products on a.ProductId equals b.Id
                               let trans = dc.Transactions.OrderBy(h => h.Created).FirstOrDefault(e => e.AddressId == a.AddressId && e.Cancelled == false && e.Deleted == false)
                               let jobData = dc.JobTickets.OrderByDescending(t => t.Id).FirstOrDefault(t => t.JobId == a.JobId && t.Deleted == false && t.RentalProductId == (a.BinId != null ? a.Bin.ProductId : 0))
                               let firstPrice = aa.Prices.OrderBy(e => e.WEEK).FirstOrDefault(e => e.RentalProductId == (a.BinId != null ? a.Bin.ProductId : 0) && e.Deleted == false)
                               where (trans == null || trans.IsOut == null || (a.Product == null || a.Product.IsTrade == false || (a.Product != null && a.Product.IsTrade == true && a.ProductId != null && trans.IsOut == trans.Bin.Product.IsTrade)))
                               group new { a, aa, b, trans, jobData, firstPrice } by new
                               {
                                   // BinId is part of the key, so each bin gets its own row even
                                   // at the same address. Frequency joins the non-zero Freq1-4
                                   // values. For example, Freq1 = 2 and Freq4 = 3 gives "2, 3 ".
                                   OneOff = a.OneOff,
                                   Order = templateOrderAdvanced ? (a.StopOrderAdvanced != null ? a.StopOrderAdvanced : a.StopOrder) : a.StopOrder,
                                   AddressId = aa.Id,
                                   Name = aa.Name,
                                   Line1 = aa.Line1,
                                   Line2 = aa.Line2,
                                   Line3 = aa.Line3,
                                   Postcode = aa.Postcode,
                                   County = aa.County,
                                   Town = aa.Town,
                                   WasteTypeId = aa.WasteTypeId,
                                   ProductId = aa.ProductId,
                                   AccountCode = a.Account.AccountNumber,
                                   AccountName = a.Account.Name,
                                   RoundId = a.RoundId,
                                   Product = a.Bin != null ? a.Bin.Product.Description : "",
                                   InvoiceType = a.Account.InvoiceType,
                                   KeyCustomer = a.Account.KeyCustomer,
                                   Brooker = a.Account.Broker,
                                   TradeContractId = a.TradeContractItem != null ? a.TradeContractItem.TradeContractId : 0,
                                   TradeContractItemId = a.TradeContractItem != null ? a.TradeContractItem.Id : 0,
                                   UnitOfSale = a.TradeContractItem != null ? a.TradeContractItem.UnitOfSaleId : "",
                                   UnitOfSaleDesc = a.TradeContractItem != null ? a.TradeContractItem.UnitOfSaleId != null ? a.TradeContractItem.UnitOfSale.Description : "" : "",
                                   SupplierCode = b.Supplier == null ? "" : b.Supplier.AccountRef,
                                   SupplierName = b.Supplier == null ? "" : b.Supplier.Name,
                                   WasteCode = b.WasteType1 == null ? "" : b.WasteType1.WasteCode,
                                   WasteDescription = b.WasteType1 == null ? "" : b.WasteType1.Description,
                                   BinId = a.BinId,
                                   AccountOnStop = a.Account.OnHold,
                                   Frequency = a.TradeContractItem != null ? (a.TradeContractItem.Freq1 == 0 ? "" : a.TradeContractItem.Freq1 + ", ") + (a.TradeContractItem.Freq2 == 0 ? "" : a.TradeContractItem.Freq2 + ", ") + (a.TradeContractItem.Freq3 == 0 ? "" : a.TradeContractItem.Freq3 + ", ") + (a.TradeContractItem.Freq4 == 0 ? "" : a.TradeContractItem.Freq4 + " ") : "",
                                   VisitsPerFreq = a.TradeContractItem != null ? a.TradeContractItem.VisitsPerFreq : 0,
                               } into g

                               select g;
                // ProductCompleteCountOut adds up CountOut from the latest ticket per collection.
                // ProductToComplete is 0 when IsOnStopOrSuspended says so; otherwise it adds up
                // Number over collections that have a bin. ProductCompleteCountIn counts live bins
                // at the address for the address's ProductId, not the collection's.
                var lastBin = from r in firstBin
                              select new RoundAddressItem
                              {
                                  // Collections that share every key field form one row, and the
                                  // aggregates below run over them. ProductToComplete passes
                                  // IsOnStopOrSuspended the account's hold flag, the round date
                                  // and the latest DateApplied among the group's trade
                                  // transactions. When that call returns false, it sums Number
                                  // over collections that have a bin, so bins with Number 2 and 3
                                  // plus a collection without a bin give 5. HasCost is true when
                                  // any member's transaction bin product has at least one price.
                                  // TaxTransactions counts members whose firstPrice has a non-zero
                                  // CollectionOrDelivery.
                                  Order = r.Key.Order,
                                  AddressId = r.Key.AddressId,
                                  Product = r.Key.Product,
                                  ProductCompleteCountOut = r.Sum(a => a.jobData != null ? (a.jobData.CountOut != null ? a.jobData.CountOut.Value : 0) : 0),
                                  AccountOnStop = r.Key.AccountOnStop,
                                  ProductToComplete = IsOnStopOrSuspended(r.Key.AccountOnStop, r.Where(a => a.trans != null && a.trans.TradeTransactions.Count > 0).Select(a => a.trans.TradeTransactions.Max(b => b.DateApplied)).Max(), round.Date) ? 0 : r.Sum(a => a.a.BinId != null ? a.a.Number : 0),
                                  ProductId = r.Key.ProductId,
                                  AccountCode = r.Key.AccountCode,
                                  Account = r.Key.AccountName,
                                  Name = r.Key.Name,
                                  Line1 = r.Key.Line1,
                                  Line2 = r.Key.Line2,
                                  Line3 = r.Key.Line3,
                                  Town = r.Key.Town,
                                  County = r.Key.County,
                                  Postcode = r.Key.Postcode,
                                  TaxTransactions = r.Count(a => a.firstPrice != null && a.firstPrice.CollectionOrDelivery != 0),
                                  RoundId = r.Key.RoundId,
                                  InvoiceType = r.Key.InvoiceType,
                                  HasCost = r.Where(a => a.trans != null).Select(a => new { trans = a.trans, pr = a.trans.Bin.Product }).Where(a => a.pr.Prices.Count() > 0).Select(a => a.pr.Prices.OrderBy(b => b.WEEK).FirstOrDefault()).Count() > 0,
                                  WasteTypeId = r.Key.WasteTypeId,
                                  KeyCustomer = r.Key.KeyCustomer,
                                  Brooker = r.Key.Brooker,
                                  TradeContractId = r.Key.TradeContractId,
                                  TradeContractItemId = r.Key.TradeContractItemId,
                                  UnitOfSale = r.Key.UnitOfSale,
                                  UnitOfSaleDesc = r.Key.UnitOfSaleDesc,
                                  ProductCompleteCountIn = dc.Bins.Where(b => b.Deleted == false && b.AddressId == r.Key.AddressId && b.ProductId == r.Key.ProductId).Count(),
                                  InSuspension = null,
                                  WasteCode = r.Key.WasteCode,
                                  WasteDescription = r.Key.WasteDescription,
                                  SupplierCode = r.Key.SupplierCode,
                                  SupplierName = r.Key.SupplierName,
                                  Frequency = r.Key.Frequency,
                                  VisitsPerFreq = r.Key.VisitsPerFreq,
                                  OneOff = r.Key.OneOff

                              };
                // One-off stops come first, because true sorts after false and the sort is
                // descending. Then stops follow stop order, with null Order values first.
                return lastBin.OrderByDescending(o => o.OneOff).ThenBy(o => o.Order).Where(a => (excludeOnStopCollections ? !a.AccountOnStop : true)).ToList(); //remove on stop account if that setting is turned on
            }
            else
            {
                // A round id that matches nothing gives an empty list, never null.
                return new List<RoundAddressItem>();
            }
        }
    }
}
