/*
 * Finds records whose unit of sale is flagged Deleted and points each one at the unit that the
 * code lookup returns for the deleted unit's code. GetCounts reports how many records of each kind
 * match, and Run relinks the kinds chosen in a RunParams. Both use the same private query helpers,
 * so a count and the set Run loads share one filter. Everything goes through the caller's
 * ZalroniaDataContext: Run changes tracked entities and saves them one at a time, and LogHelper
 * writes its entries through that same context. Calling GetCounts before and after Run shows how
 * many matching records are left.
 */
using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public partial class FixUnitOfSalesFunctionHelper
    {
        /// <summary>
        /// Holds one total per kind of record still linked to a deleted unit. Some totals add up
        /// two queries.
        /// </summary>
        public class Counts
        {
            /// <summary>
            /// Each total is the number of rows a Get query matched when GetCounts ran. Records
            /// changed afterwards, for example by Run, are not reflected until GetCounts is called
            /// again.
            /// </summary>
            public int ActionEvents { get; set; }
            public int Batches { get; set; }
            public int Collections { get; set; }
            public int MaterialOrderItems { get; set; }
            public int MaterialJobItems { get; set; }
            public int Prices { get; set; }
            public int Products { get; set; }
            public int ProductComponents { get; set; }
            public int QuoteItems { get; set; }
            public int QuotePrices { get; set; }
            public int RMCOrderItems { get; set; }
            public int RMCJobItems { get; set; }
            public int SkipOrderCharges { get; set; }
            public int TaxExemptionCertificates { get; set; }
            public int TradeContractItems { get; set; }
            public int TradeSingleCharges { get; set; }
            public int WeighbridgeJobItems { get; set; }
            public int WeighbridgeTemplateItems { get; set; }
            /// <summary>
            /// Stays null unless a count query threw, in which case GetCounts fills it from the
            /// exception message.
            /// </summary>
            public string ErrorMessage { get; set; }
        }
        /// <summary>
        /// Chooses which kinds of record Run relinks.
        /// </summary>
        public class RunParams
        {
            /// <summary>
            /// All selects every kind regardless of the individual flags.
            /// </summary>
            public bool All { get; set; }
            /// <summary>
            /// Each flag shares its name with a Counts property, and Run tests the flags in the
            /// order declared here. With All and every flag false, Run changes nothing and returns
            /// an empty string.
            /// </summary>
            public bool ActionEvents { get; set; }
            public bool Batches { get; set; }
            public bool Collections { get; set; }
            public bool MaterialOrderItems { get; set; }
            public bool MaterialJobItems { get; set; }
            public bool Prices { get; set; }
            public bool Products { get; set; }
            public bool ProductComponents { get; set; }
            public bool QuoteItems { get; set; }
            public bool QuotePrices { get; set; }
            public bool RMCOrderItems { get; set; }
            public bool RMCJobItems { get; set; }
            public bool SkipOrderCharges { get; set; }
            public bool TaxExemptionCertificates { get; set; }
            public bool TradeContractItems { get; set; }
            public bool TradeSingleCharges { get; set; }
            public bool WeighbridgeJobItems { get; set; }
            public bool WeighbridgeTemplateItems { get; set; }
        }

        /// <summary>
        /// Counts every kind of record in one pass. If a query throws, the counts already set keep
        /// their values, the rest stay zero, and ErrorMessage carries the reason instead of the
        /// exception reaching the caller.
        /// </summary>
        public static Counts GetCounts(ZalroniaDataContext dc)
        {
            // Counts is a class, so a fresh instance has zero totals and a null ErrorMessage
            // before any query runs.
            var counts = new Counts();

            try
            {
                // Count() on an IQueryable from the data context runs as a single count query in
                // the database, so no rows are loaded into or tracked by dc here.
                counts.ActionEvents = GetActionEvents(dc).Count();

                // The plain assignment must come before the += below, because swapping them would
                // drop the ticket count. For example, 3 batches and 5 tickets give Batches = 8.
                counts.Batches = GetBatches(dc).Count();
                // Batches and their tickets are counted together, and Run relinks both when
                // Batches is selected.
                counts.Batches += GetBatchTickets(dc).Count();

                // Each kind is counted separately, in the same order Run processes them, so an
                // exception stops the counting at the first kind that fails.
                counts.Collections = GetCollections(dc).Count();

                counts.MaterialOrderItems = GetMaterialOrderItems(dc).Count();

                counts.MaterialJobItems = GetMaterialJobItems(dc).Count();

                counts.Prices = GetPrices(dc).Count();

                counts.Products = GetProducts(dc).Count();

                counts.ProductComponents = GetProductComponents(dc).Count();

                counts.QuoteItems = GetQuoteItems(dc).Count();

                counts.QuotePrices = GetQuotePrices(dc).Count();

                // This uses the same assign-then-add pattern as Batches: 4 order items and 2 order
                // sub-items leave RMCOrderItems at 6.
                counts.RMCOrderItems = GetRMCOrderItems(dc).Count();
                // This count covers both order-item queries, and Run relinks both under the
                // RMCOrderItems option.
                counts.RMCOrderItems += GetRMCOrderItemItems(dc).Count();

                // With 1 job item and 7 job sub-items, RMCJobItems ends at 8.
                counts.RMCJobItems = GetRMCJobItems(dc).Count();
                // This count covers both job-item queries, and Run relinks both under the
                // RMCJobItems option.
                counts.RMCJobItems += GetRMCJobItemItems(dc).Count();

                counts.SkipOrderCharges = GetSkipOrderCharges(dc).Count();

                // The helper and table spell this kind TaxExcemption, while Counts and RunParams
                // spell it TaxExemption. These names refer to the same records.
                counts.TaxExemptionCertificates = GetTaxExcemptionCertificates(dc).Count();

                counts.TradeContractItems = GetTradeContractItems(dc).Count();

                counts.TradeSingleCharges = GetTradeSingleCharges(dc).Count();

                counts.WeighbridgeJobItems = GetWeighbridgeJobItems(dc).Count();

                // This is the last count, so reaching the end of the try leaves ErrorMessage null.
                counts.WeighbridgeTemplateItems = GetWeighbridgeTemplateItems(dc).Count();
            }
            catch (Exception ex)
            {
                // This message is shown to the caller, and the full stack trace goes only to the
                // log.
                counts.ErrorMessage = string.Format("An error occured: {0}", ex.Message);
                // Logging happens after ErrorMessage is set, so the message text is already in
                // counts before the log call runs.
                LogHelper.LogErrorTo4Net(string.Format("An error occured: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            // This return is reached on both success and failure. A non-null ErrorMessage is the
            // only sign that some totals were never counted.
            return counts;
        }

        /// <summary>
        /// Relinks each selected kind of record in a fixed order. Every record is saved on its own,
        /// so if one fails, the records before it stay committed and the error text is returned. An
        /// empty string means every selected kind was processed.
        /// </summary>
        public static string Run(RunParams args, string user, ZalroniaDataContext dc)
        {
            // One try surrounds every block, so an exception in any kind skips every kind that
            // comes after it in the fixed order, not just the rest of the current loop.
            try
            {
                // Placeholder {0} is the old unit id and {1} is the new one.
                string logMsg = "Fix for deleted unit run, unit id updated from {0} to {1}";

                // Each block runs when All is set or when its own flag is set.
                if (args.All || args.ActionEvents)
                {
                    // ToArray loads the whole set before any row changes, so the loop is not
                    // walking a query whose results move as records are relinked.
                    var data = GetActionEvents(dc).ToArray();

                    // Each pass follows the steps used in every block below: keep the old id, swap
                    // the unit by its code, stamp the change, then save.
                    foreach (var i in data)
                    {
                        // The old id has to be read before the assignment below. Setting the
                        // UnitOfSale association also rewrites the id column, so reading it
                        // afterwards would give the new value.
                        var oldUnitRef = i.UnitOfSaleId;
                        // The code comes from the unit the record still points to. The lookup must
                        // run before the reference is replaced, because that code is the only link
                        // to the live unit.
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        // DateTime.Now is read once per record, so records in one run carry
                        // slightly different local times.
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        // Saving per record keeps each change independent. A record is only logged
                        // once its save has succeeded.
                        dc.SubmitChanges();

                        // The log line holds both ids. For example, a unit moved from 12 to 40 is
                        // logged as "unit id updated from 12 to 40", with the record's own id as
                        // the key.
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.ActionEvent, dc);
                    }
                }

                // Batches and batch tickets both run under this one flag, which matches the
                // combined total that GetCounts reports under Batches.
                if (args.All || args.Batches)
                {
                    var data = GetBatches(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        // Batches and their tickets put the user in LastModifiedUser, unlike
                        // action events and collections, which use LastModifiedBy.
                        i.LastModifiedUser = user;
                        dc.SubmitChanges();
                    }

                    // Tickets are processed after the batches, inside the same option.
                    var dataT = GetBatchTickets(dc).ToArray();

                    // The ticket query is built only now, after every batch save, so it reads the
                    // database as those saves left it.
                    foreach (var i in dataT)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedUser = user;
                        dc.SubmitChanges();

                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.BatchTicket, dc);
                    }
                }

                // Collections are logged under LogType.Collection, with each collection's own id
                // as the key.
                if (args.All || args.Collections)
                {
                    var data = GetCollections(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();

                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.Collection, dc);
                    }
                }

                if (args.All || args.MaterialOrderItems)
                {
                    var data = GetMaterialOrderItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        // These records hold the reference in UnitId rather than UnitOfSaleId, so
                        // the old id is read from that column.
                        var oldUnitRef = i.UnitId;
                        // Setting UnitOfSale changes UnitId here, so the value held in oldUnitRef
                        // is what puts the deleted unit's id into the log line.
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.MaterialOrder, dc);
                    }
                }

                if (args.All || args.MaterialJobItems)
                {
                    var data = GetMaterialJobItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        // Material job items stamp LastUpdated and LastUpdatedBy rather than
                        // LastModified.
                        i.LastUpdated = DateTime.Now;
                        // With LastUpdated and LastUpdatedBy set, the save below writes the new
                        // unit reference and this stamp together in the one update for this
                        // record.
                        i.LastUpdatedBy = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.MaterialJob, dc);
                    }
                }

                // Prices read the old id from UnitId, stamp the user in LastModifiedUser, and are
                // logged under LogType.Price.
                if (args.All || args.Prices)
                {
                    var data = GetPrices(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedUser = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.Price, dc);
                    }
                }

                // Products read the old id from UnitOfSaleId, stamp LastModifiedUser, and are
                // logged under LogType.Product.
                if (args.All || args.Products)
                {
                    var data = GetProducts(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedUser = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.Product, dc);
                    }
                }

                // Product components read UnitOfSaleId and stamp the user in LastModifiedBy.
                if (args.All || args.ProductComponents)
                {
                    var data = GetProductComponents(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                    }
                }

                // Quote items are logged under LogType.Quote, keyed by the quote item's own id.
                if (args.All || args.QuoteItems)
                {
                    var data = GetQuoteItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.Quote, dc);
                    }
                }

                // Quote price items come from the QuotePriceItem table and hold their old unit id
                // in UnitId.
                if (args.All || args.QuotePrices)
                {
                    var data = GetQuotePrices(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                    }
                }

                // Two record types run under this flag, order items first and their sub-items
                // second, matching the combined RMCOrderItems total.
                if (args.All || args.RMCOrderItems)
                {
                    var data = GetRMCOrderItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.RMCOrderItem, dc);
                    }

                    // The second set under this option is read only after the first set has been
                    // saved.
                    var dataI = GetRMCOrderItemItems(dc).ToArray();

                    // Order sub-items also keep the old id in UnitId and stamp the user in
                    // LastModifiedBy.
                    foreach (var i in dataI)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                    }
                }


                // Job items run before job sub-items. These are the same two sets whose counts
                // GetCounts adds into RMCJobItems.
                if (args.All || args.RMCJobItems)
                {
                    var data = GetRMCJobItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        // RMC job items stamp LastUpdated and LastUpdatedBy, while their sub-items
                        // below use LastModified.
                        i.LastUpdated = DateTime.Now;
                        i.LastUpdatedBy = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.RMCJob, dc);
                    }


                    // The second set under this option is read only after the first set has been
                    // saved.
                    var dataI = GetRMCJobItemItems(dc).ToArray();

                    // Job sub-items keep their old unit id in UnitId, like the job items above.
                    foreach (var i in dataI)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                    }
                }

                // Skip order charges read the old id from UnitOfSaleId and stamp the user in
                // LastModifiedBy.
                if (args.All || args.SkipOrderCharges)
                {
                    var data = GetSkipOrderCharges(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                    }
                }

                // The certificate query uses the Excemption spelling for the table and type, while
                // the flag uses Exemption.
                if (args.All || args.TaxExemptionCertificates)
                {
                    var data = GetTaxExcemptionCertificates(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        // Certificates stamp the user in LastModifiedUser.
                        i.LastModifiedUser = user;
                        dc.SubmitChanges();
                    }
                }

                // Trade contract items read the old id from UnitOfSaleId and are logged under
                // LogType.TradeContract.
                if (args.All || args.TradeContractItems)
                {
                    var data = GetTradeContractItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        // Trade contract items keep their change stamp in ModifiedDate and
                        // ModifiedBy.
                        i.ModifiedDate = DateTime.Now;
                        i.ModifiedBy = user;
                        dc.SubmitChanges();

                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.TradeContract, dc);
                    }

                }

                // Trade single charges read the old id from UnitOfSaleId, like trade contract
                // items above.
                if (args.All || args.TradeSingleCharges)
                {
                    var data = GetTradeSingleCharges(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitOfSaleId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        // Only the unit reference changes here, because no modified stamp is set
                        // for these records.
                        dc.SubmitChanges();
                    }
                }

                // Weighbridge job items read the old id from UnitId and are logged under
                // LogType.WeighbridgeJob.
                if (args.All || args.WeighbridgeJobItems)
                {
                    var data = GetWeighbridgeJobItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();
                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.WeighbridgeJob, dc);
                    }
                }

                // Weighbridge template items are the last kind processed, so they run only if
                // every earlier selected kind finished without an exception.
                if (args.All || args.WeighbridgeTemplateItems)
                {
                    var data = GetWeighbridgeTemplateItems(dc).ToArray();

                    foreach (var i in data)
                    {
                        var oldUnitRef = i.UnitId;
                        i.UnitOfSale = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(i.UnitOfSale.Code, dc);
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        dc.SubmitChanges();

                        LogHelper.Log(Core.LogAction.Modified, string.Format(logMsg, oldUnitRef, i?.UnitOfSale.Id), default(int?), default(int?), i.Id.ToString(), LogType.WeighbridgeTemplateItem, dc);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is returned. Earlier saves are kept, and the returned
                // string is non-empty, so callers can tell that the run failed.
                return string.Format("An error occurred: {0}", ex.Message);
            }

            // This is also returned when no flag is set, because then no block runs.
            return "";
        }

        /// <summary>
        /// Every Get helper applies the same two conditions: the record has a unit, and that unit
        /// is flagged Deleted. The null test keeps out records without a unit, so Run can read
        /// i.UnitOfSale.Code on each record it loads.
        /// </summary>
        static IQueryable<ActionEvent> GetActionEvents(ZalroniaDataContext dc)
        {
            // GetTable<ActionEvent>() returns the data context's table for that entity type,
            // reached here without a named table property.
            return dc.GetTable<ActionEvent>().Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<Batch> GetBatches(ZalroniaDataContext dc)
        {
            // The query is deferred. Nothing runs until Count or ToArray enumerates it, so each
            // call sees the data as it is at that moment.
            return dc.Batches.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<BatchTicket> GetBatchTickets(ZalroniaDataContext dc)
        {
            // A ticket leaves this query once its unit is replaced by one not flagged Deleted, so
            // a later count drops by one for each ticket relinked that way.
            return dc.BatchTickets.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<Collection> GetCollections(ZalroniaDataContext dc)
        {
            return dc.Collections.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<MaterialOrderItem> GetMaterialOrderItems(ZalroniaDataContext dc)
        {
            // The filter goes through the UnitOfSale association rather than the UnitId column, so
            // the Deleted flag is read from the joined unit row.
            return dc.MaterialOrderItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<MaterialJobItem> GetMaterialJobItems(ZalroniaDataContext dc)
        {
            return dc.MaterialJobItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<Price> GetPrices(ZalroniaDataContext dc)
        {
            return dc.Prices.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<Product> GetProducts(ZalroniaDataContext dc)
        {
            return dc.Products.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<ProductComponent> GetProductComponents(ZalroniaDataContext dc)
        {
            return dc.ProductComponents.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<QuoteItem> GetQuoteItems(ZalroniaDataContext dc)
        {
            return dc.QuoteItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<QuotePriceItem> GetQuotePrices(ZalroniaDataContext dc)
        {
            // Like GetActionEvents, this reads the table through GetTable<T>() rather than a named
            // property.
            return dc.GetTable<QuotePriceItem>().Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<RMCOrderItem> GetRMCOrderItems(ZalroniaDataContext dc)
        {
            return dc.RMCOrderItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<RMCOrderItemItem> GetRMCOrderItemItems(ZalroniaDataContext dc)
        {
            // RMCOrderItemItems is a separate table from RMCOrderItems, so its records are counted
            // and relinked on their own even though both fall under one flag.
            return dc.RMCOrderItemItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<RMCJobItem> GetRMCJobItems(ZalroniaDataContext dc)
        {
            return dc.RMCJobItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<RMCJobItemItem> GetRMCJobItemItems(ZalroniaDataContext dc)
        {
            // Job sub-items come from their own table as well, separate from RMCJobItems.
            return dc.RMCJobItemItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<SkipOrderCharge> GetSkipOrderCharges(ZalroniaDataContext dc)
        {
            return dc.SkipOrderCharges.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<TaxExcemptionCertificate> GetTaxExcemptionCertificates(ZalroniaDataContext dc)
        {
            return dc.TaxExcemptionCertificates.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<TradeContractItem> GetTradeContractItems(ZalroniaDataContext dc)
        {
            return dc.TradeContractItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<TradeSingleCharge> GetTradeSingleCharges(ZalroniaDataContext dc)
        {
            return dc.TradeSingleCharges.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<WeighbridgeJobItem> GetWeighbridgeJobItems(ZalroniaDataContext dc)
        {
            return dc.WeighbridgeJobItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

        static IQueryable<WeighbridgeTemplateItem> GetWeighbridgeTemplateItems(ZalroniaDataContext dc)
        {
            // Changing a filter here changes both what GetCounts reports and what Run relinks,
            // since both call this helper.
            return dc.WeighbridgeTemplateItems.Where(x => x.UnitOfSale != null && x.UnitOfSale.Deleted);
        }

    }
}
