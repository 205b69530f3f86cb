/*
 * Books weighbridge job lines into stock, builds the view models for the stock entity and process
 * screens, and carries out stock processes that move or merge stock entities. UpdateStock resolves
 * each live weighbridge line to a product. It turns stock-controlled components into entries of
 * their own, or builds one entry carrying per-unit entities, and hands the batch to
 * StockControlHelper.AddStockItems. ProcessOutboundStock resolves the codes on an outbound line to
 * ids and gathers the source entities. It then either relocates them all, or deducts from each
 * source and credits one loose target entity. Most value and location changes are saved with
 * SubmitChanges on the shared data context and then written to the stock log through
 * StockControlHelper.AddStockLog, with the ticket and job read from the entity's latest live log.
 */
using System;
using Zalronia.Core;
using Zalronia.Core.Modules;
using Zalronia.DataBase;
using FenbeNia.Models.Modules;
using FenbeNia.Modules.StockControl;
using ZalroniaStoreDatabase;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Lookups;
using FenbeNia.Modules.Haz;
using FenbeNia.Models.Modules.StockControl;
using StockLog = Zalronia.DataBase.StockLog;
using System.Linq.Expressions;
using PagedList;

namespace FenbeNia.Modules.StockControl
{
    public partial class StockEntityHelper
    {
        /// <summary>
        /// UpdateStock, sets the stock for items on a weighbridge job
        /// </summary>
        public static void UpdateStock(Int64? weighbrigeId, String skipTicketNo, string username, ZalroniaDataContext dc)
        {
            // Divisor for the financial value of a component: the line's nett total is divided by
            // it and multiplied by the component's ValueOf, so ValueOf acts as a percentage share
            // of the money.
            const int dl = 100;

            // Without a job id nothing is looked up, booked or logged.
            if (!weighbrigeId.HasValue) return;

            // Deleted jobs are ignored. A job with no outlet books nothing, because the outlet id
            // is required by AddStockItems below.
            WeighbridgeJob wb = dc.WeighbridgeJobs.Where(w => !w.Deleted && w.Id == weighbrigeId).FirstOrDefault();
            if (wb != null && wb.OutletId.HasValue)
            {
                List<StockControlHelper.StockEntry> entries = new List<StockControlHelper.StockEntry>();  
                // Only live lines that carry a product, a unit and a quantity take part; any other
                // line is skipped without a message. The quantity is the amount booked for the
                // top-level product, or the base for component amounts.
                foreach (WeighbridgeJobItem i in wb.WeighbridgeJobItems.Where(a => a.Deleted == false && a.ProductId.HasValue == true && a.UnitId.HasValue == true && a.QtyUnits.HasValue))
                {
                    decimal value = i.QtyUnits.Value;
                    // The product comes from the haz job item linked to this line when there is
                    // one, else from the line itself. Null for a missing product, which skips the
                    // line.
                    ProductStockDetails product = GetProductFromHazOrderItem(i.Id, dc);
                    // Products that are not stock controlled are passed over, so their components
                    // are not booked either.
                    if (product != null && product.ProductId.HasValue && product.StockControl)
                    {
                        //Component stock to be updated
                        if (product.ProductComponents.Any(a => a.Deleted == false && a.IsStockControl))
                        {
                            // The branch is chosen when any live stock-controlled component
                            // exists, but a component is only booked when it also has ValueOf, a
                            // component product and a unit of sale. A product whose
                            // stock-controlled components all lack one of these books no component
                            // entries and no top-level entry.
                            foreach (
                                ProductComponent component in
                                product.ProductComponents.Where(
                                    a =>
                                    a.Deleted == false && a.IsStockControl && a.ValueOf.HasValue &&
                                    a.ProductComponentId.HasValue && a.UnitOfSaleId.HasValue))
                            {
                                decimal? stockNo = 0;
                                decimal? finValue = 0;

                                // Reads the code of the component's calculation unit. Its case is
                                // ignored in the switch below.
                                string calcunit =
                                    UnitOfSaleHelper.GetUnitOfSaleCodeFromId(component.StockCalculationUnitId, dc);
                                // A null or empty code falls to the default branch, as does any
                                // code other than "unit".
                                switch (string.IsNullOrEmpty(calcunit) ? "" : calcunit.ToLower())
                                {
                                    case "unit":
                                        // Per-unit component: for a line of 20 units and a ValueOf
                                        // of 3, the component is booked at 60.
                                        stockNo = value*component.ValueOf;
                                        break;
                                    // Percentage component: for a line of 2000 and a ValueOf of
                                    // 25, the component is booked at 2000 × 0.25 = 500. A null
                                    // ValueOf cannot reach here, since the filter above requires
                                    // it.
                                    default:
                                        //percent
                                        stockNo = value*(component.ValueOf/100);
                                        break;
                                }

                                // The money share always uses the percentage form, whichever
                                // calculation unit applies: a nett total of 400 with ValueOf 25
                                // gives 400 / 100 × 25 = 100. A null nett total gives a null
                                // financial value.
                                finValue = ((i.NettTotal/dl)*component.ValueOf);

                                // Component entries book the component product in its own unit of
                                // sale into the line's bay. They carry no entity list, unlike the
                                // top-level entry.
                                entries.Add(new StockControlHelper.StockEntry
                                {
                                    ProductId = component.ProductComponentId.Value,
                                    UnitId = component.UnitOfSaleId.Value,
                                    Value = stockNo.HasValue ? stockNo.Value : decimal.Zero,
                                    FinancialValue = finValue,
                                    BayId = i.BayId,
                                    Addition = false
                                });
                                //Add stock 
                            }
                        }
                        //top level stock to be updated
                        else
                        {
                            // The top-level entry takes its unit from the haz job items of the
                            // job's skip job rather than from the line's UnitId, and 0 when none
                            // is found. Its entities come one per haz quantity unit, built from
                            // the same weighbridge line.
                            entries.Add(new StockControlHelper.StockEntry
                                        {
                                            ProductId = product.ProductId.Value,
                                            UnitId = GetHazUnitIdFromWeighbridgeJobId(i.WeighbridgeJobId, dc),
                                            Value = value,
                                            FinancialValue = i.NettTotal,
                                            BayId = i.BayId,
                                            StockEntities = CreateStockEntitiesFromWeighbridgeJob(i.Id, i.BayId, dc),
                                            Addition = false
                                        });
                        }
                    }
                }
                // When every line was skipped, AddStockItems is not called at all.
                if (entries.Count > 0)
                {
                    // The whole batch is booked against the job's outlet as a HAZDocket entry,
                    // with the job id as its reference and the given skip ticket number.
                    StockControlHelper.AddStockItems(wb.OutletId.Value,  skipTicketNo , entries, StockEnteredAt.HAZDocket, wb.Id, null,  username,  dc);
                    
                }
            }
        }

        /// <summary>
        /// What stock booking needs of a product: whether it is stock controlled and its
        /// components.
        /// </summary>
        public class ProductStockDetails
        {
            /// <summary>
            /// Id of the resolved product; always set when GetProductFromHazOrderItem returns a
            /// result.
            /// </summary>
            public int? ProductId { get; set; }
            /// <summary>
            /// When false, UpdateStock books nothing for the product or its components.
            /// </summary>
            public bool StockControl { get; set; }
            /// <summary>
            /// Every component row of the product, deleted ones included; UpdateStock does the
            /// filtering.
            /// </summary>
            public List<ProductComponent> ProductComponents { get; set; }
        }

        /// <summary>
        /// The product of the haz order line that a weighbridge job item weighed, or the item's
        /// own product when the ticket has no haz job item for it. Null for a missing item or
        /// product.
        /// </summary>
        private static ProductStockDetails GetProductFromHazOrderItem(long weighbridgeJobItemId, ZalroniaDataContext dc)
        {
            // Takes the first haz job item tied to the weighbridge line, in whatever order the
            // helper returns them.
            var jobItem = HazWasteJobsHelper.GetHazJobsByWeighbridgeJobItemId(weighbridgeJobItemId, dc).FirstOrDefault();
            // A haz job item's product wins over the weighbridge line's own product, even when the
            // haz product is null, which then finds no product.
            int? productId = jobItem != null
                ? jobItem.ProductId
                : dc.WeighbridgeJobItems.Where(w => w.Id == weighbridgeJobItemId && !w.Deleted).Select(w => w.ProductId).FirstOrDefault();

            // Matches the product by id alone, with no deleted check.
            Product product = dc.Products.FirstOrDefault(p => p.Id == productId);
            if (product == null)
            {
                return null;
            }

            // The components are read into a list once, so UpdateStock's check and its loop both
            // work over the same rows.
            return new ProductStockDetails
            {
                ProductId = product.Id,
                StockControl = product.StockControl,
                ProductComponents = product.ProductComponents.ToList()
            };
        }

