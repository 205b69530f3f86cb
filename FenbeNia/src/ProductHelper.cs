/*
 * Provides lookups and maintenance for products over a LINQ to SQL data context. Nearly every
 * static method takes the caller's ZalroniaDataContext, queries dc.Products by code, id or
 * description, and returns an entity, a single field, or a fallback such as "", null, 0 or false.
 * Most lookups consider only live rows (Deleted == false), but several id-based ones also return
 * soft-deleted products. Cached compiled queries back the hottest code and id lookups. The create
 * helpers insert or update rows, call SubmitChanges on the given context and may then push the
 * product to the web portal. Small nested classes carry filter, lookup and defaults data back to
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Zalronia.DataBase;
using FenbeNia.External.WebPortal;
using FenbeNia.Messaging;
using FenbeNia.External;
using FenbeNia.Lookups;
using Zalronia.Core.Settings;
using Zalronia.Core.SmartWaste;

namespace FenbeNia
{
    public class ProductHelper
    {
        #region Compiled Queries
        /// <summary>
        /// Built once in a static field and reused with whatever context is passed in, so the query
        /// expression is not rebuilt per call. It finds the id of a live product with exactly this
        /// code. The int? cast wraps the scalar result, so "no match" can arrive as 0 rather than
        /// null; GetProductIdFromCode folds both into null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> GetCompiledProductIdFromCode
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string value)
                => (int?)(from i in dc.Products where i.Deleted == false && i.Code == value select i.Id).FirstOrDefault());

        /// <summary>
        /// Returns the description of a live product by id. It returns null when the id is unknown
        /// or the product is soft-deleted, so callers can get null even when they pass a real id.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, string> GetCompiledProductDescriptionFromId
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, int value)
                => (from i in dc.Products where i.Deleted == false && i.Id == value select i.Description).FirstOrDefault());

        /// <summary>
        /// Returns the code of a live product by id, or null when none matches. GetProductCode
        /// relies on this, so ids of soft-deleted products come back as null there too.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, string> GetCompiledProductCodeFromId
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, int value)
                => (from i in dc.Products where i.Deleted == false && i.Id == value select i.Code).FirstOrDefault());

        /// <summary>
        /// Returns the whole live Product entity for an exact code. When several live rows share a
        /// code, FirstOrDefault takes whichever the database returns first, because no ordering is
        /// applied.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, Product> cq_getProduct_ByCode
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string pCode)
                => (from x in dc.Products where x.Code == pCode && x.Deleted == false select x).FirstOrDefault());

        /// <summary>
        /// Unlike the code-based queries, this has no Deleted filter, so a soft-deleted product is
        /// still returned for its id.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, Product> cq_getProduct_ById
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, int pId)
                => (from x in dc.Products where x.Id == pId select x).FirstOrDefault());

        /// <summary>
        /// Same filter as GetCompiledProductIdFromCode. Its wrapper, cq_GetProductId_ByCode, passes
        /// the result straight through without mapping 0 to null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> cq_getProductId_ByCode
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string pCode)
                => (int?)(from x in dc.Products where x.Code == pCode && x.Deleted == false select x.Id).FirstOrDefault());

        /// <summary>
        /// Matches on exact description among live products. Descriptions are not unique in any
        /// query here, so with duplicates the first row returned by the database wins.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> cq_getProductId_ByDescription
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string pDesc)
                => (int?)(from x in dc.Products where x.Description == pDesc && x.Deleted == false select x.Id).FirstOrDefault());

        /// <summary>
        /// Looks up a live product by its ExternalRef3 value, returning the full entity or null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, Product> cq_getProduct_ByExtRef3
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string extRef3)
                => (from x in dc.Products where x.ExternalRef3 == extRef3 && x.Deleted == false select x).FirstOrDefault());

        /// <summary>
        /// Returns the code by id without a Deleted filter. For a soft-deleted product this differs
        /// from GetCompiledProductCodeFromId, which returns null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, string> cq_getProductCode_ById
            = System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, int pId)
                => (from x in dc.Products where x.Id == pId select x.Code).FirstOrDefault());

        #endregion
        #region Lookup Helpers
        /// <summary>
        /// Row shape for filter lists. Id is carried as a string, and CodeDesc joins code and
        /// description with " - ". For example, Code "SK8" and Description "8yd skip" give "SK8 -
        /// 8yd skip".
        /// </summary>
        public class ProductsFilterReturn
        {
            public string Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string CodeDesc { get; set; }
        }
        /// <summary>
        /// Chooses the product set by the type string: "material" gets its own filter, while "skip"
        /// and any other value, including null, fall through to the skip filter. Both branches
        /// order by code and then by description, and return a fully materialised list.
        /// </summary>
        public static List<ProductsFilterReturn> GetForFilter(string type, ZalroniaDataContext dc)
        {
            switch (type)
            {
                // Material list: live, non-container products whose activity code exists and is
                // neither "k" nor "b", compared after lower-casing. Products with no activity code
                // are excluded.
                case "material":
                    return dc.Products
                            .Where(p =>
                                p.Deleted == false &&
                                p.Container == false &&
                                (p.ActivityCode != null &&
                                (p.ActivityCode.Code.ToLower() != "k" && p.ActivityCode.Code.ToLower() != "b"))
                                )
                                .Select(p => new ProductsFilterReturn
                                {
                                    Id = p.Id.ToString(),
                                    Code = p.Code,
                                    Description = p.Description,
                                    CodeDesc = p.Code + " - " + p.Description
                                })
                                .OrderBy(p => p.Code).ThenBy(p => p.Description)
                                .ToList();
                case "skip":
                default:
                    // Missing or unparsable settings default to false through CastAsBool's second
                    // argument, which selects the narrower skip list.
                    bool showSkipPopProductAll = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsshowallproductspop", dc), false);
                    // With the setting on, every live product that is neither a waste type nor a
                    // product component is listed. With it off, a product must be a container or a
                    // non-container with activity "p", its activity must be k, p or b, and it must
                    // not be a waste type. For example, a container with activity "K" passes, a
                    // non-container with "K" fails, and a non-container with "P" passes.
                    return dc.Products
                            .Where(p =>
                                p.Deleted == false &&
                                (showSkipPopProductAll
                                    ? (p.WasteType == false && p.ProductComponent == false)
                                    : ((p.Container == true ||
                                        (p.Container == false && p.ActivityCode != null && p.ActivityCode.Code.ToLower() == "p")) &&
                                       (p.ActivityCode != null && (
                                            p.ActivityCode.Code.ToLower() == "k" ||
                                            p.ActivityCode.Code.ToLower() == "p" ||
                                            p.ActivityCode.Code.ToLower() == "b"
                                        )) &&
                                       p.WasteType == false))
                                )
                                .Select(p => new ProductsFilterReturn
                                {
                                    Id = p.Id.ToString(),
                                    Code = p.Code,
                                    Description = p.Description,
                                    CodeDesc = p.Code + " - " + p.Description
                                })
                                .OrderBy(p => p.Code).ThenBy(p => p.Description)
                                .ToList();
            }
        }
        #endregion
        #region Create Only Helpers
        /// <summary>
        /// Seeds the excluded-product list used by SetIfExcludedProduct. It runs only when the
        /// table has no rows at all.
        /// </summary>
        internal static void InsertExludedProducts(ZalroniaDataContext dc)
        {
            // Count() covers every row, including soft-deleted ones. If even one row exists,
            // nothing is added, so codes missing from an existing list are not back-filled.
            if (dc.ExcludedProducts.Count() == 0)
            {
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "DOC", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "LFT", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "LFD", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "INVSURCH", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "NINVSURCH", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "SINVSURCH", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "RENT", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "PAPER", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "SPAPER", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "NPAPER", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "ECC", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "ECCF", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "ECCN", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "ECCNF", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "ECCS", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "ECCSF", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "SCWRC", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "BX10", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "BX40", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "BX80", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "BX240", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "30L PEDAL", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "Lockable 240Ltr bin", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "60L SLIM JIM", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "KTC", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "WASTOIL", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "BBGS", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "BX120", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "660ltr bin", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "10ltr caddy", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "80l ROLL", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "10ltr liner", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "40l ROLL", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "60L PEDAL", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "120l ROLL", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "240L ROLL", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "Bin Wash", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "8oz Hot Cup", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "Lockable 240Ltr bin", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                dc.ExcludedProducts.InsertOnSubmit(new ExcludedProduct { ProductCode = "SJ LID", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                // All queued inserts are written in one SubmitChanges, so a failure there leaves
                // none of the seed rows saved.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Upserts a product by code and returns its id. Description is always overwritten. Every
        /// other optional field is changed only when a non-empty value is passed, so passing ""
        /// keeps what the row already holds. The lookups for the related ids come from the other
        /// helpers, and their results are stored as returned.
        /// </summary>
        public static int? CreateUpdateProductBasic(string code, string description, string ewcCode, string activityCode, string productTypeCode, string vatCode, string taxCode, string ABPCategory, string user, ZalroniaDataContext dc)
        {
            // Only live rows are matched, so a code that exists only as a soft-deleted product
            // leads to a new row rather than reviving the old one.
            Product pri = dc.Products.Where(x => x.Deleted == false && x.Code == code).FirstOrDefault();

            if (pri == null)
            {
                pri = new Product { Code = code, Created = DateTime.Now };
                // Queued only. The row is not written until the SubmitChanges below, which also
                // assigns the new Id read at the end.
                dc.Products.InsertOnSubmit(pri);
            }

            pri.Description = description;
            if (!string.IsNullOrEmpty(ewcCode))
                pri.EWCCodeId = EWCHelper.GetEWCIdFromCode(ewcCode, dc);
            if (!string.IsNullOrEmpty(activityCode))
                pri.ActivityCodeId = ActivityCodeHelper.GetActivityCodeIdFromCode(activityCode, dc);
            if (!string.IsNullOrEmpty(productTypeCode))
                pri.ProductTypeId = ProductTypeHelper.GetProductTypeIdFromCode(productTypeCode, dc);
            if (!string.IsNullOrEmpty(vatCode))
                pri.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode(vatCode, dc);
            if (!string.IsNullOrEmpty(taxCode))
                pri.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(taxCode, dc);
            if (!string.IsNullOrEmpty(ABPCategory))
                pri.ABPCategory = ABPCategory;

            pri.LastModified = DateTime.Now;
            pri.LastModifiedUser = user;
            dc.SubmitChanges();

            // For a newly inserted row, Id is filled in by SubmitChanges. Reading it before that
            // call would give the default value.
            return pri.Id;
        }

        /// <summary>
        /// True when at least one live ProductComponents row refers to this product id.
        /// </summary>
        public static bool ProductHasComponents(int? productId, ZalroniaDataContext dc)
        {
            return dc.ProductComponents.Where(x => x.ProductId == productId && x.Deleted == false).Any();
        }

        /// <summary>
        /// Despite its name, the code parameter is a product type code, not a product code. The
        /// inner join drops products with no product type, and live products of that type are
        /// returned ordered by description.
        /// </summary>
        public static List<BasicProductItem> ListAvailableProductsByCode(string code, ZalroniaDataContext dc)
        {
            return dc.Products
                .Join(dc.ProductTypes, p => p.ProductTypeId, t => t.Id, (p, t) => new { p, t })
                .Where(h => h.t.Code == code && h.p.Deleted == false)
                .OrderBy(h => h.p.Description)
                .Select(h => new BasicProductItem
                    {   Id = h.p.Id,
                        Code = h.p.Code,
                        Description = h.p.Description
                    }).ToList();
        }

        /// <summary>
        /// Minimal id, code and description triple returned by ListAvailableProductsByCode.
        /// </summary>
        public class BasicProductItem
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
        }
        #endregion
        #region Get Item(s)
        /// <summary>
        /// Read-only check despite its name. It returns true when a live excluded-product row has
        /// exactly this code, and nothing is written.
        /// </summary>
        public static bool SetIfExcludedProduct(string code, ZalroniaDataContext dc)
        {
            return dc.ExcludedProducts.Where(p => p.ProductCode == code && p.Deleted == false).Any();
        }
        /// <summary>
        /// Returns null for null or empty input without querying. Whitespace-only strings are still
        /// queried.
        /// </summary>
        public static Product GetProductFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
                return dc.Products.Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
            return null;
        }

        /// <summary>
        /// The projection comes first and the filter applies to the projected Code and Deleted, so
        /// only live products match. A missing code returns null.
        /// </summary>
        public static WeighbridgeProductChosen GetWeighbridgeProductChosenFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
                return dc.Products
                         .Select(x => new WeighbridgeProductChosen { 
                                                Code = x.Code,
                                                Description = x.Description,
                                                DefaultBayId = x.DefaultBayId,
                                                Deleted = x.Deleted,
                                                EWCCode = x.EWCCode,
                                                Hazardous = x.Hazardous,
                                                RMCProduct = x.RMCProduct
                                            })
                         .Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
            return null;
        }

        /// <summary>
        /// Includes soft-deleted rows. When a live row and deleted rows share a code, the one
        /// returned depends on database order, because no ordering is applied.
        /// </summary>
        public static Product GetProductFromCodeIncDeleted(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
                return dc.Products.Where(a => a.Code == value).FirstOrDefault();
            return null;
        }
        /// <summary>
        /// Blank or whitespace code, or no live product, gives false. Otherwise it returns the
        /// product's Container flag.
        /// </summary>
        public static bool IsContainer(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                var product = dc.Products.FirstOrDefault(p => p.Deleted == false && p.Code == code);
                if (product != null)
                {
                    return product.Container;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the stored ABPCategory, which can itself be null. Blank code or no live product
        /// also gives null.
        /// </summary>
        public static string GetABPCategory(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                var product = dc.Products.FirstOrDefault(p => p.Deleted == false && p.Code == code);
                if (product != null)
                {
                    return product.ABPCategory;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns live products flagged IsAdditionalWeighbridge that also have a unit of sale.
        /// Flagged products without a unit are left out.
        /// </summary>
        public static List<Product> GetForAdditionalWeighbridge(ZalroniaDataContext dc)
        {
            return dc.Products.Where(p => p.Deleted == false && p.IsAdditionalWeighbridge && p.UnitOfSale != null).ToList();
        }

        /// <summary>
        /// Same shape as IsContainer, but returns the WasteType flag, with false for a blank code
        /// or an unknown code.
        /// </summary>
        public static bool IsWasteType(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                var product = dc.Products.FirstOrDefault(p => p.Deleted == false && p.Code == code);
                if (product != null)
                {
                    return product.WasteType;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns "" rather than null both when the product is missing and when its
        /// ExtraDescription is null, so callers can concatenate the result directly.
        /// </summary>
        public static string GetExtraDescription(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null)
                    return product.ExtraDescription ?? "";
            }
            return "";
        }

        /// <summary>
        /// Returns the trimmed activity code, for example " K " becomes "K". It returns "" when the
        /// product, its activity code or the code text is missing.
        /// </summary>
        public static string GetProductActivityCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null && product.ActivityCode != null && !string.IsNullOrEmpty(product.ActivityCode.Code))
                    return product.ActivityCode.Code.Trim();
            }
            return "";
        }

        /// <summary>
        /// Id overload of the lookup above. A null id, an unknown id and a soft-deleted product all
        /// return "".
        /// </summary>
        public static string GetProductActivityCode(int? ProductId, ZalroniaDataContext dc)
        {
            if (ProductId != null)
            {
                var product = dc.Products.Where(a => a.Id == ProductId.Value && a.Deleted == false).FirstOrDefault();
                if (product != null && product.ActivityCode != null && !string.IsNullOrEmpty(product.ActivityCode.Code))
                    return product.ActivityCode.Code.Trim();
            }
            return "";
        }

        /// <summary>
        /// Returns TypeOfWaste for a live product, or null when the code is empty or unmatched. A
        /// stored null is also returned as null.
        /// </summary>
        public static int? GetProductTypeOfWaste(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null)
                    return product.TypeOfWaste;
            }
            return null;
        }

        /// <summary>
        /// Walks Product to RMCProduct to RMCAggregateType and returns the aggregate type code. It
        /// returns null when either link is missing or the id is unknown. There is no Deleted
        /// filter.
        /// </summary>
        public static string GetProductAggregateTypeCode(int productId, ZalroniaDataContext dc)
        {
            return dc.Products.Where(a => a.Id == productId && a.RMCProduct != null && a.RMCProduct.RMCAggregateType != null).Select(a => a.RMCProduct.RMCAggregateType.Code).FirstOrDefault();
        }

        /// <summary>
        /// SingleOrDefault throws if more than one row has the id. There is no Deleted filter, so
        /// soft-deleted products are returned.
        /// </summary>
        public static Product GetProductFromId(int value, ZalroniaDataContext dc)
        {
            return dc.Products.Where(a => a.Id == value).SingleOrDefault();
        }

        /// <summary>
        /// Whitespace-only input returns null without touching the database, unlike several other
        /// lookups here that check only for empty.
        /// </summary>
        public static int? GetProductIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var result = GetCompiledProductIdFromCode(dc, value);
                // Maps 0 to null, so callers see null for "not found" whichever form the compiled
                // query gives for an empty result.
                return result == 0 ? null : result;
            }
            return null;
        }

        /// <summary>
        /// Resolves a code to the id that should be used for it. When the product's RMC record
        /// names a parent, for example code "RMC-12" with ParentProductId 7, the parent id 7 is
        /// returned. Otherwise the product's own id is returned, or null when there is no live
        /// match.
        /// </summary>
        public static int? GetProductIdFromCodeWithParentCheck(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var product = dc.Products.Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
                if (product != null && product.RMCProduct != null && product.RMCProduct.ParentProductId != null)
                {
                    return product.RMCProduct.ParentProductId;
                }
                else
                {
                    return product != null ? product.Id : (int?)null;
                }
            }
            return null;
        }

        /// <summary>
        /// Entity version of the method above. When ParentProductId is set, it returns the Product
        /// reached through the RMC record's Product association. Otherwise it returns the matched
        /// live product itself, which may be null.
        /// </summary>
        public static Product GetProductFromCodeWithParentCheck(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var product = dc.Products.Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
                if (product != null && product.RMCProduct != null && product.RMCProduct.ParentProductId != null)
                {
                    return product.RMCProduct.Product;
                }
                else
                {
                    return product;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only live products flagged as ProductComponent. An ordinary product with the
        /// same code gives null.
        /// </summary>
        public static int? GetProductComponentIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var p = dc.Products.FirstOrDefault(a =>
                    a.Code == value &&
                    a.Deleted == false &&
                    a.ProductComponent == true
                    );
                if (p != null)
                    return p.Id;
            }
            return null;
        }

        /// <summary>
        /// Returns QuoteOrder by id with no Deleted filter. Both an unknown id and a null
        /// QuoteOrder give null.
        /// </summary>
        public static int? GetProductQuoteOrderFromId(int id, ZalroniaDataContext dc)
        {
            var product = dc.Products.SingleOrDefault(a => a.Id == id);
            if (product != null)
                return product.QuoteOrder;
            return null;
        }

        /// <summary>
        /// Lower-cases both sides before comparing, so "abc" finds a product coded "ABC". The match
        /// ignores case.
        /// </summary>
        public static int? GetProductIdFromCodeMatchCase(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var p = dc.Products.FirstOrDefault(a => a.Code.ToLower() == value.ToLower() && a.Deleted == false);
                if (p != null)
                    return p.Id;
            }
            return null;
        }

        /// <summary>
        /// Plain uncompiled lookup of a live product by exact code. Whitespace-only values are
        /// queried rather than rejected.
        /// </summary>
        public static int? GetProductIdFromCodeForImport(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var p = dc.Products.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (p != null)
                    return p.Id;
            }
            return null;
        }

        /// <summary>
        /// Only a live product that has an EWC code is found, so the ticket's EWC code can be
        /// checked against it.
        /// </summary>
        public static int? GetProductIdFromCodeForEWCValidityCheck(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var p = dc.Products.FirstOrDefault(a => a.Code == value && a.Deleted == false && a.EWCCode != null);
                if (p != null)
                    return p.Id;
            }
            return null;
        }

        /// <summary>
        /// Resolves each comma-separated code through GetProductIdFromCode. Unknown or deleted
        /// codes are skipped and duplicates are kept, so "A,A" can yield two equal ids. value must
        /// not be null, because Split is called on it directly.
        /// </summary>
        public static List<int> GetProductIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> ids = new List<int>();

            // Segments are not trimmed. "A, B" looks up "A" and " B", and the second is passed
            // with its leading space.
            string[] values = value.Split(',');

            foreach (var v in values)
            {
                int? id = GetProductIdFromCode(v, dc);
                if (id != null)
                {
                    ids.Add(id.Value);
                }
            }
            return ids;
        }

        /// <summary>
        /// Converts ids back to codes and keeps the input order. Ids of unknown or soft-deleted
        /// products produce no code and are skipped, so the result can be shorter than the input. A
        /// null or empty list gives an empty list.
        /// </summary>
        public static List<string> GetProductCodesFromIdList(List<int> values, ZalroniaDataContext dc)
        {
            List<string> codes = new List<string>();

            if ((values != null) && (values.Count() > 0))
            {
                foreach (var v in values)
                {
                    string code = GetProductCode(v, dc);
                    if (!string.IsNullOrEmpty(code))
                        codes.Add(code);
                }
            }

            return codes;
        }

        /// <summary>
        /// Exact description match among live products. With duplicate descriptions, the id
        /// returned depends on database order.
        /// </summary>
        public static int? GetProductIdFromDescription(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var p = dc.Products.FirstOrDefault(a => a.Description == value && a.Deleted == false);
                if (p != null)
                    return p.Id;
            }
            return null;
        }

        /// <summary>
        /// Like GetProductIdFromDescription but returns the code, using "" for a missing product or
        /// a null code.
        /// </summary>
        public static string GetProductCodeFromDescription(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var p = dc.Products.FirstOrDefault(a => a.Description == value && a.Deleted == false);
                if (p != null)
                    return p.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Returns the description of a live product by code, with "" for empty input, no match or
        /// a null description.
        /// </summary>
        public static string GetProductDescription(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var p = dc.Products.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (p != null)
                    return p.Description ?? "";
            }
            return "";
        }

        /// <summary>
        /// Passes straight to the compiled query, so an unknown or deleted id returns null rather
        /// than "".
        /// </summary>
        public static string GetProductDescriptionFromId(int value, ZalroniaDataContext dc)
        {
            return GetCompiledProductDescriptionFromId(dc, value);
        }

        /// <summary>
        /// A null id gives "", but a non-null id that matches nothing still gives null from the int
        /// overload.
        /// </summary>
        public static string GetProductDescriptionFromId(int? value, ZalroniaDataContext dc)
        {
            if (value != null)
                return GetProductDescriptionFromId(value.Value, dc);
            return "";
        }

        /// <summary>
        /// Id 0 returns "" without a query. Otherwise the cost centre code of the live product is
        /// trimmed, and a missing or empty code gives "".
        /// </summary>
        public static string GetNominalCostCode(int id, ZalroniaDataContext dc)
        {
            if (id != 0)
            {
                var nominalCostCode = dc.Products.Where(p => p.Deleted == false && p.Id == id).Select(p => p.NominalCostCentreCode).FirstOrDefault();
                if (!string.IsNullOrEmpty(nominalCostCode))
                {
                    return nominalCostCode.Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// A null id gives "". A non-null id for an unknown or soft-deleted product gives null,
        /// because the compiled query filters deleted rows.
        /// </summary>
        public static string GetProductCode(int? value, ZalroniaDataContext dc)
        {
            if (value != null)
                return GetCompiledProductCodeFromId(dc, value.Value);
            return "";
        }

        /// <summary>
        /// Returns MaxPrice for a live product, which can be null. An empty code or no match also
        /// gives null.
        /// </summary>
        public static decimal? GetProductMaxPrice(string productCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(productCode))
            {
                var product = dc.Products.Where(a => a.Code == productCode && a.Deleted == false).FirstOrDefault();
                if (product != null)
                {
                    return product.MaxPrice;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the stock fall-through product id by id, with no Deleted filter, or null when
        /// the id is unknown or the field is unset.
        /// </summary>
        public static int? GetProductStockFallThrough(int productId, ZalroniaDataContext dc)
        {
            var product = dc.Products.SingleOrDefault(a => a.Id == productId);
            if (product != null)
                return product.StockFallThroughProductId;
            return null;
        }

        /// <summary>
        /// Returns the IncluOfTax flag, with false for a null or unknown id. GetInclusiveOfTax
        /// returns true for a missing product, so the two disagree on unknown ids.
        /// </summary>
        public static bool IsTaxInclusive(int? value, ZalroniaDataContext dc)
        {
            if (value != null)
            {
                var product = dc.Products.SingleOrDefault(a => a.Id == value);
                if (product != null)
                    return product.IncluOfTax;
            }
            return false;
        }
        /// <summary>
        /// Returns the StockControl flag by id with no Deleted filter, and false for a null or
        /// unknown id.
        /// </summary>
        public static bool IsStcokControlled(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                var product = dc.Products.SingleOrDefault(a => a.Id == id);
                if (product != null)
                    return product.StockControl;
            }
            return false;
        }

        /// <summary>
        /// Returns false for no live match, and a null Recycled value is also treated as false.
        /// </summary>
        public static bool IsProductRecyclable(string code, ZalroniaDataContext dc)
        {
            var p = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
            if (p != null)
                return p.Recycled.HasValue ? p.Recycled.Value : false;
            return false;
        }
        /// <summary>
        /// True only when the activity code, trimmed and lower-cased, is exactly "f", so " F "
        /// matches. There is no Deleted filter.
        /// </summary>
        public static bool IsProductFabricated(int productId, ZalroniaDataContext dc)
        {
            var product = dc.Products.Where(a => a.Id == productId).FirstOrDefault();
            if (product != null)
            {
                if (product.ActivityCode != null && !string.IsNullOrEmpty(product.ActivityCode.Code))
                {
                    return product.ActivityCode.Code.Trim().ToLower() == "f";
                }
            }
            return false;
        }
        /// <summary>
        /// Code overload of the check above. It also has no Deleted filter, so when live and
        /// deleted rows share a code, the first returned is the one tested.
        /// </summary>
        public static bool IsProductFabricated(string code, ZalroniaDataContext dc)
        {
            var product = dc.Products.Where(a => a.Code == code).FirstOrDefault();
            if (product != null)
            {
                if (product.ActivityCode != null && !string.IsNullOrEmpty(product.ActivityCode.Code))
                {
                    return product.ActivityCode.Code.Trim().ToLower() == "f";
                }
            }
            return false;
        }

        /// <summary>
        /// A product counts as this kind only when it has an RMC record with AggregateTypeId set.
        /// The dc parameter is not read.
        /// </summary>
        public static bool IsProductRMC(Product product, ZalroniaDataContext dc)
        {
            if (product != null)
            {
                return product.RMCProduct != null && product.RMCProduct.AggregateTypeId != null ? true : false;
            }
            return false;
        }

        /// <summary>
        /// Projects the id and relies on FirstOrDefault giving 0 for no match, so 0 becomes false.
        /// Only live products are considered.
        /// </summary>
        public static bool IsProductRMCViaProductCode(string productCode, ZalroniaDataContext dc)
        {
            var product = dc.Products.Where(a => a.Code == productCode && a.Deleted == false && a.RMCProduct != null && a.RMCProduct.AggregateTypeId != null).Select(a => a.Id).FirstOrDefault();
            return product == 0 ? false : true;
        }

        /// <summary>
        /// Id version of the same test, with no Deleted filter, and again 0 is read as false.
        /// </summary>
        public static bool IsProductRMC(int id, ZalroniaDataContext dc)
        {
            var product = dc.Products.Where(a => a.Id == id && a.RMCProduct != null && a.RMCProduct.AggregateTypeId != null).Select(a => a.Id).FirstOrDefault();
            return product == 0 ? false : true;
        }

        /// <summary>
        /// Returns FixedMix from the RMC record, and false when the product or its RMC record is
        /// null.
        /// </summary>
        public static bool IsFixedRMCMix(Product product)
        {
            if (product != null && product.RMCProduct != null)
            {
                return product.RMCProduct.FixedMix;
            }
            return false;
        }

        /// <summary>
        /// Returns the linked tax code's Code, with "" when the product is missing or has no tax
        /// code.
        /// </summary>
        public static string GetProductTaxCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null && product.TaxCode != null)
                    return product.TaxCode.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Returns the VATCodeId of the product with this id, with no Deleted filter. A null id, an
        /// unknown id or an unset VAT code gives null.
        /// </summary>
        public static int? GetVatCodeId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
                return dc.Products.Where(x => x.Id == id).Select(x => x.VATCodeId).FirstOrDefault();
            return null;
        }

        /// <summary>
        /// Returns the linked EWC code's Code for a live product, and "" otherwise.
        /// </summary>
        public static string GetProductEwCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null && product.EWCCode != null)
                    return product.EWCCode.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Code-based IncluOfTax flag, with false when the code is empty or no live product
        /// matches.
        /// </summary>
        public static bool GetProductTaxInclusive(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null)
                    return product.IncluOfTax;
            }
            return false;
        }

        /// <summary>
        /// Returns the tax code only for live products that are not inclusive of tax. A
        /// tax-inclusive product gives "", the same as a missing one.
        /// </summary>
        public static string Get_TaxCodeCheckInc(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.IncluOfTax == false && a.Deleted == false).FirstOrDefault();
                if (product != null && product.TaxCode != null)
                    return product.TaxCode.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Id-based tax code lookup without a Deleted filter. SingleOrDefault throws if the id
        /// matches more than one row.
        /// </summary>
        public static string GetProductTaxCodeFromId(int id, ZalroniaDataContext dc)
        {
            var product = dc.Products.SingleOrDefault(a => a.Id == id);
            if (product != null && product.TaxCode != null)
                return product.TaxCode.Code ?? "";
            return "";
        }

        /// <summary>
        /// Returns the conversion factor, using 0 when the product is missing or Conversion is
        /// null. Callers multiplying by it get 0 in those cases.
        /// </summary>
        public static decimal GetProductConversionFromId(int id, ZalroniaDataContext dc)
        {
            var product = dc.Products.SingleOrDefault(a => a.Id == id);
            if (product != null && product.Conversion != null)
                return product.Conversion.Value;
            return 0.0M;
        }

        /// <summary>
        /// Id-based IncluOfTax with false for an unknown id, the opposite default to
        /// GetInclusiveOfTax(int).
        /// </summary>
        public static bool GetProductInclusiveOfTaxFromId(int id, ZalroniaDataContext dc)
        {
            var product = dc.Products.SingleOrDefault(a => a.Id == id);
            if (product != null)
                return product.IncluOfTax;
            return false;
        }

        /// <summary>
        /// Code-based IncluOfTax among live products, with false when none matches.
        /// </summary>
        public static bool GetProductInclusiveOfTaxFromCode(string code, ZalroniaDataContext dc)
        {
            var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
            if (product != null)
                return product.IncluOfTax;
            return false;
        }

        /// <summary>
        /// Returns the linked VAT code's Code by id, with "" when the product or its VAT code is
        /// missing.
        /// </summary>
        public static string GetProductVATCodeFromId(int id, ZalroniaDataContext dc)
        {
            var product = dc.Products.SingleOrDefault(a => a.Id == id);
            if (product != null && product.VATCode != null)
                return product.VATCode.Code ?? "";
            return "";
        }

        /// <summary>
        /// Returns VATCodeId by id, and null when the id is unknown or no VAT code is set.
        /// </summary>
        public static int? GetProductVATCodeIdFromId(int id, ZalroniaDataContext dc)
        {
            {
                return dc.Products.Where(a => a.Id == id).Select(a => a.VATCodeId).SingleOrDefault();
            }
        }

        /// <summary>
        /// Returns the code of the product's unit of sale, with "" when the product or its unit is
        /// missing.
        /// </summary>
        public static string GetProductDefaultUnit(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null && product.UnitOfSale != null)
                    return product.UnitOfSale.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Same lookup as GetProductEwCode: the EWC code of a live product, or "".
        /// </summary>
        public static string GetEWCCodeForProductCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null && product.EWCCode != null)
                    return product.EWCCode.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Id-based EWC code lookup without a Deleted filter, with "" for a null id, no product or
        /// no EWC code.
        /// </summary>
        public static string GetEWCCodeForProductId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                var product = dc.Products.SingleOrDefault(a => a.Id == id);
                if (product != null && product.EWCCode != null)
                    return product.EWCCode.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Only products with a linked EWC row are considered. A 0 result is turned into null, so
        /// no match gives null.
        /// </summary>
        public static int? GetEWCCodeIdForProductId(int? id, ZalroniaDataContext dc)
        {
            {
                int? ret = dc.Products.Where(a => a.Id == id && a.EWCCode != null).Select(a => a.EWCCodeId).FirstOrDefault();
                return ret == 0 ? null : ret;
            }
        }

        /// <summary>
        /// Returns the linked EWC description by id, with "" when anything along the chain is
        /// missing.
        /// </summary>
        public static string GetEWCDescriptionForProductId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                var product = dc.Products.FirstOrDefault(a => a.Id == id);
                if (product != null && product.EWCCode != null)
                    return product.EWCCode.Description ?? "";
            }
            return "";
        }

        /// <summary>
        /// Returns the product's own cancellation charge and falls back to a system setting
        /// whenever that charge is 0.
        /// </summary>
        public static decimal GetProductDefaultCancelCharge(string code, ZalroniaDataContext dc)
        {
            decimal cancellationCharge = 0.0M;
            if (!string.IsNullOrEmpty(code))
            {
                var prod_ii = dc.Products.FirstOrDefault(a => a.Code == code && a.Deleted == false);
                if (prod_ii != null)
                {
                    if (prod_ii.CancelCharge != null)
                    {
                        cancellationCharge = prod_ii.CancelCharge.Value;
                    }
                }
            }
            // A zero charge, whether from a missing product, a null CancelCharge or a stored 0,
            // triggers the fallback. For example, a product with CancelCharge 25 returns 25, while
            // CancelCharge 0 with the setting "40" returns 40.
            if (cancellationCharge == 0.0M)
            {
                // TryParse uses the current culture. On failure it writes 0 to the out variable,
                // so a setting such as "abc" ends in a result of 0.
                decimal.TryParse(SettingsHelper.LoadSetting("cancelledjobproductcharge", dc), out cancellationCharge);
            }
            return cancellationCharge;
        }

        /// <summary>
        /// Returns the related UnitOfSale entity, or null when the code is empty, unmatched or has
        /// no unit.
        /// </summary>
        public static UnitOfSale GetProductDefaultUnitOfSale(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null)
                    return product.UnitOfSale;
            }
            return null;
        }

        /// <summary>
        /// Returns the minimum cement content from the RMC record, or null when there is no RMC
        /// record or no live product.
        /// </summary>
        public static int? GetProductMinCementContent(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null && product.RMCProduct != null)
                    return product.RMCProduct.MinimumCemContent;
            }
            return null;
        }

        /// <summary>
        /// Returns the product's own MoisturePercent, but only for live products that have an RMC
        /// record. Other products get null.
        /// </summary>
        public static decimal? GetProductMoisturePercent(int id, ZalroniaDataContext dc)
        {
            var product = dc.Products.Where(a => a.Id == id && a.Deleted == false).FirstOrDefault();
            if (product != null && product.RMCProduct != null)
                return product.MoisturePercent;
            return null;
        }

        /// <summary>
        /// Returns the unit of sale id, with 0 both when no product matches and when the product
        /// has no unit.
        /// </summary>
        public static int GetProductDefaultUnitOfSaleID(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
                if (product != null)
                    return product.UnitOfSaleId.GetValueOrDefault();
            }
            return 0;
        }

        /// <summary>
        /// Uses substring containment, not list membership. The product's trimmed, lower-cased
        /// activity code only has to appear somewhere in activityCodes. For example, "K,P" matches
        /// products with "K" or "P". Any single letter found anywhere in the string also matches.
        /// </summary>
        public static bool IsProductActivityType(string productCode, string activityCodes, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(productCode) && !string.IsNullOrEmpty(activityCodes))
            {
                var product = dc.Products.Where(a => a.Code == productCode && a.Deleted == false).FirstOrDefault();
                if (product != null && product.ActivityCode != null && !string.IsNullOrEmpty(product.ActivityCode.Code))
                {
                    if (activityCodes.Trim().ToLower().Contains(product.ActivityCode.Code.Trim().ToLower()))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the NonFerrous flag by id with no Deleted filter, and false for a null or
        /// unknown id.
        /// </summary>
        public static bool IsProductNonFerrous(int? productId, ZalroniaDataContext dc)
        {
            if (productId != null)
            {
                var product = dc.Products.Where(a => a.Id == productId).FirstOrDefault();
                if (product != null)
                {
                    return product.NonFerrous;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the MaterialInboundSwitchType flag for a live product, with false for an empty
        /// or unknown code.
        /// </summary>
        public static bool IsProductMaterialInboundSwitchType(string productCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(productCode))
            {
                var product = dc.Products.Where(a => a.Code == productCode && a.Deleted == false).FirstOrDefault();
                if (product != null)
                {
                    return product.MaterialInboundSwitchType;
                }
            }
            return false;
        }

        /// <summary>
        /// Delegates to the full overload with no unit and no VAT code, so a newly created product
        /// gets the default VAT code.
        /// </summary>
        public static Product GetOrCreateProductFromCode(string code, string description, string user, ZalroniaDataContext dc)
        {
            return GetOrCreateProductFromCode(code, description, "", "", user, dc);
        }

        /// <summary>
        /// Returns null only when code is empty. Otherwise the existing or newly created product's
        /// id is returned.
        /// </summary>
        public static int? GetOrCreateProductIdFromCode(string code, string description, string user, ZalroniaDataContext dc)
        {
            var p = GetOrCreateProductFromCode(code, description, "", "", user, dc);
            if (p != null)
                return p.Id;
            return null;
        }

        /// <summary>
        /// Delegates with a unit but no VAT code.
        /// </summary>
        public static Product GetOrCreateProductFromCode(string code, string description, string unit, string user, ZalroniaDataContext dc)
        {
            return GetOrCreateProductFromCode(code, description, unit, "", user, dc);
        }

        /// <summary>
        /// Returns an existing live product unchanged, ignoring the description, unit and VAT
        /// arguments. Otherwise it inserts a new product, saves it, and then tries a web portal
        /// push. An empty code returns null and nothing is written.
        /// </summary>
        public static Product GetOrCreateProductFromCode(string code, string description, string unit, string vatCode, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.FirstOrDefault(a => a.Code == code && a.Deleted == false);
                if (product != null)
                    return product;

                var p = new Product
                {
                    Code = code,
                    Description = description,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    LastModified = DateTime.Now,
                    LastModifiedUser = user
                };
                
                if (!string.IsNullOrEmpty(unit))
                {
                    // The unit code is resolved through UnitOfSaleHelper, and the id it returns is
                    // stored as is.
                    p.UnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unit, dc, true);
                }

                // VAT 01 - default if nothing set
                if (!string.IsNullOrWhiteSpace(vatCode))
                {
                    p.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode(vatCode, dc);
                }
                else
                {
                    p.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode("1", dc);
                }

                // The insert is saved before the portal push, so p.Id is already assigned when
                // SendProduct reads it.
                dc.Products.InsertOnSubmit(p);
                dc.SubmitChanges();

                // Any exception from the portal push is swallowed. The product stays created and
                // is returned even when the push fails. Existing products found above are never
                // pushed.
                try
                {
                    if (AppConfig.Value.WebPortalEnabled)
                    {
                        WebPortalHelper.SendProduct(p.Id, user, dc);
                    }
                }
                catch
                {
                }

                return p;
            }
            return null;
        }

        /// <summary>
        /// Returns ProductTypeId as a string. Convert.ToString on a null int? yields "", the same
        /// as for a null id or an unknown product.
        /// </summary>
        public static string GetProducTypeStringIdFromId(int? value, ZalroniaDataContext dc)
        {
            if (value != null)
            {
                var product = dc.Products.SingleOrDefault(a => a.Id == value);
                if (product != null)
                {
                    return Convert.ToString(product.ProductTypeId);
                }
            }
            return "";
        }

        /// <summary>
        /// Turns "3, 7" into a comma-space list of codes such as "ABC, DEF". Each entry is trimmed
        /// and parsed with Convert.ToInt32, which throws a FormatException on non-numeric or empty
        /// entries such as the middle of "1,,2".
        /// </summary>
        public static string GetProductCodesFromIdString(string data, ZalroniaDataContext dc)
        {
            string returnValue = "";
            if (!string.IsNullOrEmpty(data))
            {
                string[] values = data.Split(',');

                foreach (var v in values)
                {
                    string code = GetProductCode(Convert.ToInt32(v.Trim()), dc);
                    // GetProductCode returns null for unknown or deleted ids, so those ids are
                    // dropped. A product whose code is "" is still appended, adding an extra
                    // separator.
                    if (code != null)
                    {
                        if (!string.IsNullOrEmpty(returnValue))
                        {
                            returnValue = returnValue + ", " + code;
                        }
                        else
                        {
                            returnValue = code;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Ensures a live product with this code is flagged as a waste type. An existing product is
        /// switched on and saved, and its other fields are untouched. A missing one is created with
        /// the default VAT code. Only newly created rows are pushed to the web portal.
        /// </summary>
        public static Product GetOrCreateWasteTypeFromCode(string code, string description, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var product = dc.Products.FirstOrDefault(a => a.Code == code && !a.Deleted);
                if (product != null)
                {
                    // Writes only when the flag actually changes. LastModified is not updated on
                    // this path.
                    if (!product.WasteType)
                    {
                        product.WasteType = true;
                        dc.SubmitChanges();
                    }

                    return product;
                }

                var p = new Product
                {
                    Code = code,
                    Description = description,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    LastModified = DateTime.Now,
                    LastModifiedUser = user,
                    WasteType = true    // This is the main difference from Product
                };

                // VAT 01 - default
                p.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode("1", dc);

                dc.Products.InsertOnSubmit(p);
                dc.SubmitChanges();

                // Portal errors are swallowed as in GetOrCreateProductFromCode, so the created
                // waste type is still returned.
                try
                {
                    if (AppConfig.Value.WebPortalEnabled)
                    {
                        WebPortalHelper.SendProduct(p.Id, user, dc);
                    }
                }
                catch
                {
                }

                return p;
            }
            return null;
        }

        /// <summary>
        /// Returns IncluOfTax by id, and true when no product matches. Most other tax-flag lookups
        /// here default to false.
        /// </summary>
        public static bool GetInclusiveOfTax(int productId, ZalroniaDataContext dc)
        {
            var p = dc.Products.FirstOrDefault(a => a.Id == productId);
            if (p != null)
                return p.IncluOfTax;
            return true;
        }

        /// <summary>
        /// Code-based version, again defaulting to true when no live product matches.
        /// </summary>
        public static bool GetInclusiveOfTax(string productCode, ZalroniaDataContext dc)
        {
            var p = dc.Products.FirstOrDefault(a => a.Code == productCode && a.Deleted == false);
            if (p != null)
                return p.IncluOfTax;
            return true;
        }

        /// <summary>
        /// Ensures a live product with this code is flagged as a product component. The portal is
        /// notified only when something changed: either the flag was switched on or a new row was
        /// inserted.
        /// </summary>
        public static Product GetOrCreateProductComponentFromCode(string code, string description, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                // Stays false when an existing product already has the flag, so repeated calls do
                // not push it again.
                bool sendToWebPortal = false;

                var product = dc.Products.FirstOrDefault(a => a.Code == code && !a.Deleted);
                if (product != null)
                {
                    if (!product.ProductComponent)
                    {
                        product.ProductComponent = true;
                        product.LastModified = DateTime.Now;
                        product.LastModifiedUser = user;
                        dc.SubmitChanges();
                        sendToWebPortal = true;
                    }
                }
                else
                {
                    product = new Product
                    {
                        Code = code,
                        Description = description,
                        Created = DateTime.Now,
                        CreatedBy = user,
                        ProductComponent = true     // This is the main difference from Product
                    };

                    // VAT 01 - default
                    product.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode("1", dc);

                    dc.Products.InsertOnSubmit(product);
                    dc.SubmitChanges();
                    sendToWebPortal = true;
                }

                try
                {
                    // This path gates the push on the "webportalenabled" setting read from the
                    // database, not on AppConfig as the other create helpers do. Errors are
                    // swallowed.
                    if (sendToWebPortal && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                    {
                        WebPortalHelper.SendProduct(product.Id, user, dc);
                    }
                }
                catch
                {
                }

                return product;
            }
            return null;
        }

        /// <summary>
        /// Soft-deletes by id, saves, and then notifies the web portal and the external live
        /// system. An unknown id does nothing. Unlike the create helpers, push errors here are not
        /// caught and reach the caller after the delete is already saved.
        /// </summary>
        public static void DeleteProduct(int productId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Product p = dc.Products.FirstOrDefault(a => a.Id == productId);

            if (p != null)
            {
                // The row is kept and only flagged. Code-based lookups that filter on Deleted stop
                // finding it, while id lookups without that filter still do.
                p.Deleted = true;
                p.LastModified = DateTime.Now;
                p.LastModifiedUser = user;
                dc.SubmitChanges();

                if (AppConfig.Value.WebPortalEnabled)
                {
                    WebPortalHelper.SendProduct(p.Id, user, dc);
                }

                // Runs whether or not the web portal is enabled, and uses the message context
                // passed in.
                ExternalZalroniaLiveHelper.SendProducts(p.Id, dc, mc);
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the code with the "tradecontractitemproductdefault"
        /// setting.
        /// </summary>
        public static bool IsTradeDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("tradecontractitemproductdefault", dc) == code)
                return true;
            return false;
        }

        /// <summary>
        /// Exact comparison of the code with the "tradecontractitemwastetypedefault" setting.
        /// </summary>
        public static bool IsTradeWasteTypeDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("tradecontractitemwastetypedefault", dc) == code)
                return true;
            return false;
        }

        /// <summary>
        /// Compares with the same "tradecontractitemwastetypedefault" setting as
        /// IsTradeWasteTypeDefault, so both return the same answer for any code.
        /// </summary>
        public static bool IsWeighbridgeNewVehicleWasteTypeDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("tradecontractitemwastetypedefault", dc) == code)
                return true;
            return false;
        }

        /// <summary>
        /// Exact comparison of the code with the "wbdefaultcontainercode" setting.
        /// </summary>
        public static bool IsWeighbridgeContainerDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("wbdefaultcontainercode", dc) == code)
                return true;
            return false;
        }

        /// <summary>
        /// Builds defaults from a live product. An unknown code yields a fresh ProductDefaults with
        /// null strings, false flags and a Price of 0.
        /// </summary>
        public static ProductDefaults GetProductDefaults(string code, ZalroniaDataContext dc)
        {
            Product p = GetProductFromCode(code, dc);
            if (p != null)
            {
                // Quarry status comes from the activity code, through IsQuarry.
                bool isQuarry = IsQuarry(p.ActivityCode);
                ProductDefaults pd = new ProductDefaults
                {
                    DefaultUnit = p.UnitOfSale != null ? p.UnitOfSale.Code : "",
                    DefaultUnitIsLoad = p.UnitOfSale != null ? p.UnitOfSale.IsLoad : false,
                    DefaultOutlet = p.Outlet != null ? p.Outlet.Code : "",
                    TaxCode = p.TaxCodeId != null ? p.TaxCode.Code : "",
                    EwcCode = p.EWCCodeId != null ? p.EWCCode.Code : "",
                    PrivateNotes = p.NotesPrivate,
                    Notes = p.Notes,
                    AppendNotes = p.AppendNotesToOrders,
                    IsQuarry = isQuarry,
                    SpreaderRequired = p.SpreaderRequired && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialenablelimespreading", dc), false),
                    IsHazardous = p.Hazardous,
                    Description = p.Description
                };
                return pd;
            }
            else
            {
                return new ProductDefaults();
            }
        }

        /// <summary>
        /// Starts from the code-only defaults and then overrides the EWC code from the waste
        /// stream. An address number takes precedence over an account number, and the account is
        /// used only when no address number is given.
        /// </summary>
        public static ProductDefaults GetProductDefaults(string code, string addressNo, string accountNo, ZalroniaDataContext dc)
        {
            ProductDefaults pd = GetProductDefaults(code, dc);

            int? addId = null;
            int? accId = null;
            string ewc = "";

            if (!string.IsNullOrEmpty(addressNo))
            {
                // addressNo must be numeric once trimmed. Convert.ToInt32 throws a FormatException
                // otherwise, for example for "12A".
                addId = Convert.ToInt32(addressNo.Trim());
                ewc = EWCHelper.GetEWCCodeFromWasteStream(code, addId, dc);
            }
            else if (!string.IsNullOrEmpty(accountNo))
            {
                accId = AccountHelper.GetAccountIdFromAccountNo(accountNo, dc, false);
                ewc = EWCHelper.GetEWCCodeFromWasteStreamViaAccountId(code, accId, dc);
            }

            // An empty waste stream result keeps the product's own EWC code rather than blanking
            // it.
            if (!string.IsNullOrEmpty(ewc))
            {
                pd.EwcCode = ewc;
            }
            // This re-reads the product flag, gated by the materialenablelimespreading setting as
            // above.
            pd.SpreaderRequired = IsSpreaderRequired(code, dc) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialenablelimespreading", dc), false);
            return pd;
        }

        /// <summary>
        /// True only when the activity code, upper-cased and trimmed, equals "Q", so " q " counts.
        /// A null entity or null code gives false.
        /// </summary>
        public static bool IsQuarry(ActivityCode ac)
        {
            bool isQuarry = false;
            if (ac != null)
            {
                if (ac.Code != null)
                {
                    string code = ac.Code.ToUpper().Trim();
                    if (code == "Q")
                    {
                        isQuarry = true;
                    }
                }
            }
            return isQuarry;
        }

        /// <summary>
        /// Finds a live product whose unit, outlet and every RMC attribute equal the given values,
        /// or creates one. For each attribute, a null argument means "must be unset", not "any
        /// value". Description and minCement are not compared, so an existing match is returned
        /// even when they differ. Created in the result tells which case happened.
        /// </summary>
        public static GetOrCreateRMCProductClass GetOrCreateRMCProduct(string description, int? unitId, int? outletId,
                                                                int? rmcGradeId, int? rmcAggTypeId, int? rmcAggSizeId, int? rmcCementTypeId,
                                                                int? rmcSlumpId, decimal? rmcWCR, int? rmcMixTypeId, int? rmcNewtonStrength,
                                                                int? slumpClassId, string batchBookRef, int? minCement, bool excludeUnitOnNewProduct,
                                                                string user, ZalroniaDataContext dc)
        {
            var query = dc.Products.Where(a => a.Deleted == false && a.RMCProduct != null);
            // When excludeUnitOnNewProduct is true, the unit is neither matched nor stored on a
            // new product.
            if (!excludeUnitOnNewProduct)
                query = query.Where(a => unitId.HasValue ? a.UnitOfSaleId == unitId : a.UnitOfSaleId == null);
            // Each filter applies the same rule. With outletId 5 only DefaultOutletId 5 matches,
            // and with outletId null only rows with no default outlet match.
            query = query.Where(a => outletId.HasValue ? a.DefaultOutletId == outletId : a.DefaultOutletId == null);
            {
                query = query.Where(a => rmcGradeId.HasValue ? a.RMCProduct.ConrceteGradeId == rmcGradeId : a.RMCProduct.ConrceteGradeId == null);
            }
            {
                query = query.Where(a => rmcAggTypeId.HasValue ? a.RMCProduct.AggregateTypeId == rmcAggTypeId : a.RMCProduct.AggregateTypeId == null);
            }
            {
                query = query.Where(a => rmcAggSizeId.HasValue ? a.RMCProduct.AggregateSizeId == rmcAggSizeId : a.RMCProduct.AggregateSizeId == null);
            }
            {
                query = query.Where(a => rmcCementTypeId.HasValue ? a.RMCProduct.CementTypeId == rmcCementTypeId : a.RMCProduct.CementTypeId == null);
            }
            {
                query = query.Where(a => rmcSlumpId.HasValue ? a.RMCProduct.SlumpId == rmcSlumpId : a.RMCProduct.SlumpId == null);
            }
            query = query.Where(a => rmcWCR.HasValue ? a.RMCProduct.WaterCemRatio == rmcWCR : a.RMCProduct.WaterCemRatio == null);
            {
                query = query.Where(a => rmcMixTypeId.HasValue ? a.RMCProduct.MixTypeId == rmcMixTypeId : a.RMCProduct.MixTypeId == null);
            }
            query = query.Where(a => rmcNewtonStrength.HasValue ? a.RMCProduct.NewtonStrength == rmcNewtonStrength : a.RMCProduct.NewtonStrength == null);
            query = query.Where(a => slumpClassId.HasValue ? a.RMCProduct.ClassId == slumpClassId : a.RMCProduct.ClassId == null);
            // A null and an empty batch book reference are treated alike on both sides. Either
            // input matches stored null or "", while any other input requires an exact match.
            query = query.Where(a => batchBookRef != "" && batchBookRef != null ? a.RMCProduct.BatchBookRef == batchBookRef : (a.RMCProduct.BatchBookRef == null || a.RMCProduct.BatchBookRef == ""));

            // When several rows match, the first in database order is reused.
            var product = query.FirstOrDefault();

            if (product != null)
            {
                return new GetOrCreateRMCProductClass
                {
                    Created = false,
                    Product = product
                };
            }

            // A new product starts with a VAT code looked up by the code "1", activity "C" and
            // product type "RMC", all resolved by code through the other helpers.
            Product p = new Product { Created = DateTime.Now, CreatedBy = user};

            p.Description = description;

            // VAT 01 - default
            p.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode("1", dc);

            if (!excludeUnitOnNewProduct)
            {
                p.UnitOfSaleId = unitId;
            }
            p.DefaultOutletId = outletId;
            p.ActivityCodeId = ActivityCodeHelper.GetActivityCodeIdFromCode("C", dc);
            p.ProductTypeId = ProductTypeHelper.GetProductTypeIdFromCode("RMC", dc);
            {
                // The RMC record is attached through the navigation property and saved with the
                // product. For NewtonStrength, the conditional yields a decimal?, so the int?
                // argument is widened for storage.
                p.RMCProduct = new RMCProduct
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    ConrceteGradeId = rmcGradeId,
                    AggregateTypeId = rmcAggTypeId,
                    AggregateSizeId = rmcAggSizeId,
                    CementTypeId = rmcCementTypeId,
                    SlumpId = rmcSlumpId,
                    WaterCemRatio = rmcWCR,
                    MixTypeId = rmcMixTypeId,
                    NewtonStrength = rmcNewtonStrength == null ? (decimal?)null : rmcNewtonStrength,
                    ClassId = slumpClassId,
                    BatchBookRef = batchBookRef,
                    MinimumCemContent = minCement
                };
            }

            dc.Products.InsertOnSubmit(p);
            // First save: it assigns the identity Id that the generated code needs. Until the next
            // save, the row exists with no Code.
            dc.SubmitChanges();

            // set code
            p.Code = string.Format("RMC-{0}", p.Id);

            // Second save stores the code "RMC-" plus the id, for example Id 1542 gives
            // "RMC-1542".
            dc.SubmitChanges();

            return new GetOrCreateRMCProductClass
            {
                Created = true,
                Product = p
            };
        }

        /// <summary>
        /// Result of GetOrCreateRMCProduct: Created is true only when a new product was inserted.
        /// </summary>
        public class GetOrCreateRMCProductClass
        {
            public bool Created { get; set; }
            public Product Product { get; set; }
        }

        /// <summary>
        /// Defaults handed to order entry for a product code. The GetProductDefaults overloads fill
        /// them in, and PayCode is derived from the unit fields.
        /// </summary>
        public class ProductDefaults
        {
            public string DefaultUnit { get; set; }
            public string DefaultOutlet { get; set; }
            public bool DefaultUnitIsLoad { get; set; }
            public string Notes { get; set; }
            public string PrivateNotes { get; set; }
            public bool AppendNotes { get; set; }
            public string TaxCode { get; set; }
            public string EwcCode { get; set; }
            public string PayCode
            {
                get
                {
                    // Returns "L" when the unit code is "load" in any case or the unit is flagged
                    // as a load, and "T" otherwise. For example, DefaultUnit "LOAD" gives "L",
                    // while "TONNE" with IsLoad false gives "T".
                    return ((!string.IsNullOrEmpty(DefaultUnit) && DefaultUnit.ToLower() == "load") || DefaultUnitIsLoad) ? "L" : "T";
                }
            }
            public string ActivityCode { get; set; }
            public bool IsQuarry { get; set; }
            public bool SpreaderRequired { get; set; }
            public bool IsHazardous { get; set; }
            public decimal Price { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Makes sure four system products exist, using the overload with a unit. Existing products
        /// are left as they are, and new ones get the default VAT code.
        /// </summary>
        public static void CheckSystemDefaultsExist(ZalroniaDataContext dc)
        {
            GetOrCreateProductFromCode("PERMIT", "Permit", "EACH", "Zalronia StartupChecks", dc);
            GetOrCreateProductFromCode("PE", "Permit Extension", "EACH", "Zalronia StartupChecks", dc);
            GetOrCreateProductFromCode("MULTILOAD", "Multiload Charge", "EACH", "Zalronia StartupChecks", dc);
            GetOrCreateProductFromCode("RENTAL", "Rental Charge", "RENTD", "Zalronia StartupChecks", dc);
        }

        /// <summary>
        /// A null product, or the restriction setting being Off, means the product is available.
        /// Otherwise a product with live outlet links is available only at outlets it is linked to,
        /// while a product with no live links is available everywhere.
        /// </summary>
        public static bool IsProductAvailableAtOutlet(Product product, int outletId, ZalroniaDataContext dc)
        {
            if (product != null)
            {
                // The stored integer is cast straight to WarnStop, using the 0 given to CastAsInt
                // when the setting cannot be read as a number.
                WarnStop outletRestriction = (WarnStop)SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("prodstopwarnrestrictedoutlet", dc), 0);
                if (outletRestriction != WarnStop.Off)
                {
                    // Example: a product linked only to outlet 2 is refused at outlet 3 and
                    // allowed at outlet 2. A product with no live links passes the first test as
                    // false and is allowed.
                    if ((product.OutletProducts.Any(a => a.Deleted == false))
                        && !product.OutletProducts.Any(a => a.Deleted == false && a.OutletId == outletId))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a deferred query. It runs only when enumerated, so the context passed in must
        /// still be usable at that point.
        /// </summary>
        public static IQueryable<Product> GetProductsWithEWCCode(int ewcCodeId, ZalroniaDataContext dc)
        {
            return dc.Products.Where(x => x.Deleted == false
                                 && x.EWCCodeId == ewcCodeId);
        }

        /// <summary>
        /// Parses the route name into the WasteManagementRoute enum and stores its integer value,
        /// or clears the field when parsing fails. Nothing happens for an unknown product id.
        /// </summary>
        public static void Set_SmartWasteWasteManagementRoute(int productId, string smartWasteWasteManagementRoute, ZalroniaDataContext dc)
        {
            Product product = GetProductFromId(productId, dc);
            if (product != null)
            {
                WasteManagementRoute wasteManagementRoute;
                // Enum.TryParse also accepts numeric strings, including numbers that are not
                // defined in the enum, and stores them as is. A null or unrecognised name fails
                // and leads to null.
                if (Enum.TryParse(smartWasteWasteManagementRoute, out wasteManagementRoute))
                {
                    product.SmartWasteWasteManagementRoute = (int)wasteManagementRoute;
                }
                else
                {
                    product.SmartWasteWasteManagementRoute = null;
                }
                // Saves on both branches, so an invalid value actively clears any route that was
                // set before.
                dc.SubmitChanges();
            }
        }




        /// <summary>
        /// Whitespace-only references return null without running the compiled query.
        /// </summary>
        public static Product cq_GetProduct_ByExtRef3(string externalRef3, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(externalRef3))
            {
                return cq_getProduct_ByExtRef3(dc, externalRef3);
            }
            return null;
        }

        /// <summary>
        /// Wrapper over the compiled code query. It returns the live product or null.
        /// </summary>
        public static Product cq_GetProduct_ByCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                return cq_getProduct_ByCode(dc, code);
            }
            return null;
        }

        /// <summary>
        /// Wrapper over the compiled id query, which has no Deleted filter, so soft-deleted
        /// products are returned.
        /// </summary>
        public static Product cq_GetProduct_ById(int? productId, ZalroniaDataContext dc)
        {
            if (productId != null)
            {
                return cq_getProduct_ById(dc, (int)productId);
            }
            return null;
        }


        /// <summary>
        /// Passes the compiled result through unchanged, so "not found" may come back as 0 or null.
        /// GetProductIdFromCode normalises this to null.
        /// </summary>
        public static int? cq_GetProductId_ByCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                return cq_getProductId_ByCode(dc, code);
            }
            return null;
        }

        /// <summary>
        /// Wrapper over the compiled description query. Blank input returns null.
        /// </summary>
        public static int? cq_GetProductId_ByDescription(string desc, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(desc))
            {
                return cq_getProductId_ByDescription(dc, desc);
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null id, unlike GetProductCode, which returns "". Soft-deleted
        /// products still yield their code.
        /// </summary>
        public static string cq_GetProductCode_ById(int? productId, ZalroniaDataContext dc)
        {
            if (productId != null)
            {
                return cq_getProductCode_ById(dc, (int)productId);
            }
            return null;
        }


        /// <summary>
        /// Despite the name and the bool overloads, this returns the product type code of a live
        /// product, with "" when the code is empty, nothing matches or no type is set.
        /// </summary>
        public static string IsProductRMC(string productCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(productCode))
            {
                var product = dc.Products.Where(a => a.Code == productCode && a.Deleted == false).FirstOrDefault();
                if (product != null)
                    return product.ProductType != null ? product.ProductType.Code : "";
            }
            return "";
        }

        /// <summary>
        /// The bool projection means FirstOrDefault yields false when no live product has this
        /// code.
        /// </summary>
        public static bool IsSpreaderRequired(string code, ZalroniaDataContext dc)
        {
            return dc.Products
              .Where(x => x.Deleted == false && x.Code == code)
              .Select(x => x.SpreaderRequired)
              .FirstOrDefault();
        }

        /// <summary>
        /// Builds an HTML fragment listing code, description and, for products with an RMC record,
        /// each RMC attribute. An unknown or deleted code gives "". Every value passes through
        /// HtmlText, while the labels are fixed text.
        /// </summary>
        public static string GetProductPopDetails(string productCode, ZalroniaDataContext dc)
        {
            StringBuilder stb = new StringBuilder();

            Product product = dc.Products.FirstOrDefault(a => a.Code == productCode && a.Deleted == false);

            if (product != null)
            {
                stb.AppendLine(string.Format(@"<div class='tbLeft'>"));
                stb.AppendLine(string.Format(@"<table class='genericTable'>"));

                stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Code", HtmlText(product.Code)));
                stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Description", HtmlText(product.Description)));

                // The RMC rows appear only when the product has an RMC record. A missing lookup
                // entity shows as an empty cell.
                if (product.RMCProduct != null)
                {
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Aggregate Type", HtmlText(product.RMCProduct.RMCAggregateType != null ? product.RMCProduct.RMCAggregateType.Description : "")));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Aggregate Size", HtmlText(product.RMCProduct.RMCAggregateSize != null ? product.RMCProduct.RMCAggregateSize.Description : "")));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Cement Type", HtmlText(product.RMCProduct.RMCCementType != null ? product.RMCProduct.RMCCementType.Description : "")));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Concrete Grade", HtmlText(product.RMCProduct.RMCConcreteGrade != null ? product.RMCProduct.RMCConcreteGrade.Description : "")));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Mix Type", HtmlText(product.RMCProduct.RMCMixType != null ? product.RMCProduct.RMCMixType.Description : "")));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Slump", HtmlText(product.RMCProduct.RMCSlump != null ? product.RMCProduct.RMCSlump.Description : "")));
                    // The class is shown as "Lower/Upper", for example "10/50", or empty when
                    // there is no class.
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Class", HtmlText(product.RMCProduct.RMCClass != null ? string.Format("{0}/{1}", product.RMCProduct.RMCClass.Lower, product.RMCProduct.RMCClass.Upper) : "")));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Batch Book Ref", HtmlText(product.RMCProduct.BatchBookRef)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Density", HtmlText(product.RMCProduct.Density)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Chloride", HtmlText(product.RMCProduct.Chloride)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Water Cem Ratio", HtmlText(product.RMCProduct.WaterCemRatio)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "WRA", HtmlText(product.RMCProduct.WRA)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Newton Strength", HtmlText(product.RMCProduct.NewtonStrength)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Minimum Cem Content", HtmlText(product.RMCProduct.MinimumCemContent)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "Dynamic Mix", HtmlText(product.RMCProduct.DynamicMix)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "DC", HtmlText(product.RMCProduct.DC)));
                    stb.AppendLine(string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", "AirE", HtmlText(product.RMCProduct.AirE)));
                }

                stb.AppendLine(string.Format(@"</table></div><div style='clear:both;'></div>"));
            }
            return stb.ToString();
        }

        /// <summary>
        /// Null becomes "". Anything else is converted with Convert.ToString, which formats numbers
        /// in the current culture, and is then HTML-encoded.
        /// </summary>
        private static string HtmlText(object value)
        {
            return value == null ? "" : WebUtility.HtmlEncode(Convert.ToString(value));
        }

        /// <summary>
        /// Returns false for an empty code or when no live product has this code. Otherwise it
        /// returns the Hazardous flag.
        /// </summary>
        public static bool IsProductHazardous(string productCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(productCode))
            {
                return dc.Products.Where(a => a.Deleted == false && a.Code == productCode).Select(a => a.Hazardous).FirstOrDefault();
            }
            return false;
        }

        /// <summary>
        /// Follows a recorded rename of a product code. It looks for Product.Code change-log
        /// entries created at or after the transaction time and returns the newest new value,
        /// trimmed. With no such entry, the original code is returned trimmed, and null or "" is
        /// returned unchanged.
        /// </summary>
        public static string CheckProductChanges(string productcode, DateTime dtTransactionCreated, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(productcode))
            {
                // Only one rename step is followed. If "A" became "B" and "B" later became "C",
                // looking up "A" gives "B", because only rows whose OldValue is "A" are
                // considered.
                string newproduct = dc.LoggedValues.Where(ld => ld.OldValue == productcode && ld.Deleted == false && ld.Table == "Product" && ld.Field == "Code" && ld.Created >= dtTransactionCreated)
                   .OrderByDescending(ld => ld.Created)
                   .Select(ld => ld.NewValue)
                   .FirstOrDefault();

                if (newproduct != null)
                    return newproduct.ToString().Trim();
                else
                    return productcode.Trim();
            }
            else
                return productcode;
        }
        #endregion
    }
}
