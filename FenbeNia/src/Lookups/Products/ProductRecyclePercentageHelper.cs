/*
 * Reads, searches, saves and soft-deletes dated recycle and energy-recovery percentage rows for
 * products, using the ZalroniaDataContext passed into every method. Get_RecyclePercentage picks
 * the row whose date range covers an event day. Get_ProductRecyclePercentages builds a query that
 * callers can narrow further or enumerate. Edit forms round-trip through CreateUpdateParam, whose
 * fields are all strings: Get_CreateUpdateParam_ById formats a stored row into it, and
 * CreateUpdate converts it back, saves, then logs the changed columns. Deletion only sets the
 * Deleted flag, and the lookups that take an id do not skip flagged rows.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Lookups.Products
{
    public class ProductRecyclePercentageHelper
    {
        /// <summary>
        /// Returns the row with this id whether or not it is soft-deleted, or null when no row has
        /// it.
        /// </summary>
        public static ProductRecyclePercentage Get_ById(int id, ZalroniaDataContext dc)
        {
            return dc.ProductRecyclePercentages.FirstOrDefault(x => x.Id == id);
        }

        public class ProductRecyclePercentageReturn
        {
            public decimal RecyclePercentage { get; set; }
            public decimal EnergyRecoveryPercentage { get; set; }
        }
        /// <summary>
        /// Matches non-deleted rows for the product whose StartDate and EndDate both include the
        /// event's calendar day, since .Date drops the time of day. When ranges overlap, the
        /// earliest StartDate wins, then the earliest EndDate. For example, rows starting on day 1
        /// and day 5 that both cover an event on day 6 yield the day-1 row. Returns null when
        /// nothing matches, which GetProductDiversionPercentages treats as a cue to use the
        /// product's own percentages.
        /// </summary>
        public static ProductRecyclePercentageReturn Get_RecyclePercentage(int productId, DateTime eventTimestamp, ZalroniaDataContext dc)
        {
            ProductRecyclePercentage p = dc.ProductRecyclePercentages.Where(x => x.Deleted == false && x.ProductId == productId && eventTimestamp.Date >= x.StartDate && eventTimestamp.Date <= x.EndDate).OrderBy(x => x.StartDate).ThenBy(x => x.EndDate).FirstOrDefault();
            if (p != null)
            {
                return new ProductRecyclePercentageReturn { RecyclePercentage = p.RecyclePercentage, EnergyRecoveryPercentage = p.EnergyRecoveryPercentage };
            }
            return null;
        }

        /// <summary>
        /// Dates and percentages travel as text and are converted with ToNullDateTime and
        /// ToDefaultedDecimal in CreateUpdate. A null Id, or one with no row, makes CreateUpdate
        /// insert.
        /// </summary>
        public class CreateUpdateParam
        {
            public int? Id { get; set; }
            public string ProductCode { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public string RecyclePercentage { get; set; }
            public string EnergyRecoveryPercentage { get; set; }
        }
        public static CreateUpdateParam Get_CreateUpdateParam_ById(int id, ZalroniaDataContext dc)
        {
            ProductRecyclePercentage p = ProductRecyclePercentageHelper.Get_ById(id, dc);
            if (p != null)
            {
                // Dates use ToShortDateString, so they follow the current culture, and become
                // empty strings when null. Percentages keep two decimals, e.g. 12.5 becomes 12.50
                // with the culture's decimal separator.
                CreateUpdateParam c = new CreateUpdateParam()
                {
                    Id = p.Id,
                    ProductCode = p.Product.Code,
                    StartDate = p.StartDate.HasValue ? p.StartDate.Value.ToShortDateString() : "",
                    EndDate = p.EndDate.HasValue ? p.EndDate.Value.ToShortDateString() : "",
                    RecyclePercentage = p.RecyclePercentage.ToString("0.00"),
                    EnergyRecoveryPercentage = p.EnergyRecoveryPercentage.ToString("0.00")
                };

                return c;
            }
            // An unknown id yields an empty object with a null Id rather than null, so passing it
            // back to CreateUpdate inserts a new row.
            return new CreateUpdateParam();
        }

        public class SearchParam
        {
            public int? Id { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public int? ProductId { get; set; }
            public string ProductCode { get; set; }
        }
        /// <summary>
        /// Builds but does not run the query: each filter is appended with Where, so nothing
        /// reaches the database until the caller enumerates the result.
        /// </summary>
        public static IQueryable<ProductRecyclePercentage> Get_ProductRecyclePercentages(SearchParam param, ZalroniaDataContext dc)
        {
            IQueryable<ProductRecyclePercentage> rtn = dc.ProductRecyclePercentages.Where(x => x.Deleted == false);
            if (!string.IsNullOrWhiteSpace(param.FromDate))
            {
                DateTime? fromDate = param.FromDate.ToNullDateTime();
                // Both date bounds test EndDate, so FromDate and ToDate bracket when a row ends.
                // If conversion yields null, the condition is false for every row and the result
                // is empty rather than unfiltered.
                rtn = rtn.Where(x => fromDate != null ? x.EndDate >= fromDate : false);
            }
            if (!string.IsNullOrWhiteSpace(param.ToDate))
            {
                DateTime? toDate = param.ToDate.ToNullDateTime();
                rtn = rtn.Where(x => toDate != null ? x.EndDate <= toDate : false);
            }

            // An explicit ProductId takes priority over ProductCode; the code is resolved through
            // ProductHelper only when no id was given.
            if (param.ProductId != null || !string.IsNullOrWhiteSpace(param.ProductCode))
            {
                int? productId = param.ProductId;
                if (productId == null)
                {
                    productId = ProductHelper.GetProductIdFromCode(param.ProductCode, dc);
                }

                // When a product was asked for but its code resolves to no id, the false branch
                // returns no rows instead of every product's rows.
                rtn = rtn.Where(x => productId != null ? x.ProductId == productId : false);
            }

            return rtn;
        }

        public static void CreateUpdate(CreateUpdateParam param, string updateLogText, string user, ZalroniaDataContext dc)
        {
            ProductRecyclePercentage p = null;
            if (param.Id != null)
            {
                p = dc.ProductRecyclePercentages.FirstOrDefault(x => x.Id == param.Id);
            }
            var isUpdate = false;
            var columnLog = "";
            // New rows get only creation stamps; the column log stays empty on insert because
            // every comparison below is guarded by isUpdate.
            if (p == null)
            {
                p = new ProductRecyclePercentage()
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };

                dc.ProductRecyclePercentages.InsertOnSubmit(p);
            }
            else
            {
                isUpdate = true;
                // Saving an existing row clears Deleted, so editing a soft-deleted row restores
                // it.
                p.Deleted = false;
                p.LastModified = DateTime.Now;
                p.LastModifiedBy = user;
            }
            #region check updates

            var prod = ProductHelper.GetProductFromCode(param.ProductCode, dc);
            // Each old value is compared before it is overwritten; moving an assignment above its
            // comparison would drop that change from the log. Product is compared by entity
            // reference.
            if (isUpdate && p.Product != prod)
            {
                columnLog += string.Format(" {0} to {1},", p.Product != null ? p.Product.Code : "", param.ProductCode);
            }

            p.Product = prod;

            if (isUpdate && p.StartDate != param.StartDate.ToNullDateTime())
            {
                columnLog += string.Format(" start date {0} to {1},", p.StartDate != null ? p.StartDate.Value.ToShortDateString() : "", param.StartDate);
            }
            p.StartDate = param.StartDate.ToNullDateTime();

            if (isUpdate && p.EndDate != param.EndDate.ToNullDateTime())
            {
                columnLog += string.Format(" end date {0} to {1},", p.EndDate != null ? p.EndDate.Value.ToShortDateString() : "", param.EndDate);
            }
            p.EndDate = param.EndDate.ToNullDateTime();

            if (isUpdate && p.RecyclePercentage != param.RecyclePercentage.ToDefaultedDecimal())
            {
                columnLog += string.Format("recycle percentage {0} to {1}", p.RecyclePercentage, param.RecyclePercentage.ToDefaultedDecimal());
            }
            p.RecyclePercentage = param.RecyclePercentage.ToDefaultedDecimal();

            if (isUpdate && p.EnergyRecoveryPercentage != param.EnergyRecoveryPercentage.ToDefaultedDecimal())
            {
                columnLog += string.Format("energy recovery percentage {0} to {1}", p.EnergyRecoveryPercentage, param.EnergyRecoveryPercentage.ToDefaultedDecimal());
            }
            p.EnergyRecoveryPercentage = param.EnergyRecoveryPercentage.ToDefaultedDecimal();
            #endregion

            // Changes are saved before logging, so the p.ProductId written to the log matches the
            // saved product.
            dc.SubmitChanges();

            #region log

            // Only updates that changed at least one column are logged; inserts and unchanged
            // saves write nothing.
            if (!string.IsNullOrWhiteSpace(columnLog))
            {
                LogAction action = LogAction.Update;
                string log = updateLogText + columnLog;
                LogHelper.Log(action, log, null, null, Convert.ToString(p.ProductId), LogType.ProductEco, dc);
            }
            #endregion
        }

        /// <summary>
        /// Soft-deletes by setting Deleted and stamping the modifier. deleteLog is a format string
        /// that receives the product code, start date and end date as {0}, {1} and {2}. Returns an
        /// empty string on success and deleteFail when no row has the id, so callers test for an
        /// empty result.
        /// </summary>
        public static string Delete(int id, string deleteLog, string deleteFail, string username, ZalroniaDataContext dc)
        {
            var product = dc.ProductRecyclePercentages.FirstOrDefault(x => x.Id == id);
            if (product != null)
            {
                product.Deleted = true;
                product.LastModified = DateTime.Now;
                product.LastModifiedBy = username;
                dc.SubmitChanges();

                LogHelper.Log(LogAction.Delete, string.Format(deleteLog, product.Product != null ? product.Product.Code : "", product.StartDate.HasValue ? product.StartDate.Value.ToShortDateString() : "", product.EndDate.HasValue ? product.EndDate.Value.ToShortDateString() : ""), null, null, Convert.ToString(product.ProductId), LogType.ProductEco, dc);
                return "";
            }
            else
            {
                return deleteFail;
            }
        }
    }
}
