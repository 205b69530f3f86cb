/*
 * Looks up and maintains ProductType rows through the supplied ZalroniaDataContext, mapping
 * between codes, ids and descriptions. Lookups by code skip rows flagged Deleted, while lookups by
 * id do not. The create-or-update methods call SubmitChanges themselves, so each call commits on
 * its own. GetProductTypeIdFromCodeOrCreate falls back to the code-only upsert when no trimmed
 * code matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;


namespace FenbeNia
{
    public class ProductTypeHelper
    {
        /// <summary>
        /// Matches the code exactly, without trimming, against non-deleted rows. On a miss it
        /// inserts a new row stamped with the creating user and time. Either way the code is copied
        /// into the description and the modification stamps are refreshed before the submit.
        /// </summary>
        public static int? CreateUpdateProductType(string value, string user, ZalroniaDataContext dc)
        {
            ProductType productType = dc.ProductTypes.Where(x => x.Code == value && x.Deleted == false).FirstOrDefault();

            if (productType == null)
            {
                productType = new ProductType { Code = value, Created = DateTime.Now, CreatedBy = user };
                dc.ProductTypes.InsertOnSubmit(productType);
            }

            productType.Description = value;
            productType.LastModifiedUser = user;
            productType.LastModified = DateTime.Now;

            dc.SubmitChanges();

            return productType.Id;
        }

        /// <summary>
        /// Splits on commas and resolves each piece through GetProductTypeIdFromCode, which trims
        /// it. Blank pieces and pieces matching no live code are dropped, but duplicates stay, so
        /// "A, ,B,A" yields the ids of A, B and A when both exist.
        /// </summary>
        public static List<int> GetProductGroupIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> ids = new List<int>();

            string[] gs = value.Split(new char[] { ',' });

            foreach(string g in gs)
            {
                int? id = ProductTypeHelper.GetProductTypeIdFromCode(g, dc);

                if(id.HasValue)
                {
                    ids.Add(id.Value);
                }
            }

            return ids;
        }

        /// <summary>
        /// Same upsert as the overload above, except that the description comes from descr instead
        /// of being copied from the code.
        /// </summary>
        public static int? CreateUpdateProductType(string value, string descr,  string user, ZalroniaDataContext dc)
        {
            ProductType productType = dc.ProductTypes.Where(x => x.Code == value && x.Deleted == false).FirstOrDefault();

            if (productType == null)
            {
                productType = new ProductType { Code = value, Description = descr, Created = DateTime.Now, CreatedBy = user};
                dc.ProductTypes.InsertOnSubmit(productType);
            }

            productType.Description = descr;
            productType.LastModifiedUser = user;
            productType.LastModified = DateTime.Now;

            dc.SubmitChanges();

            return productType.Id;
        }

        /// <summary>
        /// There is no Deleted filter here, so a deleted row's description is still returned, and a
        /// null id matches no row.
        /// </summary>
        public static string GetProductTypeDescFromId(int? id, ZalroniaDataContext dc)
        {
            return Convert.ToString(dc.ProductTypes.Where(pt => pt.Id == id).Select(pt => pt.Description).FirstOrDefault());

        }

        public static string GetProductTypeCodeFromId(int? id, ZalroniaDataContext dc)
        {
            return Convert.ToString(dc.ProductTypes.Where(pt => pt.Id == id).Select(pt => pt.Code).FirstOrDefault());
        }

        public static int? GetProductTypeIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                ProductType productType = dc.ProductTypes
                  .Where(a => a.Code.Trim() == value.Trim() && a.Deleted == false)
                  .FirstOrDefault();

                if (productType != null)
                {
                    return productType.Id;
                }
                else
                {
                    return null;
                }

            }
            else
            {
                return null;
            }
        }

        public static int? GetProductTypeIdFromCodeOrCreate(string value, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                ProductType productType = dc.ProductTypes
                  .Where(a => a.Code.Trim() == value.Trim() && a.Deleted == false)
                  .FirstOrDefault();

                if (productType != null)
                {
                    return productType.Id;
                }
                else
                {
                    // The untrimmed value is passed on and that overload matches exactly, so for "
                    // AB " the new row keeps the spaces in its code.
                    return CreateUpdateProductType(value, user, dc);
                }

            }
            else
            {
                return null;
            }
        }
    }
}