        /// <summary>
        /// The unit of the haz job items that the weighbridge job weighed: the first one's unit,
        /// else its order line's. 0 when the job has none.
        /// </summary>
        private static int GetHazUnitIdFromWeighbridgeJobId(long? weighbridgeJobId, ZalroniaDataContext dc)
        {
            // A missing job, or a job with no skip job, gives 0 at once.
            long? skipJobId = dc.WeighbridgeJobs.Where(w => w.Id == weighbridgeJobId).Select(w => w.SkipJobId).FirstOrDefault();
            if (!skipJobId.HasValue)
            {
                return 0;
            }

            // Only selected, live haz job items of that skip job count, lowest id first. The
            // item's own unit of sale is preferred, then its order line's unit.
            int? unitId = dc.HazJobItems.Where(h => !h.Deleted && h.Selected == true && h.SkipJobId == skipJobId)
                .OrderBy(h => h.Id)
                .Select(h => h.UnitOfSaleId ?? (h.HazOrderItem != null ? h.HazOrderItem.UnitId : null))
                .FirstOrDefault();
            // A first item with neither unit, or no item at all, also gives 0.
            return unitId.GetValueOrDefault();
        }

        /// <summary>
        /// Builds the confirm screen for an outbound process from a comma-separated list of entity
        /// ids and an optional outbound entity. A null outbound id becomes 0, which yields a blank
        /// outbound line.
        /// </summary>
        public static ProcessStockEntityVM SetConfirmOutboundProcessModel(string ids, int? outboundId, string processDesc, string processCode, ZalroniaDataContext dc)
        {
            // ProcessCode receives the description for display, while hdnProcessCode keeps the
            // code that ProcessOutboundStock later uses to look up the process type.
            var model = new ProcessStockEntityVM
                            {
                                SelectedIds = ids,
                                StockItems = GetSelectedStockEntities(ids, dc),
                                DisplayStockLoaded = "display: block;",
                                ProcessCode = processDesc,
                                hdnProcessCode = processCode,
                                ProcessStockData = SetProcessStockData(outboundId.GetValueOrDefault(), processDesc,processCode, dc)
                            };

            return model;
        }

        /// <summary>
        /// Prefills the process screen from the given codes without touching the database, and
        /// keeps the loaded-stock panel hidden.
        /// </summary>
        public static ProcessStockEntityVM SetProcessModel(string bayCode, string containerCode, string locationCode, string productCode, string unitCode)
        {
            var model = new ProcessStockEntityVM
            {
                DisplayStockLoaded = "display: none;",
                BayCode = bayCode,
                ContainerCode = containerCode,
                LocationCode = locationCode,
                ProductCode = productCode,
                UnitCode = unitCode
            };

            return model;
        }


        /// <summary>
        /// The stock items of the selected entities (comma-separated entity ids), each holding only
        /// its selected live entities, all on one page. Blank and non-numeric ids are skipped.
        /// </summary>
        private static IPagedList<StockItemVM> GetSelectedStockEntities(string ids, ZalroniaDataContext dc)
        {
            // Parses the ids leniently: "12, x, ,15" yields 12 and 15, and a null or blank string
            // yields none.
            var entityIds = new List<int>();
            if (!string.IsNullOrWhiteSpace(ids))
            {
                foreach (string id in ids.Split(','))
                {
                    int entityId;
                    if (int.TryParse(id.Trim(), out entityId))
                    {
                        entityIds.Add(entityId);
                    }
                }
            }

            var output = new List<StockItemVM>();
            // Only live entities are loaded. A repeated id is matched once, because Contains only
            // tests membership.
            var entities = dc.StockEntities.Where(se => se.Deleted == false && entityIds.Contains(se.Id)).ToList();
            // Selected entities are shown under their stock item, one StockItemVM per item.
            foreach (var group in entities.GroupBy(se => se.StockItemId))
            {
                // Entities without a stock item group under a null key, find no item and are
                // dropped, as are entities whose item is deleted.
                StockItemVM stockItem = GetStockItemDetails(group.Key, dc);
                if (stockItem == null)
                {
                    continue;
                }
                var selected = group.Select(se => se.Id).ToList();
                // The item's full entity list is cut down to the selected ones, so the quantity
                // shown counts selected entities, not all entities of the item.
                stockItem.Entities = stockItem.Entities.Where(e => e.Id.HasValue && selected.Contains(e.Id.Value)).ToList();
                stockItem.Quantity = stockItem.Entities.Count;
                output.Add(stockItem);
            }

            // Everything goes on page 1. The page size is kept at one or more so that an empty
            // result still forms a valid paged list.
            return output.ToPagedList(1, Math.Max(1, output.Count));
        }

        /// <summary>
        /// The outbound side of a process: one outbound line filled from the outbound entity, or a
        /// blank line when the id is 0 or finds no live entity.
        /// </summary>
        private static ProcessStockVM SetProcessStockData(int outboundId, string processDesc, string processCode, ZalroniaDataContext dc)
        {
            // Reads the outbound entity with the codes of its product, unit, location and bay,
            // using empty strings when a reference is missing. The container is a product id, so
            // its code comes from Products.
            var outbound = (from se in dc.StockEntities
                            where se.Id == outboundId && se.Deleted == false
                            select new OutboundProcess
                            {
                                EntityId = se.Id,
                                ProductId = se.ProductId,
                                ProductCode = se.Product != null ? se.Product.Code : "",
                                UnitId = se.UnitId,
                                UnitCode = se.UnitOfSale != null ? se.UnitOfSale.Code : "",
                                LocationId = se.CurrentLocationId,
                                LocationCode = se.Location != null ? se.Location.Code : "",
                                BayId = se.CurrentBayId,
                                BayCode = se.Bay != null ? se.Bay.Code : "",
                                ContainerId = se.ContainerId,
                                ContainerCode = dc.Products.Where(p => p.Id == se.ContainerId).Select(p => p.Code).FirstOrDefault(),
                                StockItemId = se.StockItemId,
                                Qty = se.Value
                            }).FirstOrDefault();

            // Starts the process with empty selected and added lists; the screen fills these in
            // before ProcessOutboundStock runs.
            return new ProcessStockVM
            {
                ProcessCode = processCode,
                OutboundProcesses = new List<OutboundProcess> { outbound ?? new OutboundProcess() },
                AddedStockItems = new List<AddedStockItem>(),
                SelectedStockItems = new List<SelectedStockItem>()
            };
        }

        /// <summary>
        /// Turns a message of the form "text|id" into the text followed by a link to that entity's
        /// page. For "Process 'X' finished, stock transferred to entity id |42" the result ends in
        /// a link showing 42. A message without '|' comes back unchanged, and anything after a
        /// second '|' is dropped.
        /// </summary>
        public static string AddLinkToMessage(string message)
        {
            string[] msgSplit = message.Split('|');
            string newMessage = msgSplit[0];
            if (msgSplit.Length > 1)
            {
                newMessage = string.Format("{0} <a href='/StockControl/StockEntity/StockEntity/?Id={1}' target='_blank'>{1}</a>", newMessage, msgSplit[1]);
            }
            return newMessage;
        }

        /// <summary>
        /// Returns the ticket number of a weighbridge job for the skip job, or an empty string when
        /// there is no such job or it has no ticket. With several matching jobs, the first row
        /// returned is used.
        /// </summary>
        public static string GetTicketNoBySkipJobId(long id, ZalroniaDataContext dc)
        {
            var weighBridgeJob = dc.WeighbridgeJobs.Where(w => w.SkipJobId == id).Select(w => w.TicketNo).FirstOrDefault();
            return weighBridgeJob.HasValue ? weighBridgeJob.Value.ToString() : "";
        }

        //
        // get the quantity for a particular stock item
        //
        public static decimal? GetStockEntityQuantity(OutboundProcess item, ZalroniaDataContext dc)
        {
            // Resolves the codes into ids and writes them back onto the caller's item, so the item
            // keeps the ids after the call.
            item.ProductId = ProductHelper.cq_GetProductId_ByCode(item.ProductCode, dc);
            item.UnitId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(item.UnitCode, dc);
            item.LocationId = LocationHelper.GetLocationIdFromCode(item.LocationCode, dc);
            item.BayId = BayHelper.GetId(item.BayCode, dc);
            return GetStockEntityQuantityByProductUnitLocationBay(item.ProductId, item.UnitId, item.LocationId,item.BayId, dc);
        }

        /// <summary>
        /// Returns the value of a single live entity of that product and unit at that location, in
        /// the given bay or with no bay. It is not a sum: with several matches only the first one
        /// counts. Null when none match.
        /// </summary>
        private static decimal? GetStockEntityQuantityByProductUnitLocationBay(int? productId, int? unitId,
                       int? locationId, int? bayId, ZalroniaDataContext dc)
        {
            // LINQ to SQL runs on SQL Server, where nulls come last in a descending sort, so an
            // entity in the named bay is taken before a bay-less one.
            var qty = (from a in dc.StockEntities
                       where a.ProductId == productId
                             && a.UnitId == unitId
                             && a.CurrentLocationId == locationId
                             && (a.CurrentBayId == null || a.CurrentBayId == bayId)
                             && a.Deleted == false
                       orderby a.CurrentBayId descending
                       select a.Value).FirstOrDefault();
            return qty;
        }

