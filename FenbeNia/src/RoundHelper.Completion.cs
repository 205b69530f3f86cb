/*
 * Implements trade-round operations against one shared data context: exporting outstanding work on
 * uncompleted rounds to CSV, building a grouped address-and-product list for a round leg,
 * completing a round, shifting a round's date and clearing collection modification stamps. The CSV
 * export runs one query per qualifying round leg through GetRoundAddressList, which collapses that
 * leg's open collections into one item per distinct address-product combination. CompleteRound
 * stamps certificate of destruction numbers on transactions before it flags the round and submits,
 * so the numbers and the completed flag are saved by the same SubmitChanges. Every method takes
 * the context from its caller and does not create one.
 */
namespace FenbeNia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using FenbeNia.Messaging;
    using FenbeNia.External;
    using Zalronia.DataBase;
    using Zalronia.Core;

    public partial class RoundHelper
    {


        /// <summary>
        /// Appends a titled block of rows for each round leg in the inclusive date range that still
        /// has work, and returns the same builder it was given.
        /// </summary>
        public static CsvBuilder AppendAllUncompletedRoundsToCSV(CsvBuilder csvCreator, DateTime _fromDate, DateTime _toDate, ZalroniaDataContext dc)
        {
            // A leg qualifies when its round falls within both dates, is neither deleted nor
            // completed, and has at least one undeleted collection; legs are ordered by round
            // date.
            var query = dc.RoundLegs.Where(r => (r.Round.Date >= _fromDate) && (r.Round.Date <= _toDate) && (r.Collections.Any(p => (p.Deleted == false))) &&
                !(r.Round == null) && r.Round.Deleted == false && r.Round.Completed == false).OrderBy(r => r.Round.Date);

            // Projects only the four fields the loop needs, so the loop does not load whole leg
            // entities.
            var queryCol = query.Select(r => new
            {
                r.Round.Description,
                r.RoundId,
                r.Id,
                r.Round.Date
            });

            // The title row is written even when no leg qualifies.
            csvCreator.AppendRecord("Trade Rounds");

            foreach (var col in queryCol)
            {
                // Passing true fills the account code and account name columns; each leg costs a
                // separate grouped query.
                List<RoundAddressItem> raiArray = GetRoundAddressList(col.Id, true, dc);

                // A leg whose collections are all filtered out (collected, deleted, contract
                // ended, or on stop when excluded) writes nothing, not even its header.
                if (raiArray.Count() > 0)
                {
                    // A round without a date gets an empty date cell.
                    string datestring = col.Date.HasValue ? col.Date.Value.ToShortDateString() : "";

                    // The header is repeated for every leg; the two unnamed columns after Address
                    // hold address lines one and two, and Address itself holds the address name.
                    csvCreator.AppendRecord("RoundId",
                                            "Round",
                                            "RoundLegId",
                                            "Date",
                                            "Account Code",
                                            "Account",
                                            "AddressId",
                                            "Address",
                                            "",
                                            "",
                                            "Postcode",
                                            "Product", "Waste Type",
                                            "Unit",
                                            "Ewc Code",
                                            "Count",
                                            "On Stop",
                                            "In Suspension");
                    foreach (var rai in raiArray)
                    {
                        // Values follow the header order; the Waste Type cell is a product code
                        // looked up from the waste type id, which costs one lookup per row.
                        csvCreator.AppendRecord(col.RoundId,
                                                col.Description,
                                                col.Id,
                                                datestring,
                                                rai.AccountCode,
                                                rai.Account,
                                                rai.AddressId,
                                                rai.Name,
                                                rai.Line1,
                                                rai.Line2,
                                                rai.Postcode,
                                                rai.Product,
                                                ProductHelper.GetProductCode(rai.WasteTypeId, dc),
                                                rai.UnitOfSale,
                                                rai.EWCCode,
                                                rai.ProductCount,
                                                rai.OnStop,
                                                rai.InSuspension
                                                );
                    }
                    // An empty record separates one leg's block from the next.
                    csvCreator.AppendRecord();
                }
            }
            return csvCreator;
        }

        /// <summary>
        /// Retrieves a grouped list of a round address (address products)
        /// </summary>
        /// <param name="roundLegId">The round leg id.</param>
        /// <param name="includeAccount">if set to <c>true</c> [include account].</param>
        /// <param name="dc">The Zalronia data context</param>
        /// <returns></returns>
        public static List<RoundAddressItem> GetRoundAddressList(int roundLegId, bool includeAccount, ZalroniaDataContext dc)
        {
            // SingleOrDefault yields null for an unknown id, which leads to an empty list below;
            // more than one match would throw.
            var roundLeg = dc.RoundLegs.SingleOrDefault(r => r.Id == roundLegId);
            // Advanced ordering changes how each item's Order is chosen in the grouping below,
            // with false passed as the fallback.
            var templateOrderAdvanced = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradetemplateorderadvanced", dc), false);

            // Exclude on stop collections from rounds
            var excludeOnStopCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeexcludeonstopcollections", dc), false);
            if (roundLeg != null)
            {
                // Joins the leg's collections to their address and product, keeps those that have
                // both ids and are uncollected, undeleted and whose contract item has not ended on
                // the round date, then groups rows sharing every key field into one item whose
                // ProductToCompleteActual is the group size. For example three open collections
                // for the same address, product, unit and notes give one item with count 3, while
                // differing notes would split them into two items.
                return roundLeg.Collections.Join(dc.Addresses,
                                                   a => a.AddressId,
                                                   aa => (int?)aa.Id,
                                                   (a, aa) => new { a, aa }).Join(dc.Products,
                                                                                  a => a.a.ProductId,
                                                                                  b => (int?)b.Id, (a, b) => new { a, b })
                                                   .Where(a => a.a.a.AddressId.HasValue &&
                                                          !a.a.a.Collected &&
                                                          !a.a.a.Deleted &&
                                                          a.a.a.ProductId.HasValue &&
                                                          !IsContractItemEndedBool((a.a.a.UnitOfSale != null ? a.a.a.UnitOfSale.Code : ""),
                                                        a.a.a.BinId,
                                                        a.a.a.Round.Date,
                                                        a.a.a.AddressId,
                                                        a.a.a.ProductId, dc))
                                                   .GroupBy(a =>
                                                    new
                                                    {
                                                        a.a.a.Round.Date,
                                                        a.a.a.AddressId,
                                                        a.a.a.AccountId,
                                                        a.a.a.ProductId,
                                                        a.a.a.OneOff,
                                                        a.a.aa.Name,
                                                        a.a.aa.Line1,
                                                        a.a.aa.Line2,
                                                        a.a.aa.Line3,
                                                        a.a.aa.Town,
                                                        a.a.aa.County,
                                                        a.a.aa.Postcode,
                                                        a.b.Code,
                                                        EWCCode = (a.a.a.EWCCode != null ? a.a.a.EWCCode.Code : ""),
                                                        TradeContractId = a.a.a.Bin != null ? a.a.a.Bin.ProductContracts.Where(v => (v.ToDate == null) && !v.Deleted && (v.ContractItemId != null)).Select(v => v.TradeContractItem.ContractId).FirstOrDefault() : 0,
                                                        Order = templateOrderAdvanced ? roundLeg.Collections.Where(o => o.AddressId == a.a.a.AddressId && o.ProductId == a.a.a.ProductId && o.OneOff == false).OrderBy(o => o.Order).Select(o => o.Order).FirstOrDefault() : roundLeg.Collections.Where(o => o.AddressId == a.a.a.AddressId && o.ProductId == a.a.a.ProductId).OrderBy(o => o.Order).Select(o => o.Order).FirstOrDefault(),
                                                        a.a.a.Notes,
                                                        UnitOfSale = a.a.a.UnitOfSale != null ? a.a.a.UnitOfSale.Code : "",
                                                        UnitOfSaleDesc = a.a.a.UnitOfSale != null ? a.a.a.UnitOfSale.Description : "",
                                                        a.a.a.WasteTypeId
                                                    })
                                                   .OrderByDescending(g => g.Key.OneOff)
                                                   .ThenBy(g => g.Key.Order)
                                                   .Select(g => new RoundAddressItem
                                                   {
                                                       AccountCode = (includeAccount && g.Key.AccountId.HasValue ? AccountHelper.GetAccountCodeFromAccountId(g.Key.AccountId.Value, dc) : ""),
                                                       Account = (includeAccount && g.Key.AccountId.HasValue ? AccountHelper.GetAccountNameFromAccountId(g.Key.AccountId.Value, dc) : ""),
                                                       Id = g.Key.AddressId,
                                                       AddressId = g.Key.AddressId,
                                                       Name = g.Key.Name,
                                                       Line1 = g.Key.Line1,
                                                       Line2 = g.Key.Line2,
                                                       Line3 = g.Key.Line3,
                                                       Town = g.Key.Town,
                                                       County = g.Key.County,
                                                       Postcode = g.Key.Postcode,
                                                       Product = g.Key.Code,
                                                       Notes = g.Key.Notes,
                                                       EWCCode = g.Key.EWCCode,
                                                       AccountOnStop = OnStopHelper.IsOnStop(g.Key.AddressId, dc),
                                                       InSuspension = SuspensionHelper.AddressProductSuspended((int)g.Key.AddressId, g.Key.ProductId, roundLeg.Round.Date, g.Key.TradeContractId, dc),
                                                       ContractEnded = "",
                                                       ProductToCompleteActual = g.Count(),
                                                       TradeContractId = g.Key.TradeContractId,
                                                       ProductId = g.Key.ProductId,
                                                       Order = g.Key.Order,
                                                       UnitOfSale = g.Key.UnitOfSale,
                                                       UnitOfSaleDesc = g.Key.UnitOfSaleDesc,
                                                       OneOff = g.Key.OneOff,
                                                       WasteTypeId = g.Key.WasteTypeId
                                                   })
                                                   .Where(a => (excludeOnStopCollections ? a.AccountOnStop == false : true))
                                                   .ToList();
            }
            else
            {
                // An unknown leg id gives an empty list rather than null, so callers can count it
                // directly.
                return new List<RoundAddressItem>();
            }
        }

        // Complete round
        public static bool CompleteRound(int roundId, ZalroniaDataContext dc)
        {
            // Looks up the round by id; SingleOrDefault returns null when none exists.
            var round = dc.Rounds.SingleOrDefault(r => r.Id == roundId);
            // A missing or already completed round returns false without touching anything, so
            // repeated calls do not issue certificate numbers again.
            if (round != null && round.Completed == false)
            {
                // Numbers are assigned before the flag is set so that the single SubmitChanges
                // below saves both.
                AssignCertificateOfDestructionToCollections(roundId, dc);
                round.Completed = true;
                dc.SubmitChanges();
                // The log entry is written only after the changes have been submitted.
                LoggedDataHelper.Log(LogAction.Add, String.Format("Round {0} {1} has been marked as Complete", round.Date, round.Description), null, null, round.Id.ToString(), LogType.RoundMarkedComplete, dc, true);
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the certificate of destruction to collections.
        /// </summary>
        /// <param name="roundId">The round id.</param>
        /// <param name="dc">The dc.</param>
        public static void AssignCertificateOfDestructionToCollections(int roundId, ZalroniaDataContext dc)
        {
            // Single-collection completions take part unless this setting is turned off, with true
            // passed as the fallback.
            var IncludeSinglCollection = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("codinclsinglcol", dc), true);
            // Selects undeleted items of undeleted bin-completion or single-collection-completion
            // transactions on this round whose collection has a completed collection id, ordered
            // so that items belonging to the same trade contract item sit next to each other.
            var tis = dc.TransactionItems.Join(dc.Collections,
              ti => ti.Transaction.CollectionId,
              c => c.Id,
              (ti, c) => new { ti, c }).Where(h => h.ti.Deleted == false &&
                                                    h.c.Deleted == false &&
                                                    h.ti.Transaction != null &&
                                                    h.ti.Transaction.Deleted == false &&
                                                    ((h.ti.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.BinCompletion) || (h.ti.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SingleCollectionCompletion && IncludeSinglCollection)) &&
                                                    h.ti.Transaction.RoundId == roundId && h.c.CompletedCollectionId.HasValue)
                                        .OrderBy(h => h.c.TradeContractItemId)
                                        .Select(h => h.ti);
            // Tracks the contract item of the previous row and the number issued for it; both
            // start null so the first row always starts a new run.
            long? tciId = null;
            long? num = null;
            bool cOD = false;
            foreach (var ti in tis)
            {
                // A new number is drawn only when ContractItemId differs from the previous row, so
                // a run of consecutive rows shares one number; for ids 5, 5, 7 both rows with 5
                // get one number and the row with 7 gets the next, if each item requires a
                // certificate.
                if (tciId != ti.ContractItemId)
                {
                    tciId = ti.ContractItemId;
                    // FirstOrDefault gives false when no matching contract item exists, so such
                    // rows get no number.
                    cOD = dc.TradeContractItems.Where(x => x.Id == tciId).Select(x => x.CertificateOfDestructionRequired).FirstOrDefault();
                    if (cOD)
                    {
                        num = SettingsHelper.GetNextCertificateOfDestructionNo(dc);
                    }

                }
                if (cOD)
                {
                    // Only the tracked entity is changed here; nothing is saved until the caller
                    // submits.
                    ti.Transaction.CertificateOfDestructionNo = num;
                }
            }
        }


        /// <summary>
        /// Moves the round date by the given number of days, which may be negative to move it
        /// earlier, and returns whether the round was changed.
        /// </summary>
        public static bool AddDaysToRoundDate(int roundId, int days, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Zero days is treated as no change and returns false without loading the round.
            if (days != 0)
            {
                var round = dc.Rounds.SingleOrDefault(r => r.Id == roundId);
                // A missing round or one without a date returns false.
                if (round != null && !(round.Date == null))
                {
                    round.Date = round.Date.Value.AddDays(days);
                    // Changes are submitted before the external notification so it sees the new
                    // date.
                    dc.SubmitChanges();
                    // Only rounds on a mobile vehicle trigger the external round-changed
                    // notification.
                    if ((round.Vehicle != null) && (round.Vehicle.IsMobile))
                        ExternalTradeHelper.RoundDataChanged_SuchAsVehicleDriverOrDateEtc(round.Id, user, dc, mc, "Round Date Change");

                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Clears LastModified on every collection of the round with one direct SQL statement,
        /// bypassing the context's change tracking.
        /// </summary>
        public static void ResetLastModifiedDateOnCollections(int roundId, ZalroniaDataContext dc)
        {
            // The round id is passed to ExecuteCommand as a separate argument for the {0}
            // placeholder instead of being formatted into the text.
            string query = "UPDATE [Collection] SET LastModified = null WHERE RoundId = {0}";
            dc.ExecuteCommand(query, roundId);
        }

    }
}
