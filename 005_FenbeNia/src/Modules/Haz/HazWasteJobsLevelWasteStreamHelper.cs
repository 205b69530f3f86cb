using System;
using System.Linq;
using System.Data.Linq;
using FenbeNia.Models.Modules.Haz;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class HazWasteJobsLevelWasteStreamHelper
    {
        public static void AddOffShoreItem(JobLevelWasteStreamVM model, string username, ZalroniaDataContext dc)
        {
            // With no offshore details nothing is inserted and no error is raised.
            if (model.InputOffShoreDetails != null)
            {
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

                dc.HazJobWasteStreamOffShores.InsertOnSubmit(offShore);
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns false and saves nothing when no job item matches model.Id.
        /// </summary>
        public static bool UpdateJobLevelWasteStream(JobLevelWasteStreamVM model, string username, ZalroniaDataContext dc)
        {
            HazJobItem result = dc.HazJobItems.Where(a => a.Id == model.Id).FirstOrDefault();

            if (result != null)
            {
                // Every field below is overwritten from the model, so a value left unset in the
                // model replaces the stored one.
                result.DisposalRate = model.DisposalRate;
                result.DisposalSiteId = OutletHelper.cq_GetOutletId_ByCode(model.DisposalSite, dc);
                result.Margin = model.Margin;
                result.Maximum = model.Maximum;
                result.MaxTypeUnitOfSaleId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.MaxTypeUnitOfSale, dc);
                result.Minimum = model.Minimum;
                result.MinTypeUnitOfSaleId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.MinTypeUnitOfSale, dc);
                result.Price = model.ProductPrice;
                result.Qty = model.Qty;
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

                return true;
            }

            return false;
        }
    }
}