        /// <summary>
        /// Checks each manually added source line before processing. Its codes are resolved to ids,
        /// and it is matched to an existing entity whose id and stock item are copied onto the
        /// line. One message is collected per missing or short line. The returned header is empty
        /// when all lines pass. The list itself is not replaced; only its items change.
        /// </summary>
        public static PageHeaderMessageVM AddedStockItemAvailable(ref List<AddedStockItem> addedStockItems, ZalroniaDataContext dc)
        {
            var pageMessages = new PageHeaderMessageVM();
            var messages = new List<string>();
            // An empty list gives an empty header with no message type set.
            foreach (var item in addedStockItems)
            {
                item.ProductId = ProductHelper.cq_GetProductId_ByCode(item.ProductCode, dc);
                item.UnitId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(item.UnitCode, dc);
                item.ContainerId = ProductHelper.cq_GetProductId_ByCode(item.ContainerCode, dc);
                item.LocationId = LocationHelper.GetLocationIdFromCode(item.LocationCode, dc);
                item.BayId = BayHelper.GetId(item.BayCode, dc);

                // The match also allows an entity with no container, besides one in the given
                // container, and prefers the bay-specific entity as the quantity lookup does.
                var productQty = GetStockEntityByProductUnitLocationBayContainer(item.ProductId, item.UnitId, item.LocationId,
                                                                                 item.BayId, item.ContainerId, dc);
                if (productQty != null)
                {
                    item.Id = productQty.Id;
                    item.StockItemId = productQty.StockItemId;
                    // When either the stock value or the requested quantity is null, no shortage
                    // is reported.
                    if (productQty.Value.HasValue && item.Qty.HasValue)
                    {
                        // Shortage example: an entity holding 80 with 100 requested reports
                        // "available is 80". Asking for exactly 80 passes.
                        if (productQty.Value.Value < item.Qty.Value)
                        {
                            messages.Add(string.Format("Max amount of Product: {0}, Unit: {1} available is {2}",
                                                       item.ProductCode, item.UnitCode, productQty.Value));
                        }
                    }
                }
                else
                {
                    // No matching live entity means the line has no entity id, and the message
                    // says the product and unit do not exist.
                    messages.Add(string.Format("Product: {0}, Unit: {1} does not exist", item.ProductCode, item.UnitCode));
                }
            }

            if (messages.Any())
            {
                // Messages are joined with HTML line breaks for the page header and flagged as a
                // danger message.
                pageMessages.Message = string.Join("<br/><br>", messages);
                pageMessages.Type = PageHeaderMessageType.Danger;
            }

            return pageMessages;
        }

        /// <summary>
        /// Same matching rules as GetStockEntityQuantityByProductUnitLocationBay, plus the
        /// container rule; returns the whole entity, or null.
        /// </summary>
        private static StockEntity GetStockEntityByProductUnitLocationBayContainer(int? productId, int? unitId,
                       int? locationId, int? bayId, int? containerId, ZalroniaDataContext dc)
        {
            var output = (from a in dc.StockEntities
                          where a.ProductId == productId
                                && a.UnitId == unitId
                                && a.CurrentLocationId == locationId
                                && (a.CurrentBayId == null || a.CurrentBayId == bayId)
                                && (a.ContainerId == null || a.ContainerId == containerId)
                                && a.Deleted == false
                          orderby a.CurrentBayId descending
                          select a).FirstOrDefault();
            return output;
        }

        /// <summary>
        /// Runs a stock process for the outbound line. Every branch inside the loop returns, so
        /// only the first outbound line is handled. A null or empty outbound list falls through to
        /// the general error. Move processes relocate the sources; other processes on loose units
        /// deduct from each source and credit one target entity. The success message of a transfer
        /// ends in "|id" for AddLinkToMessage.
        /// </summary>
        public static StockOut ProcessOutboundStock(ProcessStockVM stockToProcess, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            if (stockToProcess.OutboundProcesses != null)
            {
                foreach (var processesToProcess in stockToProcess.OutboundProcesses)
                {
                    // Codes on the outbound line are turned into ids before any matching, and
                    // these ids decide the target entity, location and bay.
                    processesToProcess.ProductId = ProductHelper.cq_GetProductId_ByCode(processesToProcess.ProductCode, dc);
                    processesToProcess.UnitId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(processesToProcess.UnitCode, dc);
                    processesToProcess.ContainerId = ProductHelper.cq_GetProductId_ByCode(processesToProcess.ContainerCode, dc);
                    processesToProcess.LocationId = LocationHelper.GetLocationIdFromCode(processesToProcess.LocationCode, dc);
                    processesToProcess.BayId = BayHelper.GetId(processesToProcess.BayCode, dc);
                    // Builds one source list: selected entities at their full value first, then
                    // the manually added lines as they are. The order matters, since the first
                    // source is compared with the target entity below.
                    var stockLinks = CombineAllStockToProcess(stockToProcess.SelectedStockItems, stockToProcess.AddedStockItems, dc, dcStore);
                    // False when the process code is unknown or its type has no IsMove value.
                    var processValidAsMove = ProcessIsMove(stockToProcess.ProcessCode, dc);


                    // A move needs every source to have the outbound product, unit and container.
                    // With an empty source list the check passes and nothing is moved, yet success
                    // is still reported.
                    if (processValidAsMove &&
                        ProcessValidAsMove(processesToProcess.ProductId, processesToProcess.UnitId, processesToProcess.ContainerId, stockLinks))
                    {
                        // Sources keep their values and only change location and bay; each move is
                        // saved and logged one entity at a time.
                        UpdateProcessedStockLocation(processesToProcess.LocationId, processesToProcess.BayId, stockLinks,
                                                     stockToProcess.ProcessCode, username, dc);
                        string message = string.Format("Process '{0}' finished, stock moved to location '{1}' bay '{2}'",
                                                   stockToProcess.ProcessCode, processesToProcess.LocationCode,
                                                   processesToProcess.BayCode);

                        return new StockOut()
                        {
                            Message = message, Success = true
                        };
                    }


                    //check if we need to create a new entity (required if we are combining 2 entities together [here we combine with an existing entity] ot"
                    //       an entity is comming from another location
                    processesToProcess.EntityId = GetStockEntityIdByProductUnitLocationBayContainer(processesToProcess.ProductId, processesToProcess.UnitId, processesToProcess.LocationId, processesToProcess.BayId, processesToProcess.ContainerId, dc);
                    // For a transfer (below), a new empty outbound entity is created when there is
                    // no matching entity at the target, when the match is the first source entity
                    // itself (an entity cannot absorb itself), or when the match is not loose.
                    // Only KG, LOAD or LTR entities take other stock into their value; any other
                    // unit gets a fresh entity.
                    if (processValidAsMove == false && CreateAsLoose(processesToProcess.UnitCode) && (processesToProcess.EntityId == 0 || processesToProcess.EntityId == (stockLinks.FirstOrDefault().Id) || !EntityIsLoose(processesToProcess.EntityId, dc)))
                    {
                        // The new target entity starts with a quantity of 0 and gets its value
                        // only from the deductions made next.
                        processesToProcess.EntityId = CreateOutboundStockItem(processesToProcess.ProductId, processesToProcess.UnitId, processesToProcess.LocationId,
                                                                                processesToProcess.BayId, 0, stockToProcess.ProcessCode, processesToProcess.ContainerId, username, dc);
                        // A 0 id means no stock item could be found or made. The sources are still
                        // untouched at this point, so nothing needs undoing.
                        if (processesToProcess.EntityId == 0)
                        {
                            return new StockOut()
                                       {
                                           Message = "Unable to create outbound stock item, stock not processed",
                                           Success = false
                                       };
                        }
                    }

                    // Same test as the creation step above, so a transfer reaches this point with
                    // a target entity: one that already exists and is loose, or a freshly created
                    // one.
                    if (processValidAsMove == false && CreateAsLoose(processesToProcess.UnitCode)) 
                    {
                        // Each source is deducted, then the target is credited with what was
                        // taken, entity by entity, each saved separately.
                        UpdateStockValues(stockLinks, processesToProcess, stockToProcess.ProcessCode, username, dc);
                        // The '|' before the id is the marker AddLinkToMessage splits on to build
                        // the entity link.
                        string message = string.Format("Process '{0}' finished, stock transferred to entity id |{1}",
                                                   stockToProcess.ProcessCode, processesToProcess.EntityId);

                        return new StockOut()
                        {
                            Message = message, Success = true
                        };
                    }

                    
                    // Reached when the move check fails for a move process, or the unit is not
                    // loose. No outbound entity has been created above in that case.
                    return new StockOut()
                    {
                        Message = "The selected outbound process not available, stock not processed",
                        Success = false
                    };
                }
            }

            // Reached only when there is no outbound line to process.
            return new StockOut()
            {
                Message = "There was an error, stock not processed",
                Success = false
            };
        }

