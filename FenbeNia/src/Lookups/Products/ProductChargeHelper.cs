/*
 * Reads, saves and soft-deletes product charges, the rows that attach a charge product, unit of
 * sale and prices to a parent product. CreateUpdateProductCharge takes a parameter object and
 * either loads the row by Id or inserts a new one. It then copies every editable field onto the
 * row, submits, and writes an audit log entry. DeleteProductCharge flags the row Deleted instead
 * of removing it. Both methods look up the parent and charge product codes first, only to put them
 * into the log text, and all work goes through the caller's data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Lookups.Products
{
    /// <summary>
    /// Helper class for ProductCharge
    /// </summary>
    public class ProductChargeHelper
    {
        /// <summary>
        /// Get the Product Charge by its integer id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static ProductCharge GetProductChargeById(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                // Soft-deleted charges are not filtered out, so a charge removed by
                // DeleteProductCharge can still be returned here.
                return dc.ProductCharges.FirstOrDefault(a => a.Id == id);
            }
            return null;
        }

        /// <summary>
        /// Get a list of product charges, for a given product
        /// </summary>
        /// <param name="parentProductId">This is the parent or main product e.g FRY01</param>
        /// <param name="forSkips">When you want charges for skips</param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static List<ProductCharge> GetProductCharges(int parentProductId, bool? forSkips, ZalroniaDataContext dc)
        {
            var charges = dc.ProductCharges.Where(a => a.Deleted == false && a.ParentProductId == parentProductId);
            // A null forSkips keeps both skip and non-skip charges; true or false keeps only the
            // matching ones.
            if (forSkips.HasValue)
            {
                charges = charges.Where(a => a.UseInSkips == forSkips);
            }
            // Sorted by the charge product code and then the unit of sale code, as part of the
            // query that ToList runs.
            charges = charges.OrderBy(a => a.Product1.Code).ThenBy(a => a.UnitOfSale.Code);
            return charges.ToList();
        }

        /// <summary>
        /// Creates/Updates Product Charges
        /// </summary>
        /// <param name="param">a collection of properties for the product charge</param>
        /// <param name="user">User adding/updating</param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static int? CreateUpdateProductCharge(CreateUpdateProductChargeParam param, System.Resources.ResourceManager globalRes, string user, ZalroniaDataContext dc)
        {
            try
            {
                var isNew = false;
                // These codes are read before any change is made and are used only in the log
                // messages below.
                string parentProductCode = ProductHelper.cq_GetProductCode_ById(param.ParentProductId, dc);
                string productCode = ProductHelper.cq_GetProductCode_ById(param.ProductId, dc);
                ProductCharge productCharge;
                if (param.Id.HasValue)
                {
                    #region Update
                    productCharge = dc.ProductCharges.FirstOrDefault(a => a.Id == param.Id);

                    // An Id that matches no row returns null with nothing saved, the same result
                    // the catch block gives for an exception.
                    if (productCharge == null)
                    {
                        LogHelper.LogErrorTo4Net(string.Format("ProductChargeHelper.CreateUpdateProductCharge() error: Update attempted for Id {0} but record not found", param.Id));
                        return null;
                    }

                    productCharge.LastModified = DateTime.Now;
                    productCharge.LastModifiedBy = user;
                    #endregion
                }
                else
                {
                    #region New
                    isNew = true;
                    // ParentProductId is set only on creation; an update never moves a charge to
                    // another parent.
                    productCharge = new ProductCharge
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        ParentProductId = param.ParentProductId,
                    };
                    // InsertOnSubmit only queues the row; it is written by SubmitChanges below.
                    dc.ProductCharges.InsertOnSubmit(productCharge);
                    #endregion
                }

                /* The following can be updated for either a new or existing charge */
                productCharge.Deleted = false;
                // Deleted is set to false on both paths, so saving over a soft-deleted charge
                // restores it.
                productCharge.ChargeProductId = param.ProductId;
                productCharge.UnitOfSaleId = param.UnitOfSaleId;
                productCharge.OutletId = param.OutletId;                
                productCharge.Date = param.Date;
                productCharge.Reference1 = param.Reference1;
                productCharge.CustomerOrderNo = param.CustomerOrderNo;
                productCharge.Quantity = param.Quantity;
                productCharge.PricePerUnit = param.PPU;
                productCharge.CHPricePerUnit = param.CHPPU;
                // BuyOrSell is turned into a single character, with 'S' passed as the default.
                productCharge.BuyOrSell = param.BuyOrSell.ToDefaultedChar('S');
                productCharge.IsDefaultSelected = param.IsDefaultSelected;
                productCharge.DoPriceLookup = param.DoPriceLookup;
                productCharge.UseInSkips = param.UseInSkips;

                /* Log major table changes for existing records */
                if (param.Id.HasValue)
                    LogHelper.LogAllTableChanges(productCharge.Id, LogTableType.productCharge, globalRes, dc);

                // For existing records the table-change log runs before this call, while the
                // assignments above are still unsaved in the data context; for a new row the
                // creation log follows this call so it can record the saved Id.
                dc.SubmitChanges();

                if (isNew)
                    LogHelper.Log(LogAction.NewDataEntry, string.Format("Product Charge created id {0}: Parent {1}, charge {2}", productCharge.Id, parentProductCode, productCode),
                        null, null, productCharge.Id.ToString(), LogType.productCharge, dc);
                else
                    LogHelper.Log(LogAction.ModifyDataEntry, string.Format("Product Charge updated id {0}: Parent {1}, charge {2}", productCharge.Id, parentProductCode, productCode),
                        null, null, productCharge.Id.ToString(), LogType.productCharge, dc);

                // Returns the saved Id for both new and updated charges.
                return productCharge.Id;
            }
            catch(Exception ex)
            {
                // Any exception is logged with its stack trace and turned into a null result.
                LogHelper.LogErrorTo4Net(string.Format("ProductChargeHelper.CreateUpdateProductCharge() error: Product Charge Id {0}, {1}\r\n{2}", param.Id, ex.Message, ex.StackTrace));
                return null;
            }
        }

        /// <summary>
        /// Delete a product charge
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dc"></param>
        public static void DeleteProductCharge(int id, string user, ZalroniaDataContext dc)
        {
            // An unknown id does nothing and logs nothing.
            var productCharge = dc.ProductCharges.FirstOrDefault(a => a.Id == id);
            if (productCharge != null)
            {
                string parentProductCode = ProductHelper.cq_GetProductCode_ById(productCharge.ParentProductId, dc);
                string productCode = ProductHelper.cq_GetProductCode_ById(productCharge.ChargeProductId, dc);

                // Soft delete: the row stays, flagged Deleted, which GetProductCharges then skips.
                productCharge.Deleted = true;
                productCharge.LastModified = DateTime.Now;
                productCharge.LastModifiedBy = user;

                // The delete is logged only after SubmitChanges returns; an exception there goes
                // unlogged and propagates to the caller, since this method has no catch.
                dc.SubmitChanges();
                LogHelper.Log(LogAction.DeleteDataEntry, string.Format("Product Charge deleted id {0}: Parent {1}, charge {2}", productCharge.Id, parentProductCode, productCode),
                        null, null, productCharge.Id.ToString(), LogType.productCharge, dc);
            }
        }

        /// <summary>
        /// Input for CreateUpdateProductCharge; a null Id means create, and a value means update
        /// that row.
        /// </summary>
        public class CreateUpdateProductChargeParam
        {
            public int? Id { get; set; }
            public int ParentProductId { get; set; }
            public int ProductId { get; set; }
            public int UnitOfSaleId { get; set; }
            public int? OutletId { get; set; }
            public DateTime? Date { get; set; }
            public string Reference1 { get; set; }
            public string CustomerOrderNo { get; set; }
            public decimal Quantity { get; set; }
            public decimal PPU { get; set; }
            /// <summary>
            /// Nullable, unlike PPU, and copied unchanged to CHPricePerUnit.
            /// </summary>
            public decimal? CHPPU { get; set; }
            public string BuyOrSell { get; set; }
            public bool IsDefaultSelected { get; set; }
            public bool DoPriceLookup { get; set; }
            public bool UseInSkips { get; set; }
        }
    }
}
