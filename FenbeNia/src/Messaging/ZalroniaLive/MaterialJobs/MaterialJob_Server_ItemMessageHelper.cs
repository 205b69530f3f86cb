/*
 * Builds a server-side material job item message from a database job item by copying its
 * identifiers, product flags, quantities and prices. It also resolves a VAT code and rate for the
 * item. A single static method reads the item's related records and leaves a field unset wherever
 * the related record is null. The VAT rate is looked up for the vehicle schedule's date when a
 * schedule exists, otherwise for the job's date.
 */
namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Server_ItemMessageHelper
    {
        public static FenbeNia.Messaging.ZalroniaLive.MaterialJobs.MaterialJob_Server_Item CreateMaterialJobItemData(Zalronia.DataBase.MaterialJob Job, Zalronia.DataBase.MaterialJobItem JobItem, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            // Fallback recalc percentage, used only when the item's product has no percentage of
            // its own.
            int recalcPercentage = 5;
                    
            MaterialJob_Server_Item miItem = new MaterialJob_Server_Item();
            miItem.MaterialJobItemId = JobItem.Id;
            miItem.CreatedBy = JobItem.CreatedBy;
            miItem.CreatedDateTime = JobItem.Created;

            if (JobItem.EWCCode != null)
            {
                miItem.EwcCode = JobItem.EWCCode.Code;
                miItem.EwcDescription = JobItem.EWCCode.Description;
                miItem.EWCCodeId = JobItem.EWCCode.Id;
            }

            // Order number as text, or an empty string when there is no order item or its order
            // value is null.
            miItem.ItemOrderNumber = JobItem.MaterialOrderItem != null && JobItem.MaterialOrderItem.Order.HasValue ? JobItem.MaterialOrderItem.Order.ToString() : "" ;
            // A missing job id becomes -1.
            miItem.MaterialJobId = JobItem.MaterialJobId ?? -1;

            miItem.PricePerUnit = JobItem.UnitPrice;
                            
            if (JobItem.Product != null)
            {
                // The product's own percentage wins. For example, a product with no value gets 5.
                miItem.RecalcPercentage = JobItem.Product.HandheldPriceUpdatePercenatge.HasValue ? JobItem.Product.HandheldPriceUpdatePercenatge : recalcPercentage;
                
                miItem.Product = JobItem.Product.Code;
                miItem.ProductDescription = JobItem.Product.Description;
                miItem.IsAWasteType = JobItem.Product.WasteType;
                miItem.IsAggregate = JobItem.Product.Aggregate;
                miItem.IsComponent = JobItem.Product.Container;
                miItem.IsBulkyItem = JobItem.Product.BulkyItem;
                miItem.ProductId = JobItem.Product.Id;
            }                    
            else
            {
                // Without a product, the waste and aggregate flags are null while the component
                // and bulky flags are false.
                miItem.IsAWasteType = null;
                miItem.IsAggregate = null; 
                miItem.IsComponent = false;
                miItem.IsBulkyItem = false;                        
                miItem.ProductId = null;
            }

            // A null quantity becomes 0.
            miItem.Quantity = JobItem.Qty.HasValue ? JobItem.Qty.Value : 0;
            miItem.PriceTotal = JobItem.Total;

            if (JobItem.UnitOfSale != null)
            {
                miItem.UnitOfSaleCode = JobItem.UnitOfSale.Code;
                miItem.UnitOfSaleDescription = JobItem.UnitOfSale.Description;   
            }

            miItem.PriceVat = JobItem.Vatt;
            miItem.NettPrice = JobItem.Nett;

            // The VAT code is taken from the item first, then from the order's address, then from
            // the product; the first non-empty code wins.
            string vatCode = JobItem.VATCode != null ? JobItem.VATCode.Code : "" ;

            if (string.IsNullOrEmpty(vatCode))
            {
                vatCode = JobItem.MaterialJob.MaterialOrder.Address != null ? JobItem.MaterialJob.MaterialOrder.Address.VATCode != null ? JobItem.MaterialJob.MaterialOrder.Address.VATCode.Code : "" : "";
            }

            if (string.IsNullOrEmpty(vatCode))
            {
                vatCode = JobItem.Product != null ? JobItem.Product.VATCode != null ? JobItem.Product.VATCode.Code : "" : "";
            }

            // Only the date part is passed, so the time of day does not affect the rate lookup.
            miItem.VatRate = FinanceHelper.GetVatRate(null, vatCode, JobItem.MaterialJob.VehicleSchedule != null ? JobItem.MaterialJob.VehicleSchedule.Date.Value.Date : JobItem.MaterialJob.Date.Value.Date, dc );
                        
            return miItem;
        }    
    }
}
