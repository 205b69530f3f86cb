/*
 * Builds the view models for a screen that lists transaction items and lets a user edit their
 * haulage cost and haulier. GetHaulageEditByHaulierVM seeds the filter model with a default date
 * window. GetData turns that filter into one LINQ query over TransactionItems, then counts, sorts
 * and pages it, and formats each row as strings. UpdateItem parses one edited row back, rounds its
 * costs and updates the item and its transaction. Costs leave GetData with the configured decimal
 * places and come back rounded to the places the caller passes to UpdateItem.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Web;
using FenbeNia;
using FenbeNia.Models.Modules.Materials;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Materials.Transactions {
    public class UpdateHaulageCostsHelper {
        /// <summary>
        /// Builds the default filter. The window runs from seven days before now to today, both as
        /// short date strings in the current culture. HaulierSetValue "0" matches neither case in
        /// GetData's haulier switch, so it means no haulier filter. Run on the 10th, FromDate is
        /// the 3rd and ToDate the 10th. GetData then pushes the upper bound to the 11th, so all of
        /// the 10th is included.
        /// </summary>
        public static UpdateHaulageCostsVM GetHaulageEditByHaulierVM() {
            var ret = new UpdateHaulageCostsVM();
            var date = DateTime.Now;
            date = date.AddDays(-7);
            ret.FromDate = date.ToShortDateString();
            date = DateTime.Now;
            ret.ToDate = date.ToShortDateString();
            ret.HaulierSetValue = "0";
            ret.DecimalPlacesCalc = AppConfig.Value.Transaction.DecimalPlacesAgainstCalcs;
            return ret;
        }
        
        /// <summary>
        /// Each filter is added to the same IQueryable, so nothing runs until Count and the paged
        /// ToArray, and both see the same conditions. currentPage is zero-based: page 2 with 25 per
        /// page skips 50 rows. A null companyId means no company filter.
        /// </summary>
        public UpdateHaulageCostsDataVM GetData(UpdateHaulageCostsVM model, int? companyId, int currentPage, int itemsPerPage, bool hasUserOutlets, List<int> userOutlets, ZalroniaDataContext dc) {
            var ret = new UpdateHaulageCostsDataVM();

            // The base set drops deleted items, items on deleted transactions, items already
            // linked to a haulier self-billed document, and standing-weight events.
            var data = from a in dc.TransactionItems
                       where a.Deleted == false && a.Transaction.Deleted == false && a.HaulierSelfBilledDocId == null
                       && a.Transaction.EventTypeId != (int)Zalronia.Core.Transaction.EventType.StandingWeight
                       select a;
            
            if (hasUserOutlets)
            {
                // When the user is limited to outlets, items with no outlet are excluded along
                // with items whose outlet is not in the list.
                data = data.Where(a => a.OutletId.HasValue ? userOutlets.Contains(a.OutletId.Value) : false);
            }

            // If FromDate yields no value, no lower bound is applied.
            var fromDate = model.FromDate.ToNullDateTime();
            if (fromDate.HasValue) {
                data = data.Where(a => a.Transaction.EventTimestamp >= fromDate);
            }

            var toDate = model.ToDate.ToNullDateTime();
            if (toDate.HasValue) {
                // The upper bound is exclusive and moved one day on, so the whole To day counts
                // for a date-only value. A To date of the 10th keeps timestamps before midnight
                // starting the 11th, including 23:59 on the 10th.
                toDate = toDate.Value.AddDays(1);
                data = data.Where(a => a.Transaction.EventTimestamp < toDate);
            }

            if (!string.IsNullOrWhiteSpace(model.AccountNo)) {
                data = data.Where(a => a.Transaction.AccountCode == model.AccountNo);
            }

            if (!string.IsNullOrWhiteSpace(model.AddressNo)) {
                data = data.Where(a => a.Transaction.CollectionAddressNo == model.AddressNo);
            }

            if (!string.IsNullOrWhiteSpace(model.HaulierCode))
            {
                data = data.Where(a => a.Transaction.HaulierCode == model.HaulierCode);
            }

            if (!string.IsNullOrWhiteSpace(model.ZoneCode))
            {
                data = data.Where(a => a.ZoneCode == model.ZoneCode);
            }

            // A null HaulBuyPrice counts as 0, so this keeps only items with a cost above zero.
            if (model.HasHaulCost) {
                data = data.Where(a => (a.HaulBuyPrice ?? 0) > 0);
            }

            if (companyId.HasValue) {
                data = data.Where(a => a.CompanyId == companyId);
            }

            // "1" keeps transactions that have a haulier id and "2" keeps those without one. Any
            // other value, including the default "0", leaves the set unfiltered.
            switch (model.HaulierSetValue) {
                case "1":
                    data = data.Where(a => a.Transaction.HaulierId != null);
                    break;
                case "2":
                    data = data.Where(a => a.Transaction.HaulierId == null);
                    break;
            }

            // The count is taken before sorting and paging, so it is the total across all pages.
            ret.Count = data.Count();

            // A missing or unknown SortBy falls through to date order. Any SortDirection other
            // than "desc" sorts ascending. Only the first key follows the direction; the tie-break
            // keys are always ascending.
            switch (model.SortBy) {
                case "account":
                    if (model.SortDirection == "desc") {
                        data = data.OrderByDescending(a => a.Transaction.AccountCode).ThenBy(a => a.Transaction.CollectionAddressName).ThenBy(a => a.Transaction.HaulierCode);
                    } else {
                        data = data.OrderBy(a => a.Transaction.AccountCode).ThenBy(a => a.Transaction.CollectionAddressName).ThenBy(a => a.Transaction.HaulierCode);
                    }
                    break;
                case "address":
                    if (model.SortDirection == "desc") {
                        data = data.OrderByDescending(a => a.Transaction.CollectionAddressNo).ThenBy(a => a.Transaction.HaulierCode);
                    } else {
                        data = data.OrderBy(a => a.Transaction.CollectionAddressNo).ThenBy(a => a.Transaction.HaulierCode);
                    }
                    break;
                case "date":
                default:
                    if (model.SortDirection == "desc") {
                        data = data.OrderByDescending(a => a.Transaction.EventTimestamp).ThenBy(a => a.Transaction.AccountCode).ThenBy(a => a.Transaction.CollectionAddressName).ThenBy(a => a.Transaction.HaulierCode);
                    } else {
                        data = data.OrderBy(a => a.Transaction.EventTimestamp).ThenBy(a => a.Transaction.AccountCode).ThenBy(a => a.Transaction.CollectionAddressName).ThenBy(a => a.Transaction.HaulierCode);
                    }
                    break;
            }

            // The first projection runs in the database and turns nulls into 0, or into 'U' for
            // units. After the page is fetched by Skip, Take and ToArray, the second Select
            // formats only those rows in memory. Quantity always gets two decimals. Cost and sell
            // values use the configured places. When an aggregate type code is present, the
            // product description is put in ProductCode instead of the code.
            ret.Data = data.Select(a => new { 
                               Id = a.Id,
                               TicketNo = a.Transaction.TicketNo,
                               HaulierCode = a.Transaction.HaulierCode,
                               HaulierRef = a.Transaction.HaulierRef,
                               AccountCode = a.Transaction.AccountCode,
                               AccountName = a.Transaction.AccountName,
							   CollectionAddressNo = a.Transaction.CollectionAddressNo, 
							   CollectionAddressName = a.Transaction.CollectionAddressName,
							   CollectionAddress1 = a.Transaction.CollectionAddress1, 
							   CollectionAddress2 = a.Transaction.CollectionAddress2, 
							   CollectionAddress3 = a.Transaction.CollectionAddress3, 
							   CollectionAddress4 = a.Transaction.CollectionAddress4, 
							   CollectionTown = a.Transaction.CollectionTown, 
							   CollectionCounty = a.Transaction.CollectionCounty, 
							   CollectionPostcode = a.Transaction.CollectionPostcode, 
                               EventTimestamp = a.Transaction.EventTimestamp,
                               NetWeight = a.Netweight ?? 0,
                               OutletCode = a.OutletCode,
                               ProductCode = a.ProductCode,
                               ProductDescription = a.ProductDescription,
                               RMCTicketId = a.Transaction.RMCTicketId,
                               Quantity = a.Quantity ?? 0,
                               UnitOfSaleCode = a.UnitOfSaleCode,
                               VehicleReg = a.Transaction.VehicleReg,
                               HaulSellPPU = a.HaulSellUnitPrice ?? 0,
                               HaulSell = a.HaulSellPrice ?? 0,
                               HaulSellUnit = (a.HaulSellUnit ?? 'U').ToString(),
                               HaulCostPPU = a.HaulBuyUnitPrice ?? 0,
                               HaulCost = a.HaulBuyPrice ?? 0,
                               HaulCostUnit = (a.HaulBuyUnit ?? 'U').ToString(),
                               AggregateTypeCode = a.RMCAggregateTypeCode
                           }).Skip(currentPage * itemsPerPage).Take(itemsPerPage).ToArray().Select(a => new UpdateHaulageCostsDataItemVM {
                               Id = a.Id,
                               TicketNo = a.TicketNo,
                               HaulierCode = a.HaulierCode,
                               HaulierRef = a.HaulierRef,
                               AccountNo = a.AccountCode,
                               AccountName = a.AccountName,
                               AddressNo = a.CollectionAddressNo, 
                               AddressName = a.CollectionAddressName,
                               AddressLine1 = a.CollectionAddress1,
                               AddressLine2 = a.CollectionAddress2,
                               AddressLine3 = a.CollectionAddress3,
                               AddressLine4 = a.CollectionAddress4,
                               AddressTown = a.CollectionTown,
                               AddressCounty = a.CollectionCounty,
                               AddressPostcode = a.CollectionPostcode,
                               EventTimestamp = a.EventTimestamp,
                               NetWeight = a.NetWeight,
                               OutletCode = a.OutletCode,
                               ProductCode = !string.IsNullOrWhiteSpace(a.AggregateTypeCode) ? a.ProductDescription : a.ProductCode,
                               Quantity = string.Format("{0:F2}", a.Quantity),
                               UnitOfSaleCode = a.UnitOfSaleCode,
                               VehicleRegistration = a.VehicleReg,
                               HaulSellPPU = FormatWithDecimalSetting(a.HaulSellPPU),
                               HaulSell = FormatWithDecimalSetting(a.HaulSell),
                               HaulSellUnit= a.HaulSellUnit,
                               HaulCostPPU = FormatWithDecimalSetting(a.HaulCostPPU),
                               HaulCost = FormatWithDecimalSetting(a.HaulCost),
                               HaulCostUnit= a.HaulCostUnit
                           }).ToArray();
            return ret;
        }

        /// <summary>
        /// Reads the decimal places from config on every call and builds a fixed-point format
        /// string. With 3 places, 12.5 becomes "12.500". Because it reads config directly, it
        /// always matches the DecimalPlacesCalc placed on the filter model.
        /// </summary>
        private string FormatWithDecimalSetting(decimal value)
        {
            string format = "{0:F" + AppConfig.Value.Transaction.DecimalPlacesAgainstCalcs.ToString() +"}";
            return string.Format(format, value);
        }

        /// <summary>
        /// Looks the row up by id and does nothing if no row matches. The grid's strings are parsed
        /// with fallbacks: quantity and costs default to 0 and the cost unit to 'U'. Only quantity,
        /// haul cost fields and the haulier are written; sell values in the item are not used.
        /// </summary>
        public void UpdateItem(UpdateHaulageCostsDataItemVM item, int decimalPlaces, ResourceManager logsRes, string user, ZalroniaDataContext dc) {
            var row = dc.TransactionItems.FirstOrDefault(a => a.Id == item.Id);

            if (row != null) {
                // Quantity is stored as parsed, without the rounding applied to the costs below.
                row.Quantity = item.Quantity.ToDefaultedDecimal(0);

                // Costs are rounded half away from zero to decimalPlaces. With 2 places, 1.005
                // becomes 1.01, where banker's rounding would give 1.00.
                row.HaulBuyUnitPrice = Math.Round(item.HaulCostPPU.ToDefaultedDecimal(0), decimalPlaces, MidpointRounding.AwayFromZero);
                row.HaulBuyPrice = Math.Round(item.HaulCost.ToDefaultedDecimal(0), decimalPlaces, MidpointRounding.AwayFromZero);
                row.HaulBuyUnit = item.HaulCostUnit.ToDefaultedChar('U');

                if (row.Transaction != null) {
                    // The haulier fields change only when the submitted code differs from the
                    // stored one.
                    if (item.HaulierCode != row.Transaction.HaulierCode) {
                        if (!string.IsNullOrWhiteSpace(item.HaulierCode)) {
                            // Only a supplier that is not deleted can be assigned. If the
                            // non-blank code matches none, the existing haulier is left as it was
                            // and no error is raised.
                            var haulier = dc.Suppliers.Where(a => a.Code == item.HaulierCode && a.Deleted == false)
                                .Select(a => new { a.Id, a.Code, a.Name, a.Internal, a.SupplierSelfBill })
                                .FirstOrDefault();
                            if (haulier != null) {
                                row.Transaction.HaulierId = haulier.Id;
                                row.Transaction.HaulierCode = haulier.Code;
                                row.Transaction.HaulierName = haulier.Name;
                                row.Transaction.HaulierInternal = haulier.Internal;
                                // A null self-bill flag on the supplier is stored as false.
                                row.Transaction.HaulierSelfBilled = haulier.SupplierSelfBill ?? false;
                            }
                        }
                        else 
                        {
                            // A blank code clears every haulier field on the transaction and
                            // resets both flags to false.
                            row.Transaction.HaulierId = null;
                            row.Transaction.HaulierCode = null;
                            row.Transaction.HaulierName = null;
                            row.Transaction.HaulierInternal = false;
                            row.Transaction.HaulierSelfBilled = false;
                        }
                    }
                }

                // Runs after every change to the row and its transaction, but before LastModified
                // and LastModifiedBy are set.
                LogHelper.LogAllTableChanges(row.Id, LogTableType.TransactionItem, logsRes, dc);
                row.LastModified = DateTime.Now;
                row.LastModifiedBy = user;
            }
        }
    }
}
