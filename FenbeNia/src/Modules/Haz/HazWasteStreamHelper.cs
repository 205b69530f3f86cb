/*
 * Reads and writes hazardous waste streams: the record behind an order item or a product, with its
 * linked hazard types, hazard statements, components and UN number, plus the order item's details
 * and pricing. Page models come from GetCreateHazWasteStreamItem. Edits to a saved stream go
 * through Insert and the Delete methods. An unsaved model is edited in memory by
 * ActionOnTemporaryModel until SaveNewWasteStreamAndOrderItem writes it out. Methods work on the
 * caller's data context, and most commit each row with SubmitChanges as soon as it is added, so
 * later steps can use generated ids and the duplicate checks see earlier rows. Removal sets a
 * Deleted flag, most queries skip flagged rows, and GetPriceDetails prices a product on an order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using RenbeTix;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using Common = FenbeNia;
using Core = Zalronia.Core;

namespace FenbeNia.Modules.Haz
{
    public partial class HazWasteStreamHelper
    {
        /// <summary>
        /// True only when a live activity code with this id has Code "Z". A missing or soft-deleted
        /// activity code projects nothing, so FirstOrDefault gives bool's default, false.
        /// </summary>
        public static bool IsHazardousActivityType(int? activityCodeId,ZalroniaDataContext dc)
        {
            bool result = dc.ActivityCodes.Where(o => o.Id == activityCodeId && o.Deleted == false).Select(o => o.Code == "Z").FirstOrDefault();

            if (result == true)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Builds the page model for an order item's stream or a product's default stream through
        /// GetCreateHazWasteStreamItem, then attaches page header messages. With neither id the
        /// result is an empty model and no database work is done. Messages are attached only when
        /// Success is given.
        /// </summary>
        public static Common.Models.Modules.Haz.WasteStreamVM ProcessHazWasteStreamItem(int? productId, int? orderItemId, int? orderId, string username, string message, string error, bool Admin, bool ViewLogs, int TADateExpiryLength, bool LoadDocuments, HazSettingParams settingParams, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDoc, bool? Success = null)
        {
            Models.Modules.Haz.WasteStreamVM ws = new Models.Modules.Haz.WasteStreamVM();

            if (productId.HasValue || orderItemId.HasValue)
            {
                // This can insert a new stream when none exists yet, so building the page may
                // write to the database.
                ws = GetCreateHazWasteStreamItem(productId, orderItemId, username, Admin, ViewLogs, TADateExpiryLength, LoadDocuments, dc, dcDoc);
            }

            if (Success.HasValue)
            {
                // The main message takes Success or Error from the flag. A non-empty error below
                // adds a second header in MessageFail, and that one is always Error.
                Core.Modules.PageHeaderMessageType messageType = Success.Value ? Core.Modules.PageHeaderMessageType.Success : Core.Modules.PageHeaderMessageType.Error;
                ws.Message = new Models.Modules.PageHeaderMessageVM
                {
                    Message = message,
                    Type = messageType
                };
                if (!string.IsNullOrEmpty(error))
                {
                    ws.MessageFail = new Models.Modules.PageHeaderMessageVM
                    {
                        Message = error,
                        Type = Core.Modules.PageHeaderMessageType.Error
                    };
                }
            }

            return ws;

        }

        /// <summary>
        /// Creates an unsaved model, flagged TemporaryModel, that the page edits through
        /// ActionOnTemporaryModel until SaveNewWasteStreamAndOrderItem writes it. Lists are empty
        /// rather than null so the add helpers can append at once, and the pricing units and
        /// disposal site come from the settings. With OrderId 42 the BackUrl is
        /// "/Haz/Order/Index?Id=42" and SkipOrderId is 42. With no order the link is "#" and
        /// SkipOrderId is 0, which the save treats as no skip order.
        /// </summary>
        public static Common.Models.Modules.Haz.WasteStreamVM GetBlankModel(int? OrderId, HazSettingParams settingParams, int? QuoteId = null)
        {
            var model = new Common.Models.Modules.Haz.WasteStreamVM
            {
                Id = 0,
                ProductCode = "",
                ProductDescription = "",
                ProductId = 0,
                BackUrl = OrderId.HasValue ? string.Format("/Haz/Order/Index?Id={0}", OrderId.Value) : "#",
                SkipOrderId = OrderId.HasValue ? OrderId : 0,
                EWCCodeDes = "",
                EWCCode = "",
                EWCId = null,
                HazTypeList = new List<Models.Modules.Haz.HazType>(),
                OrderItemId = null,
                OtherHazOrderItems = null,
                ComponentList = new List<HazComponentDetails>(),
                UNNumber = new HazUNNumber(),
                Statements = new List<HazStatementDetails>(),
                PricingDetails = new HazPricingDetails(settingParams),
                DisplayOrderItemSections = true,
                UnitCode = "",
                COMAH = "",
                COMAHDescription = "",
                TaxCodeId = null,
                TaxCode = "",
                TaxCodeDes = "",
                SampleReceived = "",
                SampleRequired = false,
                ToTif = false,
                EHSRequired = false,
                MSDSRequired = false,
                MSDSRecieved = false,
                ContainerId = null,
                ContainerCode = "",
                ProductVolume = "",
                ProductVolumeVal = null,
                ProductManagementMethod = "",
                DisplayDocuments = false,
                DisposalSite = settingParams.DefultDefaultDisposalSite,
                DisposalSiteName = "",
                TemporaryModel = true,
                TreatmentMethodCode = "",
                Quote_Id = QuoteId,
                ReloadQuoteItems = false
            };

            return model;
        }

        /// <summary>
        /// Null when the id is unknown or the UN number row is soft-deleted.
        /// </summary>
        public static Zalronia.DataBase.UNNumber GetUNNumberById(int Id, ZalroniaDataContext dc)
        {
            return dc.UNNumbers.Where(a => a.Deleted == false && a.Id == Id).FirstOrDefault();
        }
        /// <summary>
        /// Soft delete: the row stays, with Deleted set and the audit fields stamped, and the
        /// change is committed at once. The lookup ignores Deleted, so an already deleted number is
        /// found and reported as deleted again.
        /// </summary>
        public static WasteStreamOut DeleteUNNumber(int id, string username, ZalroniaDataContext dc)
        {
            var num = dc.UNNumbers.Where(o => o.Id == id).FirstOrDefault();
            if (num != null)
            {
                num.Deleted = true;
                num.LastModifiedBy = username;
                num.LastModified = DateTime.Now;
                dc.SubmitChanges();
                return new WasteStreamOut { Success = true, Message = "Successfully deleted UN Number" };
            }
            else
                return new WasteStreamOut { Success = false, Message = "Delete Unsuccessful - UN Number not found" };
        }

        /// <summary>
        /// Applies one edit to a saved stream, chosen by insertType, and returns a WasteStreamOut
        /// that keeps the product and order item ids so the caller can reload the page.
        /// ValidateInsert runs first and throws on missing input. That exception, and any other,
        /// lands in the catch and becomes a failed result carrying the exception text. An unknown
        /// insertType counts as success with an empty message.
        /// </summary>
        public static WasteStreamOut Insert(string insertType, Common.Models.Modules.Haz.WasteStreamVM model, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDoc)
        {
            try
            {
                ValidateInsert(insertType, model);

                switch (insertType)
                {
                    case "addnewitem":
                        // model.Id is the stream id here. The codes string may hold several comma
                        // separated codes, and each one is linked separately.
                        return InsertHazTypeMulti(model.HazTypeInput.Code, model.ProductId, model.Id, model.OrderItemId, username, dc);
                    case "addnewcomponentitem":
                        var newComponentOut = InsertHazComponent(model.Component, model.Concentration, model.HazardousStatementsForComponent, model.Id, username, dc);
                        // The component helper's result carries no ids, so the product and order
                        // item ids are copied from the model.
                        return new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = newComponentOut.Success, Message = newComponentOut.Message };
                    case "addnewstatementitem":
                        return InsertStatementMulti(model, model.StatementCode, model.Id, username, dc);
                    case "updatewastestreamdetails":
                        var outModel = new WasteStreamOut();
                        // Order item details go first. When they fail, the stream is left
                        // untouched and their error is returned. A model with no order item
                        // updates only the stream.
                        if (model.OrderItemId != null)
                        {
                            outModel = UpdateHazOrderItemDetails(model, username, dc);
                            if (outModel.Success.HasValue && !outModel.Success.Value)
                            {
                                return outModel;
                            }
                        }
                        // Sets the stream's UN number from model.UNNumber.Id, so a null id clears
                        // it.
                        outModel = UpdateWasteStream(model, username, dc);
                        if (outModel.Success.HasValue && !outModel.Success.Value)
                        {
                            return outModel;
                        }
                        // Overwrites UpdateWasteStream's empty message. The Success value it set
                        // is kept.
                        outModel.Message = "Successfully Updated Details";
                        return outModel;
                    case "adddocuments":
                        return UploadDocument(model, username, dc, dcDoc);
                    case "addfromadditionaldetails":
                        // WasteStreamDefaultProductId holds, as text, the id of the stream to copy
                        // from. GetCreateHazWasteStreamItem fills it with the id of the product's
                        // default stream.
                        var data = AddDetailsFromWasteStream(model.Id, model.WasteStreamDefaultProductId, username, model.OrderItemId, model.ProductCode, dc);
                        return new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = data.Success, Message = data.Message };
                    default:
                        return new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = true, Message = "" };
                }
            }
            catch (Exception e)
            {
                // Validation messages arrive here unchanged, for example "No Haz Type Selected",
                // with Success false.
                return new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = false, Message = e.Message };
            }
        }

        /// <summary>
        /// Replaces the hazard types, statements and components of stream wasteStreamId with live
        /// copies of those on the source stream, copies the source's UN number, and points the
        /// order item at the product of newProductCode. The steps commit separately. A failure
        /// midway, such as a missing target stream or order item throwing at its null reference,
        /// returns an error result while the deletions already saved stay saved.
        /// </summary>
        private static WasteStreamOut AddDetailsFromWasteStream(int wasteStreamId, string wasteStreamDefaultProductId, string username, int? orderItemId, string newProductCode, ZalroniaDataContext dc)
        {
            //clean existing
            //first find the production using the provided product id
            //get all the haztype ids from the production
            //insert a links of the outermost wastestream from duplicate haztype
            //repeat for all 3 hazards and the component

            try
            {
                int productId = SettingsHelper.CastAsInt(wasteStreamDefaultProductId);
                // Null when no live stream has that id. The old links are still cleared below, and
                // nothing is added back.
                var defaultWasteProduction = GetHazTypeStatementAndComponentIdsForWasteStream(productId, dc);

                //we remove any hazrds from teh current stream that may exist
                DeleteAllTypesStatementsAndComponentsFromWasteStream( wasteStreamId,  username, dc);
                // The soft deletes must be committed before the inserts. InsertHazTypeSingle and
                // InsertStatementSingle query the database for a live link, so without this commit
                // they would still see the old links and skip codes the two streams share.
                dc.SubmitChanges();

                //now we add the types statments and components, so long as the list isnt null for those
                if (defaultWasteProduction != null)
                {
                    //insert new types
                    foreach (var hazId in defaultWasteProduction.HazTypeIds)
                    {
                        // Ids come from the source's live links. A repeated id is linked once,
                        // because the second call finds the link the first call committed.
                        InsertHazTypeSingle(hazId, wasteStreamId, username, dc);
                    }

                    //insert statements
                    foreach (var hazId in defaultWasteProduction.HazStatementIds)
                    {
                        InsertStatementSingle(hazId, wasteStreamId, username, dc);
                    }

                    //insert components
                    foreach (var component in defaultWasteProduction.ComponentList)
                    {

                        // InsertHazComponent splits on ',' without trimming, so the ", "
                        // separators that HazCodeString was joined with are narrowed first. "A, B"
                        // becomes "A,B", and both codes match their statements.
                        InsertHazComponent(component.Component, component.Concentration, component.HazCodeString.Replace(", ", ","), wasteStreamId, username, dc);
                    }
                }

                //fetch the unnumber
                int? unNumber = dc.HazWasteStreams.Where(a => a.Id.ToString() == wasteStreamDefaultProductId && a.Deleted == false).Select(a => a.UNIdentificationNoId).FirstOrDefault();

                //inserted on its own as it will always have just one
                var currentStream = dc.HazWasteStreams.Where(a => a.Id == wasteStreamId && a.Deleted == false).FirstOrDefault();
                // A source with no UN number, or one that is not found, gives null here and clears
                // the target's UN number.
                currentStream.UNIdentificationNoId = unNumber;

                var OrderItem = dc.HazOrderItems.Where(a => a.Id == orderItemId && a.Deleted == false).FirstOrDefault();
                // Only the order item's product changes. The stream's own ProductId is left as it
                // was.
                OrderItem.ProductId = ProductHelper.GetProductIdFromCode(newProductCode, dc);

                // Commits the UN number and product changes.
                dc.SubmitChanges();
            }
            catch (Exception e)
            {

                // Earlier SubmitChanges calls are not undone, so the target may be left with its
                // old links removed and only some of the new ones added.
                return new WasteStreamOut { Success = false, Message = "Error - " + e.Message };
            }


            return new WasteStreamOut { Success = true, Message = "Successfully Added Hazardous Defaults From Product" };
        }

        /// <summary>
        /// Only sets flags on tracked objects. Nothing reaches the database until the caller's next
        /// SubmitChanges. A missing or deleted stream is a no-op, and links that are
        /// already deleted are marked again with a new LastModified.
        /// </summary>
        private static void DeleteAllTypesStatementsAndComponentsFromWasteStream(int wasteStreamId, string username, ZalroniaDataContext dc)
        {
            //first grab the instance of the waste stream
            var currentStream = dc.HazWasteStreams.Where(a => a.Id == wasteStreamId && a.Deleted == false).FirstOrDefault();

            //now we loop for each types/statement/component fileld and set to voided
            if (currentStream != null)
            {

                if (currentStream.HazTypeLinks != null)
                {
                    foreach (var type in currentStream.HazTypeLinks)
                    {
                        type.Deleted = true;
                        type.LastModified = DateTime.Now;
                        type.LastModifiedBy = username;
                    }
                }
                if (currentStream.HazStatementLinks != null)
                {

                    foreach (var statement in currentStream.HazStatementLinks)
                    {
                        statement.Deleted = true;
                        statement.LastModified = DateTime.Now;
                        statement.LastModifiedBy = username;
                    }
                }
                if (currentStream.HazComponents != null)
                {
                    foreach (var component in currentStream.HazComponents)
                    {
                        component.Deleted = true;
                        component.LastModified = DateTime.Now;
                        component.LastModifiedBy = username;
                    }
                }
            }
        }

        /// <summary>
        /// Reads, in one projected query, the ids of one stream's live type and statement links and
        /// its live components. Each component's live statement codes are joined with ", ", for
        /// example "A, B". Returns null when the stream is missing or deleted.
        /// </summary>
        private static WasteStreamTypeStatementIdsAndComponents GetHazTypeStatementAndComponentIdsForWasteStream(int wasteStreamDefaultProductId, ZalroniaDataContext dc)
        {
            var wasteType = dc.HazWasteStreams.Where(a => a.Deleted == false && a.Id == wasteStreamDefaultProductId)
                .Select(a =>
                    new WasteStreamTypeStatementIdsAndComponents
                    {
                        HazTypeIds = a.HazTypeLinks.Where(type => type.Deleted == false).Select(type => type.HazType.Id).ToList(),
                        HazStatementIds = a.HazStatementLinks.Where(link => link.Deleted == false).Select(link => link.HazStatement.Id).ToList(),
                        ComponentList = a.HazComponents.Where(c => c.Deleted == false)
                        .Select(c => new HazComponentDetails
                        {
                            Id = c.Id,
                            Concentration = c.Concentration,
                            Component = c.Component,
                            HazCodeString = string.Join(", ", c.HazComponentStatementLinks.Where(t => t.Deleted == false && t.HazStatement != null)
                            .Select(t => t.HazStatement.Code).ToList())
                        }).ToList()
                    }
                ).FirstOrDefault();



            return wasteType;
        }

        /// <summary>
        /// Applies a page action to an unsaved model held in memory. Only
        /// "updatewastestreamdetails" writes to the database, by saving the whole model as a new
        /// order item and stream. Null lists are replaced by new ones so the add helpers never
        /// receive null. Any other action string is treated as a delete of the form "kind-id" and
        /// handled by PerformDelete.
        /// </summary>
        public static Models.Modules.Haz.WasteStreamVM ActionOnTemporaryModel(string actionType, string username, Common.Models.Modules.Haz.WasteStreamVM model, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            switch (actionType)
            {
                case "addnewitem":
                    if (model.HazTypeList == null)
                        model.HazTypeList = AddHazTypesToList(new List<Models.Modules.Haz.HazType>(), model.HazTypeInput.Code, dc);
                    else
                        model.HazTypeList = AddHazTypesToList(model.HazTypeList, model.HazTypeInput.Code, dc);
                    break;
                case "addnewcomponentitem":
                    if (model.ComponentList == null)
                        model.ComponentList = AddHazComponentToList(new List<HazComponentDetails>(), model.Component, model.Concentration, model.HazardousStatementsForComponent, dc);
                    else
                        model.ComponentList = AddHazComponentToList(model.ComponentList, model.Component, model.Concentration, model.HazardousStatementsForComponent, dc);
                    break;
                case "addnewstatementitem":
                    if (model.Statements == null)
                        model.Statements = AddHazStatementsToList(new List<HazStatementDetails>(), model.StatementCode, dc);
                    else
                        model.Statements = AddHazStatementsToList(model.Statements, model.StatementCode, dc);
                    break;
                case "updatewastestreamdetails":
                    model = SaveNewWasteStreamAndOrderItem(model, username, dc, dcStore);
                    // On a missing product or order the save returns an Error message, and the
                    // model stays temporary so the page shows it again with the error.
                    if (model.Message != null && model.Message.Type == Core.Modules.PageHeaderMessageType.Success)
                    {
                        model.TemporaryModel = false;
                    }
                    break;
                case "addfromadditionaldetails":
                    // Replaces the lists and UN number with those of the chosen source stream,
                    // without saving anything.
                    return AddDetailsFromWasteStreamForTemporaryModel(model, dc);
                default:
                    return PerformDelete(actionType, username, model, dc);
            }

            return model;
        }

        /// <summary>
        /// Removes list entries whose Id, as text, equals the part after the first dash, so
        /// "deletecomponent-3" drops components with Id 3. The three delete kinds need that second
        /// part, because action[1] is read. An unknown kind returns the model unchanged.
        /// </summary>
        private static Models.Modules.Haz.WasteStreamVM PerformDelete(string actionType, string username, Common.Models.Modules.Haz.WasteStreamVM model, ZalroniaDataContext dc)
        {
            var action = actionType.Split('-');

            switch (action[0])
            {

                case "deletecomponent":
                    // Component ids in a temporary model come from AddHazComponentToList, numbered
                    // from 1. Types and statements carry their database ids.
                    model.ComponentList.RemoveAll(a => a.Id.ToString() == action[1]);
                    break;
                case "deletehaztype":
                    model.HazTypeList.RemoveAll(a => a.Id.ToString() == action[1]);
                    break;
                case "deletestatement":
                    model.Statements.RemoveAll(a => a.Id.ToString() == action[1]);
                    break;
                default:
                    break;
            }

            return model;
        }

        /// <summary>
        /// Copies types and statements field by field from the source stream. Components go through
        /// AddHazComponentToList, so they get fresh ids 1, 2, 3 and so on instead of the source
        /// rows' ids, which keeps them in line with components added by hand. When the source
        /// stream is not found, the model is returned unchanged.
        /// </summary>
        private static Models.Modules.Haz.WasteStreamVM AddDetailsFromWasteStreamForTemporaryModel(Common.Models.Modules.Haz.WasteStreamVM model, ZalroniaDataContext dc)
        {
            var production = GetTypesStatementsComponentsFromWasteStream(model.WasteStreamDefaultProductId, dc);

            if (production != null)
            {
                model.HazTypeList = new List<Models.Modules.Haz.HazType>();
                foreach (var type in production.HazTypeList)
                {
                    model.HazTypeList.Add(new Models.Modules.Haz.HazType
                    {
                        Id = type.Id,
                        Code = type.Code,
                        Deleted = type.Deleted,
                        Description = type.Description
                    });
                }
                model.Statements = new List<HazStatementDetails>();
                foreach (var statement in production.HazStatementList)
                {
                    model.Statements.Add(new HazStatementDetails
                    {
                        Id = statement.Id,
                        Code = statement.Code,
                        Description = statement.Description
                    });
                }
                model.ComponentList = new List<HazComponentDetails>();
                foreach (var component in production.ComponentList)
                {
                    model.ComponentList = AddHazComponentToList(model.ComponentList, component.Component, component.Concentration, component.HazCodeString, dc);
                }

                // The UN number comes already resolved into its text fields by the projection,
                // with "" fields when the source has none.
                model.UNNumber = production.UNNumber;
            }

            return model;
        }

        /// <summary>
        /// Loads one live stream's live types, statements and components and its UN number details
        /// in one projected query, matching on the stream id as text. When the stream has no UN
        /// number, the Id is null and every text field is "". UNClass is also "" when the
        /// classification is null. Returns null when no stream matches.
        /// </summary>
        private static ProductAdditionalDetails GetTypesStatementsComponentsFromWasteStream(string wastestreamid, ZalroniaDataContext dc)
        {
            var componentreturn =
                dc.HazWasteStreams.Where(a => a.Deleted == false && a.Id.ToString() == wastestreamid)
                    .Select(a =>
                        new ProductAdditionalDetails
                        {
                            HazTypeList = a.HazTypeLinks.Where(type => type.Deleted == false).Select(type => type.HazType).ToList(),
                            HazStatementList = a.HazStatementLinks.Where(link => link.Deleted == false).Select(link => link.HazStatement).ToList(),
                            ComponentList = a.HazComponents.Where(c => c.Deleted == false)
                                .Select(c => new HazComponentDetails
                                {
                                    Id = c.Id,
                                    Concentration = c.Concentration,
                                    Component = c.Component,
                                    HazCodeString = string.Join(", ", c.HazComponentStatementLinks.Where(t => t.Deleted == false && t.HazStatement != null)
                                        .Select(t => t.HazStatement.Code).ToList())
                                }).ToList(),

                            UNNumber = new HazUNNumber
                            {
                                Id = a.UNIdentificationNoId,
                                Code = a.UNIdentificationNoId.HasValue ? a.UNNumber.Code : "",
                                Description = a.UNIdentificationNoId.HasValue ? a.UNNumber.Description : "",
                                PackingGroup = a.UNIdentificationNoId.HasValue ? a.UNNumber.Packing_group : "",
                                HIN = a.UNIdentificationNoId.HasValue ? a.UNNumber.Hazard_id : "",
                                ProperShippingName = a.UNIdentificationNoId.HasValue ? a.UNNumber.SHIPPINGNAME : "",
                                UNClass = a.UNIdentificationNoId.HasValue && a.UNNumber.Classification != null ? a.UNNumber.Classification.ToString() : "",
                                SpecialHandlingRequirements = a.UNIdentificationNoId.HasValue ? a.UNNumber.Special_Provisions_String : "",
                                Labels = a.UNIdentificationNoId.HasValue ? a.UNNumber.LABELS : ""
                            }
                        }
                    ).FirstOrDefault();
            return componentreturn;
        }

        /// <summary>
        /// Turns a temporary model into saved rows: a HazOrderItem under the haz order, a
        /// HazWasteStream attached to it, its type, statement and component links, and, for a
        /// quote, a QuoteItem linked to the stream. Each row is committed before the next one needs
        /// its generated Id. The early checks return the model with an Error message before
        /// anything is written. A success message and TemporaryModel false mark a finished save.
        /// </summary>
        public static Models.Modules.Haz.WasteStreamVM SaveNewWasteStreamAndOrderItem(Common.Models.Modules.Haz.WasteStreamVM model, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            //First Check if there's no Product Selected
            if (string.IsNullOrEmpty(model.ProductCode) || string.IsNullOrWhiteSpace(model.ProductCode))
            {
                model.Message = new Models.Modules.PageHeaderMessageVM { Message = "No Product Selected", Type = Core.Modules.PageHeaderMessageType.Error };
                return model;
            }

            //Then Check if there's a Haz Order attached to the waste stream
            int? hazOrderId = null;
            // A positive SkipOrderId takes precedence over Quote_Id. Its live skip order must
            // carry a haz order id.
            if (model.SkipOrderId.HasValue && model.SkipOrderId.Value > 0)
            {
                // The cast to int? makes a missing skip order yield null instead of 0, which the
                // check below catches.
                hazOrderId = dc.SkipOrders.Where(a => !a.Deleted && a.Id == model.SkipOrderId).Select(a => (int?)a.HazOrderId).FirstOrDefault();
                if (!hazOrderId.HasValue)
                {
                    model.Message = new Models.Modules.PageHeaderMessageVM { Message = "Haz Order Not Found via Skip Order", Type = Core.Modules.PageHeaderMessageType.Error };
                    return model;
                }
            }
            else if (model.Quote_Id.HasValue && model.Quote_Id.Value > 0)
            {
                // The result must be a positive id. Null or zero ends the save with an error
                // before any row is written.
                hazOrderId = HazWasteOrderHelper.GetOrCreateHazOrderViaQuoteId(model.Quote_Id.Value, dc);

                if (!hazOrderId.HasValue || hazOrderId.Value <= 0)
                {
                    model.Message = new Models.Modules.PageHeaderMessageVM { Message = "Haz Order Not Found via Quote", Type = Core.Modules.PageHeaderMessageType.Error };
                    return model;
                }
            }
            else
            {
                model.Message = new Models.Modules.PageHeaderMessageVM { Message = "Haz Order Not Found", Type = Core.Modules.PageHeaderMessageType.Error };
                return model;
            }

            //Pull Out Needed Details
            int? productId = ProductHelper.GetProductIdFromCode(model.ProductCode, dc);
            int? comahId = ComahHelper.GetComahIdFromCode(model.COMAH, dc);
            //Create New Haz Order Item With Product, Order and Modified Information
            var hazOrderItem = new Zalronia.DataBase.HazOrderItem
            {
                OrderId = hazOrderId.Value,
                Created = DateTime.Now,
                CreatedBy = username,
                LastModified = DateTime.Now,
                LastModifiedBy = username,
                ProductId = productId,
                UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.UnitCode, dc, true),
                Quantity = model.PricingDetails.Qty.ToNullDecimal(),
                EWCId = EWCHelper.GetEWCIdFromCode(model.EWCCode, dc),
                DisposalSiteId = OutletHelper.GetOutletIdFromCode(model.DisposalSite, dc),
                TIF = model.ToTif,
                EHSRequired = model.EHSRequired,
                MSDSRequired = model.MSDSRequired,
                MSDSRecieved = model.MSDSRecieved,
                SampleReceived = model.SampleReceived.ToNullDateTime(),
                SampleRequired = model.SampleRequired,
                COMAHId = comahId,
                ContainerId = ProductHelper.GetProductIdFromCode(model.ContainerCode, dc),

                //Pricing Details
                Price = model.PricingDetails.Price.ToNullDecimal(),
                PriceUnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.UnitOfSaleCode, dc, true),
                TotalPrice = model.PricingDetails.TotalPrice.ToNullDecimal(),
                DisposalRate = model.PricingDetails.DisposalRate.ToNullDecimal(),
                HaulageBuy = model.PricingDetails.HaulageBuy.ToNullDecimal(),
                HaulageBuyUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.HaulageBuyUnit, dc, true),
                HaulageSell = model.PricingDetails.HaulageSell.ToNullDecimal(),
                HaulageSellUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.HaulageSellUnit, dc, true),
                TotalCost = model.PricingDetails.TotalCost.ToNullDecimal(),
                Margin = model.PricingDetails.Margin.ToNullDecimal(),
                Minimum = model.PricingDetails.Minimum.ToNullDecimal(),
                MinTypeUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.MinTypeUnitOfSale, dc, true),
                Maximum = model.PricingDetails.Maximum.ToNullDecimal(),
                MaxTypeUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.MaxTypeUnitOfSale, dc, true),
                TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(model.TaxCode, dc),
                VATCodeId = VATCodeHelper.GetVatCodeIdFromCode(model.VatCode, dc),
                Notes = model.PricingDetails.ProcessNotes,
                CaveatNotes = model.PricingDetails.CaveatNotes,
                TreatmentMethodId = WasteOperationHelper.GetWasteOperationIdFromCode(model.TreatmentMethodCode, dc)
            };
            // Committed first so hazOrderItem.Id exists for the stream's OrderItemId.
            dc.HazOrderItems.InsertOnSubmit(hazOrderItem);
            dc.SubmitChanges();



            //Generate And Create Waste Stream And Attach Order Item
            var wasteStream = new Zalronia.DataBase.HazWasteStream
            {
                Created = DateTime.Now,
                CreatedBy = username,
                OrderItemId = hazOrderItem.Id,
                LastModified = DateTime.Now,
                LastModifiedBy = username,
                //Waste Stream Details
                UNIdentificationNoId = model.UNNumber.Id
            };
            // Committed so wasteStream.Id exists to key the link rows below.
            dc.HazWasteStreams.InsertOnSubmit(wasteStream);
            dc.SubmitChanges();

            //Finally Create Attached Items
            //First Loop if HazType has value
            if (model.HazTypeList != null)
            {
                foreach (var item in model.HazTypeList)
                {
                    // A code with no live type gives 0, which InsertHazTypeSingle ignores.
                    var HazTypeId = dc.HazTypes.Where(a => !a.Deleted && a.Code == item.Code).Select(a => a.Id).FirstOrDefault();
                    InsertHazTypeSingle(HazTypeId, wasteStream.Id, username, dc);
                }
            }
            //Second Loop if There are Statements Added
            if (model.Statements != null)
            {
                foreach (var item in model.Statements)
                {
                    // As with types, an unknown statement code gives 0, and InsertStatementSingle
                    // skips ids that are not positive.
                    var statementId = dc.HazStatements.Where(a => !a.Deleted && a.Code == item.Code).Select(a => a.Id).FirstOrDefault();
                    InsertStatementSingle(statementId, wasteStream.Id, username, dc);
                }
            }

            //Third Loop IF there are Components Added
            if (model.ComponentList != null)
            {
                foreach (var component in model.ComponentList)
                {
                    // The component's code string is passed exactly as it is held in the model.
                    InsertHazComponent(component.Component, component.Concentration, component.HazCodeString, wasteStream.Id, username, dc);
                }
            }


            // Commits anything still pending. The insert helpers above already commit each row
            // they add.
            dc.SubmitChanges();

            //Finally if there are any currently visible - Add them
            if (!string.IsNullOrEmpty(model.HazTypeInput.Code))
            {
                // Codes still typed in the input boxes but not yet added to the lists are saved as
                // well. Codes already linked by the loops above are skipped by the duplicate
                // checks.
                InsertHazTypeMulti(model.HazTypeInput.Code, model.ProductId, wasteStream.Id, hazOrderItem.Id, username, dc);
            }

            if (!string.IsNullOrEmpty(model.StatementCode))
            {
                InsertStatementMulti(model, model.StatementCode, wasteStream.Id, username, dc);
            }
            // Product charges for the skip order are added only when the new item has a product
            // and the model carries a skip order id.
            if (hazOrderItem.ProductId.HasValue && model.SkipOrderId.HasValue)
            {
                Skips.SkipOrderProductChargeHelper.AddProductCharges(
                    SkipOrderHelper.GetOrderFromId(model.SkipOrderId.Value, dc)
                    , (int)hazOrderItem.ProductId, username, dc, dcStore);
            }

            if (model.Quote_Id.HasValue)
            {
                // The quote item is saved first to get its Id. The stream is then linked to it and
                // saved again.
                var quoteItem = new QuoteItem
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                    LastModified = DateTime.Now,
                    LastModifiedBy = username,
                    QuoteId = model.Quote_Id
                };

                dc.QuoteItems.InsertOnSubmit(quoteItem);
                dc.SubmitChanges();
                wasteStream.QuoteItemId = quoteItem.Id;
                dc.SubmitChanges();
            }


            // The new ids are copied back so the page reloads as a saved stream instead of a
            // temporary one.
            model.Id = wasteStream.Id;
            model.OrderItemId = hazOrderItem.Id;
            model.ProductId = productId;
            model.TemporaryModel = false;
            model.Message = new Models.Modules.PageHeaderMessageVM { Message = "Successfully Added Item", Type = Core.Modules.PageHeaderMessageType.Success };

            return model;
        }

        /// <summary>
        /// Appends a component whose Id is one above the highest in the list. An empty list gives
        /// 1, and Ids 1 and 3 give 4. The Id only identifies the entry for PerformDelete inside the
        /// temporary model. A component is added even when its text repeats an existing one.
        /// </summary>
        private static List<HazComponentDetails> AddHazComponentToList(List<HazComponentDetails> componentList, string component, string concentration, string hazardousStatementsForComponent, ZalroniaDataContext dc)
        {
            int id = 0;
            if (componentList.Any())
            {
                var maxcomponent = componentList.Aggregate((i1, i2) => (i1.Id > i2.Id) ? i1 : i2);
                id = maxcomponent.Id;
            }

            componentList.Add
            (new HazComponentDetails
            {
                Id = id + 1,
                Component = component,
                Concentration = concentration,
                HazCodeString = hazardousStatementsForComponent
            });

            return componentList;
        }

        /// <summary>
        /// Adds each comma separated code that is not already in the list, by looking up its live
        /// statement. Unknown codes are dropped without notice. Codes are compared as given,
        /// without trimming. With the list holding A and the input "A,B", only B is added.
        /// </summary>
        private static List<HazStatementDetails> AddHazStatementsToList(List<HazStatementDetails> statements, string statementCodes, ZalroniaDataContext dc)
        {
            var statementCodesArray = statementCodes.Split(',');
            foreach (var statementCode in statementCodesArray)
            {
                if (!statements.Any(a => a.Code == statementCode))
                {
                    var statementDetails = dc.HazStatements.Where(a => a.Deleted == false && a.Code == statementCode).FirstOrDefault();
                    if (statementDetails != null)
                        statements.Add(new HazStatementDetails
                        {
                            Id = statementDetails.Id,
                            Code = statementDetails.Code,
                            Description = statementDetails.Description

                        });
                }
            }

            return statements;
        }

        /// <summary>
        /// Works like AddHazStatementsToList but for hazard types, and empty codes left by stray
        /// commas are skipped before the lookup. The list passed in is the one that is filled and
        /// returned.
        /// </summary>
        private static List<Models.Modules.Haz.HazType> AddHazTypesToList(List<Models.Modules.Haz.HazType> HazTypeList, string HazTypeCodes, ZalroniaDataContext dc)
        {
            var hazTypeCodesArray = HazTypeCodes.Split(',');

            foreach (var HazTypeCode in hazTypeCodesArray)
            {
                if (!HazTypeList.Any(a => a.Code == HazTypeCode) && !string.IsNullOrEmpty(HazTypeCode))
                {
                    var hazType = dc.HazTypes.Where(a => a.Deleted == false && a.Code == HazTypeCode).FirstOrDefault();

                    if (hazType != null)
                        HazTypeList.Add(new Models.Modules.Haz.HazType
                        {
                            Id = hazType.Id,
                            Code = hazType.Code,
                            Deleted = hazType.Deleted,
                            Description = hazType.Description
                        });
                }
            }


            return HazTypeList;
        }

        /// <summary>
        /// Writes the page's order item fields in two committed stages, details then pricing, each
        /// in its own try so the message says which stage failed. A pricing failure leaves the
        /// details already saved. Changes to the TA assessor, sample received date and TA last date
        /// are logged with their old and new values before being applied.
        /// </summary>
        private static WasteStreamOut UpdateHazOrderItemDetails(Common.Models.Modules.Haz.WasteStreamVM model, string username, ZalroniaDataContext dc)
        {
            var hazOrderItem = dc.HazOrderItems
                .Where(a => !a.Deleted && a.Id == model.OrderItemId).FirstOrDefault();

            if (hazOrderItem == null)
            {
                // The item must exist and be live. Nothing has been written at this point.
                return new WasteStreamOut { Success = false , Message = "Failed to Update Details - Haz Order Item Not Found", ProductId = model.ProductId, OrderItemId = model.OrderItemId};
            }

            try
            {
                hazOrderItem.Quantity = model.PricingDetails.Qty.ToNullDecimal();
                hazOrderItem.ProductId = model.ProductId;
                hazOrderItem.ProductDescription = model.ProductDescription;
                hazOrderItem.UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.UnitCode, dc, true);
                hazOrderItem.EWCId = EWCHelper.GetEWCIdFromCode(model.EWCCode, dc);
                hazOrderItem.DisposalSiteId = OutletHelper.GetOutletIdFromCode(model.DisposalSite, dc);
                hazOrderItem.TIF = model.ToTif;
                hazOrderItem.EHSRequired = model.EHSRequired;
                hazOrderItem.MSDSRequired = model.MSDSRequired;
                hazOrderItem.MSDSRecieved = model.MSDSRecieved;
                // Assessor codes are compared with "" standing for none on both sides, so leaving
                // an empty field empty or retyping the same code logs nothing.
                if ((hazOrderItem.LastTechnicalAssessmentAssessorId != null ? hazOrderItem.HazTechnicalAssessor.Code : "") != (!string.IsNullOrEmpty(model.TAAuthorizationCode) ? model.TAAuthorizationCode : ""))
                {
                    // An unknown or blank code finds no live assessor and clears the link.
                    var newassessor = dc.HazTechnicalAssessors.Where(a => !a.Deleted && a.Code == model.TAAuthorizationCode).FirstOrDefault();
                    // Logged under the stream id with the order item log type, which is what the
                    // TALogsUrl built in GetCreateHazWasteStreamItem lists.
                    LogHelper.Log(Core.LogAction.Edit, "TA Authorization User changed from " + (hazOrderItem.LastTechnicalAssessmentAssessorId != null ? hazOrderItem.HazTechnicalAssessor.Name : "Empty") + " to " + (newassessor != null ? newassessor.Name : "Empty") + " - " + hazOrderItem.Id, null, null, model.Id.ToString(), Core.LogType.Edit_HazOrderItem, dc);

                    if (newassessor != null)
                    {
                        hazOrderItem.HazTechnicalAssessor = newassessor;
                    }
                    else
                    {
                        hazOrderItem.HazTechnicalAssessor = null;
                    }
                }
                // Only an actual change is logged and written. The entry goes under the stream log
                // type, which SampleLogsUrl lists.
                if (hazOrderItem.SampleReceived != model.SampleReceived.ToNullDateTime())
                {
                    LogHelper.Log(Core.LogAction.Edit, "Sample Received changed from " + (hazOrderItem.SampleReceived.HasValue ? hazOrderItem.SampleReceived.ToShortDateString() : "Empty") + " to " + model.SampleReceived + " - " + hazOrderItem.Id, null, null, model.Id.ToString(), Core.LogType.Edit_HazWasteStream, dc);

                    hazOrderItem.SampleReceived = model.SampleReceived.ToNullDateTime();
                }
                // The TA last date follows the same pattern, logged under the order item log type.
                if (hazOrderItem.TAAuthorizationLastDate != model.TAAuthorizationLastDate.ToNullDateTime())
                {
                    LogHelper.Log(Core.LogAction.Edit, "TA Authorization Last Date changed from " + (hazOrderItem.TAAuthorizationLastDate.HasValue ? hazOrderItem.TAAuthorizationLastDate.ToShortDateString() : "Empty") + " to " + model.TAAuthorizationLastDate + " - " + hazOrderItem.Id, null, null, model.Id.ToString(), Core.LogType.Edit_HazOrderItem, dc);

                    hazOrderItem.TAAuthorizationLastDate = model.TAAuthorizationLastDate.ToNullDateTime();
                }
                hazOrderItem.TreatmentMethodId = WasteOperationHelper.GetWasteOperationIdFromCode(model.TreatmentMethodCode, dc);
                hazOrderItem.SampleRequired = model.SampleRequired;
                hazOrderItem.COMAHId = ComahHelper.GetComahIdFromCode(model.COMAH, dc);
                hazOrderItem.ContainerId = ProductHelper.GetProductIdFromCode(model.ContainerCode, dc);
                hazOrderItem.LastModifiedBy = username;
                hazOrderItem.Analysis1 = model.Analysis1;
                hazOrderItem.Analysis2 = model.Analysis2;
                hazOrderItem.Analysis3 = model.Analysis3;
                hazOrderItem.LastModified = DateTime.Now;
                // The details are committed before the code inserts below, which commit on their
                // own and whose results are not reported.
                dc.SubmitChanges();

                //Finally if there are any currently visible - Add them
                if (!string.IsNullOrEmpty(model.HazTypeInput.Code))
                {
                    InsertHazTypeMulti(model.HazTypeInput.Code, model.ProductId, model.Id, model.OrderItemId, username, dc);
                }

                if (!string.IsNullOrEmpty(model.StatementCode))
                {
                    InsertStatementMulti(model, model.StatementCode, model.Id, username, dc);
                }
            }
            catch (Exception e)
            {

                return new WasteStreamOut { Success = false, Message = "Failed to Update Waste Stream Details - " + e.Message, ProductId = model.ProductId, OrderItemId = model.OrderItemId };
            }

            try
            {
                // Second stage: pricing strings are parsed to nullable decimals, and unit, VAT and
                // tax codes are resolved to ids.
                hazOrderItem.Price = model.PricingDetails.Price.ToNullDecimal();
                hazOrderItem.TotalPrice = model.PricingDetails.TotalPrice.ToNullDecimal();
                hazOrderItem.PriceUnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.UnitOfSaleCode, dc, true);
                hazOrderItem.DisposalRate = model.PricingDetails.DisposalRate.ToNullDecimal();
                hazOrderItem.HaulageBuy = model.PricingDetails.HaulageBuy.ToNullDecimal();
                hazOrderItem.HaulageBuyUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.HaulageBuyUnit, dc, true);
                hazOrderItem.HaulageSell = model.PricingDetails.HaulageSell.ToNullDecimal();
                hazOrderItem.HaulageSellUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.HaulageSellUnit, dc, true);
                hazOrderItem.TotalCost = model.PricingDetails.TotalCost.ToNullDecimal();
                hazOrderItem.Margin = model.PricingDetails.Margin.ToNullDecimal();
                hazOrderItem.Minimum = model.PricingDetails.Minimum.ToNullDecimal();
                hazOrderItem.MinTypeUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.MinTypeUnitOfSale, dc, true);
                hazOrderItem.Maximum = model.PricingDetails.Maximum.ToNullDecimal();
                hazOrderItem.MaxTypeUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.MaxTypeUnitOfSale, dc, true);
                hazOrderItem.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode(model.VatCode, dc);
                hazOrderItem.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(model.TaxCode, dc);
                hazOrderItem.Notes = model.PricingDetails.ProcessNotes;
                hazOrderItem.CaveatNotes = model.PricingDetails.CaveatNotes;
                hazOrderItem.LastModifiedBy = username;
                hazOrderItem.LastModified = DateTime.Now;

                dc.SubmitChanges();
            }
            catch (Exception e)
            {

                return new WasteStreamOut { Success = false, Message = "Failed to Update Pricing Details - " + e.Message, ProductId = model.ProductId, OrderItemId = model.OrderItemId };
            }

            return new WasteStreamOut { Success = true, ProductId = model.ProductId, OrderItemId = model.OrderItemId };
        }

        /// <summary>
        /// Returns the UN number id of the first live stream attached to the order item, or null
        /// when there is none or it has no UN number.
        /// </summary>
        public static int? GetUNNoIdFromWasteStreamByOrderItemId(int orderItemId, ZalroniaDataContext dc)
        {
            if (orderItemId == 1112)
            {
                var uNNumber = dc.HazWasteStreams.Where(a => !a.Deleted && a.OrderItemId == orderItemId).Select(a => a.UNIdentificationNoId).FirstOrDefault();
                return uNNumber;
            }
            else
                return dc.HazWasteStreams.Where(a => !a.Deleted && a.OrderItemId == orderItemId).Select(a => a.UNIdentificationNoId).FirstOrDefault();
        }

        /// <summary>
        /// Reads the whole upload into memory and stores it through DocumentHelper under the order
        /// item store type, keyed by the documents' LookupId as text. ValidateInsert has already
        /// checked that a file is present and that its extension is allowed.
        /// </summary>
        private static WasteStreamOut UploadDocument(Common.Models.Modules.Haz.WasteStreamVM model, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDoc)
        {
            try
            {
                MemoryStream target = new MemoryStream();
                model.Documents.Upload.FileUpload.InputStream.CopyTo(target);
                byte[] data = target.ToArray();


                DocumentHelper.AddDocument(model.Documents.Upload.FileName, null, model.Documents.LookupId.ToString(), Core.StoreType.HazOrderItem, !string.IsNullOrEmpty(model.Documents.Upload.VirtualPath) ? model.Documents.Upload.VirtualPath : "", false, false, null, data, false, Core.DocumentTargetType.None, username, dc, dcDoc);
                // Both results set LoadDocuments so the page shows the document list again,
                // whether or not the upload worked.
                return new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = true, Message = "Successfully Uploaded Document", LoadDocuments = true };
            }
            catch (Exception e)
            {
                return new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = false, Message = "Failed to Upload Document - " + e.Message, LoadDocuments = true };
            }
        }

        /// <summary>
        /// Saves only the pricing fields of the order item named by PricingDetails.Id, the id the
        /// HazPricingDetails constructor copies from the order item. The lookup sits inside the
        /// try, so any failure, including a missing item, returns Success false with the ids from
        /// the model.
        /// </summary>
        public static WasteStreamOut SavePriceDetails(Common.Models.Modules.Haz.WasteStreamVM model, string username, ZalroniaDataContext dc)
        {
            try
            {
                var hazOrderItem = dc.HazOrderItems
                .Where(a => !a.Deleted && a.Id == model.PricingDetails.Id)
                .FirstOrDefault();

                if (hazOrderItem == null)
                {
                    return new WasteStreamOut { Success = false, Message = "Failed to Update Pricing Details - Haz Order Item Not Found", ProductId = model.ProductId, OrderItemId = model.OrderItemId };
                }

                hazOrderItem.Price = model.PricingDetails.Price.ToNullDecimal();
                hazOrderItem.TotalPrice = model.PricingDetails.TotalPrice.ToNullDecimal();
                hazOrderItem.PriceUnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.UnitOfSaleCode, dc, true);
                hazOrderItem.DisposalRate = model.PricingDetails.DisposalRate.ToNullDecimal();
                hazOrderItem.HaulageBuy = model.PricingDetails.HaulageBuy.ToNullDecimal();
                hazOrderItem.HaulageBuyUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.HaulageBuyUnit, dc, true);
                hazOrderItem.HaulageSell = model.PricingDetails.HaulageSell.ToNullDecimal();
                hazOrderItem.HaulageSellUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.HaulageSellUnit, dc, true);
                hazOrderItem.TotalCost = model.PricingDetails.TotalCost.ToNullDecimal();
                hazOrderItem.Margin = model.PricingDetails.Margin.ToNullDecimal();
                hazOrderItem.Minimum = model.PricingDetails.Minimum.ToNullDecimal();
                hazOrderItem.MinTypeUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.MinTypeUnitOfSale, dc, true);
                hazOrderItem.Maximum = model.PricingDetails.Maximum.ToNullDecimal();
                hazOrderItem.MaxTypeUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.PricingDetails.MaxTypeUnitOfSale, dc, true);
                hazOrderItem.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(model.TaxCode, dc);
                hazOrderItem.Notes = model.PricingDetails.ProcessNotes;
                hazOrderItem.CaveatNotes = model.PricingDetails.CaveatNotes;
                hazOrderItem.LastModifiedBy = username;
                hazOrderItem.LastModified = DateTime.Now;

                dc.SubmitChanges();
            }
            catch (Exception e)
            {

                return new WasteStreamOut { Success = false, Message = "Failed to Update Pricing Details - " + e.Message, ProductId = model.ProductId, OrderItemId = model.OrderItemId };
            }

            return new WasteStreamOut { Success = true, ProductId = model.ProductId, OrderItemId = model.OrderItemId };
        }

        /// <summary>
        /// Throws with a message meant for the user when the input for insertType is missing, and
        /// Insert turns that exception into a failed result. Types and statements reject blank or
        /// whitespace codes, components reject only an empty name, and documents reject a missing
        /// file or an extension ValidFileType refuses. Other insert types pass unchecked.
        /// </summary>
        private static void ValidateInsert(string insertType, Common.Models.Modules.Haz.WasteStreamVM model)
        {
            switch (insertType)
            {
                case "addnewitem":
                    if (string.IsNullOrEmpty(model.HazTypeInput.Code) || string.IsNullOrWhiteSpace(model.HazTypeInput.Code))
                        throw new Exception("No Haz Type Selected");

                    break;
                case "addnewcomponentitem":
                    if (string.IsNullOrEmpty(model.Component))
                        throw new Exception("Please Ensure Component Has Been Entered");
                    break;
                case "addnewstatementitem":
                    if (string.IsNullOrEmpty(model.StatementCode) || string.IsNullOrWhiteSpace(model.StatementCode))
                        throw new Exception("No Statement Code Selected");
                    break;
                case "adddocuments":
                    if (model.Documents.Upload == null || model.Documents.Upload.FileUpload == null || model.Documents.Upload.FileUpload.InputStream == null)
                    {
                        throw new Exception("No File Choosen");
                    }
                    if (!ValidFileType(model.Documents.Upload.FileUpload.FileName))
                    {
                        throw new Exception("Invalid Document Type - We do not currently allow this file type");
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Accepts a fixed list of document, spreadsheet, text and mail extensions. The comparison
        /// is exact, so "report.PDF" is rejected. A name with no extension gives "" and is rejected
        /// too.
        /// </summary>
        private static bool ValidFileType(string fileName)
        {
            string extension = Path.GetExtension(fileName);

            if (extension == ".pdf"
                || extension == ".doc"
                || extension == ".txt"
                || extension == ".docx"
                || extension == ".csv"
                || extension == ".tsv"
                || extension == ".xls"
                || extension == ".xlsx"
                || extension == ".msg"
                )
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Links each comma separated statement code to the stream, committing each link as it
        /// goes. Success becomes true once any code is added. Codes already linked are reported in
        /// Error, and unknown codes appear in neither field. For input "A,B" with A new and B
        /// already linked, Message is "A, Added to Hazardous Statements." and Error is "B,
        /// Hazardous Statements Aleady On Waste Stream.".
        /// </summary>
        private static WasteStreamOut InsertStatementMulti(Common.Models.Modules.Haz.WasteStreamVM model, string statementCodes, int wasteStreamId, string username, ZalroniaDataContext dc)
        {
            var returnModel = new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = false, Message = "" };
            var HasOnWasteStreamMsg = "";
            var AddedToWasteStreamMsg = "";
            var statementCodeArray = statementCodes.Split(',');
            foreach (var statementCode in statementCodeArray)
            {
                var HazStatementId = GetHazStatementIdFromCode(statementCode, dc);
                if (HazStatementId.HasValue)
                {
                    // The duplicate test reads committed rows, which is why each link is submitted
                    // before the next code is checked. Input "A,A" adds A only once.
                    if (!dc.HazStatementLinks.Any(a => !a.Deleted && a.HazStatementId == HazStatementId && a.HazWasteStreamId == wasteStreamId))
                    {
                        var hazStatementLink = new Zalronia.DataBase.HazStatementLink
                        {
                            Created = DateTime.Now,
                            LastModified = DateTime.Now,
                            CreatedBy = username,
                            HazWasteStreamId = wasteStreamId,
                            HazStatementId = HazStatementId
                        };
                        dc.HazStatementLinks.InsertOnSubmit(hazStatementLink);
                        dc.SubmitChanges();
                        returnModel.Success = true;
                        AddedToWasteStreamMsg += statementCode + ", ";
                    }
                    else
                    {
                        HasOnWasteStreamMsg += statementCode + ", ";
                    }
                }
            }

            if (!string.IsNullOrEmpty(AddedToWasteStreamMsg))
            {
                returnModel.Message += AddedToWasteStreamMsg + "Added to Hazardous Statements.";
            }
            if (!string.IsNullOrEmpty(HasOnWasteStreamMsg))
            {
                returnModel.Error += HasOnWasteStreamMsg + "Hazardous Statements Aleady On Waste Stream.";
            }

            return returnModel;
        }

        /// <summary>
        /// Adds one statement link when the id is positive and no live link exists yet. It is used
        /// where ids, not codes, are at hand, and it reports nothing back.
        /// </summary>
        private static void InsertStatementSingle(int statementId, int wasteStreamId, string username, ZalroniaDataContext dc)
        {
            if (statementId > 0)
            {
                if (!dc.HazStatementLinks.Any(a => !a.Deleted && a.HazStatementId == statementId && a.HazWasteStreamId == wasteStreamId))
                {
                    var hazStatementLink = new Zalronia.DataBase.HazStatementLink
                    {
                        Created = DateTime.Now,
                        LastModified = DateTime.Now,
                        CreatedBy = username,
                        HazWasteStreamId = wasteStreamId,
                        HazStatementId = statementId
                    };
                    dc.HazStatementLinks.InsertOnSubmit(hazStatementLink);
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Only the stream's UN number reference is updated here. The other stream data lives in
        /// its link tables and on the order item.
        /// </summary>
        private static WasteStreamOut UpdateWasteStream(Common.Models.Modules.Haz.WasteStreamVM model, string username, ZalroniaDataContext dc)
        {
            var returnModel = new WasteStreamOut { ProductId = model.ProductId, OrderItemId = model.OrderItemId, Success = false, Message = "" };
            //First Update the Waste Stream
            try
            {
                var wasteStreamItem = dc.HazWasteStreams.Where(a => !a.Deleted && a.Id == model.Id).FirstOrDefault();
                //If Waste Stream not found return error

                if (wasteStreamItem == null)
                {
                    // The throw is caught just below and becomes a failed result whose message
                    // names the missing stream.
                    throw new Exception("No Haz Waste Stream Found");
                }
                wasteStreamItem.UNIdentificationNoId = model.UNNumber.Id;
                dc.SubmitChanges();
            }
            catch (Exception e)
            {
                returnModel.Message = "An Error has occurred - " + e.Message;
                return returnModel;
            }

            returnModel.Success = true;
            return returnModel;
        }

        /// <summary>
        /// Select produces an int, so when no live code matches, the result is 0, not null.
        /// </summary>
        public static int? GetUNIdentificationNoIdFromCode(string UNIdentificationNoCode, ZalroniaDataContext dc)
        {
            return dc.UNNumbers.Where(a => !a.Deleted && a.Code == UNIdentificationNoCode).Select(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Null when no live statement has the code. Callers use that to skip unknown codes.
        /// </summary>
        private static int? GetHazStatementIdFromCode(string StatementoCode, ZalroniaDataContext dc)
        {
            var hazStatement = dc.HazStatements.Where(a => !a.Deleted && a.Code == StatementoCode).FirstOrDefault();
            if (hazStatement != null)
            {
                return hazStatement.Id;
            }
            else
                return null;
        }

        /// <summary>
        /// Only live numbers are checked, so a code whose row is soft-deleted counts as free.
        /// </summary>
        public static bool DoesUNNumberAlreadyExist(string number, ZalroniaDataContext dc)
        {
            return dc.UNNumbers.Any(a => !a.Deleted && a.Code == number);
        }

        /// <summary>
        /// Builds a UN number entity from the form parameters without adding it to the context, so
        /// the caller must insert and submit it. Text fields are copied as given, numeric fields go
        /// through the nullable conversion helpers, and the two flags default to false.
        /// </summary>
        public static Zalronia.DataBase.UNNumber CreateUNNumber(Lookups.UNNumberParams param, string user, ZalroniaDataContext dc)
        {
            var uNNumber = new Zalronia.DataBase.UNNumber
            {
                Code = param.Number,
                Description = param.Description,
                CL_Record = param.CL_Record.ToNullInt32(),
                Classification = param.Classification.ToNullDecimal(),
                Packing_group = param.Packing_group,
                Transport_Category = param.Transport_Category,
                Tanks = param.Tanks.ToDefaultedBoolean(false),
                ONCE_ = param.ONCE_.ToDefaultedBoolean(false),
                EAC = param.EAC,
                Hazard_id = param.Hazard_id,
                Class_and_Item_Number = param.Class_and_Item_Number,
                Alternative_Class_and_Item_Num = param.Alternative_Class_and_Item_Num,
                Calc_name = param.Calc_name,
                CDGCPL2_Limited_Quantities = param.CDGCPL2_Limited_Quantities,
                ADR_Transport_Category = param.ADR_Transport_Category.ToInt16(),
                ADR_Limited_Quantities = param.ADR_Limited_Quantities,
                Specific_Generic_NOS = param.Specific_Generic_NOS,
                ADR_Label1 = param.ADR_Label1,
                ADR_Label2 = param.ADR_Label2,
                ADR_Label3 = param.ADR_Label3,
                Subsidiary_Hazard_String = param.Subsidiary_Hazard_String,
                Special_Provisions_String = param.Special_Provisions_String,
                Reversed_Char = param.Reversed_Char.ToNullDouble(),
                CLASSCODE = param.CLASSCODE,
                LABELS = param.LABELS,
                SPECPROV = param.SPECPROV,
                LIMITQUAN = param.LIMITQUAN,
                PACKINST = param.PACKINST,
                SPECPACKPROV = param.SPECPACKPROV,
                MIXEDPACKPROV = param.MIXEDPACKPROV,
                UNTANKINST = param.UNTANKINST,
                UNTANKPROV = param.UNTANKPROV,
                ADRTANKCODE = param.ADRTANKCODE,
                ADRTANKPROV = param.ADRTANKPROV,
                VEHTANK = param.VEHTANK,
                CARRPACK = param.CARRPACK,
                CARRBULK = param.CARRBULK,
                CARRLOAD = param.CARRLOAD,
                CARROP = param.CARROP,
                ORIGIN = param.ORIGIN,
                TUNNELRESTRICTION = param.TUNNELRESTRICTION,
                EXCEPTEDQTY = param.EXCEPTEDQTY,
                SHIPPINGNAME = param.SHIPPINGNAME,
                Created = DateTime.Now,
                CreatedBy = user,
                LastModified = DateTime.Now,
                LastModifiedBy = user
            };

            return uNNumber;
        }

        /// <summary>
        /// Saves the component first so its generated Id can key the statement links. The code
        /// string is split on commas and repeats are removed, so "A,A,B" links A and B once each.
        /// Codes with no live statement are skipped, and a null string is read as empty. If adding
        /// the links fails, the component row is already committed.
        /// </summary>
        private static WasteStreamOut InsertHazComponent(string component, string concentration, string hazardousStatementsForComponent, int wasteStreamId, string username, ZalroniaDataContext dc)
        {
            try
            {

                var hazComponent = new Zalronia.DataBase.HazComponent
                {
                    Component = component,
                    Concentration = concentration,
                    Created = DateTime.Now,
                    LastModified = DateTime.Now,
                    CreatedBy = username,
                    HazWasteStreamId = wasteStreamId
                };
                dc.HazComponents.InsertOnSubmit(hazComponent);
                dc.SubmitChanges();

                var statementsArray = (hazardousStatementsForComponent ?? "").Split(',').Distinct().ToList();


                List<Zalronia.DataBase.HazComponentStatementLink> statementLinks = new List<Zalronia.DataBase.HazComponentStatementLink>();
                foreach (var hazardousStatementForComponent in statementsArray)
                {
                    var hazardousStatementId = GetHazStatementIdFromCode(hazardousStatementForComponent, dc);
                    if (hazardousStatementId != null)
                    {
                        var linkToAdd = new Zalronia.DataBase.HazComponentStatementLink
                        {
                            HazComponentId = hazComponent.Id,
                            HazStatementId = hazardousStatementId,
                            Created = DateTime.Now,
                            CreatedBy = username,
                            LastModified = DateTime.Now,
                            LastModifiedBy = username
                        };

                        statementLinks.Add(linkToAdd);
                    }
                }

                // The links are inserted together in one submit, and only when at least one code
                // matched.
                if (statementLinks.Count > 0)
                {
                    dc.HazComponentStatementLinks.InsertAllOnSubmit(statementLinks);
                    dc.SubmitChanges();
                }

            }
            catch (Exception e)
            {
                return new WasteStreamOut { Success = false, Message = "An Error has occurred - " + e.Message };
            }

            return new WasteStreamOut { Success = true, Message = "Successfully added Component" };
        }

        /// <summary>
        /// Soft-deletes one type link by the link's own Id, not the type's Id. The lookup ignores
        /// Deleted, so deleting a deleted link again reports success.
        /// </summary>
        public static WasteStreamOut DeleteHazTypeFromStream(int id, string username, ZalroniaDataContext dc)
        {
            var hazTypeLink = dc.HazTypeLinks.Where(o => o.Id == id).FirstOrDefault();
            if (hazTypeLink != null)
            {
                hazTypeLink.Deleted = true;
                hazTypeLink.LastModifiedBy = username;
                hazTypeLink.LastModified = DateTime.Now;
                dc.SubmitChanges();
                return new WasteStreamOut { Success = true, Message = "Successfully deleted Haz Type" };
            }
            else
                return new WasteStreamOut { Success = false, Message = "Failed to delete Haz Type - Not Found" };
        }

        /// <summary>
        /// Same soft delete for a component row. Its statement links are left as they are.
        /// </summary>
        public static WasteStreamOut DeleteComponent(int id, string username, ZalroniaDataContext dc)
        {
            var component = dc.HazComponents.Where(o => o.Id == id).FirstOrDefault();
            if (component != null)
            {
                component.Deleted = true;
                component.LastModifiedBy = username;
                component.LastModified = DateTime.Now;
                dc.SubmitChanges();
                return new WasteStreamOut { Success = true, Message = "Successfully deleted Component" };
            }
            else
                return new WasteStreamOut { Success = false, Message = "Failed to delete Component - Not Found" };
        }

        /// <summary>
        /// Clears only the stream's reference. The UN number row itself is not changed.
        /// </summary>
        public static WasteStreamOut RemoveUNNumberFromWasteStream(int id, string username, ZalroniaDataContext dc)
        {
            var wasteStream = dc.HazWasteStreams.Where(a => !a.Deleted && a.Id == id).FirstOrDefault();
            if (wasteStream == null)
            {
                return new WasteStreamOut { Success = false, Message = "Failed to delete UN Identification Number - No Haz Waste Stream Found" };
            }
            else
            {
                wasteStream.UNIdentificationNoId = null;
                dc.SubmitChanges();
                return new WasteStreamOut { Success = true, Message = "Successfully deleted UN Identification Number" };
            }

        }

        /// <summary>
        /// Soft-deletes one statement link by the link's Id, with the same behaviour as the other
        /// delete methods.
        /// </summary>
        public static WasteStreamOut DeleteStatement(int id, string username, ZalroniaDataContext dc)
        {
            var statementLink = dc.HazStatementLinks.Where(o => o.Id == id).FirstOrDefault();
            if (statementLink != null)
            {
                statementLink.Deleted = true;
                statementLink.LastModifiedBy = username;
                statementLink.LastModified = DateTime.Now;
                dc.SubmitChanges();
                return new WasteStreamOut { Success = true, Message = "Succesfully Deleted Statement" };
            }
            else
                return new WasteStreamOut { Success = false, Message = "Failed to delete Hazardous Statement - Not Found" };
        }

        /// <summary>
        /// Follows the same scheme as InsertStatementMulti, but for hazard types. For each comma
        /// separated code, an unknown code (id 0) is skipped, a code already linked goes to Error,
        /// and a new code is linked and listed in Message. The id parameter is the stream id, and
        /// the product and order item ids are only passed through to the result.
        /// </summary>
        public static WasteStreamOut InsertHazTypeMulti(string hazTypeCodes, int? productId, int id, int? orderItemId, string username, ZalroniaDataContext dc)
        {
            var returnModel = new WasteStreamOut { ProductId = productId, OrderItemId = orderItemId, Success = false, Message = "" };
            var HasOnWasteStreamMsg = "";
            var AddedToWasteStreamMsg = "";
            var hazTypeCodesArray = hazTypeCodes.Split(',');
            foreach (var hazTypeCode in hazTypeCodesArray)
            {
                int hazTypeId = GetHazTypeIdFromCode(hazTypeCode, dc);

                if (hazTypeId > 0)
                {
                    if (!HazTypeInWasteStream(hazTypeId, id, dc))
                    {
                        AddHazTypeToWasteStream(hazTypeId, id, username, dc);
                        returnModel.Success = true;
                        AddedToWasteStreamMsg += hazTypeCode + ", ";
                    }
                    else
                    {
                        HasOnWasteStreamMsg += hazTypeCode + ", ";
                    }
                }
            }

            if (!string.IsNullOrEmpty(AddedToWasteStreamMsg))
            {
                returnModel.Message += AddedToWasteStreamMsg + "Added to Hazardous Properties.";
            }
            if (!string.IsNullOrEmpty(HasOnWasteStreamMsg))
            {
                returnModel.Error += HasOnWasteStreamMsg + "Aleady On Waste Stream.";
            }

            return returnModel;
        }

        /// <summary>
        /// Adds a link for one type id unless the id is not positive or a live link already exists.
        /// AddHazTypeToWasteStream commits it at once.
        /// </summary>
        public static void InsertHazTypeSingle(int hazTypeId, int id, string username, ZalroniaDataContext dc)
        {
            if (hazTypeId > 0)
            {
                if (!HazTypeInWasteStream(hazTypeId, id, dc))
                {
                    AddHazTypeToWasteStream(hazTypeId, id, username, dc);
                }
            }
        }

        /// <summary>
        /// True when at least one live link pairs the type with the stream. Soft-deleted links do
        /// not count, so a removed type can be added again.
        /// </summary>
        private static bool HazTypeInWasteStream(int hazTypeId, int id, ZalroniaDataContext dc)
        {
            var hazTypeLink = dc.HazTypeLinks.Where(o => o.HazTypeId == hazTypeId && o.HazWasteStreamId == id && o.Deleted == false).ToList();
            if (hazTypeLink != null && hazTypeLink.Count() > 0)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Inserts and commits a link without any duplicate check of its own. Callers run
        /// HazTypeInWasteStream first.
        /// </summary>
        public static void AddHazTypeToWasteStream(int hazTypeId, int id, string username, ZalroniaDataContext dc)
        {
            var hazTypeLink = new Zalronia.DataBase.HazTypeLink
            {
                HazTypeId = hazTypeId,
                HazWasteStreamId = id,
                Created = DateTime.Now,
                CreatedBy = username,
                LastModified = DateTime.Now,
                LastModifiedBy = username
            };
            dc.HazTypeLinks.InsertOnSubmit(hazTypeLink);
            dc.SubmitChanges();
        }

        /// <summary>
        /// Returns 0 when no type has the code, and callers read 0 as unknown.
        /// </summary>
        public static int GetHazTypeIdFromCode(string hazTypeCode, ZalroniaDataContext dc)
        {
            return dc.HazTypes.Where(t => t.Code == hazTypeCode).Select(t => t.Id).FirstOrDefault();
        }

        /// <summary>
        /// Finds the stream of the order item, or creates one when none is found or the order item
        /// id is missing or not positive. An existing stream gets only its UN number and audit
        /// fields replaced, so a null unIdentificationId clears its UN number. productId is used
        /// only when a stream is created.
        /// </summary>
        public static void CreateUpdateHazWasteStreamItem(int? productId, int? orderItemId, string username, long? skipOrderId, int? unIdentificationId, ZalroniaDataContext dc)
        {
            HazWasteStream wasteStreamItem = null;

            if (orderItemId != null && orderItemId > 0)
            {
                // This match ignores Deleted, so a soft-deleted stream for the order item is
                // updated instead of a new one being created.
                wasteStreamItem = dc.HazWasteStreams.Where(o => o.OrderItemId == orderItemId.Value).FirstOrDefault();
            }

            if (wasteStreamItem == null)
            {
                wasteStreamItem = new HazWasteStream
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                    ProductId = productId,
                    OrderItemId = orderItemId,
                    LastModified = DateTime.Now,
                    LastModifiedBy = username,
                    UNIdentificationNoId = unIdentificationId
                };
                dc.HazWasteStreams.InsertOnSubmit(wasteStreamItem);
            }
            else
            {
                wasteStreamItem.LastModified = DateTime.Now;
                wasteStreamItem.LastModifiedBy = username;
                wasteStreamItem.UNIdentificationNoId = unIdentificationId;
            }


            dc.SubmitChanges();
        }

        public static Zalronia.DataBase.HazWasteStream CreateHazWasteStreamAndAttachOrderItem(int? orderItemId, string username, ZalroniaDataContext dc)
        {
            //Generate And Create Waste Stream And Attach Order Item
            var wasteStream = new Zalronia.DataBase.HazWasteStream
            {
                Created = DateTime.Now,
                CreatedBy = username,
                OrderItemId = orderItemId,
                LastModified = DateTime.Now,
                LastModifiedBy = username
            };
            dc.HazWasteStreams.InsertOnSubmit(wasteStream);
            dc.SubmitChanges();

            return wasteStream;
        }

        /// <summary>
        /// Copies the live statement links, live type links and live components of ws onto newWS,
        /// along with each component's live statement links and the UN number id. newWS must
        /// already be saved, since its Id keys the new rows.
        /// </summary>
        public static HazWasteStream CopyWasteStreamToNewWasteStream(HazWasteStream ws, HazWasteStream newWS, string username, ZalroniaDataContext dc)
        {
            //Easiest to simply copy and past waste stream
            newWS.UNIdentificationNoId = ws.UNIdentificationNoId;

            //Statements
            List<Zalronia.DataBase.HazStatementLink> newHSLink = new List<HazStatementLink>();

            foreach (var hsLink in ws.HazStatementLinks.Where(a => !a.Deleted))
            {
                newHSLink.Add(new HazStatementLink
                {
                    HazStatementId = hsLink.HazStatementId,
                    HazWasteStreamId = newWS.Id
                });

            }
            if (newHSLink.Any())
            {
                dc.HazStatementLinks.InsertAllOnSubmit(newHSLink);
            }


            //Types
            List<Zalronia.DataBase.HazTypeLink> newHTLinks = new List<HazTypeLink>();

            foreach (var hsLink in ws.HazTypeLinks.Where(a => !a.Deleted))
            {
                newHTLinks.Add(new HazTypeLink
                {
                    HazTypeId = hsLink.HazTypeId,
                    HazWasteStreamId = newWS.Id
                });

            }
            if (newHTLinks.Any())
            {
                dc.HazTypeLinks.InsertAllOnSubmit(newHTLinks);
            }


            //Components
            foreach (var com in ws.HazComponents.Where(a => !a.Deleted))
            {
                var newHC = new HazComponent
                {
                    Component = com.Component,
                    Concentration = com.Concentration,
                    HazWasteStreamId = newWS.Id
                };
                dc.HazComponents.InsertOnSubmit(newHC);
                // Each new component is committed before its links are built so that newHC.Id is
                // known.
                dc.SubmitChanges();

                foreach (var link in com.HazComponentStatementLinks.Where(a => !a.Deleted))
                {
                    var newHCSLink = new HazComponentStatementLink
                    {
                        HazStatementId = link.HazStatementId,
                        HazComponentId = newHC.Id
                    };
                    dc.HazComponentStatementLinks.InsertOnSubmit(newHCSLink);
                    dc.SubmitChanges();
                }

            }

            // Commits the UN number change and the statement and type links queued above.
            dc.SubmitChanges();


            return newWS;
        }

        /// <summary>
        /// The page model of an order item's waste stream, or of a product's default stream when
        /// there is no order item; a new stream is created when there is none yet. It carries the
        /// stream's types, statements, components and UN number and, for an order item, the item's
        /// details and pricing. The TA date counts as expired TADateExpiryLength months after it.
        /// Documents load only with LoadDocuments and the log links are set only with ViewLogs,
        /// opened as admin when Admin.
        /// </summary>
        private static Common.Models.Modules.Haz.WasteStreamVM GetCreateHazWasteStreamItem(int? productId, int? orderItemId, string username, bool Admin, bool ViewLogs, int TADateExpiryLength, bool LoadDocuments, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDoc)
        {
            HazOrderItem orderItem = null;
            long? skipOrderId = null;
            HazWasteStream wasteStream;
            if (orderItemId.HasValue)
            {
                orderItem = dc.HazOrderItems.Where(a => !a.Deleted && a.Id == orderItemId.Value).FirstOrDefault();
                skipOrderId = HazWasteOrderHelper.GetSkipOrderIdByOrderItemId(orderItemId, dc);
                if (orderItem != null && orderItem.ProductId.HasValue)
                {
                    // The order item's product, when set, replaces the passed productId for the
                    // rest of the method.
                    productId = orderItem.ProductId;
                }
                // With an order item the page shows that item's own stream. Without one it shows
                // the product's default stream.
                wasteStream = dc.HazWasteStreams.Where(a => !a.Deleted && a.OrderItemId == orderItemId.Value).FirstOrDefault();
            }
            else
            {
                wasteStream = GetDefaultHazWasteStreamForProduct(productId, dc);
            }

            // A page opened with no stream yet inserts one here, so reading the page can write a
            // row.
            var model = wasteStream == null
                ? CreateHazWasteStreamItem(productId, orderItemId, username, skipOrderId, dc, dcDoc)
                : GetHazWasteStreamItemVM(wasteStream, skipOrderId, wasteStream.ProductId, dc, dcDoc);

            Product product = productId.HasValue ? ProductHelper.GetProductFromId(productId.Value, dc) : null;
            if (product != null)
            {
                model.ProductId = product.Id;
                model.ProductCode = product.Code;
                model.ProductDescription = product.Description;
            }

            // The lists are rebuilt from committed links, so the page reflects what is saved and
            // not any earlier list contents.
            model.HazTypeInput = new Models.Modules.Haz.HazType();
            model.HazTypeList = new List<Models.Modules.Haz.HazType>();
            model.Statements = new List<HazStatementDetails>();
            model.ComponentList = new List<HazComponentDetails>();
            var details = GetTypesStatementsComponentsFromWasteStream(model.Id.ToString(), dc);
            if (details != null)
            {
                foreach (var type in details.HazTypeList)
                {
                    model.HazTypeList.Add(new Models.Modules.Haz.HazType { Id = type.Id, Code = type.Code, Deleted = type.Deleted, Description = type.Description });
                }
                foreach (var statement in details.HazStatementList)
                {
                    model.Statements.Add(new HazStatementDetails { Id = statement.Id, Code = statement.Code, Description = statement.Description });
                }
                // Component code strings arrive joined with ", " by the projection.
                model.ComponentList = details.ComponentList;
                model.UNNumber = details.UNNumber;
            }
            // The codes are joined for display, so types A and B give "A, B".
            model.HazTypeString = string.Join(", ", model.HazTypeList.Select(a => a.Code));
            model.HazStatementString = string.Join(", ", model.Statements.Select(a => a.Code));

            model.DisplayOrderItemSections = orderItem != null;
            if (orderItem != null)
            {
                // The id of the product's default stream, as text, is offered as the source for
                // "addfromadditionaldetails". It is "" when the product has none.
                var defaultStream = GetDefaultHazWasteStreamForProduct(productId, dc);
                model.WasteStreamDefaultProductId = defaultStream != null ? defaultStream.Id.ToString() : "";
                // A null haz order id on the item shows as 0.
                model.HazOrderId = orderItem.OrderId ?? 0;
                if (!string.IsNullOrEmpty(orderItem.ProductDescription))
                {
                    model.ProductDescription = orderItem.ProductDescription;
                }
                model.EWCId = orderItem.EWCId;
                model.EWCCode = orderItem.EWCCode != null ? orderItem.EWCCode.Code : "";
                model.EWCCodeDes = orderItem.EWCCode != null ? orderItem.EWCCode.Description : "";
                model.UnitCode = orderItem.UnitOfSale != null ? orderItem.UnitOfSale.Code : "";
                model.UnitDescription = orderItem.UnitOfSale != null ? orderItem.UnitOfSale.Description : "";
                model.ContainerId = orderItem.ContainerId;
                model.ContainerCode = orderItem.ContainerId.HasValue ? ProductHelper.cq_GetProductCode_ById(orderItem.ContainerId.Value, dc) : "";
                model.ToTif = orderItem.TIF;
                model.EHSRequired = orderItem.EHSRequired;
                model.MSDSRequired = orderItem.MSDSRequired;
                model.MSDSRecieved = orderItem.MSDSRecieved;
                var comah = dc.HazCOMAHs.FirstOrDefault(a => a.Id == orderItem.COMAHId);
                model.COMAH = comah != null ? comah.COMAH : "";
                var taxCode = dc.TaxCodes.FirstOrDefault(a => a.Id == orderItem.TaxCodeId);
                model.TaxCodeId = orderItem.TaxCodeId;
                model.TaxCode = taxCode != null ? taxCode.Code : "";
                model.TaxCodeDes = taxCode != null ? taxCode.Description : "";
                var vatCode = dc.VATCodes.FirstOrDefault(a => a.Id == orderItem.VATCodeId);
                model.VATCodeId = orderItem.VATCodeId;
                model.VatCode = vatCode != null ? vatCode.Code : "";
                model.VatCodeDes = vatCode != null ? vatCode.Description : "";
                model.DisposalSite = orderItem.Outlet != null ? orderItem.Outlet.Code : "";
                model.DisposalSiteName = orderItem.Outlet != null ? orderItem.Outlet.Name : "";
                var treatment = dc.WasteOperationCodes.FirstOrDefault(a => a.Id == orderItem.TreatmentMethodId);
                model.TreatmentMethodCode = treatment != null ? treatment.Code : "";
                model.TreatmentMethodDes = treatment != null ? treatment.Description : "";
                model.TAAuthorizationCode = orderItem.HazTechnicalAssessor != null ? orderItem.HazTechnicalAssessor.Code : "";
                model.TAAuthorizationName = orderItem.HazTechnicalAssessor != null ? orderItem.HazTechnicalAssessor.Name : "";
                model.TAAuthorizationLastDate = orderItem.TAAuthorizationLastDate.HasValue ? orderItem.TAAuthorizationLastDate.Value.ToShortDateString() : "";
                // Expired once the allowed months have passed. With TADateExpiryLength 12, a date
                // thirteen months back is expired and one eleven months back is not. No date means
                // not expired.
                model.TADateExpired = orderItem.TAAuthorizationLastDate.HasValue && orderItem.TAAuthorizationLastDate.Value.AddMonths(TADateExpiryLength) < DateTime.Now;
                model.SampleRequired = orderItem.SampleRequired;
                model.SampleReceived = orderItem.SampleReceived.HasValue ? orderItem.SampleReceived.Value.ToShortDateString() : "";
                model.Analysis1 = orderItem.Analysis1;
                model.Analysis2 = orderItem.Analysis2;
                model.Analysis3 = orderItem.Analysis3;
                // Audit times use FormatDateTime's fixed day-first pattern instead of the
                // culture's.
                model.Created = orderItem.Created.HasValue ? FormatDateTime(orderItem.Created.Value) : "";
                model.CreatedBy = orderItem.CreatedBy;
                model.LastModified = orderItem.LastModified.HasValue ? FormatDateTime(orderItem.LastModified.Value) : "";
                model.LastModifiedBy = orderItem.LastModifiedBy;
                // The job unit falls back from the price unit to the item's own unit.
                model.PricingDetails = new HazPricingDetails(orderItem, GetUnitCode(orderItem.PriceUnitId ?? orderItem.UnitId, dc),
                    GetUnitCode(orderItem.HaulageBuyUnitOfSaleId, dc), GetUnitCode(orderItem.HaulageSellUnitOfSaleId, dc),
                    GetUnitCode(orderItem.MinTypeUnitOfSaleId, dc), GetUnitCode(orderItem.MaxTypeUnitOfSaleId, dc));
                // Ids of the other live, non-charge items on the same haz order.
                model.OtherHazOrderItems = dc.HazOrderItems.Where(a => !a.Deleted && !a.ChargeItem && a.OrderId == orderItem.OrderId && a.Id != orderItem.Id)
                    .Select(a => a.Id).ToList();
            }

            if (ViewLogs)
            {
                string logUrl = "/Transactions/LoggedData.aspx?admin={0}&type={1}&LookupId={2}";
                string admin = Admin ? "true" : "false";
                // Uses the stream log type keyed by the stream id. SampleLogsUrl uses the same,
                // matching how the sample received changes are logged. TALogsUrl uses the order
                // item log type, still keyed by the stream id, matching the TA change entries.
                // ToString("d") writes the enum's number as a plain integer.
                model.ViewLogUrl = string.Format(logUrl, admin, ((int)Core.LogType.Edit_HazWasteStream).ToString("d"), model.Id);
                model.SampleLogsUrl = string.Format(logUrl, admin, ((int)Core.LogType.Edit_HazWasteStream).ToString("d"), model.Id);
                model.TALogsUrl = string.Format(logUrl, admin, ((int)Core.LogType.Edit_HazOrderItem).ToString("d"), model.Id);
            }

            model.DisplayDocuments = LoadDocuments;
            if (LoadDocuments)
            {
                // Documents are read from the store context only when requested, since they come
                // from a separate database.
                model.SetDocumentDetails(dcDoc);
            }

            return model;
        }

        /// <summary>
        /// Returns "" when there is no unit id and null when the id matches no unit.
        /// </summary>
        private static string GetUnitCode(int? unitId, ZalroniaDataContext dc)
        {
            return unitId.HasValue ? dc.UnitOfSales.Where(a => a.Id == unitId.Value).Select(a => a.Code).FirstOrDefault() : "";
        }

        /// <summary>
        /// Inserts and commits an empty stream for the product or order item, then builds its page
        /// model from the saved row.
        /// </summary>
        public static Common.Models.Modules.Haz.WasteStreamVM CreateHazWasteStreamItem(int? productId, int? orderItemId, string username, long? skipOrderId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDoc)
        {
            var wasteStreamItem = new Zalronia.DataBase.HazWasteStream
            {
                Created = DateTime.Now,
                CreatedBy = username,
                ProductId = productId,
                OrderItemId = orderItemId,
                LastModified = DateTime.Now,
                LastModifiedBy = username
            };
            dc.HazWasteStreams.InsertOnSubmit(wasteStreamItem);

            dc.SubmitChanges();

            wasteStreamItem.Id = wasteStreamItem.Id;

            return GetHazWasteStreamItemVM(wasteStreamItem, skipOrderId, productId, dc, dcDoc);
        }

        /// <summary>
        /// Builds the base page model: ids, product text, back link, the product's EWC code and the
        /// order item's unit. The UN number starts empty, and GetCreateHazWasteStreamItem replaces
        /// it with the saved details.
        /// </summary>
        private static Common.Models.Modules.Haz.WasteStreamVM GetHazWasteStreamItemVM(Zalronia.DataBase.HazWasteStream wasteStreamItem, long? skipOrderId, int? productId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDoc)
        {
            var product = new Zalronia.DataBase.Product();
            if (productId != null)
            {
                product = ProductHelper.GetProductFromId((int)productId, dc);
            }

            // BackUrl points to the order page when the stream has an order item and a skip order
            // id, to the product page when it has a product, and is otherwise "".
            var returnvm = new Common.Models.Modules.Haz.WasteStreamVM
            {
                Id = wasteStreamItem.Id,
                ProductCode = productId != null ? wasteStreamItem.Product.Code : "",
                ProductDescription = productId != null ? wasteStreamItem.Product.Description : "",
                ProductId = wasteStreamItem.ProductId,
                OrderItemId = wasteStreamItem.OrderItemId,
                BackUrl = wasteStreamItem.OrderItemId != null && skipOrderId != null ? string.Format("/Haz/Order/Index?Id={0}", skipOrderId.Value) : wasteStreamItem.ProductId != null ? string.Format("/Administration/Lookups/Products/CreateUpdateProduct.aspx?id={0}", wasteStreamItem.ProductId.Value) : "",
                SkipOrderId = skipOrderId,
                EWCCode = productId != null ? EWCHelper.GetEWCCodeFromProductId((int)productId, dc) : "",
                UNNumber = new HazUNNumber
                {
                },
                UnitCode = wasteStreamItem.OrderItemId != null ? HazWasteOrderHelper.GetUnitFromOrderItemId(wasteStreamItem.OrderItemId.Value, dc) : "",
                TaxCodeId = product?.TaxCodeId
            };

            // The arrows are indexed within the stream's haz order, or with 0 when the stream has
            // no order item.
            returnvm.SetIndexingForArrows(wasteStreamItem.OrderItemId != null ? dc.HazOrderItems.Where(a => a.Id == wasteStreamItem.OrderItemId).Select(a => a.OrderId).FirstOrDefault() ?? 0 : 0, dc);

            return returnvm;
        }

        /// <summary>
        /// Quoting the slashes keeps them literal. An unquoted / would be replaced by the current
        /// culture's date separator.
        /// </summary>
        private static string FormatDateTime(DateTime value)
        {
            // Default Format DD/MM/YYYY HH:MM:SS
            return value.ToString("dd'/'MM'/'yyyy HH:mm:ss");
        }

        /// <summary>
        /// Inputs to GetPriceDetails. OrderId is read as a skip order id and is used only when
        /// OrderItemId is null.
        /// </summary>
        public class PriceDetails
        {
            public int? OrderItemId { get; set; }
            public int? OrderId { get; set; }
            public string ProductCode { get; set; }
            public string UnitCode { get; set; }
            public string DisposalOutletCode { get; set; }
            public int Quantity { get; set; }
        }

        /// <summary>
        /// Prices found by GetPriceDetails. Each one stays 0 when no price applies.
        /// </summary>
        public class GetPriceDetailsOut
        {
            public decimal? UnitPrice { get; set; }
            public decimal? HaulageBuy { get; set; }
            public decimal? HaulageSell { get; set; }
            public decimal? DisposalPrice { get; set; }
            public decimal? Margin { get; set; }
        }

        /// <summary>
        /// Looks up the unit price, haulage buy and sell, and disposal rate for a product and unit
        /// on an order. The order context (account, address, outlet, zone, price group, cash sale
        /// flag and haulier) comes from the skip order and haz order, reached through the order
        /// item or through the skip order id. Nothing is priced when the product code is unknown,
        /// and all values stay 0.
        /// </summary>
        public static GetPriceDetailsOut GetPriceDetails(PriceDetails details, ZalroniaDataContext dc)
        {
            var o = new GetPriceDetailsOut
            {
                UnitPrice = 0,
                Margin = 0,
                DisposalPrice = 0,
                HaulageBuy = 0,
                HaulageSell = 0
            };

            dc.Log = new LinqToSqlDebugHelper();

            int? accountId = null, productType = null, addressId = null, transportHaulierId = null, ZoneId = null, PriceGroupId = null;

            int? outletId = null, disposalOutlet = null, unitOfSaleId = null;

            bool cashsale = false;


            long? skipOrderId = null;
            int? hazOrderId = null;
            // The order item path takes precedence. A deleted or missing item leaves both ids
            // null, so no order context is used.
            if (details.OrderItemId != null)
            {
                var hazOrderItem = dc.HazOrderItems.Where(a => !a.Deleted && a.Id == details.OrderItemId).FirstOrDefault();
                if (hazOrderItem != null)
                {
                    skipOrderId = hazOrderItem.HazOrder.SkipOrderId;
                    hazOrderId = hazOrderItem.HazOrder.Id;
                }
            }
            else if (details.OrderId != null)
            {
                skipOrderId = details.OrderId != null ? details.OrderId : null;
                // Gives 0 when no haz order has this skip order. The haulier lookup below then
                // finds nothing.
                hazOrderId = dc.HazOrders.Where(a => a.SkipOrderId == details.OrderId).Select(a => a.Id).FirstOrDefault();
            }

            if (skipOrderId != null)
            {
                var skipOrder = dc.SkipOrders.Where(a => a.Id == skipOrderId).Select(a => new
                {
                    a.OutletId,
                    a.AccountId,
                    a.AddressId,
                    a.ZoneId,
                    PriceGroupId = a.Account != null ? a.Account.PriceGroupId : null,
                    a.CashSale
                }).FirstOrDefault();
                if (skipOrder != null)
                {
                    outletId = skipOrder.OutletId;
                    accountId = skipOrder.AccountId;
                    addressId = skipOrder.AddressId;
                    ZoneId = skipOrder.ZoneId;
                    PriceGroupId = skipOrder.PriceGroupId;
                    cashsale = skipOrder.CashSale;
                }

            }

            if (hazOrderId != null)
            {
                var hazOrder = dc.HazOrders.Where(a => a.Id == hazOrderId).Select(a => new
                {
                    a.TransportHaulierId
                }).FirstOrDefault();
                if (hazOrder != null)
                {
                    transportHaulierId = hazOrder.TransportHaulierId;
                }
            }

            productType = ProductHelper.GetProductIdFromCode(details.ProductCode, dc);
            unitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(details.UnitCode, dc, true);
            disposalOutlet = OutletHelper.GetOutletIdFromCode(details.DisposalOutletCode, dc);


            if (productType != null)
            {
                var priceHelper = new Prices.PriceHelper();
                // First try: prices tied to the delivery address.
                Prices.PriceHelper.PriceResult price = priceHelper.GetProductPrice(new Prices.PriceHelper.ProductPriceArguments
                {
                    ProductId = ProductHelper.GetProductIdFromCode(details.ProductCode, dc),
                    UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(details.UnitCode, dc, true),
                    AddressId = addressId,
                    OutletId = outletId,
                    ZoneId = ZoneId,
                    PriceGroupId = PriceGroupId,
                    CheckOnlyAccAddValues = true,
                    JobDate = DateTime.Today
                }, dc);


                //This is used instead of is null as we haver noticed there can be an empty record
                if (price == null || price.Id == 0)
                {
                    // Second try: prices tied to the account.
                    price = priceHelper.GetProductPrice(new Prices.PriceHelper.ProductPriceArguments
                    {
                        ProductId = ProductHelper.GetProductIdFromCode(details.ProductCode, dc),
                        UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(details.UnitCode, dc, true),
                        AccountId = accountId,
                        OutletId = outletId,
                        ZoneId = ZoneId,
                        PriceGroupId = PriceGroupId,
                        CheckOnlyAccAddValues = true,
                        JobDate = DateTime.Today
                    }, dc);
                    if (price == null || price.Id == 0)
                    {
                        // Last try: any matching price, not limited to account or address values.
                        price = priceHelper.GetProductPrice(new Prices.PriceHelper.ProductPriceArguments
                        {
                            ProductId = ProductHelper.GetProductIdFromCode(details.ProductCode, dc),
                            UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(details.UnitCode, dc, true),
                            OutletId = outletId,
                            ZoneId = ZoneId,
                            PriceGroupId = PriceGroupId,
                            CheckOnlyAccAddValues = false,
                            JobDate = DateTime.Today
                        }, dc);
                    }
                }
                // Cash sales take the cash price and all others the account price.
                if (price != null && price.Id != 0)
                {
                    o.UnitPrice = cashsale ? price.PriceCash : price.PriceAccount;
                }

                //Calculate Haulage Price
                Prices.PriceHelper.PriceResult result = new Prices.PriceHelper.PriceResult();
                // The job size falls back to 20 when the setting is blank.
                int DefaultJobSize = string.IsNullOrEmpty(AppConfig.Value.Defaults.LoadSize) ? 20 : Convert.ToInt32(AppConfig.Value.Defaults.LoadSize);

                // Haulage is computed from the unit price found above, or 0 when none was found,
                // and from the requested quantity.
                var haulageDetails = HaulageHelper.CalculateHaulageSellPrice(result, addressId, (int)productType, disposalOutlet, ZoneId, transportHaulierId, DefaultJobSize,
                    (decimal)details.Quantity, o.UnitPrice.GetValueOrDefault(), 'U', 'U', "", "", dc);
                if (haulageDetails != null)
                {
                    o.HaulageBuy = haulageDetails.HaulageBuy;
                    o.HaulageSell = haulageDetails.HaulageSell;
                }

                //Disposal Rate Calculation
                int? internalAccount = Common.Modules.Weighbridge.WeighbridgeInternalAccountHelper.GetInternalAccount(OutletHelper.GetOutletFromCode(details.DisposalOutletCode, dc), dc);
                // The disposal rate is the price that the disposal outlet's internal account would
                // pay at that outlet. With no internal account it stays 0.
                if (internalAccount.HasValue)
                {
                    Prices.PriceHelper.PriceResult DisposalPrice = priceHelper.GetProductPrice(new Prices.PriceHelper.ProductPriceArguments
                    {
                        ProductId = ProductHelper.GetProductIdFromCode(details.ProductCode, dc),
                        UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(details.UnitCode, dc, true),
                        AccountId = internalAccount,
                        OutletId = disposalOutlet,
                        ZoneId = ZoneId,
                        CheckOnlyAccAddValues = true,
                        JobDate = DateTime.Today
                    }, dc);

                    if (DisposalPrice != null && DisposalPrice.Id > 0)
                    {
                        o.DisposalPrice = cashsale ? DisposalPrice.PriceCash : DisposalPrice.PriceAccount;
                    }
                }
            }

            return o;
        }

        /// <summary>
        /// Returns the first live stream with the product id, or null for a null id or when none
        /// exists.
        /// </summary>
        public static Zalronia.DataBase.HazWasteStream GetDefaultHazWasteStreamForProduct(int? productId, ZalroniaDataContext dc)
        {
            if (productId != null)
            {
                return dc.HazWasteStreams.Where(a => !a.Deleted && a.ProductId == productId).FirstOrDefault();
            }
            else return null;
        }

        /// <summary>
        /// Result of the edit and delete methods. Success is nullable, and callers in this class
        /// treat only an explicit false as failure. AllowHtml lets Message hold markup when MVC
        /// binds it from a request.
        /// </summary>
        public class WasteStreamOut
        {
            public int? ProductId { get; set; }
            public int? OrderItemId { get; set; }
            public bool? Success { get; set; }
            public string Html { get; set; }
            public string Error { get; set; }
            [System.Web.Mvc.AllowHtmlAttribute]
            public string Message { get; set; }
            public bool LoadDocuments { get; set; }
        }

        /// <summary>
        /// A null Id means no UN number. The text fields are then "" when built by
        /// GetTypesStatementsComponentsFromWasteStream.
        /// </summary>
        public class HazUNNumber
        {
            public int? Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string PackingGroup { get; set; }
            public string HIN { get; set; }
            public string ProperShippingName { get; set; }
            public string UNClass { get; set; }
            public string SpecialHandlingRequirements { get; set; }
            public string Labels { get; set; }
        }

        public class HazStatementDetails
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Pricing held as strings for the page form. Each money value is formatted with two
        /// decimals, so 12.5 becomes "12.50" and a null becomes "". MarginValue keeps the raw
        /// margin.
        /// </summary>
        public class HazPricingDetails
        {
            public HazPricingDetails()
            {

            }

            /// <summary>
            /// Blank pricing carrying the default unit codes from the settings, used for unsaved
            /// models.
            /// </summary>
            public HazPricingDetails(HazSettingParams settingParams)
            {
                HaulageBuyUnit = settingParams.DefaultHaulageCostUnitofSale;
                HaulageSellUnit = settingParams.DefaultHaulageSellUnitofSale;
                MinTypeUnitOfSale = settingParams.DefaultMinimumUnitofSale;
                MaxTypeUnitOfSale = settingParams.DefaultMaximumUnitofSale;
                UnitOfSaleCode = settingParams.DefaultProductSellUnitofSale;
            }

            /// <summary>
            /// Fills the form from a saved order item. The unit codes come in already resolved,
            /// because the entity holds only their ids. A null item leaves every field null.
            /// </summary>
            public HazPricingDetails(Zalronia.DataBase.HazOrderItem a, string jobUnitCode,
                string haulageBuyUnitCode, string haulageSellUnitCode, string minTypeUnitCode, string maxTypeUnitCode)
            {
                if (a != null)
                {
                    this.Id = a.Id;
                    this.Price = a.Price != null ? a.Price.Value.ToString("0.00") : "";
                    this.TotalPrice = a.TotalPrice != null ? a.TotalPrice.Value.ToString("0.00") : "";
                    this.UnitOfSaleCode = jobUnitCode;
                    this.Qty = a.Quantity != null ? a.Quantity.Value.ToString() : "";
                    this.DisposalRate = a.DisposalRate != null ? a.DisposalRate.Value.ToString("0.00") : "";
                    this.HaulageBuy = a.HaulageBuy != null ? a.HaulageBuy.Value.ToString("0.00") : "";
                    this.HaulageBuyUnit = haulageBuyUnitCode;
                    this.HaulageSell = a.HaulageSell != null ? a.HaulageSell.Value.ToString("0.00") : "";
                    this.HaulageSellUnit = haulageSellUnitCode;
                    this.TotalCost = a.TotalCost != null ? a.TotalCost.Value.ToString("0.00") : "";
                    this.Margin = a.Margin != null ? a.Margin.Value.ToString("0.00") : "";
                    this.MarginValue = a.Margin;
                    this.Minimum = a.Minimum != null ? a.Minimum.Value.ToString("0.00") : "";
                    this.MinTypeUnitOfSale = minTypeUnitCode;
                    this.Maximum = a.Maximum != null ? a.Maximum.Value.ToString("0.00") : "";
                    this.MaxTypeUnitOfSale = maxTypeUnitCode;
                    this.ProcessNotes = a.Notes;
                    this.CaveatNotes = a.CaveatNotes;
                }
            }

            public int? Id { get; set; }
            public string TotalPrice { get; set; }
            public string Price { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string Qty { get; set; }
            public string DisposalRate { get; set; }
            public string HaulageBuy { get; set; }
            public string HaulageBuyUnit { get; set; }
            public string HaulageSell { get; set; }
            public string HaulageSellUnit { get; set; }
            public string TotalCost { get; set; }
            public string Margin { get; set; }
            public decimal? MarginValue { get; set; }
            public string Minimum { get; set; }
            public string MinTypeUnitOfSale { get; set; }
            public string Maximum { get; set; }
            public string MaxTypeUnitOfSale { get; set; }
            public string ProcessNotes { get; set; }
            public string CaveatNotes { get; set; }
        }
    }
}