        /// <summary>
        /// Deducts each source line's quantity from its live entity, logs the outflow, then credits
        /// the outbound entity. Sources whose entity is missing or deleted are skipped and nothing
        /// is credited for them. An empty source list changes nothing.
        /// </summary>
        private static void UpdateStockValues(List<AddedStockItem> stockToProcess, OutboundProcess outboundItem, string processCode, string username, ZalroniaDataContext dc)
        {
            // The process description is read once and used in every log note; an unknown code
            // makes the note just "Process: ".
            string processDesc = GetProcessTypeDescriptionFromCode(processCode, dc);

            foreach (var processingStockEntity in stockToProcess)
            {
                string details = "";

                var stockEntity = GetStockEntityById((processingStockEntity.Id.GetValueOrDefault()), dc);
                if (stockEntity != null)
                {
                    // The value before deduction is kept for the log's old-value field.
                    decimal? stockEntityValue = stockEntity.Value;
                    JobInfo jobInfo;
                    // Taking all or more than the entity holds empties it and marks it processed.
                    // For example, a value of 50 with 70 requested becomes 0 with status 1, while
                    // 20 requested leaves 30.
                    if (processingStockEntity.Qty >= stockEntity.Value)
                    {
                        stockEntity.Value = 0;
                        stockEntity.Status = 1;//processed

                    }
                    else
                    {
                        stockEntity.Value = stockEntity.Value - processingStockEntity.Qty;

                    }

                    stockEntity.LastModified = DateTime.Now;
                    stockEntity.LastModifiedBy = username;
                    // The deduction is saved before the log is written, so the ticket lookup and
                    // the log see the new value.
                    dc.SubmitChanges();

                    // The ticket and job come from the entity's newest live log, which the log
                    // entry below repeats.
                    jobInfo = GetTicketNumber(stockEntity, dc);

                    // The out log records the requested quantity as a negative, the old value and
                    // the source and target entities, with movement type Out.
                    StockControlHelper.AddStockLog(processingStockEntity.StockItemId.GetValueOrDefault(),
                                           DateTime.Now,
                                           username,
                                           null,
                                           processingStockEntity.LocationId,
                                           processingStockEntity.BayId,
                                           StockEnteredAt.Other,
                                           -processingStockEntity.Qty,
                                           null,
                                           string.Format("Process: {0}", processDesc),
                                           jobInfo.TicketNo.HasValue? jobInfo.TicketNo.Value.ToString():"",
                                           details,
                                           null,
                                           null,
                                           null,
                                           processingStockEntity.BayId,
                                           stockEntityValue,
                                           StockAdditionType.Manual,
                                           jobInfo.JobId,
                                           processingStockEntity.Id,
                                           stockEntity.Status,
                                           processingStockEntity.ProductId,
                                           processingStockEntity.Id,
                                           outboundItem.ProductId,
                                           outboundItem.EntityId.GetValueOrDefault(),
                                           processCode,
                                           processingStockEntity.LocationId,
                                           StockProcessMovementType.Out,
                                           dc);

                    // The target is credited with the amount actually deducted above.
                    UpdateOutboundStockValue(outboundItem, processCode, processDesc, processingStockEntity.Id, processingStockEntity.Qty >= stockEntityValue ? stockEntityValue : processingStockEntity.Qty, username, dc);
                }
            }
        }

        /// <summary>
        /// Adds the amount taken from one source to the outbound entity and logs it as an In
        /// movement of type Process, linked to the source entity. The stock item id is read before
        /// the value changes.
        /// </summary>
        private static void UpdateOutboundStockValue(OutboundProcess outboundItem, string processCode, string processDesc, int? processingStockEntityId, decimal? processingStockValue, string username, ZalroniaDataContext dc)
        {
            int? stockItemId = GetStockItemIdForStockEntity(outboundItem.EntityId.GetValueOrDefault(), dc);
            decimal? oldEntityStockValue = null;
            // With no amount, the entity is left as it is, the log's old value stays null and the
            // logged quantity is 0.
            if (processingStockValue.HasValue)
                oldEntityStockValue = UpdateStockEntityValue(outboundItem.EntityId.GetValueOrDefault(), processingStockValue.Value, username, dc);

            string type = "";
            string details = "";


            StockControlHelper.AddStockLog(stockItemId.GetValueOrDefault(),
                                           DateTime.Now,
                                           username,
                                           null,
                                           outboundItem.LocationId,
                                           outboundItem.BayId,
                                           StockEnteredAt.Other,
                                           processingStockValue.GetValueOrDefault(),
                                           null,
                                           string.Format("Process: {0}", processDesc),
                                           type,
                                           details,
                                           null,
                                           null,
                                           null,
                                           outboundItem.BayId,
                                           oldEntityStockValue,
                                           StockAdditionType.Process,
                                           null,
                                           outboundItem.EntityId.GetValueOrDefault(),
                                           0,
                                           outboundItem.ProductId,
                                           processingStockEntityId.GetValueOrDefault(),
                                           outboundItem.ProductId,
                                           outboundItem.EntityId.GetValueOrDefault(),
                                           processCode,
                                           outboundItem.LocationId,
                                           StockProcessMovementType.In,
                                           dc);
        }

        /// <summary>
        /// True only when the live entity's unit code is KG, LOAD or LTR. A missing or deleted
        /// entity, or one without a unit, gives false.
        /// </summary>
        private static bool EntityIsLoose(int? entityId, ZalroniaDataContext dc)
        {
            var unitCode = (from e in dc.StockEntities
                            where e.Id == entityId && e.Deleted == false
                            select e.UnitOfSale).FirstOrDefault();

            string code = unitCode != null ? unitCode.Code : "";

            return CreateAsLoose(code);
        }

        /// <summary>
        /// Reads the IsMove flag of the process type with that code. A missing type or a null flag
        /// gives false.
        /// </summary>
        private static bool ProcessIsMove(string processCode, ZalroniaDataContext dc)
        {
            var move = (from p in dc.StockProcessTypes
            where p.Code == processCode
            select p.IsMove).FirstOrDefault();

            return move.GetValueOrDefault();
        }

        /// <summary>
        /// Flattens the screen's selections into one list of source lines. Each selected entity
        /// becomes a line carrying its current place, product, unit, container and its full value
        /// as the quantity. Added lines follow unchanged. Both inputs may be null, which gives an
        /// empty list.
        /// </summary>
        private static List<AddedStockItem> CombineAllStockToProcess(List<SelectedStockItem> selectedStockItems, 
                                            List<AddedStockItem> addedStockItems, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            var output = new List<AddedStockItem>();
            if (selectedStockItems != null)
            {
                foreach (var selectedStockItem in selectedStockItems)
                {
                    foreach (var stockEntityId in selectedStockItem.StockEntityId)
                    {
                        // Each selected id is read as a live entity, with its fields copied as
                        // they stand at this moment.
                        var stockEntity = GetStockEntityById(stockEntityId, dc);
                        var stockTransfer = new AddedStockItem
                                                      {
                                                          BayId = stockEntity.CurrentBayId,
                                                          ContainerId = stockEntity.ContainerId, 
                                                          LocationId = stockEntity.CurrentLocationId,
                                                          Id = stockEntity.Id,
                                                          ProductId = stockEntity.ProductId,
                                                          StockItemId = stockEntity.StockItemId,
                                                          UnitId = stockEntity.UnitId,
                                                          Qty = stockEntity.Value
                                                      };
                        output.Add(stockTransfer);
                    }
                }
            }

            if (addedStockItems != null)
            {
                foreach (var addedStockItem in addedStockItems)
                {
                    output.Add(addedStockItem);
                }
            }

            return output;
        }

        /// <summary>
        /// Moves each source entity to the new location and bay without changing its value, logging
        /// the old bay and location so the move can be traced. Sources whose live entity is missing
        /// are skipped; a null list does nothing.
        /// </summary>
        private static void UpdateProcessedStockLocation(int? locationId, int? bayId, List<AddedStockItem> stockEntities, string processCode, string username, ZalroniaDataContext dc)
        {
            if (stockEntities != null)
            {
                string processDesc = GetProcessTypeDescriptionFromCode(processCode, dc);

                foreach (var stockEntity in stockEntities)
                {
                    var entity = GetStockEntityById((stockEntity.Id.GetValueOrDefault()), dc);
                    if (entity != null)
                    {
                        var oldBayId = entity.CurrentBayId;
                        var oldLocationId = entity.CurrentLocationId;
                        entity.CurrentLocationId = locationId;
                        entity.CurrentBayId = bayId;
                        entity.LastModified = DateTime.Now;
                        entity.LastModifiedBy = username;
                        // Each move is saved before its log is written.
                        dc.SubmitChanges();

                        JobInfo jobInfo = GetTicketNumber(entity, dc);

                        // The move log carries no quantity change, only the entity's financial
                        // value, its current value as the old value, and movement type Move.
                        StockControlHelper.AddStockLog(entity.StockItemId.GetValueOrDefault(),
                                           DateTime.Now,
                                           username,
                                           null,
                                           locationId,
                                           bayId,
                                           StockEnteredAt.Other,
                                           null,
                                           entity.FinancialValue,
                                           string.Format("Process: {0}", processDesc),
                                           jobInfo.TicketNo.HasValue ? jobInfo.TicketNo.Value.ToString() : "",
                                           "",
                                           null,
                                           null,
                                           null,
                                           oldBayId,
                                           entity.Value,
                                           StockAdditionType.Manual,
                                           jobInfo.JobId,
                                           entity.Id,
                                           entity.Status,
                                           entity.ProductId,
                                           entity.Id,
                                           entity.ProductId,
                                           entity.Id,
                                           processCode,
                                           oldLocationId,
                                           StockProcessMovementType.Move,
                                           dc);
                    }
                }
            }
        }

