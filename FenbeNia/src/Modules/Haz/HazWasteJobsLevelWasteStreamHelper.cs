/*
 * Reads and writes the job-level waste stream lines of a skip job through a LINQ to SQL data
 * context that the caller passes in. AddOffShoreItem inserts one offshore line from the model's
 * offshore details, UpdateJobLevelWasteStream copies edited model values onto an existing haz job
 * item, and GetAllHazJobDetailsBySkipJobId builds view models from the stored items. On the way
 * in, codes held by the model go through lookup helpers to become ids; on the way out, ids are
 * turned back into codes and descriptions. Both write methods call SubmitChanges themselves, so
 * they also save anything else already pending on the same context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using FenbeNia.Models.Modules.Haz;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    /// <summary>
    /// Holds only static methods and no fields, so all state lives in the data context each call is
    /// given.
    /// </summary>
    public class HazWasteJobsLevelWasteStreamHelper
    {
        /// <summary>
        /// The skip job and product come from the top level of the model, while amount, container,
        /// delivery note, ticket and unit come from its offshore details.
        /// </summary>
        public static void AddOffShoreItem(JobLevelWasteStreamVM model, string username, ZalroniaDataContext dc)
        {
            // With no offshore details nothing is inserted and no error is raised.
            if (model.InputOffShoreDetails != null)
            {
                // Created and LastModified each read the clock separately, so the two stamps can
                // differ slightly.
                HazJobWasteStreamOffShore offShore = new HazJobWasteStreamOffShore
                {
                    Amount = model.InputOffShoreDetails.Amount,
                    SkipJobId = model.SkipJobId,
                    LastModified = DateTime.Now,
                    LastModifiedBy = username,
                    Created = DateTime.Now,
                    CreatedBy = username,
                    ContainerTypeId = model.InputOffShoreDetails.ContainerTypeId,
                    DeliveryNote = model.InputOffShoreDetails.DeliveryNote,
                    ProductId = model.ProductId,
                    TicketNo = model.InputOffShoreDetails.TicketNo,
                    UnitOfMeasurementId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.InputOffShoreDetails.UnitOfMeasurementCode, dc)
                };

                // InsertOnSubmit only queues the row; it reaches the database when SubmitChanges
                // runs on the next line.
                dc.HazJobWasteStreamOffShores.InsertOnSubmit(offShore);
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns false and saves nothing when no job item matches model.Id.
        /// </summary>
        public static bool UpdateJobLevelWasteStream(JobLevelWasteStreamVM model, string username, ZalroniaDataContext dc)
        {
            // The query has no ordering, so if more than one row had this Id, which one is taken
            // would not be fixed.
            HazJobItem result = dc.HazJobItems.Where(a => a.Id == model.Id).FirstOrDefault();

            if (result != null)
            {
                // Every field below is overwritten from the model, so a value left unset in the
                // model replaces the stored one.
                result.DisposalRate = model.DisposalRate;
                // The model carries the disposal site as a code, and it is stored as the id that
                // the outlet lookup returns for that code.
                result.DisposalSiteId = OutletHelper.cq_GetOutletId_ByCode(model.DisposalSite, dc);
                result.Margin = model.Margin;
                result.Maximum = model.Maximum;
                // Minimum, maximum and haulage units are stored by id looked up from code, which
                // is the reverse of how the read method turns these ids back into codes.
                result.MaxTypeUnitOfSaleId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.MaxTypeUnitOfSale, dc);
                result.Minimum = model.Minimum;
                result.MinTypeUnitOfSaleId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.MinTypeUnitOfSale, dc);
                result.Price = model.ProductPrice;
                result.Qty = model.Qty;
                // Tax, VAT and treatment method follow the same code-to-id pattern through their
                // own helpers.
                result.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(model.TaxCode, dc);
                result.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode(model.VATCode, dc);
                result.TotalCost = model.TotalCost;
                result.TotalPrice = model.TotalPrice;

                result.HaulageBuy = model.HaulageBuy;
                result.HaulageBuyUnitOfSaleId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.HaulageBuyUnitOfSale, dc);
                result.HaulageSell = model.HaulageSell;
                result.HaulageSellUnitOfSaleId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.HaulageSellUnitOfSale, dc);
                result.GrossWeight = model.GrossWeight;
                result.NetWeight = model.NetWeight;
                result.TareWeight = model.TareWeight;
                result.Accepted = model.Accepted;
                // Selected is taken from the model's ToUpdate flag.
                result.Selected = model.ToUpdate;
                // Every save with the flag set stamps the current time again, so the stored date
                // is the latest save with the flag on; saving with it off clears the date.
                result.SampleReceived = model.SampleReceived ? DateTime.Now : (DateTime?)null;
                result.Reason = model.Reason;
                result.TreatmentMethodId = WasteOperationHelper.GetWasteOperationIdFromCode(model.TreatmentMethodCode, dc);

                // The unit of sale is taken as an id straight from the model, while the other
                // units below are looked up by code.
                result.UnitOfSaleId = model.UnitId;

                // SubmitChanges saves every pending change tracked by this context, not only this
                // item.
                dc.SubmitChanges();

                // Returns true whenever the item is found, even if no stored value actually
                // changed.
                return true;
            }

            return false;
        }

        /// <summary>
        /// The live waste stream lines of a skip job (its haz job items), in entry order, each
        /// with its order item's product, outlet (and the outlet's location and activity), EWC
        /// code, units, tax and VAT codes and treatment method. productId 0 takes every product,
        /// another only that product's lines.
        /// </summary>
        public static List<JobLevelWasteStreamVM> GetAllHazJobDetailsBySkipJobId(long skipJobId, int productId, string username, ZalroniaDataContext dc)
        {
            // With productId 0 items without an order item are kept; with any other value such
            // items are dropped, since a.HazOrderItem must be non-null to match. Deleted items are
            // always left out.
            var items = dc.HazJobItems
                .Where(a => a.Deleted == false && a.SkipJobId == skipJobId && (productId == 0 || (a.HazOrderItem != null && a.HazOrderItem.ProductId == productId)))
                .OrderBy(a => a.Id)
                .ToList();

            // Gathers all five unit ids of every item, drops nulls and duplicates, so a single
            // query fetches every unit needed. Example: two items both on unit 3 and one with
            // maximum unit 7 give the list {3, 7}.
            var unitIds = items.SelectMany(a => new[] { a.UnitOfSaleId, a.MinTypeUnitOfSaleId, a.MaxTypeUnitOfSaleId, a.HaulageBuyUnitOfSaleId, a.HaulageSellUnitOfSaleId })
                .Where(a => a.HasValue).Select(a => a.Value).Distinct().ToList();
            // The id list is sent as a Contains filter, and the result is keyed by Id for lookups
            // in the loop.
            var units = dc.UnitOfSales.Where(a => unitIds.Contains(a.Id)).ToDictionary(a => a.Id);
            // Yields null for a null id or for an id whose unit was not loaded, so callers below
            // test for null before reading Code.
            Func<int?, UnitOfSale> unit = id => id.HasValue && units.ContainsKey(id.Value) ? units[id.Value] : null;

            var result = new List<JobLevelWasteStreamVM>();
            foreach (var item in items)
            {
                // Order item, product and outlet come from navigation properties, so any of them
                // can be null and each use is guarded.
                var orderItem = item.HazOrderItem;
                var product = orderItem != null ? orderItem.Product : null;
                var outlet = orderItem != null ? orderItem.Outlet : null;
                // Disposal site and tax code are looked up here, item by item, rather than in the
                // batched unit query above.
                var disposalSite = item.DisposalSiteId.HasValue ? dc.Outlets.FirstOrDefault(a => a.Id == item.DisposalSiteId) : null;
                var taxCode = item.TaxCodeId.HasValue ? dc.TaxCodes.FirstOrDefault(a => a.Id == item.TaxCodeId) : null;
                // Falls back to the order item's unit when the item has no unit or its unit was
                // not loaded. Because the update method writes model.UnitId straight back, saving
                // such a model stores the order item's unit on the item.
                var unitOfSale = unit(item.UnitOfSaleId) ?? (orderItem != null ? orderItem.UnitOfSale : null);

                // Missing references become 0 or an empty string rather than null, except the
                // nullable ids and the two info objects. The item's own product description wins
                // over the product's. SampleReceived keeps only whether a date exists, not the
                // date, and ToUpdate carries the Selected flag that the update method writes back.
                result.Add(new JobLevelWasteStreamVM
                {
                    Id = item.Id,
                    SkipJobId = item.SkipJobId,
                    HazOrderId = orderItem != null ? orderItem.OrderId.GetValueOrDefault() : 0,
                    OrderItemId = item.HazOrderItemId,
                    ProductId = product != null ? product.Id : (int?)null,
                    ProductCode = product != null ? product.Code : "",
                    ProductDescription = !string.IsNullOrEmpty(item.ProductDescription) ? item.ProductDescription : (product != null ? product.Description : ""),
                    ProductInfo = product == null ? null : new ProductInfo
                    {
                        ProductCapacity = product.Capacity,
                        SingleInvoiceType = product.SingleInvoiceType,
                        ProductType = product.ProductType
                    },
                    UnitId = unitOfSale != null ? unitOfSale.Id : 0,
                    UnitCode = unitOfSale != null ? unitOfSale.Code : "",
                    UnitDesc = unitOfSale != null ? unitOfSale.Description : "",
                    Accepted = item.Accepted.GetValueOrDefault(),
                    ToUpdate = item.Selected.GetValueOrDefault(),
                    Reason = item.Reason,
                    DisposalSiteId = item.DisposalSiteId,
                    DisposalSite = disposalSite != null ? disposalSite.Code : "",
                    DisposalSiteName = disposalSite != null ? disposalSite.Name : "",
                    Qty = item.Qty,
                    RequestedQty = item.RequestedQty,
                    GrossWeight = item.GrossWeight,
                    NetWeight = item.NetWeight,
                    TareWeight = item.TareWeight,
                    SampleReceived = item.SampleReceived.HasValue,
                    Analysis1 = item.Analysis1,
                    Analysis2 = item.Analysis2,
                    Analysis3 = item.Analysis3,
                    ProductPrice = item.Price,
                    TotalPrice = item.TotalPrice,
                    DisposalRate = item.DisposalRate,
                    HaulageBuy = item.HaulageBuy,
                    HaulageBuyUnitOfSale = unit(item.HaulageBuyUnitOfSaleId) != null ? unit(item.HaulageBuyUnitOfSaleId).Code : "",
                    HaulageSell = item.HaulageSell,
                    HaulageSellUnitOfSale = unit(item.HaulageSellUnitOfSaleId) != null ? unit(item.HaulageSellUnitOfSaleId).Code : "",
                    TotalCost = item.TotalCost,
                    Margin = item.Margin,
                    Minimum = item.Minimum,
                    MinTypeUnitOfSaleId = item.MinTypeUnitOfSaleId,
                    MinTypeUnitOfSale = unit(item.MinTypeUnitOfSaleId) != null ? unit(item.MinTypeUnitOfSaleId).Code : "",
                    Maximum = item.Maximum,
                    MaxTypeUnitOfSaleId = item.MaxTypeUnitOfSaleId,
                    MaxTypeUnitOfSale = unit(item.MaxTypeUnitOfSaleId) != null ? unit(item.MaxTypeUnitOfSaleId).Code : "",
                    TaxCodeId = item.TaxCodeId,
                    TaxCode = taxCode != null ? taxCode.Code : "",
                    TaxCodeDesc = taxCode != null ? taxCode.Description : "",
                    VATCodeId = item.VATCodeId,
                    VATCode = item.VATCode != null ? item.VATCode.Code : "",
                    VATCodeDesc = item.VATCode != null ? item.VATCode.Description : "",
                    TreatmentMethodCode = item.WasteOperationCode != null ? item.WasteOperationCode.Code : "",
                    TreatmentMethodDes = item.WasteOperationCode != null ? item.WasteOperationCode.Description : "",
                    OutletId = outlet != null ? outlet.Id : 0,
                    OutletCode = outlet != null ? outlet.Code : "",
                    OutletDesc = outlet != null ? outlet.Name : "",
                    OutletInfo = outlet == null ? null : new OutletInfo
                    {
                        LocationId = outlet.LocationId,
                        LocationCode = outlet.Location != null ? outlet.Location.Code : "",
                        LocationDescription = outlet.Location != null ? outlet.Location.Description : "",
                        ActivityId = outlet.ActivityId,
                        ActivityCode = outlet.ActivityCode != null ? outlet.ActivityCode.Code : "",
                        ActivityDescription = outlet.ActivityCode != null ? outlet.ActivityCode.Description : ""
                    },
                    EWCId = orderItem != null ? orderItem.EWCId : null,
                    EWCCode = orderItem != null && orderItem.EWCCode != null ? orderItem.EWCCode.Code : "",
                    EWCDesc = orderItem != null && orderItem.EWCCode != null ? orderItem.EWCCode.Description : ""
                });
            }

            // With no matching items this is an empty list, never null.
            return result;
        }
    }
}
