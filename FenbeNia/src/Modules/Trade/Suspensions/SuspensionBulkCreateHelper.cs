/*
 * Finds trade contract items that match a list of include and exclude filters, and creates
 * suspensions for them in bulk, recording each run in run-tracker tables. GetTradeContractItems
 * builds the shared filtered query. GetData sorts, counts and pages that query for display, and
 * ExportToCSV writes it in full. CreateRunTracker saves a run record and returns the distinct ids
 * at the chosen suspension level. The caller then passes each id to CreateSuspension along with
 * that run id. DeleteRun reverses a run by deleting the suspensions its items recorded and marking
 * the items and the run deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Zalronia.DataBase;
using FenbeNia.Models.Modules.Trade.Suspensions;
using FenbeNia.Models.RunTracker;
using Zalronia.Core;
using FenbeNia.Messaging;

namespace FenbeNia.Modules.Trade.Suspensions
{
    public class SuspensionBulkCreateHelper
    {
        /// <summary>
        /// Returns a deferred query that is only run when a caller enumerates or counts it. The
        /// base set holds only non-deleted items with positive quantity whose contract exists and
        /// is not deleted. Each filter adds a further Where, so filters combine with AND: an
        /// account include filter followed by a product exclude filter keeps items on those
        /// accounts that are not those products. A filter whose values resolve to no ids, or whose
        /// type is not one of the cases below, adds no condition.
        /// </summary>
        private static IQueryable<TradeContractItem> GetTradeContractItems(List<SuspensionBulkCreateFilter> filters, ZalroniaDataContext dc)
        {
            var tradecontractitems = dc.TradeContractItems.Where(a => a.Deleted == false && a.TradeContract != null && a.TradeContract.Deleted == false && a.Qty > 0);
            foreach (SuspensionBulkCreateFilter filter in filters)
            {
                switch (filter.Type)
                {
                    case "account":
                        var accountIds = AccountHelper.GetAccountIdsFromCodeCommaString(filter.Values, dc);
                        if (accountIds != null && accountIds.Any())
                        {
                            if (filter.Include)
                            {
                                // An include filter keeps only items whose contract account is in
                                // the list, so items with no account are dropped.
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.AccountId != null ? accountIds.Contains(a.TradeContract.AccountId.Value) : false);
                            }
                            else
                            {
                                // An exclude filter drops items whose account is in the list but
                                // keeps items with no account. The other id-list cases below
                                // follow the same null handling.
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.AccountId != null ? accountIds.Contains(a.TradeContract.AccountId.Value) == false : true);
                            }
                        }
                        break;
                    case "account-price-group":
                        var priceGroupIds = PriceGroupHelper.GetPriceGroupIdsFromCodeCommaString(filter.Values, dc);
                        if (priceGroupIds != null && priceGroupIds.Any())
                        {
                            if (filter.Include)
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.Account.PriceGroupId != null ? priceGroupIds.Contains(a.TradeContract.Account.PriceGroupId.Value) : false);
                            }
                            else
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.Account.PriceGroupId != null ? priceGroupIds.Contains(a.TradeContract.Account.PriceGroupId.Value) == false : true);
                            }
                        }
                        break;
                    case "address":
                        var addressIds = AddressHelper.GetAddressIdsFromCodeCommaString(filter.Values, dc);
                        if (addressIds != null && addressIds.Any())
                        {
                            if (filter.Include)
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.AddressId != null ? addressIds.Contains(a.TradeContract.AddressId.Value) : false);
                            }
                            else
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.AddressId != null ? addressIds.Contains(a.TradeContract.AddressId.Value) == false : true);
                            }
                        }

                        break;
                    case "contract-no":
                        // The whole Values string is compared as one contract number and is not
                        // split on commas, so an include filter here matches at most the contracts
                        // with exactly that number.
                        if (!String.IsNullOrWhiteSpace(filter.Values))
                        {
                            if (filter.Include)
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.ContractNo == filter.Values);
                            }
                            else
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.ContractNo != filter.Values);
                            }
                        }
                        break;
                    case "contract-invoice-type":
                        // The values are parsed directly as integer ids and are not looked up by
                        // code, unlike the other id-list filters.
                        var invoiceTypesIds = StringHelper.ConvertToIntList(filter.Values, ',');
                        if (invoiceTypesIds != null && invoiceTypesIds.Any())
                        {
                            if (filter.Include)
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.InvoiceTypeId != null ? invoiceTypesIds.Contains(a.TradeContract.InvoiceTypeId.Value) : false);
                            }
                            else
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.TradeContract.InvoiceTypeId != null ? invoiceTypesIds.Contains(a.TradeContract.InvoiceTypeId.Value) == false : true);
                            }
                        }
                        break;
                    case "product":
                        var productIds = ProductHelper.GetProductIdsFromCodeCommaString(filter.Values, dc);
                        if (productIds != null && productIds.Any())
                        {
                            if (filter.Include)
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.ProductId != null ? productIds.Contains(a.ProductId.Value) : false);
                            }
                            else
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.ProductId != null ? productIds.Contains(a.ProductId.Value) == false : true);
                            }
                        }
                        break;
                    case "product-type":
                        var productTypeIds = ProductTypeHelper.GetProductGroupIdsFromCodeCommaString(filter.Values, dc);
                        if (productTypeIds != null && productTypeIds.Any())
                        {
                            if (filter.Include)
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.Product.ProductTypeId != null ? productTypeIds.Contains(a.Product.ProductTypeId.Value) : false);
                            }
                            else
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.Product.ProductTypeId != null ? productTypeIds.Contains(a.Product.ProductTypeId.Value) == false : true);
                            }
                        }
                        break;
                    case "waste-type":
                        // Waste type codes are resolved through the product lookup, because waste
                        // types are stored as products; GetData also reads the waste type code
                        // from Products.
                        var wasteTypeIds = ProductHelper.GetProductIdsFromCodeCommaString(filter.Values, dc);
                        if (wasteTypeIds != null && wasteTypeIds.Any())
                        {
                            if (filter.Include)
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.WasteTypeId != null ? wasteTypeIds.Contains(a.WasteTypeId.Value) : false);
                            }
                            else
                            {
                                tradecontractitems = tradecontractitems.Where(a => a.WasteTypeId != null ? wasteTypeIds.Contains(a.WasteTypeId.Value) == false : true);
                            }
                        }
                        break;
                }
            }

            return tradecontractitems;
        }

        /// <summary>
        /// Returns the total match count together with one page of rows. Pages are zero-based, so
        /// page 2 at 25 per page skips 50 rows and takes the next 25.
        /// </summary>
        public static SuspensionBulkCreateDataVM GetData(List<SuspensionBulkCreateFilter> filters, int currentPage, int itemsPerPage, ZalroniaDataContext dc)
        {
            var data = new SuspensionBulkCreateDataVM();
            var tradecontractitems = GetTradeContractItems(filters, dc);


            // A fixed sort order is needed so that Skip and Take return stable, non-overlapping
            // pages.
            tradecontractitems = tradecontractitems
                .OrderBy(a => a.TradeContract.Account.AccountNo)
                .ThenBy(a => a.TradeContract.Address.Name)
                .ThenBy(a => a.TradeContract.ContractNo)
                .ThenBy(a => a.Product.Code);

            // Counted before paging, so Count is the full number of matches rather than the size
            // of the page.
            data.Count = tradecontractitems.Count();

            // A page size of zero or less turns paging off and returns every match; ExportToCSV
            // relies on this by passing 0.
            if(itemsPerPage > 0)
            {
				tradecontractitems = tradecontractitems.Skip(currentPage * itemsPerPage).Take(itemsPerPage);
			}

            data.Data = tradecontractitems.Select(a => new SuspensionBulkCreateDataItemVM() {
                AccountId = a.TradeContract.AccountId,
                AccountNo = a.TradeContract.Account.AccountNo,
                AddressId = a.TradeContract.AddressId,
                AddressName = a.TradeContract.Address.Name,
                TradeContractId = a.ContractId,
                TradeContractNo = a.TradeContract.ContractNo,
                TradeContractItemId = a.Id,
                ProductCode = a.Product.Code,
                WasteTypeCode = dc.Products.FirstOrDefault(wt => wt.Id == a.WasteTypeId) != null ? dc.Products.FirstOrDefault(wt => wt.Id == a.WasteTypeId).Code : ""
            }).ToArray();

            return data;
        }

        /// <summary>
        /// Writes every row that matches the filters, not one page, as CSV with a header row. The
        /// columns follow the same sort order as GetData.
        /// </summary>
        public static MemoryStream ExportToCSV(List<SuspensionBulkCreateFilter> filters, string type, ZalroniaDataContext dc)
        {
            var data = GetData(filters, 0, 0, dc).Data.ToList();

            CsvBuilder csv = new CsvBuilder();

            var headers = new List<string>() { "Account No", "Address Name", "Trade Contract No", "Product", "Waste Type" };
            csv.AppendRecord(headers.ToArray());
            foreach(SuspensionBulkCreateDataItemVM item in data)
            {
                var row = new List<string>() { item.AccountNo, item.AddressName, item.TradeContractNo, item.ProductCode, item.WasteTypeCode };
                csv.AppendRecord(row.ToArray());
            }

            // Encoding.Unicode produces UTF-16 little-endian bytes, and GetBytes adds no
            // byte-order mark.
            Byte[] bytes = Encoding.Unicode.GetBytes(csv.ToString());
            return new System.IO.MemoryStream(bytes);
        }

        /// <summary>
        /// When the filters match nothing, returns an empty result and saves no tracker. Otherwise
        /// the run is saved first, so RunTrackerId is set before the ids are worked out. The filter
        /// parameters are serialized into the run so it keeps a record of what produced it.
        /// </summary>
        public static RunTrackerCreated CreateRunTracker(SuspensionBulkCreateParams param, string user, ZalroniaDataContext dc)
        {
            RunTrackerCreated ret = new RunTrackerCreated();

            IQueryable<TradeContractItem> filterResults = GetTradeContractItems(param.Filters, dc);

            if(filterResults != null && filterResults.Any())
            {
                var tracker = new RunTracker()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Type = (int)RunTrackerType.BulkCreateSuspensions,
                    Params = SerializationHelper.ConvertClassToString(param)
                };
                dc.RunTrackers.InsertOnSubmit(tracker);
                dc.SubmitChanges();
                ret.RunTrackerId = tracker.Id;

                // Reduces the matching items to distinct ids at the chosen level. For example, ten
                // items on three contracts at "contract" level give three ids. Items with no
                // account or address are left out at those levels, and an unknown level leaves Ids
                // unset.
                switch(param.SuspensionDetails.SelectedSuspensionLevel)
                {
                    case "account":
                        ret.Ids = filterResults.Where(a => a.TradeContract.AccountId != null).Select(a => a.TradeContract.AccountId.Value).Distinct().ToList();
                        break;
                    case "address":
                        ret.Ids = filterResults.Where(a => a.TradeContract.AddressId != null).Select(a => a.TradeContract.AddressId.Value).Distinct().ToList();
                        break;
                    case "contract":
                        ret.Ids = filterResults.Where(a => a.ContractId != null).Select(a => a.ContractId.Value).Distinct().ToList();
                        break;
                    case "contract-item":
                        ret.Ids = filterResults.Select(a => a.Id).Distinct().ToList();
                        break;
                }
            }

            return ret;
        }


        /// <summary>
        /// Handles one id from a run. Any exception is caught, logged and returned as Success
        /// false, so one failing id does not stop the caller from going on to the next.
        /// </summary>
        public static GenericResponse CreateSuspension(int runTrackerId,int identifier, SuspensionBulkCreateDetails suspensionDetails,string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            GenericResponse response = new GenericResponse()
            {
                Success = true
            };

            try
            {

                var trackeritem = new RunTrackerItem()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    RunTrackerId = runTrackerId,
                    Identifier = identifier.ToString(),
                    ResultIdentifierType = (int)RunTrackerItemType.Suspension,
                    Definition = SerializationHelper.ConvertClassToString(suspensionDetails)
                };

                // The tracker item is submitted before the suspension is created. A record of the
                // attempt therefore persists even if the creation then fails.
                dc.RunTrackerItems.InsertOnSubmit(trackeritem);

                var createParams = new SuspensionHelper.CreateUpdateSuspensionParams()
                {
                    FromDate = suspensionDetails.StartDate,
                    ToDate = suspensionDetails.EndDate,
                    Reason = suspensionDetails.Reason,
                    Notes = suspensionDetails.Notes,
                    DisableCollectionGeneration = suspensionDetails.DisableCollectionGeneration,
                    StillInvoice = suspensionDetails.InvoiceWhileSuspended
                };

                // Sets which kind of id this item refers to and fills the matching parameter. An
                // unknown level leaves both the identifier type and the target ids unset.
                switch (suspensionDetails.SelectedSuspensionLevel)
                {
                    case "account":
                        trackeritem.IdentifierType = (int)RunTrackerItemType.Account;
                        createParams.AccountId = identifier;
                        break;
                    case "address":
                        trackeritem.IdentifierType = (int)RunTrackerItemType.Address;
                        createParams.AddressId = identifier;
                        break;
                    case "contract":
                        trackeritem.IdentifierType = (int)RunTrackerItemType.TradeContract;
                        createParams.TradeContractId = identifier;
                        break;
                    case "contract-item":
                        trackeritem.IdentifierType = (int)RunTrackerItemType.TradeContractItem;
                        // A contract-item suspension also needs its parent contract id, which is
                        // looked up from the item id.
                        createParams.TradeContractId = TradeContractHelper.GetContractIdFromItemId(identifier,dc);
                        createParams.TradeContractItemId = identifier;
                        break;
                }

                dc.SubmitChanges();

                Suspension created = SuspensionHelper.CreateUpdateSuspension(createParams, user, dc);

                if (created != null)
                {
                    // Links the tracker item to the suspension it produced; DeleteRun later reads
                    // this id to undo the suspension.
                    trackeritem.ResultIdentifier = created.Id.ToString();
                    dc.SubmitChanges();

                    if (suspensionDetails.DeleteExistingCollections)
                    {
                        // Collections are deleted from the later of the suspension start and
                        // tomorrow. A suspension starting today or earlier deletes from tomorrow,
                        // while one starting in five days deletes from that day, in both cases up
                        // to its end date.
                        DateTime deleteFromDate = created.From;
                        if (deleteFromDate <= DateTime.Today)
                        {
                            deleteFromDate = DateTime.Today.AddDays(1);
                        }
                        CollectionHelper.DeleteCollectionsBySuspensionAndDate(created, deleteFromDate, created.To, user, dc, mc);

                    }

                    // The mobile collection check runs only when at least one non-deleted mobile
                    // vehicle exists.
                    if (dc.Vehicles.Any(a => a.Deleted == false && a.IsMobile == true))
                    {
                        SuspensionHelper.CheckForMobileCollections(created, user, dc, mc);
                    }
                }

            } catch (Exception ex)
            {
                response.Success = false;
                response.Message = "Error creating suspension, error: " + ex.Message;
                LogHelper.LogErrorTo4Net(String.Format("Error in SuspensionBulkCreateHelper.CreateSuspension({0},{1},{2}), error: {3} \r\n {4}",runTrackerId,identifier,suspensionDetails.SelectedSuspensionLevel,ex.Message,ex.StackTrace));
            }


            return response;
        }

        /// <summary>
        /// Does nothing if the run id is not found. Suspension deletions and item changes are all
        /// submitted together at the end.
        /// </summary>
        public static void DeleteRun(int runTrackerId, string user, ZalroniaDataContext dc)
        {
            var runTracker = dc.RunTrackers.FirstOrDefault(a => a.Id == runTrackerId);
            if (runTracker != null)
            {
                // Only items not yet deleted are processed, so calling this again skips items
                // handled by an earlier call.
                var items = runTracker.RunTrackerItems.Where(a => a.Deleted == false);

                foreach (var item in items)
                {
                    //will either be null or an int
                    int? resultIdentifier = item.ResultIdentifier.ToNullInt32();
                    if (resultIdentifier != null)
                    {
                        // Items whose result identifier is null did not produce a suspension, so
                        // there is nothing to delete for them and they are only marked deleted.
                        SuspensionHelper.DeleteSuspension(resultIdentifier.Value, user, dc);
                    }
                    item.Deleted = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = user;

                    LogHelper.Log(LogAction.Delete, String.Format("Suspension Bulk Create run tracker item deleted {0}", item.Id), null, null, item.Id.ToString(), LogType.RunTrackerItem, dc);
                }

                // Marks the run itself deleted only when this check finds every item deleted;
                // otherwise it logs an error and leaves the run in place.
                if (items.All(a => a.Deleted == true))
                {
                    runTracker.Deleted = true;
                    runTracker.LastModified = DateTime.Now;
                    runTracker.LastModifiedBy = user;
                    LogHelper.Log(LogAction.Delete, String.Format("Suspension Bulk Create run tracker deleted {0}", runTracker.Id), null, null, runTracker.Id.ToString(), LogType.RunTrackerItem, dc);
                } else
                {
                    LogHelper.Log(LogAction.Error, String.Format("Failed to delete all suspension run tracker items for run {0}", runTracker.Id), null, null, runTracker.Id.ToString(), LogType.RunTrackerItem, dc);
                }
                dc.SubmitChanges();
            }
        }
    }
}