        /// <summary>
        /// Description of a live process type, or null when the code matches none.
        /// </summary>
        private static string GetProcessTypeDescriptionFromCode(string processCode, ZalroniaDataContext dc)
        {
            return (from p in dc.StockProcessTypes where p.Code == processCode && p.Deleted == false select p.Description).FirstOrDefault();
        }

        /// <summary>
        /// Reads the ticket and job from the entity's newest live log. An entity with no live log
        /// gives an empty JobInfo with both values null.
        /// </summary>
        private static JobInfo GetTicketNumber(StockEntity se, ZalroniaDataContext dc)
        {
            StockLog lastLog = se.StockLogs.Where(s => s.Deleted == false).OrderByDescending(s => s.Created).FirstOrDefault();
            var output = new JobInfo();
            if (lastLog != null)
            {
                long convertval = 0;
                // A ticket that is not numeric, or that is "0", ends up as null: "12345" gives
                // 12345, "A12" gives null.
                long.TryParse(lastLog.TicketNo, out convertval);
                output.TicketNo = convertval == 0 ? (long?)null : convertval;
                output.JobId = lastLog.WeighbridgeJobId != null ? lastLog.WeighbridgeJobId : null;
            }

            return output;

        }

        /// <summary>
        /// True when every source has the outbound product, unit and container, with two nulls
        /// counting as equal. An empty list gives true, and a null list gives false.
        /// </summary>
        private static bool ProcessValidAsMove(int? outboundProductId, int? outboundUnitId, int? containerId, List<AddedStockItem> stockEntities)
        {
            if (stockEntities != null)
            {
                foreach (var stockEntity in stockEntities)
                {
                    if (stockEntity.ProductId != outboundProductId || stockEntity.UnitId != outboundUnitId ||
                        stockEntity.ContainerId != containerId)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Live entity by id, or null; an id of 0 finds nothing.
        /// </summary>
        private static StockEntity GetStockEntityById(int entityid, ZalroniaDataContext dc)
        {
            var stockEntity = (from s in dc.StockEntities
                               where s.Id == entityid && s.Deleted == false
                               select s).FirstOrDefault();
            return stockEntity;
        }

        /// <summary>
        /// Adds the amount to the entity's value and returns the value before the change. A null
        /// value counts as empty: null plus 20 gives 20, and 30 plus 20 gives 50 and returns 30. A
        /// missing entity is not changed, and the method returns null.
        /// </summary>
        private static decimal? UpdateStockEntityValue(int entityId, decimal processingStockValue, string username, ZalroniaDataContext dc)
        {
            var stockEntity = GetStockEntityById(entityId, dc);

            if (stockEntity != null)
            {
                decimal? oldValue = stockEntity.Value;

                stockEntity.Value = stockEntity.Value == null? processingStockValue : stockEntity.Value.Value + processingStockValue;
                stockEntity.LastModified = DateTime.Now;
                stockEntity.LastModifiedBy = username;
                dc.SubmitChanges();

                return oldValue;
            }

            return null;
        }

        /// <summary>
        /// Stock item of a live entity, or null when the entity is missing or deleted or has no
        /// item.
        /// </summary>
        private static int? GetStockItemIdForStockEntity(int entityId, ZalroniaDataContext dc)
        {
            var stockItemId = (from s in dc.StockEntities
                               where s.Id == entityId && s.Deleted == false
                               select s.StockItemId).FirstOrDefault();
            return stockItemId;
        }


        /// <summary>
        /// Same matching rules and bay preference as the other product, unit, location, bay and
        /// container lookups, but returns only the id. 0 when nothing matches.
        /// </summary>
        private static int GetStockEntityIdByProductUnitLocationBayContainer(int? productId, int? unitId, int? locationId, int? bayId, int? containerId, ZalroniaDataContext dc)
        {
            var entityId = (from a in dc.StockEntities
                            where a.ProductId == productId
                                   && a.UnitId == unitId
                                   && a.CurrentLocationId == locationId
                                   && (a.CurrentBayId == null || a.CurrentBayId == bayId)
                                   && (a.ContainerId == null || a.ContainerId == containerId)
                                   && a.Deleted == false
                            orderby a.CurrentBayId descending
                            select a.Id).FirstOrDefault();
            return entityId;

        }

        /// <summary>
        /// Returns 0 when no stock item is available. Otherwise it returns the new entity id,
        /// logged as created with the given quantity.
        /// </summary>
        private static int CreateOutboundStockItem(int? productId, int? unitId,
                        int? locationId, int? bayId, decimal? qty, string processCode, int? containerId, string username, ZalroniaDataContext dc)
        {

            // Finds the stock item for this product, unit, location and bay, or creates one with a
            // value of 0.
            int? stockItemId = GetStockItem(productId, unitId, locationId, bayId, username, dc);
            if (stockItemId == null)
            {
                return 0;
            }
            // The entity is created, and saved, before the log, so the log can carry its id.
            int entityId = CreateStockEntityByProductUnitLocationBayContainer(productId, unitId, locationId, bayId, qty, stockItemId.Value, containerId, username, dc);

            StockControlHelper.AddStockLog(stockItemId.Value,
                                            DateTime.Now,
                                            username,
                                            null,
                                            locationId,
                                            bayId,
                                            StockEnteredAt.Other,
                                            qty,
                                            null,
                                            "Entity Created",
                                            "",
                                            "",
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            StockAdditionType.Manual,
                                            null,
                                            entityId,
                                            (Int32)StockEntityStatus.New,
                                            null,
                                            null,
                                            productId,
                                            entityId,
                                            processCode,
                                            null,
                                            null,
                                            dc);

            return entityId;
        }

        /// <summary>
        /// Case-insensitive check of the loose units: "kg", "Load" and "LTR" give true; null, empty
        /// or any other code gives false.
        /// </summary>
        private static bool CreateAsLoose(string unitCode)
        {
            if (unitCode != null && unitCode != "" && (unitCode.ToUpper() == "KG" || unitCode.ToUpper() == "LOAD" || unitCode.ToUpper() == "LTR"))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Inserts a new entity with status New and saves it at once. SubmitChanges fills in the
        /// generated Id that is returned.
        /// </summary>
        private static int CreateStockEntityByProductUnitLocationBayContainer(int? productId, int? unitId, int? locationId, int? bayId, decimal? qty, int stockItemId, int? containerId, string username, ZalroniaDataContext dc)
        {
            StockEntity entity = new StockEntity()
            {
                Created = DateTime.Now,
                CreatedBy = username,
                ProductId = productId,
                CurrentLocationId = locationId,
                UnitId = unitId,
                CurrentBayId = bayId,
                Value = qty,
                StockItemId = stockItemId,
                Status = (Int32)StockEntityStatus.New,
                ContainerId = containerId
            };
            dc.StockEntities.InsertOnSubmit(entity);
            dc.SubmitChanges();
            return entity == null ? 0 : entity.Id;

        }

        /// <summary>
        /// First outlet linked to the location, or 0 when there is none.
        /// </summary>
        public static int GetOutletIdFromLocationId(int locationId, ZalroniaDataContext dc)
        {
            List<int> outletIds = OutletHelper.GetOutletIdsForLocationId(locationId, dc);
            int output = 0;
            if (outletIds != null && outletIds.Count() > 0)
            {
                output = outletIds.FirstOrDefault();
            }

            return output;
        }

        /// <summary>
        /// Soft-deletes a stock log and records who deleted it and when. Returns false when no log
        /// has that id and true otherwise, even when the log was already deleted.
        /// </summary>
        public static object DeleteStockEntityLog(int? id, string username, ZalroniaDataContext dc)
        {
            var log = dc.StockLogs.Where(o => o.Id == id).FirstOrDefault();
            if (log != null)
            {
                log.Deleted = true;
                log.ModifiedBy = username;
                log.Modified = DateTime.Now;

                dc.SubmitChanges();
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the entity screen model in one of three ways. With an id, the live entity is
        /// loaded with its origin, document count and, when asked, its document details. With only
        /// a stock item id, the form is prefilled from that item. With neither, a blank New entity
        /// is returned. A missing entity or item also falls back to the blank model.
        /// </summary>
        public static EntityVM CreateStockEntityModel(int? id, int? stockItemId, string selectedIds, bool loadDocs, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            var output = new EntityVM()
            {
                ImageCount = "0",
                StockItemId = stockItemId,
                BackUrl = String.Format("/StockControl/StockEntity"),
                SelectedIds = selectedIds,
                Status = StockEntityStatus.New
            };

            if (id != null)
            {
                // Loads the entity together with its logs.
                var output2= GetStockEntity(id, stockItemId, dc, dcStore, true);

                if (output2 != null)
                {
                    output2.Originator = GetOriginatorDetails(id, null, dc);
                    output2.DocumentCount = DocumentHelper.GetDocumentCount(id.ToString(), StoreType.StockControlEntity, true,
                            null, dcStore);
                    if (loadDocs)
                    {
                        output2.SetDocumentDetails(dcStore);
                    }
                }

                return output2 ?? output;
            }
            else if (stockItemId != null)
            {
                var output1 = GetStockItemDetailsForEntity(stockItemId, dc);
                if (output1 != null)
                {
                    output1.SelectedIds = selectedIds;
                    // Without an entity id, the origin is read from the stock item's first log.
                    output1.Originator = GetOriginatorDetails(id, stockItemId, dc);
                }

                return output1 ?? output;
            }
            return output;

        }

        /// <summary>
        /// A live entity for view and edit, with its codes, container, image count and, when
        /// loadLogs, its live log newest first. Null when the entity is missing or deleted.
        /// </summary>
        private static EntityVM GetStockEntity(int? id, int? stockItemId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, bool loadLogs)
        {
            var output = (from se in dc.StockEntities
                          where se.Id == id && se.Deleted == false
                          select new EntityVM
                          {
                              Id = se.Id,
                              CurrentBayId = se.CurrentBayId,
                              CurrentBayCode = se.Bay != null ? se.Bay.Code : "",
                              CurrentBayDesc = se.Bay != null ? se.Bay.Description : "",
                              CurrentLocationId = se.CurrentLocationId,
                              CurrentLocationCode = se.Location != null ? se.Location.Code : "",
                              CurrentLocationDesc = se.Location != null ? se.Location.Description : "",
                              ProductId = se.ProductId,
                              ProductCode = se.Product != null ? se.Product.Code : "",
                              ProductDesc = se.Product != null ? se.Product.Description : "",
                              UnitId = se.UnitId,
                              UnitCode = se.UnitOfSale != null ? se.UnitOfSale.Code : "",
                              UnitDesc = se.UnitOfSale != null ? se.UnitOfSale.Description : "",
                              ContainerId = se.ContainerId,
                              ContainerCode = dc.Products.Where(p => p.Id == se.ContainerId).Select(p => p.Code).FirstOrDefault(),
                              ContainerDesc = dc.Products.Where(p => p.Id == se.ContainerId).Select(p => p.Description).FirstOrDefault(),
                              FinancialValue = se.FinancialValue,
                              Value = se.Value,
                              Name = se.Name,
                              Notes = se.Notes,
                              Reference = se.Reference,
                              ScanReference = se.ScanReference,
                              ScanType = (ScanType?)se.ScanType,
                              Status = (StockEntityStatus?)se.Status,
                              Type = (StockEntityType?)se.Type,
                              StockItemId = se.StockItemId ?? stockItemId,
                              BackUrl = "/StockControl/StockEntity"
                          }).FirstOrDefault();

            if (output == null)
            {
                return null;
            }

            // The id is copied into a local long for the image count query against the store
            // context.
            long lookupId = output.Id.Value;
            output.ImageCount = dcStore.Images.Count(i => i.Deleted == false && i.LookupId == lookupId && i.Type == (int)StoreType.StockControlEntity).ToString();

            if (loadLogs)
            {
                // Logs with the same created time fall back to the higher id first, so the order
                // stays the same between loads.
                var logs = dc.StockLogs.Where(l => l.Deleted == false && l.StockEntityId == id)
                    .OrderByDescending(l => l.Created).ThenByDescending(l => l.Id).ToList();
                output.Logs = new StockEntityLogsVM
                {
                    EntityId = id,
                    EntityLogs = logs.Select(l => new StockLogOut
                    {
                        Id = l.Id,
                        Created = l.Created,
                        CreatedBy = l.CreatedBy,
                        ProcessCode = l.ProcessCode,
                        ProcessMovementType = l.ProcessMovementType.HasValue ? ((StockProcessMovementType)l.ProcessMovementType.Value).ToString() : "",
                        Status = l.Status.HasValue ? ((StockEntityStatus)l.Status.Value).ToString() : "",
                        TicketNo = l.TicketNo,
                        Notes = l.Notes,
                        Value = l.Value,
                        FinancialValue = l.FinancialValue
                    }).ToList()
                };
            }

            return output;
        }

        /// <summary>
        /// Where the stock came from, read from its first live stock log: the entity's when an
        /// entity id is given, else the stock item's. The weighbridge job gives the account and
        /// address, the log's source outlet and supplier the rest. Null when there is no log.
        /// </summary>
        private static EntityVM.OriginatorDetails GetOriginatorDetails(int? entityId, int? stockItemId, ZalroniaDataContext dc)
        {
            // The entity id takes priority over the stock item id; with neither given, no origin
            // is returned.
            var logs = dc.StockLogs.Where(s => s.Deleted == false);
            if (entityId != null)
            {
                logs = logs.Where(s => s.StockEntityId == entityId);
            }
            else if (stockItemId != null)
            {
                logs = logs.Where(s => s.StockItemId == stockItemId);
            }
            else
            {
                return null;
            }

            // The earliest live log stands for where the stock came from; same-time logs are
            // ordered by id.
            StockLog firstLog = logs.OrderBy(s => s.Created).ThenBy(s => s.Id).FirstOrDefault();
            if (firstLog == null)
            {
                return null;
            }

            var output = new EntityVM.OriginatorDetails
            {
                Created = firstLog.Created,
                CreatedBy = firstLog.CreatedBy,
                TicketNo = !string.IsNullOrEmpty(firstLog.SourceTicketNo) ? firstLog.SourceTicketNo : firstLog.TicketNo
            };

            WeighbridgeJob wb = firstLog.WeighbridgeJob;
            if (wb != null)
            {
                output.AccountId = wb.AccountId;
                output.AccountNo = wb.Account != null ? wb.Account.AccountNo : "";
                output.AddressId = wb.AddressId;
                output.AddressNo = wb.Address != null ? wb.Address.AddressNo : "";
                output.AddressName = wb.Address != null ? wb.Address.Name : "";
            }

            // The source outlet is used before the log's outlet; a missing outlet row leaves its
            // code and name empty.
            int? outletId = firstLog.SourceOutletId ?? firstLog.OutletId;
            if (outletId != null)
            {
                Outlet outlet = dc.Outlets.FirstOrDefault(o => o.Id == outletId);
                output.OutletId = outletId;
                output.OutletCode = outlet != null ? outlet.Code : "";
                output.OutletName = outlet != null ? outlet.Name : "";
            }

            if (firstLog.SourceSupplierId != null)
            {
                Supplier supplier = dc.Suppliers.FirstOrDefault(o => o.Id == firstLog.SourceSupplierId);
                output.SupplierId = firstLog.SourceSupplierId;
                output.SupplierCode = supplier != null ? supplier.Code : "";
                output.SupplierName = supplier != null ? supplier.Name : "";
            }

            return output;
        }

        /// <summary>
        /// GetStockItemDetailsForEntity, gets the item details and creates the entity details for the view, 
        /// </summary>
        public static EntityVM GetStockItemDetailsForEntity(int? stockItemId, ZalroniaDataContext dc)
        {
            // Only live stock items are read. The model has no entity id or status, and it carries
            // an image count of "0" and an empty back URL.
            var si = (from a in dc.StockItems
                      where (a.Id == stockItemId && a.Deleted == false)
                      select new EntityVM
                      {
                          CurrentBayId = a.BayId,
                          CurrentBayCode = a.Bay != null ? a.Bay.Code : "",
                          CurrentBayDesc = a.Bay != null ? a.Bay.Description : "",
                          CurrentLocationId = a.LocationId,
                          CurrentLocationCode = a.Location != null ? a.Location.Code : "",
                          CurrentLocationDesc = a.Location != null ? a.Location.Description : "",
                          ProductId = a.ProductId,
                          ProductCode = a.Product != null ? a.Product.Code : "",
                          ProductDesc = a.Product != null ? a.Product.Description : "",
                          UnitId = a.UnitId,
                          UnitCode = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                          UnitDesc = a.UnitOfSale != null ? a.UnitOfSale.Description : "",
                          StockItemId = a.Id,
                          ImageCount = "0",
                          BackUrl = ""
                      }).FirstOrDefault();

            return si;

        }

        /// <summary>
        /// DeleteStockEntity, moves the stock entity to the archive status.
        /// </summary>
        public static bool DeleteStockEntity(long id, string username, ZalroniaDataContext dc)
        {
            // Matches by id even when the entity is already deleted, so deleting twice still
            // returns true.
            StockEntity stockEntity = dc.StockEntities.Where(o => o.Id == id).FirstOrDefault();
            if (stockEntity != null)
            {
                stockEntity.Deleted = true;
                stockEntity.LastModifiedBy = username;
                stockEntity.LastModified = System.DateTime.Now;

                // The delete is recorded in the general logged data under the Stock type before
                // the changes are saved.
                LoggedDataHelper.Log(LogAction.Delete, String.Format("Stock Entity Deleted"), null, null, stockEntity.Id.ToString(), LogType.Stock, username, dc, true);

                dc.SubmitChanges();
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// GetStockItemDetails, used to show the details drawer for the item.
        /// </summary>
        public static StockItemVM GetStockItemDetails(int? id, ZalroniaDataContext dc)
        {
            // Null for a missing or deleted item. The item's live entities are read in the same
            // query, each tagged with the requested item id.
            var stockItemVm = (from si in dc.StockItems
                               where (si.Id == id && si.Deleted == false)
                               select new StockItemVM
                               {
                                   BayId = si.BayId,
                                   BayCode = (si.Bay != null) ? si.Bay.Code : "",
                                   BayDesc = (si.Bay != null) ? si.Bay.Description : "",
                                   FinancialValue = si.FinancialValue,
                                   LocationId = si.LocationId,
                                   LocationCode = (si.Location != null) ? si.Location.Code : "",
                                   LocationDesc = (si.Location != null) ? si.Location.Description : "",
                                   ProductId = si.ProductId,
                                   ProductCode = (si.Product != null) ? si.Product.Code : "",
                                   ProductDesc = (si.Product != null) ? si.Product.Description : "",
                                   Id = id,
                                   UnitId = si.UnitId,
                                   UnitCode = (si.UnitOfSale != null) ? si.UnitOfSale.Code : "",
                                   UnitDesc = (si.UnitOfSale != null) ? si.UnitOfSale.Description : "",
                                   Value = si.Value,
                                   Entities = (from se in dc.StockEntities
                                               where se.Deleted == false && se.StockItemId == id
                                               select new EntityVM
                                               {
                                                   CurrentBayId = se.CurrentBayId,
                                                   CurrentBayCode = se.Bay != null ? se.Bay.Code : "",
                                                   CurrentBayDesc = se.Bay != null ? se.Bay.Description : "",
                                                   CurrentLocationId = se.CurrentLocationId,
                                                   CurrentLocationCode = se.Location != null ? se.Location.Code : "",
                                                   CurrentLocationDesc = se.Location != null ? se.Location.Description : "",
                                                   FinancialValue = se.FinancialValue,
                                                   Id = se.Id,
                                                   Name = se.Name,
                                                   Notes = se.Notes,
                                                   ProductId = se.ProductId,
                                                   ProductCode = se.Product != null ? se.Product.Code : "",
                                                   ProductDesc = se.Product != null ? se.Product.Description : "",
                                                   Reference = se.Reference,
                                                   ScanReference = se.ScanReference,
                                                   ScanType = (ScanType?)se.ScanType,
                                                   Status = (StockEntityStatus?)se.Status,
                                                   Type = (StockEntityType?)se.Type,
                                                   StockItemId = id,
                                                   UnitId = se.UnitId,
                                                   UnitCode = se.UnitOfSale != null ? se.UnitOfSale.Code : "",
                                                   UnitDesc = se.UnitOfSale != null ? se.UnitOfSale.Description : "",
                                                   Value = se.Value
                                               }).ToList()
                           }).FirstOrDefault();

            return stockItemVm;
        }

        /// <summary>
        /// UploadDocument for the modal
        /// </summary>
        public static object UploadDocument(EntityVM model, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // Any failure while reading or storing the file is turned into an unsuccessful
            // StockOut that includes the exception message.
            try
            {

                // The upload stream is copied into memory so that the document helper gets the
                // file as a byte array.
                var ms = new System.IO.MemoryStream();
                model.Documents.Upload.FileUpload.InputStream.CopyTo(ms);
                byte[] data = ms.ToArray();
                // The document is stored against the entity id as text, or an empty id when the
                // model has none.
                DocumentHelper.AddDocument(model.Documents.Upload.FileName, null,
                    model.Id.HasValue ? model.Id.ToString() : "", StoreType.StockControlEntity,
                    !string.IsNullOrEmpty(model.Documents.Upload.VirtualPath) ? model.Documents.Upload.VirtualPath : "",
                    false, false, null, data, false, DocumentTargetType.None,
                    username, dc, dcStore);
                return new StockOut { Success = true, Message = "Successfully Uploaded Document" };

            }
            catch (Exception e)
            {
                return new StockOut { Success = false, Message = "Failed to Upload Document - " + e.Message };
            }
        }




        /// <summary>
        /// This method updates/creats stock entities. 
        /// </summary>
        internal static void UpdateStockEntities(StockControlHelper.StockEntry stockEntry, int stockItemId, DateTime savedTime, int? locationId, string user, ZalroniaDataContext dc)
        {
            // Writes the entity list of a stock entry onto the given stock item, matching each by
            // its id within the item's product, unit, location and bay. A null or empty list does
            // nothing.
            if (stockEntry.StockEntities == null || stockEntry.StockEntities.Count() == 0)
                return;

            foreach (EntityVM item in stockEntry.StockEntities)
            {
                // A null bay on the item only matches entities without a bay. Entities built by
                // CreateStockEntitiesFromWeighbridgeJob carry no id, so they never match and are
                // always inserted.
                var entity = (from e in dc.StockEntities
                              where e.ProductId == item.ProductId && e.UnitId == item.UnitId && e.CurrentLocationId == locationId
                              && (item.CurrentBayId != null ? e.CurrentBayId == item.CurrentBayId : e.CurrentBayId == null) && e.Id == item.Id
                              && e.StockItemId == stockItemId && e.Deleted == false
                              select e).FirstOrDefault();
                if (entity == null)
                {
                    // A new entity takes the location passed in, not the one on the item, and is
                    // saved at once.
                    entity = new StockEntity()
                    {
                        Created = savedTime,
                        CreatedBy = user,
                        ProductId = item.ProductId,
                        CurrentLocationId = locationId,
                        UnitId = item.UnitId,
                        CurrentBayId = item.CurrentBayId,
                        Value = item.Value,
                        StockItemId = stockItemId,
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Status = item.Status.HasValue ? (int?)(int)item.Status : null,
                        ContainerId = item.ContainerId
                    };
                    dc.StockEntities.InsertOnSubmit(entity);
                    dc.SubmitChanges();
                }
                else
                {
                    // A matched entity is overwritten with the item's fields, taking the location
                    // carried by the item.
                    entity.ProductId = item.ProductId;
                    entity.CurrentLocationId = item.CurrentLocationId;
                    entity.UnitId = item.UnitId;
                    entity.CurrentBayId = item.CurrentBayId;
                    entity.Value = item.Value;
                    entity.StockItemId = stockItemId;
                    entity.LastModified = DateTime.Now;
                    entity.LastModifiedBy = user;
                    entity.Status = item.Status.HasValue ? (int?)(int)item.Status : null;
                    entity.ContainerId = item.ContainerId;

                    dc.SubmitChanges();
                }
                // The id is written back onto the item, so the caller's entry now refers to the
                // stored rows.
                item.Id = entity.Id;
            }
        }

        /// <summary>
        /// CreateStockEntitiesFromWeighbridgeJobId, used to create the stock entities from the weighbridge job.
        /// It works from a qty base so the qty determines the number of stock entites.
        /// </summary>
        /// <param name="weighbridgeJobItemId"></param>
        /// <param name="bayId"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        private static List<EntityVM> CreateStockEntitiesFromWeighbridgeJob(long weighbridgeJobItemId, int? bayId, ZalroniaDataContext dc)
        {
            // One entity is built for each started quantity unit of every haz job item on the
            // line, each with an equal share of the net weight. For a net weight of 900 and a
            // quantity of 3, three entities of 300 are built. A quantity of 2.5 also gives three
            // entities, because the loop runs while i is below 2.5 and the weight is split by the
            // ceiling, 3. A quantity of 0 builds none.
            var output = new List<EntityVM>();

            var jobItems = HazWasteJobsHelper.GetHazJobsByWeighbridgeJobItemId(weighbridgeJobItemId, dc);
            if (jobItems != null)
            {
                foreach (var jobItem in jobItems)
                {
                    for (int i = 0; i < jobItem.Qty; i++)
                    {
                        var entity = new EntityVM()
                        {
                            CurrentBayId = bayId,
                            Value = jobItem.NetWeight.HasValue? jobItem.NetWeight.Value / Math.Ceiling(jobItem.Qty): decimal.Zero,
                            UnitId = jobItem.UnitId,
                            ProductId = jobItem.ProductId,
                            Status = StockEntityStatus.New,
                            ContainerId = jobItem.ContainerId
                        };

                        output.Add(entity);
                    }


                }
            }

            return output;
        }

        /// <summary>
        /// Inserts an entity exactly as given and logs its creation with an old value of zero and
        /// movement type In. Any exception gives null.
        /// </summary>
        public static int? InsertStockEntity(EntityVM entity, string username, ZalroniaDataContext dc)
        {
            try
            {
                var stockEntity = new StockEntity()
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                    LastModified = DateTime.Now,
                    LastModifiedBy = username,
                    CurrentBayId = entity.CurrentBayId,
                    FinancialValue = entity.FinancialValue,
                    Name = entity.Name,
                    Notes = entity.Notes,
                    ProductId = entity.ProductId,
                    Reference = entity.Reference,
                    ScanReference = entity.ScanReference,
                    ScanType = entity.ScanType.HasValue ? (int?)entity.ScanType : null,
                    Type = entity.Type.HasValue ? (int?)entity.Type : null,
                    Status = entity.Status.HasValue ? (int?)entity.Status : null,
                    UnitId = entity.UnitId,
                    Value = entity.Value,
                    StockItemId = entity.StockItemId,
                    CurrentLocationId = entity.CurrentLocationId,
                    ContainerId = entity.ContainerId
                };
                dc.StockEntities.InsertOnSubmit(stockEntity);
                dc.SubmitChanges();
                // The log is written after SubmitChanges so that it carries the new entity id.
                StockControlHelper.AddStockLog(entity.StockItemId.GetValueOrDefault(),
                                               DateTime.Now,
                                               username,
                                               null,
                                               entity.CurrentLocationId,
                                               entity.CurrentBayId,
                                               StockEnteredAt.Manual,
                                               stockEntity.Value,
                                               stockEntity.FinancialValue,
                                               "Entity Created",
                                               "",
                                               "",
                                               null,
                                               null,
                                               null,
                                               null,
                                               decimal.Zero,
                                               StockAdditionType.Manual,
                                               null,
                                               stockEntity.Id,
                                               stockEntity.Status,
                                               null,
                                               null,
                                               stockEntity.ProductId,
                                               stockEntity.Id,
                                               "",
                                               stockEntity.CurrentLocationId,
                                               StockProcessMovementType.In,
                                               dc);

                return stockEntity.Id;

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the entity form: missing ids are resolved from their codes, a stock item is found
        /// or created, then the live entity with that id is updated and logged, or a new one is
        /// inserted. Any exception gives null.
        /// </summary>
        public static int? CreateUpdateStockEntity(EntityVM entity, string username, ZalroniaDataContext dc)
        {
            try
            {
                //Create stock item here if one does not exist
                var stockEntity = dc.StockEntities.Where(s => s.Id == entity.Id && s.Deleted == false).FirstOrDefault();
                if (entity.ProductId == null)
                {
                    entity.ProductId = ProductHelper.cq_GetProductId_ByCode(entity.ProductCode, dc);
                }
                // The bay is always resolved again from its code, unlike product, location and
                // container, which keep an id that is already set.
                entity.CurrentBayId = BayHelper.GetId(entity.CurrentBayCode, dc);
                if (entity.CurrentLocationId == null)
                {
                    entity.CurrentLocationId = LocationHelper.GetLocationIdFromCode(entity.CurrentLocationCode, dc);
                }
                if (entity.ContainerId == null)
                {
                    entity.ContainerId = ProductHelper.cq_GetProductId_ByCode(entity.ContainerCode, dc);
                }
                if (entity.StockItemId == null)
                {
                    // A stock item matching the resolved product, unit, location and bay is
                    // reused, or a new one is created.
                    entity.StockItemId = StockEntityHelper.GetStockItem(entity.ProductId, entity.UnitId, entity.CurrentLocationId, entity.CurrentBayId, username, dc);

                }

                if (stockEntity != null)
                {
                    stockEntity.LastModified = DateTime.Now;
                    stockEntity.LastModifiedBy = username;
                    stockEntity.CurrentBayId = entity.CurrentBayId;
                    stockEntity.FinancialValue = entity.FinancialValue;
                    stockEntity.Name = entity.Name;
                    stockEntity.Notes = entity.Notes;
                    stockEntity.ProductId = entity.ProductId;
                    stockEntity.Reference = entity.Reference;
                    stockEntity.ScanReference = entity.ScanReference;
                    stockEntity.ScanType = entity.ScanType.HasValue ? (int?)entity.ScanType : null;
                    stockEntity.Type = entity.Type.HasValue ? (int?)entity.Type : null;
                    stockEntity.Status = entity.Status.HasValue ? (int?)entity.Status : null;
                    stockEntity.UnitId = entity.UnitId;
                    stockEntity.Value = entity.Value;
                    stockEntity.StockItemId = entity.StockItemId;
                    stockEntity.CurrentLocationId = entity.CurrentLocationId;
                    stockEntity.ContainerId = entity.ContainerId;
                    dc.SubmitChanges();

                    JobInfo jobInfo = GetTicketNumber(stockEntity, dc);

                    // The update log reuses the ticket and job of the entity's newest log. It
                    // records In for an entity flagged New and Update otherwise.
                    StockControlHelper.AddStockLog(entity.StockItemId.GetValueOrDefault(),
                                                   DateTime.Now,
                                                   username,
                                                   null,
                                                   entity.CurrentLocationId,
                                                   entity.CurrentBayId,
                                                   StockEnteredAt.Manual,
                                                   stockEntity.Value,
                                                   stockEntity.FinancialValue,
                                                   "Entity updated",
                                                   jobInfo.TicketNo.HasValue ? jobInfo.TicketNo.Value.ToString() : "",
                                                   "",
                                                   null,
                                                   null,
                                                   null,
                                                   null,
                                                   null,
                                                   StockAdditionType.Manual,
                                                   jobInfo.JobId,
                                                   stockEntity.Id,
                                                   stockEntity.Status,
                                                   stockEntity.ProductId,
                                                   stockEntity.Id,
                                                   stockEntity.ProductId,
                                                   stockEntity.Id,
                                                   "",
                                                   entity.CurrentLocationId,
                                                   entity.New ? StockProcessMovementType.In : StockProcessMovementType.Update,
                                                   dc);
                }
                else
                {
                    // An id with no live entity, or no id at all, inserts a new entity instead.
                    return InsertStockEntity(entity, username, dc);
                }
                return stockEntity.Id;

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Finds a live stock item for the product, unit and location that has no bay or the given
        /// bay, preferring the bay-specific one. The query yields 0 when nothing matches, and a new
        /// item is created in that case.
        /// </summary>
        private static int? GetStockItem(int? productId, int? unitId, int? currentLocationId, int? currentBayId, string username, ZalroniaDataContext dc)
        {
            int? stockItemId = (from si in dc.StockItems
                                where !si.Deleted && si.ProductId == productId && si.UnitId == unitId && si.LocationId == currentLocationId
                                && (si.BayId == null || si.BayId == currentBayId)
                                orderby si.BayId descending
                                select si.Id).FirstOrDefault();
            if (stockItemId == null || stockItemId == 0)
            {
                stockItemId = CreateStockItem(productId, unitId, currentLocationId, currentBayId, username, dc); ;
            }
            return stockItemId;
        }

        private static int? CreateStockItem(int? productId, int? unitId, int? locationId, int? bayId, string username, ZalroniaDataContext dc)
        {
            // A new stock item starts with a value of 0 and is saved at once, so its generated id
            // is available for the log.
            var si = new StockItem
            {
                Created = DateTime.Now,
                CreatedBy = username,
                ProductId = productId,
                LocationId = locationId,
                UnitId = unitId,
                BayId = bayId,
                Value = 0
            };
            dc.StockItems.InsertOnSubmit(si);
            dc.SubmitChanges();

            // The creation is logged with zero quantity and financial value.
            StockControlHelper.AddStockLog(si.Id,
                                           DateTime.Now,
                                           username,
                                           null,
                                           locationId,
                                           bayId,
                                           StockEnteredAt.Manual,
                                           0,
                                           0,
                                           "",
                                           "",
                                           "",
                                           null,
                                           null,
                                           null,
                                           null,
                                           null,
                                           StockAdditionType.Manual,
                                           null,
                                           null,
                                           null,
                                           dc);

            return si.Id;
        }

        /// <summary>
        /// Ticket number and weighbridge job id taken from an entity's newest live stock log, for
        /// reuse in the logs that follow.
        /// </summary>
        public class JobInfo
        {
            public long? TicketNo { get; set; }
            public long? JobId { get; set; }
        }

        /// <summary>
        /// Result of processing, uploads and similar actions: whether the action succeeded, and a
        /// message for the page.
        /// </summary>
        public class StockOut
        {
            public int? Id { get; set; }
            public bool? Success { get; set; }
            public string Error { get; set; }
            public string Message { get; set; }
        }

    }
}
