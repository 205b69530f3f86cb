/*
 * Keeps local SmartWaste records (products, users, companies, projects, waste carriers,
 * destinations and project phases) in line with the SmartWaste service and the web portal, and
 * counts waste-out transaction items by posting state. Link rows such as product mappings, user
 * accounts, company accounts and users, and project addresses are rebuilt the same way. Every live
 * link is soft-deleted, then one row per requested code is restored or inserted, reusing an old
 * row found by its natural key. Saving a product cascades: the row is saved, products with the
 * same EWC code are remapped to it, and the portal is notified when both portal settings are on.
 * Supplier and outlet lookups either reuse a stored SmartWaste id or post again through
 * ExternalSmartWastePostHelper. SmartWasteTransactionHelper.Get_Transactions supplies the
 * per-company and per-project counts in the companies view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Dynamic;
using System.Data.Linq.Mapping;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

using log4net;
using Zalronia.DataBase;
using Zalronia.Core;
using ZalroniaStoreDatabase;

using FenbeNia.Models.Lookups.SmartWaste;
using FenbeNia.External.WebPortal;
using FenbeNia.External.SmartWaste;
using FenbeNia.Encryption;



namespace FenbeNia.SmartWaste
{
    /// <summary>
    /// Static helpers that keep the local SmartWaste records in step with the service. Every method
    /// works on the caller's ZalroniaDataContext, and most save it themselves. Rows are
    /// soft-deleted through a Deleted flag and restored by the create/update methods. Methods that
    /// return a string give "" on success and a message otherwise.
    /// </summary>
    public class SmartWasteHelper
    {
        #region Waste Code/Products
        #region Create and Assign Parameters
        /// <summary>
        /// Carries one SmartWaste product between the edit form and CreateUpdate_SmartWasteProduct.
        /// When Id is null, the create/update method looks the row up by SmartWasteId together with
        /// both flags, so the same SmartWasteId can exist once as a container and once as a waste
        /// type.
        /// </summary>
        public class ProductCreateUpdateParam
        {
            /// <summary>
            /// Null for a new entry. When set, CreateUpdate_SmartWasteProduct edits that exact row;
            /// if no row has that Id, it inserts a new one rather than failing.
            /// </summary>
            public int? Id { get; set; }
            public string SmartWasteId { get; set; }
            public string SmartWasteDescription { get; set; }
            /// <summary>
            /// Turned into an EWCCodeId on every save through EWCHelper.GetEWCIdFromCode. A
            /// non-null result starts the product-code remapping in CreateUpdate_SmartWasteProduct.
            /// </summary>
            public string SmartWasteEWCCode { get; set; }
            /// <summary>
            /// Held as text, not a number. The defaults store values such as "1.1" for containers
            /// and "" for waste types.
            /// </summary>
            public string SmartWasteVolume { get; set; }
            /// <summary>
            /// IsContainer and IsWasteType form part of the lookup key when Id is null, and
            /// Get_ProductsViewModel lists rows with IsContainer true first.
            /// </summary>
            public bool IsContainer { get; set; }
            public bool IsWasteType { get; set; }

            public List<string> CodeList { get; set; }
        }
        #endregion Create and Assign Parameters


        #region Basic Data Functions
        /// <summary>
        /// Get SmartWaste Product for CreateUpdate method
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static ProductCreateUpdateParam Get_ProductCreateUpdateParam_ById(int? id, ZalroniaDataContext dc)
        {
            // A null id gives an empty parameter object for a new entry, while an id with no
            // matching row gives null, so callers see two different results. Soft-deleted rows are
            // still returned, and CodeList is left unset here.
            if (id != null)
            {
                return dc.SmartWasteProducts.Where(x => x.Id == id)
                .Select(x => new ProductCreateUpdateParam()
                {
                    Id = x.Id,
                    SmartWasteId = x.SmartWasteId,
                    SmartWasteDescription = x.SmartWasteDescription,
                    SmartWasteVolume = x.SmartWasteVolume,
                    SmartWasteEWCCode = x.SmartWasteEWCCode,
                    IsContainer = x.IsContainer,
                    IsWasteType = x.IsWasteType
                }).FirstOrDefault();
            }
            else
            {
                return new ProductCreateUpdateParam();
            }
        }

        /// <summary>
        /// Get list of SmartWaste Products from DB, not deleted
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static IQueryable<SmartWasteProduct> Get_SmartWasteProducts(ZalroniaDataContext dc)
        {
            // Returns a deferred query, so filters added by callers still run in SQL. Rows with
            // Deleted true are left out, and this is the set Get_ProductsViewModel displays.
            return dc.SmartWasteProducts.Where(x => x.Deleted == false);
        }

        /// <summary>
        /// Get list of Products ViewModel, not deleted
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static List<ProductVM> Get_ProductsViewModel(ZalroniaDataContext dc)
        {
            var products = Get_SmartWasteProducts(dc);

            // AsEnumerable switches to in-memory LINQ, so each product's SmartWasteProductMappings
            // collection and each mapping's Product are loaded row by row. OrderByDescending on a
            // bool puts containers (true) before waste types, and each group then sorts by
            // description. CodeList holds the distinct product codes of live mappings only.
            return products.AsEnumerable().Select(x => new ProductVM()
            {
                Id = x.Id,
                SmartWasteId = x.SmartWasteId,
                SmartWasteDescription = x.SmartWasteDescription,
                SmartWasteVolume = x.SmartWasteVolume,
                SmartWasteEWCCode = x.SmartWasteEWCCode,
                IsContainer = x.IsContainer,
                IsWasteType = x.IsWasteType,
                CodeList = x.SmartWasteProductMappings
                .Where(a => a.Deleted == false)
                .Select(a => a.Product.Code).Distinct().ToList()
            }).OrderByDescending(x => x.IsContainer).ThenBy(x => x.SmartWasteDescription).ToList();
        }
        #endregion Basic Data Functions


        #region CreateUpdate and Assign Functions

        /// <summary>
        /// Delete a SmartWaste Product
        /// </summary>
        /// <param name="id"></param>
        /// <param name="logText"></param>
        /// <param name="failLogText"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static string Delete_SmartWasteProduct(int id, string logText, string failLogText, string user, ZalroniaDataContext dc)
        {
            // Errors are caught and returned as a message for the user. Success returns "", and a
            // missing row returns the caller's failLogText.
            try
            {
                // Deleted rows are found too, so deleting an already deleted product refreshes
                // LastModified and writes another log entry.
                var swp = dc.SmartWasteProducts.FirstOrDefault(x => x.Id == id);
                if (swp != null)
                {
                    // Soft delete: the row and its mappings stay in place, and
                    // CreateUpdate_SmartWasteProduct clears Deleted if the same product is saved
                    // again.
                    swp.Deleted = true;
                    swp.LastModified = DateTime.Now;
                    swp.LastModifiedBy = user;

                    // logText is a format string: {0} receives SmartWasteId, {1} the description
                    // and {2} the row Id. For example, "Removed {1}" becomes "Removed 1100 litre
                    // wheelie bin".
                    LogHelper.Log(LogAction.DELETE, string.Format(logText, swp.SmartWasteId, swp.SmartWasteDescription, swp.Id),
                        null, null, swp.Id.ToString(), LogType.SMARTWASTE, dc);

                    // The product goes to the portal only when both webportalenabled and
                    // smartwaste_sendtoportal cast to true. Each CastAsBool call is given false as
                    // its fallback.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                    {
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false))
                        {
                            WebPortalHelper.SendSmartWasteProduct(swp.Id, user, dc);
                        }
                    }
                }
                else
                {
                    return failLogText;
                }
            }
            catch (Exception ex)
            {
                // The stack trace goes only to log4net; the returned text adds ex.Message to a
                // fixed sentence.
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Delete_SmartWasteProduct error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }

            return "";
        }


        /// <summary>
        /// Create update a SmartWaste Product
        /// </summary>
        /// <param name="param"></param>
        /// <param name="logText"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void CreateUpdate_SmartWasteProduct(ProductCreateUpdateParam param, string logText, string user, ZalroniaDataContext dc)
        {
            // Exceptions are logged to both the SMARTWASTE log and log4net, then swallowed. The
            // method returns void, so callers cannot tell a failed save from a successful one.
            try
            {
                SmartWasteProduct swp = null;

                var isEdit = false;
                if (param.Id != null)
                {
                    swp = dc.SmartWasteProducts.FirstOrDefault(x => x.Id == param.Id);
                }
                else
                {
                    // With no Id, the key is SmartWasteId plus both flags, and deleted rows match
                    // too. This is what lets CreateDefault_SmartWasteProducts run again without
                    // duplicates: container "2" and waste type "2" are separate rows, and a
                    // default that was deleted earlier is found and restored.
                    swp = dc.SmartWasteProducts.FirstOrDefault(x => x.SmartWasteId == param.SmartWasteId 
                    && x.IsContainer == param.IsContainer && x.IsWasteType == param.IsWasteType);
                }
                if (swp == null)
                {
                    swp = new SmartWasteProduct()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user
                    };
                    dc.SmartWasteProducts.InsertOnSubmit(swp);
                }
                else
                {
                    isEdit = true;
                    swp.LastModified = DateTime.Now;
                    swp.LastModifiedBy = user;
                    // Saving over an existing row always undeletes it, whichever lookup found it.
                    swp.Deleted = false;
                }


                // Each field is compared before it is overwritten, so logText can record
                // old-to-new values. For a new row the later comparisons still add text, but that
                // text is only logged in the isEdit branch below.
                if (isEdit && swp.SmartWasteId != param.SmartWasteId)
                {
                    logText += $" SmartWaste Id {swp.SmartWasteId} to {param.SmartWasteId},";
                }
                swp.SmartWasteId = param.SmartWasteId;

                if (swp.SmartWasteDescription != param.SmartWasteDescription)
                {
                    logText += $" SmartWaste Description {swp.SmartWasteDescription} to {param.SmartWasteDescription},";
                }
                swp.SmartWasteDescription = param.SmartWasteDescription;

                // For example, editing a row whose volume is "3" to "4.6" appends " SmartWaste
                // Volume/Tonnage 3 to 4.6," to logText.
                if (swp.SmartWasteVolume != param.SmartWasteVolume)
                {
                    logText += $" SmartWaste Volume/Tonnage {swp.SmartWasteVolume} to {param.SmartWasteVolume},";
                }
                swp.SmartWasteVolume = param.SmartWasteVolume;

                if (swp.SmartWasteEWCCode != param.SmartWasteEWCCode)
                {
                    logText += $" SmartWaste EWC Code {swp.SmartWasteEWCCode} to {param.SmartWasteEWCCode},";
                }
                swp.SmartWasteEWCCode = param.SmartWasteEWCCode;

                if (swp.IsContainer != param.IsContainer)
                {
                    logText += $" SmartWaste Is Container flag {swp.IsContainer} to {param.IsContainer},";
                }
                swp.IsContainer = param.IsContainer;

                if (swp.IsWasteType != param.IsWasteType)
                {
                    logText += $" SmartWaste Is Waste Type flag {swp.IsWasteType} to {param.IsWasteType},";
                }
                swp.IsWasteType = param.IsWasteType;
                // EWCCodeId is recomputed from the text code on every save, so it always follows
                // the current SmartWasteEWCCode rather than keeping an earlier link.
                swp.EWCCodeId = EWCHelper.GetEWCIdFromCode(param.SmartWasteEWCCode, dc);

                // Saved before the remapping below so that a new row has its database Id, which
                // Update_SmartWasteProduct_CodeList needs.
                dc.SubmitChanges();

                // Only edits are logged. If nothing changed and the caller passed an empty
                // logText, no log row is written; the defaults pass "", so running them again over
                // unchanged rows logs nothing.
                if (isEdit)
                {
                    if (!string.IsNullOrWhiteSpace(logText))
                    {
                        LogHelper.Log(LogAction.EDIT, logText, null, null, swp.Id.ToString(), LogType.SMARTWASTE, dc);
                    }
                }

                // When the product has an EWC code id, its code list is rebuilt from two sources.
                // The first is the codes of products already mapped to it through live mappings.
                // The second is the codes of products with the same EWC code that have no mapping
                // rows at all, deleted or not. A product mapped anywhere else, even by a deleted
                // mapping, is not pulled in, and Distinct removes overlaps before the list
                // replaces the product's mappings.
                if (swp.EWCCodeId != null)
                {
                    //Overlap SmartWasteId check for product mappings
                    var codeList = swp.SmartWasteProductMappings
                        .Where(x => x.Deleted == false && x.Product != null)
                        .Select(x => x.Product.Code).Distinct().ToList();
                    codeList.AddRange(
                        ProductHelper.GetProductsWithEWCCode(swp.EWCCodeId.Value, dc)
                        .Where(p => p.SmartWasteProductMappings.Any() == false)
                        .Select(p => p.Code).Distinct().ToList());
                    // This call soft-deletes every live mapping of the product, recreates one per
                    // resolvable code, and also sends the product to the portal itself when the
                    // settings allow.
                    Update_SmartWasteProduct_CodeList(swp.Id, codeList.Distinct().ToList(), user, dc);
                }

                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                {
                    // Any() looks at every mapping row, including soft-deleted ones. A product
                    // that has never had a mapping is not sent.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false))
                    {
                        //Send SmartWaste product only if it has a product mapping, else no point sending it
                        if (swp.SmartWasteProductMappings.Any())
                            WebPortalHelper.SendSmartWasteProduct(swp.Id, user, dc);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log names param.SmartWasteId because a failed insert may leave the row
                // without an Id.
                LogHelper.Log(LogAction.ERROR, "Error during Create/Update of SmartWaste Product " + param.SmartWasteId, null, null, "", LogType.SMARTWASTE, dc);
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.CreateUpdate_SmartWasteProduct error: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            return;
        }


        /// <summary>
        /// Update list if product codes for SmartWaste Product
        /// </summary>
        /// <param name="id"></param>
        /// <param name="codeList"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static string Update_SmartWasteProduct_CodeList(int id, List<string> codeList, string user, ZalroniaDataContext dc)
        {
            // Replaces the set of product codes mapped to one SmartWaste product. It soft-deletes
            // every live mapping, then calls CreateUpdate_SmartWasteProductMapping for each code
            // that resolves to a product. That method reuses the product's first mapping row and
            // points it here, so assigning a code moves the product away from whichever SmartWaste
            // product it was mapped to before.
            try
            {
                var swp = dc.SmartWasteProducts.FirstOrDefault(x => x.Id == id);

                if (swp != null)
                {
                    //Set All product mapping to delete
                    foreach (var swpm in swp.SmartWasteProductMappings.Where(x => x.Deleted == false))
                    {
                        // These flags are saved by the first CreateUpdate_SmartWasteProductMapping
                        // call, which submits the shared context. With an empty codeList they are
                        // saved by the SubmitChanges below, leaving the product with no live
                        // mappings.
                        swpm.Deleted = true;
                        swpm.LastModified = DateTime.Now;
                        swpm.LastModifiedBy = user;
                    }
                    //Create or Update for each product mapping in the list
                    foreach (var code in codeList)
                    {
                        // A code that matches no product gives null and is skipped, but it still
                        // appears in the log text written next.
                        var productId = ProductHelper.GetProductIdFromCode(code, dc);
                        if (productId != null)
                            CreateUpdate_SmartWasteProductMapping(productId.Value, swp.Id, false, user, dc);
                    }

                    // The codes are joined in the caller's order. For example, ["A1","B2"] is
                    // logged as "codes list updated: A1, B2".
                    LogHelper.Log(LogAction.EDIT, $"SmartWaste Product '{swp.SmartWasteDescription}' codes list updated: {string.Join(", ", codeList)}", null, null, id.ToString(), LogType.SMARTWASTE, dc);

                    // The portal send below runs only after this save succeeds. If the save
                    // throws, the catch returns the error message and nothing is sent.
                    dc.SubmitChanges();

                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                    {
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false))
                        {
                            WebPortalHelper.SendSmartWasteProduct(swp.Id, user, dc);
                        }
                    }

                    return "";
                }
                else
                    return "Could not find SmartWaste Product";
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Update_SmartWasteProduct_CodeList() error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }
        }


        #region SWP Mapping Create Update
        /// <summary>
        /// Sets, moves or removes a product's link to a SmartWaste product; swpId null means
        /// unlink. Only the product's first mapping row, deleted or not, is reused, so this method
        /// never gives a product a second row. individual true sends that one mapping to the
        /// portal, while the code-list path passes false and sends the whole product afterwards. An
        /// unknown productId does nothing.
        /// </summary>
        public static void CreateUpdate_SmartWasteProductMapping(int productId, int? swpId, bool individual, string user, ZalroniaDataContext dc)
        {
            var product = ProductHelper.GetProductFromId(productId, dc);
            if (product != null)
            {
                // FirstOrDefault ignores Deleted, so a soft-deleted mapping is revived instead of
                // a second row being inserted.
                var mapping = product.SmartWasteProductMappings.FirstOrDefault();
                if (swpId != null && mapping == null)
                {
                    //Add
                    mapping = new SmartWasteProductMapping()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        ProductId = product.Id,
                        SmartWasteProduct = dc.SmartWasteProducts.FirstOrDefault(x => x.Id == swpId)
                    };
                    // If swpId names no SmartWaste product, the new mapping is inserted with a
                    // null SmartWasteProduct.
                    dc.SmartWasteProductMappings.InsertOnSubmit(mapping);
                }
                else if (mapping != null)
                {
                    // Deleted follows swpId: a value revives the mapping and null removes it. For
                    // example, swpId 7 on a deleted mapping sets Deleted false and points the
                    // mapping at product 7. With swpId null and no existing mapping, nothing is
                    // inserted.
                    mapping.Deleted = swpId == null;
                    mapping.LastModified = DateTime.Now;
                    mapping.LastModifiedBy = user;
                    if (swpId != null)
                    {
                        mapping.SmartWasteProduct = dc.SmartWasteProducts.FirstOrDefault(x => x.Id == swpId);
                    }
                }

                // This per-call submit also saves any soft deletes queued on the same context,
                // such as those from Update_SmartWasteProduct_CodeList.
                dc.SubmitChanges();


                // mapping is null only when swpId was null and the product had no mapping, so
                // there is nothing to send.
                if (individual && mapping != null)
                {
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                    {
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false))
                        {
                            WebPortalHelper.SendSmartWasteProductMapping(mapping.Id, user, dc, mapping);
                        }
                    }
                }
            }
        }
        #endregion SWP Mapping Create Update


        /// <summary>
        /// Get any SmartWaste Product warn for a product
        /// </summary>
        /// <param name="code"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static string Get_SmartWasteProductOrWarn_ForProduct(string code, ZalroniaDataContext dc)
        {
            // The result depends on the case. It is "" when the code matches no product, and null
            // when the product has no live mapping to an existing SmartWaste product. It is the
            // literal "warn" when there is more than one such mapping, and otherwise that one
            // product's description. Both "" and null mean no SmartWaste product.
            var p = ProductHelper.GetProductFromCode(code, dc);
            if (p != null)
            {
                var mapping = p.SmartWasteProductMappings.Where(x => x.Deleted == false && x.SmartWasteProduct != null);
                // Two or more live mappings give "warn" instead of choosing one.
                if (mapping.Count() > 1)
                    return "warn";
                else
                    return mapping.Select(x => x.SmartWasteProduct.SmartWasteDescription).FirstOrDefault();
            }
            return "";
        }


        /// <summary>
        /// Get the SmartWasteProduct for a product.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="code"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static SmartWasteProduct Get_SmartWasteProduct_ForProduct(int? id, string code, ZalroniaDataContext dc)
        {
            // code must be non-blank even when id is given, because id is only read inside this
            // check; a blank code returns null. When id is given, the code is not looked up. The
            // first live mapping in the table is used, and its SmartWasteProduct is not checked
            // for Deleted.
            if (!string.IsNullOrWhiteSpace(code))
            {
                var productId = id ?? ProductHelper.GetProductIdFromCode(code, dc);
                if (productId != null)
                {
                    var m = dc.SmartWasteProductMappings.FirstOrDefault(x => x.ProductId == productId && x.Deleted == false);
                    if (m != null)
                    {
                        return m.SmartWasteProduct;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Get the SmartWasteProductId for a TransactionItem EWC Description
        /// </summary>
        /// <param name="description"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static int? Get_SmartWasteProductId_ForDescription(string description, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(description))
            {
                // Matches the description exactly as stored, among live rows only. The (int?) cast
                // lets FirstOrDefault return null rather than 0 when nothing matches.
                return dc.SmartWasteProducts.Where(a => a.Deleted == false && a.SmartWasteDescription == description).Select(a => (int?)a.Id).FirstOrDefault();
            }
            return null;
        }


        /// <summary>
        /// Get SmartWasteProduct details from a Product
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public class BasicSmartWasteProduct
        {
            /// <summary>
            /// Zero when no SmartWaste product was found, because
            /// Get_SmartWasteProduct_ForProduct(Product) returns a blank object rather than null.
            /// </summary>
            public int Id { get; set; }
            public string SmartWasteId { get; set; }
            public string SmartWasteDescription { get; set; }
        }
        /// <summary>
        /// Never returns null. A null product, or one with no live mapping to an existing
        /// SmartWaste product, gives an object with Id 0 and null strings. With several live
        /// mappings the first in the collection wins. It works on the loaded Product entity, so no
        /// context is needed.
        /// </summary>
        public static BasicSmartWasteProduct Get_SmartWasteProduct_ForProduct(Product p)
        {
            var swp = new BasicSmartWasteProduct();
            if (p != null)
            {
                swp = p.SmartWasteProductMappings
                .Where(x => x.Deleted == false && x.SmartWasteProduct != null)
                .Select(x => new BasicSmartWasteProduct()
                {
                    Id = x.SmartWasteProduct.Id,
                    SmartWasteId = x.SmartWasteProduct.SmartWasteId,
                    SmartWasteDescription = x.SmartWasteProduct.SmartWasteDescription
                }).FirstOrDefault();
            }
            // FirstOrDefault gives null when nothing matches, and the ?? puts the empty object
            // back.
            return swp ?? new BasicSmartWasteProduct();
        }


        /// <summary>
        /// Get SmartWasteProductMapping data from a Product
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static SmartWasteProductMapping Get_SmartWasteProductMapping_ForProduct(Product p)
        {
            if (p != null)
            {
                // Unlike the BasicSmartWasteProduct overload, this does not require the mapping's
                // SmartWasteProduct to exist. Gives null for a null product or one with no live
                // mapping.
                return p.SmartWasteProductMappings.FirstOrDefault(x => x.Deleted == false);
            }
            return null;
        }

        /// <summary>
        /// Creates default list of SmartWaste Products, only when SmartWaste is enabled
        /// </summary>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static string CreateDefault_SmartWasteProducts(string user, ZalroniaDataContext dc)
        {
            // Seeds a fixed catalogue in two blocks: container sizes with volumes and no EWC code,
            // then waste types with EWC codes and no volume. Each entry goes through
            // CreateUpdate_SmartWasteProduct with a null Id, so matching rows are updated and
            // undeleted and missing ones are inserted. The method returns "" even if some saves
            // fail, because CreateUpdate_SmartWasteProduct swallows its errors.
            bool smartWaste = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_enabled", dc), false);
            if (smartWaste)
            {

                #region Containers
                // The user string gets "- System Defaults Check" appended, and that is what lands
                // in CreatedBy or LastModifiedBy. logText is "", so a rerun only logs the fields
                // that actually changed.
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "2", SmartWasteDescription = "1100 litre wheelie bin", SmartWasteVolume = "1.1", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "3", SmartWasteDescription = "3cu metre skip (4cu yd)", SmartWasteVolume = "3", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "4", SmartWasteDescription = "4.6cu metre skip (6cu yd)", SmartWasteVolume = "4.6", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "5", SmartWasteDescription = "6.12cu metre skip (8cu yd)", SmartWasteVolume = "6.12", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "6", SmartWasteDescription = "9.17cu metre skip (12cu yd)", SmartWasteVolume = "9.17", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "8", SmartWasteDescription = "11.5cu metre skip (15cu yd)", SmartWasteVolume = "11.5", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "9", SmartWasteDescription = "15.3cu metre skip (20cu yd)", SmartWasteVolume = "15.3", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "10", SmartWasteDescription = "22.94cu metre skip (30cu yd)", SmartWasteVolume = "22.94", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "11", SmartWasteDescription = "30.58cu metre skip (40cu yd)", SmartWasteVolume = "30.58", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                // Litre-sized containers store their volume in cubic metres, so 240 litres is kept
                // as "0.24".
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "12", SmartWasteDescription = "240 litre wheelie bin", SmartWasteVolume = "0.24", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "13", SmartWasteDescription = "760 litre wheelie bin", SmartWasteVolume = "0.76", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "14", SmartWasteDescription = "10cu metre truck (13.08cu yd)", SmartWasteVolume = "10", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "16", SmartWasteDescription = "660 litre wheelie bin", SmartWasteVolume = "0.66", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "17", SmartWasteDescription = "20cu metre truck (26.2cu yd)", SmartWasteVolume = "20", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "18", SmartWasteDescription = "500 litre tanker", SmartWasteVolume = "0.5", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "20", SmartWasteDescription = "360 litre wheelie bin", SmartWasteVolume = "0.36", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "21", SmartWasteDescription = "1.5cu metre skip (2cu yd)", SmartWasteVolume = "1.5", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "22", SmartWasteDescription = "12.23cu metre skip (16cu yd)", SmartWasteVolume = "12.23", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "24", SmartWasteDescription = "26.8cu metre skip (35 cu yd)", SmartWasteVolume = "26.8", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "25", SmartWasteDescription = "7.6cu metre truck (10 cu yd)", SmartWasteVolume = "7.6", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "27", SmartWasteDescription = "15.3cu metre truck (20cu yd)", SmartWasteVolume = "15.3", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "28", SmartWasteDescription = "19.11cu metre skip (25cu yd)", SmartWasteVolume = "19.11", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "29", SmartWasteDescription = "10.7cu metre skip (14 cu yd)", SmartWasteVolume = "10.7", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "36", SmartWasteDescription = "0.25cu metre bag", SmartWasteVolume = "0.25", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "39", SmartWasteDescription = "1.15cu metre bag (1.5cu yd)", SmartWasteVolume = "1.15", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "40", SmartWasteDescription = "0.76cu metre bag (1cu yd)", SmartWasteVolume = "0.76", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "44", SmartWasteDescription = "7.6cu metre skip (10cu yd)", SmartWasteVolume = "7.6", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "46", SmartWasteDescription = "6cu metre truck (7.85cu yd)", SmartWasteVolume = "6", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "47", SmartWasteDescription = "4cu metre truck (5.23cu yd)", SmartWasteVolume = "4", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "49", SmartWasteDescription = "120 litre wheeled bin", SmartWasteVolume = "0.12", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "50", SmartWasteDescription = "5.35cu metre skip (7cu yd)", SmartWasteVolume = "5.35", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "51", SmartWasteDescription = "15cu metre truck (19.62cu yd)", SmartWasteVolume = "15", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "54", SmartWasteDescription = "6.88cu metre skip (9cu yd)", SmartWasteVolume = "6.88", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "55", SmartWasteDescription = "Fluorescent tube container (0.15cu metre)", SmartWasteVolume = "0.15", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "56", SmartWasteDescription = "18.2cu metre truck", SmartWasteVolume = "18.2", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "57", SmartWasteDescription = "13.76cu metre skip (18cu yd)", SmartWasteVolume = "13.76", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "61", SmartWasteDescription = "42.05cu metre skip (55cu yd)", SmartWasteVolume = "42.05", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "63", SmartWasteDescription = "Refrigerant canister", SmartWasteVolume = "0.01", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "97", SmartWasteDescription = "2.3cu metre skip (3cu yd)", SmartWasteVolume = "2.29", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "100", SmartWasteDescription = "12cu metre truck", SmartWasteVolume = "12", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "101", SmartWasteDescription = "9cu metre 6 or 8 wheeler tipper", SmartWasteVolume = "9", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "102", SmartWasteDescription = "11cu metre 8 wheeler tipper", SmartWasteVolume = "11", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "106", SmartWasteDescription = "34.41cu metre skip (45cu yd)", SmartWasteVolume = "34.41", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "111", SmartWasteDescription = "0.1cu metre bag/bin/tanker", SmartWasteVolume = "0.1", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "112", SmartWasteDescription = "Roll on Roll off (20cu yard)", SmartWasteVolume = "15.29", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "119", SmartWasteDescription = "35cu metre skip", SmartWasteVolume = "35", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "120", SmartWasteDescription = "40cu metre skip", SmartWasteVolume = "40", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "121", SmartWasteDescription = "10 litre portable toilet", SmartWasteVolume = "0.01", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "122", SmartWasteDescription = "57cu metre bulker tipping trailer", SmartWasteVolume = "57.35", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "127", SmartWasteDescription = "1cu metre stockpile", SmartWasteVolume = "1", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                // For the barge and train entries the same field holds the tonne figure, which
                // matches the Volume/Tonnage wording used in the edit log.
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "135", SmartWasteDescription = "1000 tonne barge", SmartWasteVolume = "1000", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "137", SmartWasteDescription = "1500 tonne train", SmartWasteVolume = "1500", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "172", SmartWasteDescription = "3.75 litre container", SmartWasteVolume = "0.00375", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "173", SmartWasteDescription = "12.5 litre container", SmartWasteVolume = "0.0125", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "176", SmartWasteDescription = "500 gallon Effluent Tank (2.273 m3)", SmartWasteVolume = "2.273", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "183", SmartWasteDescription = "5KG Lead acid batteries", SmartWasteVolume = "0.005", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "184", SmartWasteDescription = "1kg tin (1 litre)", SmartWasteVolume = "0.001", SmartWasteEWCCode = "", IsContainer = true, IsWasteType = false },
                    "", user + "- System Defaults Check", dc);
                #endregion Containers

                #region Materials
                // Waste types reuse SmartWasteIds that containers already use. Because IsContainer
                // and IsWasteType are part of the lookup, waste type "2" (tiles) is a separate row
                // from container "2" (the 1100 litre bin).
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "1", SmartWasteDescription = "Bricks  (17 01 02)", SmartWasteVolume = "", SmartWasteEWCCode = "17 01 02", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "2", SmartWasteDescription = "Tiles and Ceramics  (17 01 03)", SmartWasteVolume = "", SmartWasteEWCCode = "17 01 03", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "3", SmartWasteDescription = "Concrete  (17 01 01)", SmartWasteVolume = "", SmartWasteEWCCode = "17 01 01", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "4", SmartWasteDescription = "Inert  (17 01 07)", SmartWasteVolume = "", SmartWasteEWCCode = "17 01 07", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "5", SmartWasteDescription = "Insulation materials (non hazardous)  (17 06 04)", SmartWasteVolume = "", SmartWasteEWCCode = "17 06 04", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "6", SmartWasteDescription = "Metals  (17 04 07)", SmartWasteVolume = "", SmartWasteEWCCode = "17 04 07", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "7", SmartWasteDescription = "Packaging materials (15 01 06)", SmartWasteVolume = "", SmartWasteEWCCode = "15 01 06", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "8", SmartWasteDescription = "Plasterboard / Gypsum (17 08 02)", SmartWasteVolume = "", SmartWasteEWCCode = "17 08 02", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                // Binders shares EWC code "17 01 01" with Concrete, which is saved first. If that
                // code resolves, Concrete's remap has already mapped the matching products.
                // Binders then finds none without mapping rows, and those products stay with
                // Concrete.
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "9", SmartWasteDescription = "Binders  (17 01 01)", SmartWasteVolume = "", SmartWasteEWCCode = "17 01 01", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "10", SmartWasteDescription = "Plastic (excluding packaging waste)  (17 02 03)", SmartWasteVolume = "", SmartWasteEWCCode = "17 02 03", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "11", SmartWasteDescription = "Timber (17 02 01)", SmartWasteVolume = "", SmartWasteEWCCode = "17 02 01", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "12", SmartWasteDescription = "Floor coverings (soft)  (20 01 11)", SmartWasteVolume = "", SmartWasteEWCCode = "20 01 11", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "13", SmartWasteDescription = "Electrical and electronic equipment (non hazardous) (20 01 36 or 16 02 14)", SmartWasteVolume = "", SmartWasteEWCCode = "20 01 36 or 16 02 14", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "14", SmartWasteDescription = "Furniture ( 20 03 07)", SmartWasteVolume = "", SmartWasteEWCCode = "20 03 07", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "15", SmartWasteDescription = "Canteen/Office/Adhoc waste  (20 03 01)", SmartWasteVolume = "", SmartWasteEWCCode = "20 03 01", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "16", SmartWasteDescription = "Liquids  (16 10 02)", SmartWasteVolume = "", SmartWasteEWCCode = "16 10 02", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                // The asterisk stays part of the code string and is passed unchanged to the EWC
                // lookup.
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "17", SmartWasteDescription = "Oils  (13 01 13*)", SmartWasteVolume = "", SmartWasteEWCCode = "13 01 13*", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "18", SmartWasteDescription = "Soils  (17 05 04)", SmartWasteVolume = "", SmartWasteEWCCode = "17 05 04", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "19", SmartWasteDescription = "Bituminous mixtures (non hazardous e.g. asphalt)  (17 03 02)", SmartWasteVolume = "", SmartWasteEWCCode = "17 03 02", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                // This description has no bracketed code, unlike the other waste types, but the
                // EWC code field is still set.
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "20", SmartWasteDescription = "Hazardous waste", SmartWasteVolume = "", SmartWasteEWCCode = "17 09 03*", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                // Other waste shares "20 03 01" with the canteen/office entry. As with Binders,
                // products already mapped by the earlier entry are not moved here.
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "72", SmartWasteDescription = "Other waste", SmartWasteVolume = "", SmartWasteEWCCode = "20 03 01", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "73", SmartWasteDescription = "Mixed construction and/or demolition waste (17 09 04)", SmartWasteVolume = "", SmartWasteEWCCode = "17 09 04", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "451", SmartWasteDescription = "Waste paint & varnish (non-hazardous)  (08 01 12)", SmartWasteVolume = "", SmartWasteEWCCode = "08 01 12", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                // A two-level code such as "19 12" is stored and looked up exactly as given.
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "755", SmartWasteDescription = "Wastes from the mechanical treatment of waste (for example sorting, crushing, compacting, pelletising) not otherwise specified (19 12)", SmartWasteVolume = "", SmartWasteEWCCode = "19 12", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                CreateUpdate_SmartWasteProduct(new SmartWasteHelper.ProductCreateUpdateParam() { SmartWasteId = "756", SmartWasteDescription = "Wastes from soil and groundwater remediation (19 13)", SmartWasteVolume = "", SmartWasteEWCCode = "19 13", IsContainer = false, IsWasteType = true },
                    "", user + "- System Defaults Check", dc);
                #endregion

            }
            else
            {
                // Nothing is seeded when smartwaste_enabled is off, and the caller gets this
                // message instead of "".
                return "SmartWaste is not enabled";
            }

            return "";
        }
        #endregion CreateUpdate and Assign Functions
        #endregion Waste Code/Products


        #region Users
        #region Get SmartWaste Users Functions
        /// <summary>
        /// Get list of SmartWaste Users from DB, not deleted
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static IQueryable<SmartWasteUser> Get_SmartWasteUsers(ZalroniaDataContext dc)
        {
            // Deferred query of live users. SmartWasteUserExists and
            // Get_SmartWasteUsers_ForDisplay build on it, so deleted usernames never count as
            // taken.
            return dc.SmartWasteUsers.Where(x => x.Deleted == false);
        }

        /// <summary>
        /// One row of the user list in the UI. CodeList holds account numbers, and
        /// CodeListNeedsSave starts as false when loaded.
        /// </summary>
        public class BasicSmartWasteUser
        {
            public int Id { get; set; }
            public string Username { get; set; }
            public List<string> CodeList { get; set; }
            public bool CodeListNeedsSave { get; set; }
        }

        /// <summary>
        /// Get list of SmartWaste Users basic details for display in UI
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static List<BasicSmartWasteUser> Get_SmartWasteUsers_ForDisplay(ZalroniaDataContext dc)
        {
            var users = Get_SmartWasteUsers(dc);
            // Account numbers come only from live user-account links whose account is also live,
            // and they are deduplicated and sorted for each user. Users sort by username, then by
            // their first account number.
            return users.Select(u => new BasicSmartWasteUser()
            {
                Id = u.Id,
                Username = u.Username,
                CodeList = u.SmartWasteUserAccounts
                .Where(ua => ua.Deleted == false && ua.Account.Deleted == false)
                .Select(ua => ua.Account.AccountNo).Distinct().OrderBy(ua => ua).ToList(),
                CodeListNeedsSave = false
            }).OrderBy(u => u.Username).ThenBy(u => u.CodeList.FirstOrDefault()).ToList();
        }

        /// <summary>
        /// Get SmartWaste User for CreateUpdate method
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static UserCreateUpdateParam Get_UserCreateUpdateParam_ById(int? id, ZalroniaDataContext dc)
        {
            // The stored private key is encrypted. Decrypt sits in the final projection, so LINQ
            // to SQL runs it on the fetched value and the form gets plain text. A null id gives an
            // empty object, an unknown id gives null, and deleted users are still returned.
            if (id != null)
            {
                return dc.SmartWasteUsers.Where(x => x.Id == id)
                .Select(x => new UserCreateUpdateParam()
                {
                    Id = x.Id,
                    Username = x.Username,
                    PrivateKey = RijndaelHelper.Decrypt(x.PrivateKey),
                    PublicKey = x.PublicKey
                }).FirstOrDefault();
            }
            else
            {
                return new UserCreateUpdateParam();
            }
        }

        /// <summary>
        /// Check if SmartWaste Username is currently used
        /// </summary>
        /// <param name="id"></param>
        /// <param name="username"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static bool SmartWasteUserExists(int? id, string username, ZalroniaDataContext dc)
        {
            // Leaves out the user being edited: with id 5 and username "site1", only a different
            // live user named "site1" counts. A blank username, or any exception during the query,
            // returns false.
            if (!string.IsNullOrWhiteSpace(username))
            {
                try
                {
                    var alreadyExistUser = Get_SmartWasteUsers(dc).Any(u =>
                    (id == null || id != u.Id) && u.Username == username);

                    return alreadyExistUser;
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// PrivateKey is plain text here and is encrypted by CreateUpdate_SmartWasteUser. AddParam
        /// is an account number that is linked only when a new user is created.
        /// </summary>
        public class UserCreateUpdateParam
        {
            public int? Id { get; set; }
            public string Username { get; set; }
            public string PrivateKey { get; set; }
            public string PublicKey { get; set; }
            public List<string> CodeList { get; set; }

            /// <summary>
            /// Read only when creating a user. On edit it is ignored, and account links change
            /// through Update_SmartWasteUser_CodeList instead.
            /// </summary>
            public string AddParam { get; set; }
        }
        #endregion Get SmartWaste Users Functions

        #region Create Update and Assign Functions
        /// <summary>
        /// Create update a SmartWaste User
        /// </summary>
        /// <param name="param"></param>
        /// <param name="logText"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static string CreateUpdate_SmartWasteUser(UserCreateUpdateParam param, string logText, string user, ZalroniaDataContext dc)
        {
            // Unlike products, there is no lookup by username: a null or unknown Id always
            // inserts. Nothing here stops a duplicate username; SmartWasteUserExists is the check
            // that covers it. Returns "" on success, or an error message after logging.
            try
            {
                SmartWasteUser swus = null;

                var isEdit = false;
                if (param.Id != null)
                {
                    swus = dc.SmartWasteUsers.FirstOrDefault(x => x.Id == param.Id);
                }
                if (swus == null)
                {
                    swus = new SmartWasteUser()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user
                    };
                    dc.SmartWasteUsers.InsertOnSubmit(swus);
                }
                else
                {
                    isEdit = true;
                    swus.LastModified = DateTime.Now;
                    swus.LastModifiedBy = user;
                }


                // LOG CHANGES
                if (isEdit && swus.Username != param.Username)
                {
                    logText += $" Username {swus.Username} to {param.Username},";
                }
                swus.Username = param.Username;

                // The key is compared in plain text with the decrypted stored value. The log only
                // records that it changed, so the key itself never appears in the log.
                if (isEdit && RijndaelHelper.Decrypt(swus.PrivateKey) != param.PrivateKey)
                {
                    logText += " Private Key changed,";
                }
                // Blank or whitespace input sets the stored key to null rather than encrypting an
                // empty string.
                if (!string.IsNullOrWhiteSpace(param.PrivateKey))
                {
                    swus.PrivateKey = RijndaelHelper.Encrypt(param.PrivateKey);
                }
                else
                {
                    swus.PrivateKey = null;
                }

                // Unlike the private key, the public key is logged with its old and new values.
                if (swus.PublicKey != param.PublicKey)
                {
                    logText += $" Public Key {swus.PublicKey} to {param.PublicKey},";
                }
                swus.PublicKey = param.PublicKey;


                // Saved before the account link so that a new user has the Id needed for
                // SmartWasteUserId.
                dc.SubmitChanges();

                // Add account no when creating a new user
                if (!isEdit && !string.IsNullOrWhiteSpace(param.AddParam))
                {
                    // An account number that does not resolve leaves the new user with no account
                    // link, and no error is returned.
                    var accountId = AccountHelper.GetAccountIdFromAccountNo(param.AddParam, dc);
                    if (accountId != null)
                    {
                        dc.SmartWasteUserAccounts.InsertOnSubmit(new SmartWasteUserAccount()
                        {
                            SmartWasteUserId = swus.Id, AccountId = accountId,
                            Created = DateTime.Now, CreatedBy = user
                        });
                        dc.SubmitChanges();
                    }
                }


                // New users get no edit log entry here; only edits with a non-blank logText are
                // logged.
                if (isEdit)
                {
                    if (!string.IsNullOrWhiteSpace(logText))
                    {
                        LogHelper.Log(LogAction.EDIT, logText, null, null, swus.Id.ToString(), LogType.SMARTWASTE, dc);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.ERROR, "Error during Create/Update of SmartWaste User " + param.Username, null, null, "", LogType.SMARTWASTE, dc);
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Lookups.CreateUpdate_SmartWasteUser error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }

            return "";
        }


        /// <summary>
        /// Update list if account codes for SmartWaste User
        /// </summary>
        /// <param name="id"></param>
        /// <param name="codeList"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static string Update_SmartWasteUser_CodeList(int id, List<string> codeList, string user, ZalroniaDataContext dc)
        {
            // Replaces a user's account links. All live links are soft-deleted, then each account
            // number that resolves is relinked through CreateUpdate_SmartWasteUserAccount. That
            // method submits once per account, so it also saves the soft deletes. Numbers that do
            // not resolve are skipped, and the change is logged with action DELETE and the full
            // requested list.
            try
            {
                var swu = dc.SmartWasteUsers.FirstOrDefault(x => x.Id == id);

                if (swu != null)
                {
                    //Set All UserAccount to delete
                    foreach (var swua in swu.SmartWasteUserAccounts.Where(x => x.Deleted == false))
                    {
                        swua.Deleted = true;
                        swua.LastModified = DateTime.Now;
                        swua.LastModifiedBy = user;
                    }
                    //Create or Update for each account in the list
                    foreach (var code in codeList)
                    {
                        var accountId = AccountHelper.GetAccountIdFromAccountNo(code, dc);
                        if (accountId != null)
                            CreateUpdate_SmartWasteUserAccount(accountId.Value, swu.Id, user, dc);
                    }

                    LogHelper.Log(LogAction.DELETE, $"SmartWaste User {swu.Username} accounts updated: {string.Join(", ", codeList)}",
                        null, null, swu.Id.ToString(), LogType.SMARTWASTE, dc);

                    dc.SubmitChanges();

                    return "";
                }
                else
                    return "Could not find SmartWaste User";
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Lookups.SmartWasteUserAccounts error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }
        }


        /// <summary>
        /// Reuses the account's link row that belongs to this user or to no user, deleted or not,
        /// and otherwise inserts one. A link the account has with a different user is not matched,
        /// so one account can be linked to several users, each with its own row. An orphan row with
        /// no user is claimed by setting SmartWasteUser.
        /// </summary>
        private static void CreateUpdate_SmartWasteUserAccount(int accountId, int swuId, string user, ZalroniaDataContext dc)
        {
            var swus = dc.SmartWasteUsers.FirstOrDefault(su => su.Id == swuId);
            if (swus != null)
            {
                var account = AccountHelper.GetAccountFromAccountId(accountId, dc);
                if (account != null)
                {
                    //Try and get accountId deleted or not deleted
                    var sws_account = account.SmartWasteUserAccounts
                        .FirstOrDefault(ua => ua.SmartWasteUserId == swuId || !ua.SmartWasteUserId.HasValue);
                    if (sws_account == null)
                    {
                        //Add
                        sws_account = new SmartWasteUserAccount()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            AccountId = account.Id,
                            SmartWasteUser = swus
                        };
                        dc.SmartWasteUserAccounts.InsertOnSubmit(sws_account);
                    }
                    else
                    {
                        //Update
                        sws_account.Deleted = false;
                        sws_account.LastModified = DateTime.Now;
                        sws_account.LastModifiedBy = user;
                        sws_account.SmartWasteUser = swus;
                    }

                    // Submits once per account, which also saves anything the caller changed on
                    // the same context before this call.
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Soft-deletes the user and every live account link in a single save, then writes the log.
        /// logText is a format string with {0} the username and {1} the row Id. A missing user
        /// returns failLogText.
        /// </summary>
        public static string Delete_SmartWasteUser(int id, string logText, string failLogText, string user, ZalroniaDataContext dc)
        {
            try
            {
                var swu = dc.SmartWasteUsers.FirstOrDefault(x => x.Id == id);
                if (swu != null)
                {
                    swu.Deleted = true;
                    swu.LastModified = DateTime.Now;
                    swu.LastModifiedBy = user;

                    foreach (var e in swu.SmartWasteUserAccounts.Where(a => a.Deleted == false))
                    {
                        e.Deleted = true;
                        e.LastModified = DateTime.Now;
                        e.LastModifiedBy = user;
                    }

                    dc.SubmitChanges();

                    LogHelper.Log(LogAction.DELETE, string.Format(logText, swu.Username, swu.Id),
                        null, null, swu.Id.ToString(), LogType.SMARTWASTE, dc);
                }
                else
                {
                    return failLogText;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Lookups.Delete_SmartWasteProduct error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }

            return "";
        }
        #endregion Create Update and Assign Functions
        #endregion Users


        #region Transactions
        /// <summary>
        /// One SmartWaste company and project pair reached through a transaction's address. The
        /// int? fields hold local row keys, and the string fields copy the company's CompanyId and
        /// the project's ProjectId.
        /// </summary>
        public class TransactionCompanyAndProject
        {
            public int? SmartWasteCompanyId { get; set; }
            public string CompanyId { get; set; }
            public string CompanyName { get; set; }

            public int? SmartWasteProjectId { get; set; }
            public string ProjectId { get; set; }
            public string ProjectName { get; set; }
        }

        /// <summary>
        /// Get Company and Project Ids for a transaction 
        /// </summary>
        /// <param name="transItem"></param>
        /// <returns></returns>
        public static List<TransactionCompanyAndProject> Get_CompanyAndProject_ForTransaction(TransactionItem transItem)
        {
            // Returns an empty list when the item, its transaction or the address is null, thanks
            // to the ?. chain. It is also empty when the address has no live link to a project
            // with a company. Otherwise there is one entry per qualifying address link, so an
            // address linked to two projects gives two entries.
            var void_return = new List<TransactionCompanyAndProject>();

            if (transItem?.Transaction?.Address != null)
            {
                // Uses the same link conditions as SmartWasteTransactionHelper.Get_Transactions,
                // so any item that query returns gives at least one entry here.
                var cpa = transItem.Transaction.Address.SmartWasteProjectAddresses.Where(a => !a.Deleted && a.SmartWasteProjectId != null && a.SmartWasteProject.SmartWasteCompanyId != null).ToList();
                foreach (var a in cpa)
                {
                    void_return.Add(new TransactionCompanyAndProject() { 
                        SmartWasteCompanyId = a.SmartWasteProject.SmartWasteCompanyId, 
                        CompanyId = a.SmartWasteProject.SmartWasteCompany.CompanyId, 
                        CompanyName = a.SmartWasteProject.SmartWasteCompany.CompanyName,
                        SmartWasteProjectId = a.SmartWasteProjectId, 
                        ProjectId = a.SmartWasteProject.ProjectId,
                        ProjectName = a.SmartWasteProject.Name
                    });
                }
            }

            var unique_return = (void_return.Distinct()).ToList();

            return unique_return;
        }
        #endregion Transactions


        #region Companies
        /// <summary>
        /// Returns the company's CompanyId string, or null when no row has this id. Deleted
        /// companies are still found.
        /// </summary>
        public static string Get_SmartWasteCompany_CompanyId(int id, ZalroniaDataContext dc)
        {
            return dc.SmartWasteCompanies.Where(c => c.Id == id).Select(c => c.CompanyId).FirstOrDefault();
        }


        /// <summary>
        /// A null id gives "" and an unknown id gives null, so callers can get either empty value.
        /// </summary>
        public static string Get_SmartWasteCompany_Name(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                return dc.SmartWasteCompanies.Where(c => c.Id == id).Select(c => c.CompanyName).FirstOrDefault();
            }
            else
            {
                return "";
            }
        }


        #region Get SmartWaste Company & Project
        /// <summary>
        /// Builds the companies screen. With a SmartWaste user id, only companies linked to that
        /// user through live company-user rows are listed; an unknown user or one with no links
        /// gives an empty list, not all companies. Without a user id, every live company that is
        /// not a business-unit company is listed. Errors are logged and put in ErrorMessage, and
        /// the view model keeps whatever companies were added before the failure.
        /// </summary>
        public static CompaniesVM Get_SmartWasteCompaniesViewModel(int? smartWasteUserId, ZalroniaDataContext dc)
        {
            var vm = new CompaniesVM();

            try
            {
                var companyIds = new List<int>();
                if (smartWasteUserId != null)
                {
                    var user = dc.SmartWasteUsers.FirstOrDefault(u => u.Id == smartWasteUserId);
                    if (user != null)
                    {
                        // Username is filled in only when the user row exists.
                        vm.Username = user.Username;

                        companyIds = user.SmartWasteCompanyUsers
                        .Where(cu => cu.Deleted == false && cu.SmartWasteCompanyId != null)
                        .Select(ua => ua.SmartWasteCompanyId.Value)
                        .Distinct().ToList();
                    }
                }

                var companies = dc.SmartWasteCompanies.Where(c => c.Deleted == false && c.IsBusinessUnitCompany == false);
                if (smartWasteUserId != null)
                {
                    // When companyIds is empty, the predicate is false for every company. For
                    // example, a user with no company links sees no companies.
                    companies = companies.Where(c => companyIds.Any() ? companyIds.Contains(c.Id) : false);
                }
                // Enumerating the query runs it once. For each company, the account, project and
                // address collections load as they are navigated, and each count below is its own
                // Get_Transactions query.
                foreach (var c in companies)
                {
                    // Only live account links with an existing account are used. Pairs of id and
                    // number are collected, but only the distinct numbers reach the view.
                    var accountStr = c.SmartWasteCompanyAccounts
                        .Where(ca => ca.Deleted == false && ca.Account != null)
                        .Select(ca => new { ca.AccountId, ca.Account.AccountNo }).ToArray();

                    // The counts are of transaction items, not transactions, so one transaction
                    // with three waste-out items adds three. Company counts include every project
                    // of the company, because Get_Transactions tests the company on the project
                    // address link. LastSyncedDate is LastModified's ToString, so its format
                    // follows the server culture, and it is "" when the row was never modified.
                    var com = new CompanyVM()
                    {
                        Id = c.Id,
                        CompanyId = c.CompanyId,
                        CompanyName = c.CompanyName,
                        LastSyncedDate = c.LastModified == null ? "" : c.LastModified.Value.ToString(),
                        LastSyncedBy = c.LastModifiedBy,
                        Address1 = c.Address1,
                        Postcode = c.Postcode,
                        ContactFirstname = c.ContactFirstname,
                        ContactSurname = c.ContactSurname,
                        Phone = c.Phone,
                        Email = c.Email,
                        BusinessUnitCompanyName = c.BusinessUnitCompanyName,

                        AccountNos = accountStr.Select(a => a.AccountNo).Distinct().ToList(),

                        TransactionsToBePostCount = SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams()
                        { ToBePosted = true, CompanyId = c.Id }, dc).Count(),
                        TransactionsWaitingCount = SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams()
                        { Waiting = true, CompanyId = c.Id }, dc).Count(),
                        TransactionsFailedCount = SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams()
                        { Failed = true, CompanyId = c.Id }, dc).Count()
                    };

                    //Get Projects for Company
                    foreach (var p in c.SmartWasteProjects.Where(p => p.Deleted == false))
                    {
                        // TransactionsCount has no state flag, so it counts every item: ToBePosted
                        // plus Waiting plus Failed plus items posted with an id. ToBePosted and
                        // Waiting together cover all unposted items.
                        var proj = new ProjectVM()
                        {
                            Id = p.Id,
                            ProjectId = p.ProjectId,
                            Name = p.Name,
                            Location = p.Location,
                            Postcode = p.Postcode,
                            Reference = p.Reference,

                            TransactionsCount = SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams()
                            { ProjectId = p.Id }, dc).Count(),
                            TransactionsToBePostCount = SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams()
                            { ToBePosted = true, ProjectId = p.Id }, dc).Count(),
                            TransactionsWaitingCount = SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams()
                            { Waiting = true, ProjectId = p.Id }, dc).Count(),
                            TransactionsFailedCount = SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams()
                            { Failed = true, ProjectId = p.Id }, dc).Count()
                        };

                        // Names from live links with an existing address, sorted and deduplicated.
                        proj.AddressNames = p.SmartWasteProjectAddresses
                        .Where(a => a.Deleted == false && a.Address != null)
                        .Select(a => a.Address.Name).OrderBy(a => a).Distinct().ToList();

                        com.Projects.Add(proj);
                    }

                    vm.Companies.Add(com);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Get_SmartWasteCompaniesViewModel error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                vm.ErrorMessage = "Something went wrong please try again or contact your supplier: " + ex.Message;
            }

            return vm;
        }
        #endregion Get SmartWaste Company & Project


        #region Create Update and Assign Functions
        /// <summary>
        /// Makes the company's live account links match accountNos. Links whose number is missing
        /// from the array are soft-deleted, along with the company's project addresses whose
        /// account number is not in the array. Those removals are saved first, then each number
        /// that resolves is linked or revived. Example: links to A and B with accountNos [B, C]
        /// deletes A and the addresses under A, keeps B and adds C.
        /// </summary>
        public static string Update_SmartWasteCompany_AccountNos(int id, string[] accountNos, string user, ZalroniaDataContext dc)
        {
            try
            {
                var swc = dc.SmartWasteCompanies.FirstOrDefault(c => c.Id == id);
                if (swc != null)
                {
                    // The filter runs in memory over the loaded link collection, checking each
                    // account number against the array.
                    var to_del = swc.SmartWasteCompanyAccounts.Where(ca => ca.Deleted == false && !accountNos.Contains(ca.Account.AccountNo));
                    foreach (var i in to_del)
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;

                        //Make sure we mark any addresses for project/company using this account as deleted
                        foreach (var p in swc.SmartWasteProjects.Where(p => p.Deleted == false))
                        {
                            // The address sweep runs once for each removed link and checks every
                            // address against the whole new list, so a repeat only marks rows that
                            // are already deleted. It does not run at all when no link is removed.
                            foreach (var a in p.SmartWasteProjectAddresses.Where(a => a.Deleted == false && a.AddressId != null))
                            {
                                // An address whose owning account number is still in accountNos
                                // survives the sweep.
                                var accountNo = AccountAddressHelper.GetAccountNoForAddress(a.AddressId.Value, dc);
                                if (!accountNos.Contains(accountNo))
                                {
                                    a.Deleted = true;
                                    a.LastModified = DateTime.Now;
                                    a.LastModifiedBy = user;
                                }
                            }
                        }
                    }
                    // This save stores the removals before CreateUpdate_SmartWasteCompanyAccount
                    // begins its own per-account saves.
                    dc.SubmitChanges();

                    foreach (var accountNo in accountNos)
                    {
                        var accountId = AccountHelper.GetAccountIdFromAccountNo(accountNo, dc);
                        if (accountId != null)
                        {
                            CreateUpdate_SmartWasteCompanyAccount(accountId.Value, swc.Id, user, dc);
                        }
                    }

                    return "";
                }
                else
                {
                    return "SmartWaste Company not found";
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Update_SmartWasteProject_AddressNos error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }
        }


        /// <summary>
        /// Soft-deletes the company and its live account and user links in a single save. It then
        /// deletes each live project through Delete_SmartWasteProject, which also soft-deletes that
        /// project's address links and saves per project.
        /// </summary>
        public static string Delete_SmartWasteCompany(int companyId, string user, ZalroniaDataContext dc)
        {
            try
            {
                var swc = dc.SmartWasteCompanies.FirstOrDefault(c => c.Id == companyId);
                if (swc != null)
                {
                    swc.Deleted = true;
                    swc.LastModified = DateTime.Now;
                    swc.LastModifiedBy = user;

                    foreach (var swca in swc.SmartWasteCompanyAccounts.Where(p => p.Deleted == false))
                    {
                        swca.Deleted = true;
                        swca.LastModified = DateTime.Now;
                        swca.LastModifiedBy = user;
                    }
                    foreach (var swcu in swc.SmartWasteCompanyUsers.Where(p => p.Deleted == false))
                    {
                        swcu.Deleted = true;
                        swcu.LastModified = DateTime.Now;
                        swcu.LastModifiedBy = user;
                    }
                    dc.SubmitChanges();

                    // The project ids are read after the first save, from the company's loaded
                    // project collection.
                    foreach (var id in swc.SmartWasteProjects.Where(p => p.Deleted == false).Select(p => p.Id))
                    {
                        Delete_SmartWasteProject(id, user, dc);
                    }
                }
                else
                {
                    return "SmartWaste Company not found";
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Delete_SmartWasteCompany error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }

            return "";
        }

        /// <summary>
        /// Links a SmartWaste user to a company, reviving a deleted link for the same pair instead
        /// of adding a second row. Only the company is checked to exist; smartWasteUserId is stored
        /// as given. An unknown company id does nothing.
        /// </summary>
        public static void CreateUpdate_SmartWasteCompanyUser(int companyId, int smartWasteUserId, string user, ZalroniaDataContext dc)
        {
            var swc = dc.SmartWasteCompanies.FirstOrDefault(c => c.Id == companyId);
            if (swc != null)
            {
                var sws_account = dc.SmartWasteCompanyUsers.FirstOrDefault(cu => cu.SmartWasteCompanyId == companyId && cu.SmartWasteUserId == smartWasteUserId);
                if (sws_account == null)
                {
                    //Add
                    sws_account = new SmartWasteCompanyUser()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        SmartWasteUserId = smartWasteUserId,
                        SmartWasteCompanyId = swc.Id
                    };
                    dc.SmartWasteCompanyUsers.InsertOnSubmit(sws_account);
                }
                else
                {
                    //Update
                    sws_account.Deleted = false;
                    sws_account.LastModified = DateTime.Now;
                    sws_account.LastModifiedBy = user;
                }

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Finds the account's link for this company or a link with no company, deleted or not;
        /// failing that, it inserts one. An account already linked to another company is not
        /// matched, so it gets an additional row for this company.
        /// </summary>
        public static void CreateUpdate_SmartWasteCompanyAccount(int accountId, int swcId, string user, ZalroniaDataContext dc)
        {
            var swc = dc.SmartWasteCompanies.FirstOrDefault(c => c.Id == swcId);
            if (swc != null)
            {
                var account = AccountHelper.GetAccountFromAccountId(accountId, dc);
                if (account != null)
                {
                    //Try and get accountId deleted or not deleted
                    var sws_account = dc.SmartWasteCompanyAccounts
                        .FirstOrDefault(ca => ca.AccountId == accountId && (ca.SmartWasteCompanyId == swcId || ca.SmartWasteCompanyId == null));
                    if (sws_account == null)
                    {
                        //Add
                        sws_account = new SmartWasteCompanyAccount()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            AccountId = accountId
                        };
                        dc.SmartWasteCompanyAccounts.InsertOnSubmit(sws_account);
                    }
                    else
                    {
                        //Update
                        sws_account.Deleted = false;
                        sws_account.LastModified = DateTime.Now;
                        sws_account.LastModifiedBy = user;
                    }
                    // Assigned outside the if, so both a new row and a reused orphan row end up
                    // under this company.
                    sws_account.SmartWasteCompanyId = swc.Id;
                    dc.SubmitChanges();
                }
            }
        }
        #endregion Create Update and Assign Functions
        #endregion Companies


        #region Projects
        /// <summary>
        /// Returns the project's ProjectId string, or null when no row has this id. Deleted
        /// projects are still found.
        /// </summary>
        public static string Get_SmartWasteProject_ProjectId(int id, ZalroniaDataContext dc)
        {
            return dc.SmartWasteProjects.Where(p => p.Id == id).Select(p => p.ProjectId).FirstOrDefault();
        }


        /// <summary>
        /// A null id gives "" and an unknown id gives null. The reference is read whatever the
        /// project's Deleted flag is.
        /// </summary>
        public static string Get_SmartWasteProject_Reference(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                return dc.SmartWasteProjects.Where(p => p.Id == id).Select(p => p.Reference).FirstOrDefault();
            }
            else
            {
                return "";
            }
        }


        #region Create Update and Assign Functions
        /// <summary>
        /// Soft-deletes the project and its live address links in a single save. Returns "",
        /// "SmartWaste Project not found", or the error message.
        /// </summary>
        public static string Delete_SmartWasteProject(int projectId, string user, ZalroniaDataContext dc)
        {
            try
            {
                var swp = dc.SmartWasteProjects.FirstOrDefault(p => p.Id == projectId);
                if (swp != null)
                {
                    swp.Deleted = true;
                    swp.LastModified = DateTime.Now;
                    swp.LastModifiedBy = user;

                    foreach (var swpa in swp.SmartWasteProjectAddresses.Where(p => p.Deleted == false))
                    {
                        swpa.Deleted = true;
                        swpa.LastModified = DateTime.Now;
                        swpa.LastModifiedBy = user;
                    }
                    dc.SubmitChanges();
                }
                else
                {
                    return "SmartWaste Project not found";
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Delete_SmartWasteProject error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }

            return "";
        }


        /// <summary>
        /// Replaces the project's address links by name. The project must belong to a company,
        /// because candidate addresses are limited to that company's live accounts. All live links
        /// are soft-deleted, then each matched name is relinked through
        /// CreateUpdate_SmartWasteProjectAddress. Names with no match are dropped without an error.
        /// </summary>
        public static string Update_SmartWasteProject_Addresses(int id, string[] addressNames, string user, ZalroniaDataContext dc)
        {
            try
            {
                var swp = dc.SmartWasteProjects.FirstOrDefault(x => x.Id == id);

                // A project without a company returns the same not-found message as a missing
                // project.
                if (swp != null && swp.SmartWasteCompany != null)
                {
                    //Soft Delete All Existing
                    foreach (var swpa in swp.SmartWasteProjectAddresses.Where(x => x.Deleted == false))
                    {
                        swpa.Deleted = true;
                        swpa.LastModified = DateTime.Now;
                        swpa.LastModifiedBy = user;
                    }

                    // The distinct account ids of the company's live account links; an address
                    // qualifies only through one of these accounts.
                    var accountIds = swp.SmartWasteCompany.SmartWasteCompanyAccounts.Where(a => a.Deleted == false && a.AccountId != null).Select(a => a.AccountId).Distinct().ToList();
                    //Fetch/Restore/Add
                    foreach (var name in addressNames)
                    {
                        //Match the address name with commas replaced by full stops
                        var addressId = dc.AccountAddresses.Where(a => accountIds.Contains(a.AccountId) && a.EndDate == null
                        && a.Address.Name != null && a.Address.Name.Replace(",", ".") == name && a.Address.Deleted == false)
                            .Select(a => a.AddressId).FirstOrDefault();

                        // The match replaces commas in the stored name with full stops. So the
                        // name "Unit 4. Mill Lane" matches a stored "Unit 4, Mill Lane", while a
                        // name that still contains a comma never matches. Only current
                        // account-address rows (EndDate null) to undeleted addresses count, and
                        // the first AddressId wins. No match gives null.
                        if (addressId != null)
                        {
                            CreateUpdate_SmartWasteProjectAddress(addressId.Value, swp.Id, user, dc);
                        }
                    }
                    // Saves the soft deletes when no name matched. Otherwise the per-address calls
                    // have already submitted them.
                    dc.SubmitChanges();

                    return "";
                }
                else
                    return "Could not find SmartWaste Project";
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.Update_SmartWasteProject_AddressNos error: {0}\r\n{1}", ex.Message, ex.StackTrace));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }
        }

        /// <summary>
        /// Create update a SmartWaste Project Address
        /// </summary>
        /// <param name="addressId"></param>
        /// <param name="swpId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        private static void CreateUpdate_SmartWasteProjectAddress(int addressId, int swpId, string user, ZalroniaDataContext dc)
        {
            // Uses the same reuse rule as account links. The address's link to this project or to
            // no project, deleted or not, is revived and pointed here. Links to other projects are
            // left alone, so one address can belong to several projects. A missing project or
            // address does nothing.
            var swp = dc.SmartWasteProjects.FirstOrDefault(p => p.Id == swpId);
            if (swp != null)
            {
                var address = AddressHelper.GetAddressFromAddressId(addressId, dc);
                if (address != null)
                {
                    //Try and get address deleted or not deleted
                    var swpa = address.SmartWasteProjectAddresses
                        .FirstOrDefault(pa => pa.SmartWasteProjectId == swpId || !pa.SmartWasteProjectId.HasValue);

                    if (swpa == null)
                    {
                        //Add
                        swpa = new SmartWasteProjectAddress()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            AddressId = address.Id,
                            SmartWasteProject = swp
                        };
                        dc.SmartWasteProjectAddresses.InsertOnSubmit(swpa);
                    }
                    else
                    {
                        //Update
                        swpa.Deleted = false;
                        swpa.LastModified = DateTime.Now;
                        swpa.LastModifiedBy = user;
                        swpa.SmartWasteProject = swp;
                    }
                    dc.SubmitChanges();
                }
            }
        }
        #endregion Create Update and Assign Functions
        #endregion Projects


        #region Waste Carriers
        #region Get Waste Carriers Functions
        /// <summary>
        /// Deferred query of live carrier rows. CreateUpdate_SmartWasteWasteCarrier keeps one row
        /// per supplier and company pair.
        /// </summary>
        public static IQueryable<SmartWasteWasteCarrier> Get_SmartWasteWasteCarriers(ZalroniaDataContext dc)
        {
            return dc.SmartWasteWasteCarriers.Where(wc => wc.Deleted == false);
        }

        /// <summary>
        /// Get WasteCarrier Id or Send the Supplier and Assign it to the given Project (normally after initial Supplier Webservice Get)
        /// </summary>
        /// <param name="config"></param>
        /// <param name="companyId"></param>
        /// <param name="projectId"></param>
        /// <param name="code"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcStore"></param>
        /// <returns></returns>
        public static ExternalSmartWastePostHelper.PostResult Get_SmartWasteWasteCarrier_ForSupplier(ExternalSmartWasteHelper.Config config,
            int companyId, int projectId, string code, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // Returns null when the supplier code is unknown. Otherwise it looks for the live
            // carrier row for this supplier and company, and assigns the supplier to the project
            // on the service when the stored id converts. The supplier is posted again when there
            // is no row or the row is older than the supplier's last change. Otherwise the result
            // holds the stored CarrierId and local row Id, with no post.
            var supplier = SupplierHelper.GetSupplierFromCode(code, dc);
            if (supplier != null)
            {
                var wc = dc.SmartWasteWasteCarriers.FirstOrDefault(c => c.SupplierId == supplier.Id && c.SmartWasteCompanyId == companyId && c.Deleted == false);

                var result = new ExternalSmartWastePostHelper.PostResult();
                if (wc != null)
                {
                    // The assignment is attempted only when ToNullInt32 returns a value for the
                    // stored CarrierId.
                    var carrierId = wc.CarrierId.ToNullInt32();
                    if (carrierId != null)
                    {
                        var assignResult = ExternalSmartWastePostHelper.AssignsupplierToProject(config, companyId, projectId, supplier.Code, carrierId.Value, dc);
                        if (!string.IsNullOrWhiteSpace(assignResult))
                        {
                            result.Message = assignResult;
                        }
                    }
                }

                // The row's age is LastModified, or Created if it was never modified. A row last
                // changed on day 3 with the supplier changed on day 5 is posted again, while a
                // supplier changed on day 2 reuses the row. If supplier.LastModified is null, the
                // lifted < comparison is false and an existing row is reused.
                if (wc == null || (wc.LastModified ?? wc.Created) < supplier.LastModified)
                    result = ExternalSmartWastePostHelper.PostSupplier(config, supplier.Id, companyId, projectId, user, dc, dcStore);
                else
                {
                    result = new ExternalSmartWastePostHelper.PostResult()
                    {
                        ReturnedId = wc.CarrierId,
                        ZalroniaId = wc.Id
                    };
                }

                return result;
            }
            return null;
        }

        /// <summary>
        /// Create Update Waste Carrier for a Supplier and Company
        /// </summary>
        /// <param name="supplierId"></param>
        /// <param name="companyId"></param>
        /// <param name="carrierId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static int? CreateUpdate_SmartWasteWasteCarrier(int supplierId, int companyId, string carrierId, string user, ZalroniaDataContext dc)
        {
            // Stores the service's carrier id for a supplier and company pair. Deleted rows are
            // matched and revived, so each pair keeps a single row. Returns the local row Id, or
            // null after logging when the save fails.
            try
            {
                var line = dc.SmartWasteWasteCarriers.FirstOrDefault(wc => wc.SupplierId == supplierId && wc.SmartWasteCompanyId == companyId);
                if (line == null)
                {
                    line = new SmartWasteWasteCarrier()
                    {
                        SupplierId = supplierId,
                        SmartWasteCompanyId = companyId,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };
                    dc.SmartWasteWasteCarriers.InsertOnSubmit(line);
                }
                else
                {
                    line.Deleted = false;
                    line.LastModified = DateTime.Now;
                    line.LastModifiedBy = user;
                }
                // CarrierId is written for new and reused rows alike, replacing any earlier value.
                line.CarrierId = carrierId;

                dc.SubmitChanges();

                return line.Id;
            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.ERROR, "Error during Create/Update of SmartWaste Waste Carrier " + carrierId, null, null, "", LogType.SMARTWASTE, dc);
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.CreateUpdate_SmartWasteWasteCarrier error: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            return null;
        }


        /// <summary>
        /// Clear Down Waste Carriers for just a Supplier
        /// </summary>
        /// <param name="supplierId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void ClearDownWasteCarriers_ForSupplierId(int supplierId, string user, ZalroniaDataContext dc)
        {
            // Soft-deletes every live carrier row of the supplier across all companies, logs each
            // row id, and saves once at the end. After that,
            // Get_SmartWasteWasteCarrier_ForSupplier finds no live row for the supplier and posts
            // it again.
            var lines = dc.SmartWasteWasteCarriers.Where(c => c.Deleted == false && c.SupplierId == supplierId);
            foreach (var l in lines)
            {
                l.Deleted = true;
                l.LastModified = DateTime.Now;
                l.LastModifiedBy = user;

                LogHelper.Log(LogAction.DELETE, "SmartWaste Waste Carrier deleted id " + l.Id.ToString(), null, null, "", LogType.SMARTWASTE, dc);
            }
            dc.SubmitChanges();
        }


        /// <summary>
        /// Posts a supplier straight to the service, only when SmartWaste is enabled and portal
        /// sending is off. For each live carrier row that has a company, the first live company
        /// user's id picks the service config. The supplier is then posted once for each
        /// non-deleted project of that company. A company with no linked user or no config is
        /// skipped without error.
        /// </summary>
        public static void Send_SupplierUpdateToSmartWaste(int supplierId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            var smartWaste = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_enabled", dc), false);
            var sendToPortal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false);
            if (smartWaste && !sendToPortal)
            {
                var lines = dc.SmartWasteWasteCarriers.Where(a => a.SupplierId == supplierId && a.Deleted == false && a.SmartWasteCompanyId != null);
                foreach (var l in lines)
                {
                    var userIds = l.SmartWasteCompany.SmartWasteCompanyUsers
                        .Where(a => a.Deleted == false && a.SmartWasteUserId != null).Select(a => a.SmartWasteUserId);
                    if (userIds.Any())
                    {
                        // Only the first user id is used even when several users are linked, and
                        // the config comes from that user.
                        var userId = userIds.FirstOrDefault();
                        var config = ExternalSmartWasteHelper.GetConfig(userId, dc);

                        if (config != null)
                        {
                            foreach (var p in l.SmartWasteCompany.SmartWasteProjects.Where(a => !a.Deleted))
                            {
                                ExternalSmartWastePostHelper.PostSupplier(config, supplierId, l.SmartWasteCompanyId.Value, p.Id, user, dc, dcStore);
                            }
                        }
                    }
                }
            }
        }
        #endregion Get Waste Carriers Functions


        #region Get Waste Destinations Functions
        /// <summary>
        /// Get WasteDestination Id or Send the Outlet and Assign it to the given Project (normally after initial Outlet Webservice Get)
        /// </summary>
        /// <param name="config"></param>
        /// <param name="companyId"></param>
        /// <param name="projectId"></param>
        /// <param name="outletCode"></param>
        /// <param name="wasteCarrierId"></param>
        /// <param name="rates"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static ExternalSmartWastePostHelper.PostResult Get_SmartWasteWasteDestination_ForOutlet(ExternalSmartWasteHelper.Config config,
            int companyId, int projectId, string outletCode, string wasteCarrierId, List<ExternalSmartWasteHelper.rate> rates, string user, ZalroniaDataContext dc)
        {
            // Returns null for an unknown outlet code. Otherwise it resolves the parent carrier id
            // and finds the matching live destination row. When that row's DestinationId converts,
            // it assigns the outlet to the project. Unlike the supplier path, it always calls
            // PostOutlet, passing the stored destination id or "" along with the carrier id and
            // rates.
            var outlet = OutletHelper.GetOutletFromCode(outletCode, dc);
            if (outlet != null)
            {
                //Get Waste Carrier if not passed in
                if (string.IsNullOrWhiteSpace(wasteCarrierId) && outlet.Supplier != null)
                {
                    // A blank carrier id is replaced by this company's live carrier for the
                    // outlet's supplier, which can still be null if the supplier has no carrier
                    // row. If the outlet has no supplier, a blank value is kept as it was passed.
                    wasteCarrierId =
                        dc.SmartWasteWasteCarriers.Where(wc => wc.Deleted == false &&
                        wc.SupplierId == outlet.SupplierId && wc.SmartWasteCompanyId == companyId)
                        .Select(wc => wc.CarrierId).FirstOrDefault();
                }

                //Get Waste Destination
                var wd = dc.SmartWasteWasteDestinations.FirstOrDefault(c => c.Deleted == false && c.OutletId == outlet.Id && c.SmartWasteCompanyId == companyId
                && (wasteCarrierId != null ? c.ParentWasteCarrierId == wasteCarrierId : c.ParentWasteCarrierId == null));
                // The destination key includes the parent carrier. A null carrier id matches only
                // rows with a null ParentWasteCarrierId, while "" is not null and matches only
                // rows storing "". So one outlet can have a separate destination row per carrier
                // within a company.
                if (wd != null)
                {
                    var destId = wd.DestinationId.ToNullInt32();
                    if (destId != null)
                    {
                        ExternalSmartWastePostHelper.AssignOutletToProject(config, companyId, projectId, outlet.Code, destId.Value, dc);
                    }
                }

                // When no destination row was found, "" is passed as the destination id.
                return ExternalSmartWastePostHelper.PostOutlet(config, outlet.Id, companyId, projectId, wd != null ? wd.DestinationId : "", wasteCarrierId, rates, user, dc);
            }
            return null;
        }

        /// <summary>
        /// Create Update Waste Destination for an Outlet and Company
        /// </summary>
        /// <param name="outletId"></param>
        /// <param name="companyId"></param>
        /// <param name="wasteDestinationId"></param>
        /// <param name="wasteCarrierId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static int? CreateUpdate_SmartWasteWasteDestination(int outletId, int companyId, string wasteDestinationId, string wasteCarrierId, string user, ZalroniaDataContext dc)
        {
            // Keyed by outlet, company and parent carrier, with the same null handling as the
            // lookup above; deleted rows are matched and revived. Writes both ids and returns the
            // local row Id, or null after logging a failure.
            try
            {
                var line = dc.SmartWasteWasteDestinations.FirstOrDefault(wd =>
                    wd.OutletId == outletId && wd.SmartWasteCompanyId == companyId
                     && (wasteCarrierId != null ? wd.ParentWasteCarrierId == wasteCarrierId : wd.ParentWasteCarrierId == null));
                if (line == null)
                {
                    line = new SmartWasteWasteDestination()
                    {
                        OutletId = outletId,
                        SmartWasteCompanyId = companyId,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };
                    dc.SmartWasteWasteDestinations.InsertOnSubmit(line);
                }
                else
                {
                    line.Deleted = false;
                    line.LastModified = DateTime.Now;
                    line.LastModifiedBy = user;
                }
                line.DestinationId = wasteDestinationId;
                // For a reused row this writes back the same carrier id the row was matched on.
                // For a new row it sets the carrier for the first time.
                line.ParentWasteCarrierId = wasteCarrierId;

                dc.SubmitChanges();

                return line.Id;
            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.ERROR, "Error during Create/Update of SmartWaste Waste Destination " + wasteDestinationId, null, null, "", LogType.SMARTWASTE, dc);
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.CreateUpdate_SmartWasteWasteDestination error: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// Clear Down Waste Destinations for just an Outlet
        /// </summary>
        /// <param name="outletId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void ClearDownWasteDestinations_ForOutletId(int outletId, string user, ZalroniaDataContext dc)
        {
            // Soft-deletes every live destination row of the outlet across all companies and
            // carriers, logs each id, and saves once at the end.
            var lines = dc.SmartWasteWasteDestinations.Where(c => c.Deleted == false && c.OutletId == outletId);
            foreach (var l in lines)
            {
                l.Deleted = true;
                l.LastModified = DateTime.Now;
                l.LastModifiedBy = user;

                LogHelper.Log(LogAction.DELETE, "SmartWaste Waste Destination deleted id " + l.Id.ToString(), null, null, "", LogType.SMARTWASTE, dc);
            }
            dc.SubmitChanges();
        }
        #endregion Get Waste Destinations Functions


        #region Get Project Phase Functions
        /// <summary>
        /// Copies a phase from the service into ProjectPhaseHelper, matching first by its
        /// SmartWaste id and then by name. A matched phase keeps its own Id and Code, while a new
        /// one takes the SmartWaste phase id as its Code. The parameter always carries the
        /// service's name and id. Returns the helper's result, or null for a null phase or on
        /// error.
        /// </summary>
        public static int? CreateUpdate_ProjectPhase(ExternalSmartWasteHelper.projectPhase projectPhase, string user, ZalroniaDataContext dc)
        {
            try
            {
                if (projectPhase != null)
                {
                    var param = new ProjectPhaseHelper.CreateUpdateParam()
                    {
                        Description = projectPhase.projectPhaseName,
                        SmartWasteId = projectPhase.projectPhaseID
                    };

                    var project_phase = ProjectPhaseHelper.GetProjectPhase_ForSmartWasteId(projectPhase.projectPhaseID, dc);
                    if (project_phase == null)
                    {
                        // Falling back to the name means a local phase with the same description
                        // but no matching SmartWaste id is reused rather than duplicated.
                        project_phase = ProjectPhaseHelper.GetProjectPhase_ForDescription(projectPhase.projectPhaseName, dc);
                    }

                    if (project_phase == null)
                    {
                        param.Code = projectPhase.projectPhaseID;
                    }
                    else
                    {
                        param.Id = project_phase.Id;
                        param.Code = project_phase.Code;
                    }

                    return ProjectPhaseHelper.CreateUpdate(param, user, dc);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.ERROR, "Error during Create/Update of Project Phase " + projectPhase.projectPhaseName, null, null, "", LogType.SMARTWASTE, dc);
                LogHelper.LogErrorTo4Net(string.Format("SmartWasteHelper.CreateUpdate_ProjectPhase error: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            return null;
        }
        #endregion Get Project Phase Functions
        #endregion Waste Carriers
    }

    /// <summary>
    /// Holds the transaction-item query behind the counts on the companies screen.
    /// </summary>
    public class SmartWasteTransactionHelper
    {
        /// <summary>
        /// Filters for Get_Transactions. The state flags narrow the list: ToBePosted are unposted
        /// items whose invoice is old enough to post, Waiting are unposted items not yet invoiced or
        /// invoiced too recently, Failed are items whose post was recorded without a SmartWaste id.
        /// </summary>
        public class TransactionSearchParams
        {
            /// <summary>
            /// The flags combine with AND. ToBePosted with Waiting returns nothing because their
            /// invoice tests exclude each other. Failed with either of them also returns nothing,
            /// since Failed needs SmartWastePosted set and the others need it null. With no flags
            /// set, every matching item is returned, posted or not.
            /// </summary>
            public bool ToBePosted { get; set; }
            public bool Waiting { get; set; }
            public bool Failed { get; set; }
            /// <summary>
            /// CompanyId and ProjectId are local row ids tested on the same project address link,
            /// so setting both needs a single link that satisfies both.
            /// </summary>
            public int? CompanyId { get; set; }
            public int? ProjectId { get; set; }
        }

        /// <summary>
        /// Live waste-out transaction items whose transaction address is linked to a SmartWaste
        /// project with a company, as PostTransaction posts them. The query is deferred.
        /// </summary>
        public static IQueryable<TransactionItem> Get_Transactions(TransactionSearchParams searchParams, ZalroniaDataContext dc)
        {
            // An item qualifies through its transaction's address, which needs at least one live
            // link to a project that has a company, matching CompanyId and ProjectId when they are
            // set. Deleted items and other item types are left out. Posting state lives on the
            // Transaction, so all items of one transaction share it.
            var items = dc.TransactionItems.Where(ti => !ti.Deleted && ti.EventItemTypeId == (int)Zalronia.Core.Transaction.ItemType.WasteOut
                && ti.Transaction.Address.SmartWasteProjectAddresses.Any(a => !a.Deleted && a.SmartWasteProjectId != null && a.SmartWasteProject.SmartWasteCompanyId != null
                    && (searchParams.CompanyId == null || a.SmartWasteProject.SmartWasteCompanyId == searchParams.CompanyId)
                    && (searchParams.ProjectId == null || a.SmartWasteProjectId == searchParams.ProjectId)));

            // Same wait as PostTransaction: an invoice dated the 10th is first due on the 13th.
            var daysAfterInvoiceToPost = SettingsHelper.LoadSetting("smartwaste_postdaysafterinvoice", dc).ToDefaultedInt32(3);
            // DateTime.Today is midnight, so the cut-off is midnight of that day. An invoice date
            // that carries a later time on the same day falls after the cut-off and counts as
            // Waiting.
            DateTime latestInvoiceDate = DateTime.Today.AddDays(-daysAfterInvoiceToPost);

            if (searchParams.ToBePosted)
            {
                items = items.Where(ti => ti.Transaction.SmartWastePosted == null && ti.Invoice != null && ti.Invoice.InvoiceDate.HasValue && ti.Invoice.InvoiceDate.Value <= latestInvoiceDate);
            }
            if (searchParams.Waiting)
            {
                // ToBePosted and Waiting split every unposted item between them. A missing
                // invoice, a missing date or a date after the cut-off is Waiting, and a date on or
                // before the cut-off is ToBePosted.
                items = items.Where(ti => ti.Transaction.SmartWastePosted == null && (ti.Invoice == null || !ti.Invoice.InvoiceDate.HasValue || ti.Invoice.InvoiceDate.Value > latestInvoiceDate));
            }
            if (searchParams.Failed)
            {
                // Matches transactions marked posted whose SmartWasteId is null or empty. Items
                // posted with an id fall into none of the three states.
                items = items.Where(ti => ti.Transaction.SmartWastePosted != null && (ti.Transaction.SmartWasteId == null || ti.Transaction.SmartWasteId == ""));
            }

            // Still deferred: Get_SmartWasteCompaniesViewModel calls Count on it, so each count
            // runs as its own query.
            return items;
        }
    }
}
