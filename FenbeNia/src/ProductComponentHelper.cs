/*
 * Records and reads ProductComponent rows that attach a component, with a unit of sale and a
 * value, to a skip order or a skip job. Rows are soft-deleted through their Deleted flag, and
 * every query here filters that flag out, so removed rows stop counting toward totals and lookups.
 * Each method that adds or removes a row submits its own change on the shared data context at
 * once, so callers need no separate save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class ProductComponentHelper
    {
        public static string AddComponentToOrder(long skipOrderId
                                                , int? productComponentId
                                                , int? unitId
                                                , decimal? valueOf
                                                , string user
                                                , ZalroniaDataContext dc)
        {
            // Sums ValueOf over all live rows of this order with the same unit, whatever their
            // component; with no matching rows the nullable sum can be null, which the check below
            // treats as zero.
            decimal? totalOfAdded = dc.ProductComponents.Where(a => a.Deleted == false
                                                                 && a.SkipOrderId == skipOrderId
                                                                 && a.UnitOfSaleId == unitId).Select(a => a.ValueOf).Sum();
            // Null values count as zero and the limit is inclusive: with 60 and 30 already
            // present, adding 10 gives 100 and passes, while adding 15 gives 105 and returns the
            // message.
            if ((totalOfAdded == null ? 0 : totalOfAdded.Value) + (valueOf == null ? 0 : valueOf.Value) > 100)
            {
                return "Value exceds 100 check, item not added";
            }
            else
            {
                // An existing live row for the same component, unit and order is left as it is,
                // with its old value, and the method still returns the empty success string.
                ProductComponent productComponent = dc.ProductComponents.FirstOrDefault(a => a.ProductComponentId == productComponentId
                                                                                           && a.UnitOfSaleId == unitId
                                                                                           && a.SkipOrderId == skipOrderId
                                                                                           && a.Deleted == false);
                if (productComponent == null)
                {
                    productComponent = new ProductComponent
                    {
                        SkipOrderId = skipOrderId,
                        ProductComponentId = productComponentId,
                        UnitOfSaleId = unitId,
                        Created = DateTime.Now,
                        CreatedBy = user,
                        ValueOf = valueOf
                    };
                    dc.ProductComponents.InsertOnSubmit(productComponent);
                    dc.SubmitChanges();
                }
                return "";
            }
        }
        /// <summary>
        /// Plain holder of display text; ValueOf here is a string, not the decimal stored on
        /// ProductComponent.
        /// </summary>
        public class JobProductComponent
        {
            public string Product { get; set; }
            public string Unit { get; set; }
            public string ValueOf { get; set; }
        }
        public static List<ProductComponent> GetComponentsForSkipOrder(long? orderId
                                                           , ZalroniaDataContext dc)
        {
            return dc.ProductComponents.Where(pc => pc.Deleted == false && pc.SkipOrderId == orderId).ToList();
        }

        public static string[] GetProductCodesWhereComponentIsUsed(int productComponentId
                                                    , ZalroniaDataContext dc)
        {
            // Rows without a ProductId are skipped because they have no Product whose Code can be
            // read; a product using the component in several live rows appears once per row.
            return dc.ProductComponents.Where(a => a.Deleted == false && a.ProductComponentId == productComponentId && a.ProductId != null).Select(a => a.Product.Code).ToArray();
        }

        public static bool ProductIsComponent(int productComponentId
                                            , ZalroniaDataContext dc)
        {
            // Uses the same filter as GetProductCodesWhereComponentIsUsed, so it is true exactly
            // when that method would return a non-empty array.
            return dc.ProductComponents.Any(x => x.Deleted == false && x.ProductComponentId == productComponentId && x.ProductId != null);
        }

        public static void AddComponentToJob(long skipJobId
                                                , int? productComponentId
                                                , int? unitId
                                                , decimal? valueOf
                                                , string user
                                                , ZalroniaDataContext dc)
        {
            // Same duplicate check as for orders but keyed on the job, with no check of the summed
            // values against 100; an existing row is kept unchanged.
            ProductComponent productComponent = dc.ProductComponents.FirstOrDefault(a => a.ProductComponentId == productComponentId
                                                                                       && a.UnitOfSaleId == unitId
                                                                                       && a.SkipJobId == skipJobId
                                                                                       && a.Deleted == false);
            if (productComponent == null)
            {
                productComponent = new ProductComponent
                {
                    SkipJobId = skipJobId,
                    ProductComponentId = productComponentId,
                    UnitOfSaleId = unitId,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    ValueOf = valueOf
                };
                dc.ProductComponents.InsertOnSubmit(productComponent);
                dc.SubmitChanges();
            }
        }
        public static void RemoveComponentFromOrder(long skipOrderId,
                                                    int productComponentId,
                                                    string user,
                                                    ZalroniaDataContext dc)
        {
            // The row is found by its own Id among live rows; a missing or already deleted row
            // leaves everything unchanged and nothing is submitted.
            ProductComponent productComponent = dc.ProductComponents.FirstOrDefault(a => a.Id == productComponentId && a.Deleted == false);
            if (productComponent != null)
            {
                productComponent.Deleted = true;
                productComponent.LastModified = DateTime.Now;
                productComponent.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }
    }
}
