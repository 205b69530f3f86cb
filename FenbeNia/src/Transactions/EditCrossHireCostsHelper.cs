/*
 * Loads one transaction item, with fields from its parent transaction, into a view model for
 * editing cross hire costs, and writes the two cross hire prices back. GetEditCrossHireCostsVM
 * runs a single projected query and turns most money and quantity values into display strings, but
 * keeps the two cross hire prices as rounded numbers because they are the only editable values.
 * Save finds the item again by the model's TransactionItemId, sets those two prices, logs table
 * changes, stamps the last-modified details and submits. Both methods work only through the data
 * context passed in.
 */
using System;
using System.Linq;
using System.Web;
using System.Resources;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Models.Transactions;
using Core = Zalronia.Core;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Holds no state; the caller owns the data context and its unit of work for both methods.
    /// </summary>
    public class EditCrossHireCostsHelper
    {
        /// <summary>
        /// Gets the Edit Cross Hire Costs ViewModel for the ID of the TransactionItem
        /// </summary>
        /// <param name="id">The ID of the TransactionItem</param>
        /// <param name="decimalPlaces">the number of decimal places list prices are displayed to</param>
        /// <param name="dc">The ZalroniaDataBase data context</param>
        /// <returns>the Edit Cross Hire Costs ViewModel for the ID of the TransactionItem</returns>
        public static EditCrossHireCostsVM GetEditCrossHireCostsVM(long id, int decimalPlaces, ZalroniaDataContext dc)
        {
            var model = new EditCrossHireCostsVM();
            // The id is set before the lookup, so a model returned for a missing item still
            // carries the requested id while every other field keeps its default.
            model.TransactionItemId = id;

            var query = dc.TransactionItems.Where(a => a.Id == id);

            // The anonymous projection fetches only the columns needed, including the parent
            // Transaction's fields, in one query; SingleOrDefault yields null when no row matches
            // and throws if more than one does.
            var queryResult = query.Select(a => new
            {
                a.Transaction.TicketNo,
                a.Transaction.AccountCode,
                a.Transaction.CollectionAddressName,
                a.Transaction.CollectionAddress1,
                a.Transaction.CollectionAddress2,
                a.Transaction.CollectionAddress3,
                a.Transaction.CollectionAddress4,
                a.Transaction.CollectionCounty,
                a.Transaction.CollectionPostcode,
                a.Transaction.OriginalTicketNo,
                a.Transaction.EventTypeId,
                a.EventItemTypeId,
                a.Transaction.EventTimestamp,
                a.ProductCode,
                a.ProductDescription,
                a.OutletCode,
                a.Outlet,
                a.UnitOfSaleCode,
                a.UnitOfSaleDescription,
                a.ContainedInProductCode,
                a.ContainedInProductDescription,
                a.ZoneCode,
                a.ZoneDescription,
                a.ActivityCode,
                a.Transaction.SupplierFromName,
                a.Transaction.HaulierName,
                a.CHUnitPrice,
                a.CHBuyPrice,
                a.Quantity,
                a.ProductPrice,
                a.ProductPriceBuyOrSell,
                a.TotalProductPrice,
                a.HaulBuyUnitPrice,
                a.HaulBuyUnit,
                a.HaulBuyPrice,
                a.HaulSellUnitPrice,
                a.HaulSellUnit,
                a.HaulSellPrice,
                a.UnitPrice,
                a.UnitPriceOverride,
                a.TotalPrice,
                a.VatRate,
                a.Tax,
                a.TaxLiable,
                a.CompanyCode,
                a.CHQuantity
            }).SingleOrDefault();

            // With no matching item, the model is returned holding only its id.
            if (queryResult != null)
            {
                model.TicketNo = queryResult.TicketNo;
                model.AccountNo = queryResult.AccountCode;
                model.AddressString = AddressHelper.GetAddressStringFromAddressDetails(queryResult.CollectionAddressName, queryResult.CollectionAddress1,
                    queryResult.CollectionAddress2, queryResult.CollectionAddress3,queryResult.CollectionAddress4, queryResult.CollectionCounty, queryResult.CollectionPostcode);

                model.OriginalTicketNo = queryResult.OriginalTicketNo;
                // The stored ids are cast to the enums without a range check, so the text is
                // whatever the helpers return for that value.
                model.EventType = TransactionReportHelper.GetTextTransactionType((Core.Transaction.EventType)queryResult.EventTypeId);
                model.EventItemType = TransactionReportHelper.GetTextTransactionItemType((Core.Transaction.ItemType)queryResult.EventItemTypeId);
                // A missing timestamp shows as an empty string; ToShortDateString follows the
                // current culture.
                model.Date = queryResult.EventTimestamp.HasValue ? queryResult.EventTimestamp.Value.ToShortDateString() : "";
                model.ProductCode = queryResult.ProductCode;
                model.ProductDescription = queryResult.ProductDescription;
                model.OutletCode = queryResult.OutletCode;
                model.OutletName = queryResult.Outlet;
                model.UnitCode = queryResult.UnitOfSaleCode;
                model.UnitDescription = queryResult.UnitOfSaleDescription;
                model.ContainerCode = queryResult.ContainedInProductCode;
                model.ContainerDescription = queryResult.ContainedInProductDescription;
                model.ZoneCode = queryResult.ZoneCode;
                model.ZoneDescription = queryResult.ZoneDescription;
                model.ActivityCode = queryResult.ActivityCode;
                model.SupplierName = queryResult.SupplierFromName;
                model.HaulierName = queryResult.HaulierName;

                // Null prices become 0, then are rounded to decimalPlaces, e.g. 12.3456 with 2
                // gives 12.35; a negative decimalPlaces makes Math.Round throw.
                model.CHUnitPrice = Math.Round(queryResult.CHUnitPrice ?? 0, decimalPlaces);
                model.CHBuyPrice = Math.Round(queryResult.CHBuyPrice ?? 0, decimalPlaces);

                // N2 and C2 use the current culture's separators and currency symbol, and
                // string.Format renders a null argument as an empty string.
                model.Quantity = string.Format("{0:N2}", queryResult.Quantity);
                model.ProductPrice = string.Format("{0:C2}", queryResult.ProductPrice);
                model.ProductPriceBuyOrSell = queryResult.ProductPriceBuyOrSell.ToDefaultedString("S");
                model.TotalProductPrice = string.Format("{0:C2}", queryResult.TotalProductPrice);
                model.HaulCostUnitPrice = string.Format("{0:C2}", queryResult.HaulBuyUnitPrice);
                model.HaulCostUnit = queryResult.HaulBuyUnit.ToDefaultedString("U");
                model.TotalHaulCost = string.Format("{0:C2}", queryResult.HaulBuyPrice);
                model.HaulSellUnitPrice = string.Format("{0:C2}", queryResult.HaulSellUnitPrice);
                model.HaulSellUnit = queryResult.HaulSellUnit.ToDefaultedString("U");
                model.TotalHaulSell = string.Format("{0:C2}", queryResult.HaulSellPrice);
                model.UnitPrice = string.Format("{0:C2}", queryResult.UnitPrice);
                model.UnitPriceOverride = string.Format("{0:C2}", queryResult.UnitPriceOverride);
                model.Net = string.Format("{0:C2}", queryResult.TotalPrice);
                model.VATRate = string.Format("{0:N2}", queryResult.VatRate);
                model.Tax = string.Format("{0:C2}", queryResult.Tax);
                model.TaxLiable = string.Format("{0:C2}", queryResult.TaxLiable);
                model.CompanyCode = queryResult.CompanyCode;
                // An unset cross hire quantity falls back to the ordinary quantity, e.g.
                // CHQuantity null and Quantity 5 gives "5.00".
                model.CHQuantity = string.Format("{0:N2}", queryResult.CHQuantity ?? queryResult.Quantity);
            }

            return model;
        }
        
        /// <summary>
        /// Saves the Cross Hire Costs 
        /// </summary>
        /// <param name="model">The model containing the values to save</param>
        /// <param name="global">the global resource manager - used for product names and logging</param>
        /// <param name="user">The user saving the changes</param>
        /// <param name="dc">The ZalroniaDataBase data context</param>
        public static void Save(EditCrossHireCostsVM model, ResourceManager global, string user, ZalroniaDataContext dc)
        {
            // A missing item makes Save return quietly, with nothing written and no error.
            var TransactionItem = dc.TransactionItems.SingleOrDefault(a => a.Id == model.TransactionItemId);
            if (TransactionItem != null)
            {
                // The posted prices are stored as given; no rounding to decimalPlaces happens
                // here.
                TransactionItem.CHUnitPrice = model.CHUnitPrice;
                TransactionItem.CHBuyPrice = model.CHBuyPrice;
                // Logging runs after the new prices are set and before SubmitChanges, while the
                // price changes are still pending in dc; the last-modified fields are set after
                // it.
                LogHelper.LogAllTableChanges(TransactionItem.Id, Core.LogTableType.TransactionItem, global, dc);

                // DateTime.Now records local server time, not UTC.
                TransactionItem.LastModified = DateTime.Now;
                TransactionItem.LastModifiedBy = user;

                // One SubmitChanges writes the prices and the last-modified stamp together.
                dc.SubmitChanges();
            }
        }
    }
}
