/*
 * Pushes lookup data to handheld devices over two channels. On the table-based channel, each
 * record is an ExternalBase.ExchangeItem headed by a record-type name and filled with name/value
 * items, which SaveToQue queues for TargetType.ChapiTable together with a key string. On the
 * message-based channel, MobileDeviceHelper.SendMessageToDevices is used, shown here only for EWC
 * codes. Bulk methods first queue a "...clear" record under key "0" and then one record per
 * eligible row, so the device drops its old table before the new rows arrive; that order must be
 * kept. SendLookupObject routes a single changed entity to the matching Send method.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Web.UI.WebControls;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.Core.External;
using FenbeNia.Messaging.Shared;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.External
{
    public class ExternalTableBasedZalroniaLiveHelper
    {
        #region Message Methods

        #region Table Based Builds

        /// <summary>
        /// Full resend of every table-based lookup: settings are cleared first, then the
        /// master/slave flag is queued, then each lookup table in turn, and questionnaires last.
        /// Each bulk call clears its own table before refilling it.
        /// </summary>
        static void SendAllSettingToAllTableBasedHandheldDevices(string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge)
        {
            // Set the lookupkey to clear before sending any updates

            SendLookupSettingsClear(UserName, dc);


            // Master
            SendSlaveMaste(UserName, dc);

            // all calls
            SendWasteTypesAsLookups(UserName, dc);
            // Uses the same product filter as SendWasteTypesAsLookups but a different record type,
            // so both tables hold the same set of products.
            SendWasteTypeEWCAsLookups(UserName, dc);
            SendProductComponentsAsLookups(UserName, dc);
            SendEwcCodesAsLookups(UserName, dc);
            // Cancellation and exception types are not filtered by PushToHandheld, so every
            // non-deleted row is sent.
            SendCancellationTypeAsLookups(UserName, dc);
            SendOutletsAsLookups(UserName, dc);
            SendExceptionTypeAsLookups(UserName, dc);
            SendQuestionnaires(UserName, dc, mc);
        }

        /// <summary>
        /// Dispatches on the runtime class name as a string, so only an object whose GetType().Name
        /// exactly matches a case is sent. Any other type, including a subclass with a different
        /// name, falls through silently. Nothing is sent unless table-based vehicles exist.
        /// </summary>
        public static void SendLookupObject(object lookupItem, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                string type = lookupItem.GetType().Name;

                switch (type)
                {
                    case "AreaCode":
                        // This lookup is not being used by handheld devices
                        break;
                    case "Driver":
                        SendDrivers((lookupItem as Driver).Id, dc, mc);
                        break;
                    case "EWCCode":
                        SendEWCCodes((lookupItem as EWCCode).Id, user, dc, mc);
                        break;
                    case "Location":
                        SendLocations((lookupItem as Location).Id, dc, mc);
                        break;
                    case "Outlet":
                        SendOutlets(user, (lookupItem as Outlet).Id, dc);
                        break;
                    case "Product":
                        SendProducts((lookupItem as Product).Id, dc, mc);
                        break;
                    case "SicCode":
                        SendSicCodes((lookupItem as SicCode).Id, dc, mc);
                        break;
                    case "Supplier":
                        SendSuppliers((lookupItem as Supplier).Id, dc, mc);
                        break;
                    case "Vehicle":
                        SendVehicles((lookupItem as Vehicle).Id, dc, mc);
                        break;
                    case "CancellationType":
                        SendCancellationTypes((lookupItem as CancellationType).Id, dc, mc);
                        break;
                    case "ExceptionType":
                        SendExceptionTypes((lookupItem as ExceptionType).Id, dc, mc);
                        break;
                    case "Questionnaire":
                        // Passes Update as the first mode and Replace as the second, whereas the
                        // full resend in SendQuestionnaires passes Replace for both.
                        ExternalQuestionHelper.SendQuestionnaireAndQuestions(user, dc, mc, (lookupItem as Questionnaire).Id, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Update, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace);
                        break;
                    case "QuestionnaireQuestion":
                        QuestionnaireQuestion question = lookupItem as QuestionnaireQuestion;
                        // The null check guards the "as" cast before the question's Id and
                        // QuestionnaireId are read.
                        if (question != null)
                            ExternalQuestionHelper.SendQuestion(user, dc, mc, question.Id, question.QuestionnaireId, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Update, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Update);
                        break;
                    case "Company":
                        SendCompanies((lookupItem as Company).Id, dc, mc);
                        break;
                    case "Container":
                        SendContainers((lookupItem as Container).Id, dc, mc);
                        break;
                }
            }
        }

        public static void SendLocations(int? specificLocationId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendAddressRiskAssessments(int id, ZalroniaDataContext dc, ZalroniaMessageContext zalroniaMessageContext)
        {
        }

        /// <summary>
        /// Products count as components when flagged ProductComponent and PushToHandheld and not
        /// deleted. Because of that filter, the "deleted" item is always "False" here.
        /// </summary>
        public static void SendProductComponentsAsLookups(string user, ZalroniaDataContext dc)
        {
            // first call to clear
            ExternalBase.ExchangeItem item = ExternalBase.CreateHeaderSection(0, "lookuptablecomponentclear", DataType.Normal);
            // The clear record uses header id 0 and key "0" and is queued before any row, so the
            // device empties its component table before the rows below refill it.
            ExternalBase.SaveToQue(TargetType.ChapiTable, item, "0", user, dc);

            // now add all components
            foreach (Product p in dc.Products.Where(a => a.ProductComponent == true && a.PushToHandheld == true && a.Deleted == false))
            {
                ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(p.Id, "lookuptablecomponent", DataType.Normal);
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = p.Code });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "description", Value = p.Description });
                // bool.ToString gives "True" or "False", and that text is what the device
                // receives.
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "bulkyitem", Value = p.BulkyItem.ToString() });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "order", Value = p.Order.ToString() });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = p.Deleted.ToString() });

                // Each row is queued under its product Id as text, for example "42" for product
                // 42.
                ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, p.Id.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Sends products flagged WasteType and PushToHandheld that are not deleted, after a clear
        /// record, as "lookuptablewastetype" rows of code, description, order and deleted.
        /// </summary>
        public static void SendWasteTypesAsLookups(string user, ZalroniaDataContext dc)
        {
            // first call to clear
            ExternalBase.ExchangeItem item = ExternalBase.CreateHeaderSection(0, "lookuptablewastetypeclear", DataType.Normal);
            ExternalBase.SaveToQue(TargetType.ChapiTable, item, "0", user, dc);

            // now add all waste types
            foreach (Product p in dc.Products.Where(a => a.WasteType == true && a.PushToHandheld == true && a.Deleted == false))
            {
                ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(p.Id, "lookuptablewastetype", DataType.Normal);
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = p.Code });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "description", Value = p.Description });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "order", Value = p.Order.ToString() });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = p.Deleted.ToString() });

                ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, p.Id.ToString(), user, dc);
            }
        }

        public static void SendSlaveMaste(string user, ZalroniaDataContext dc)
        {
            // Master systems use 0 and every other SystemType uses 1; the same number serves as
            // the header id and as the queue key.
            int id = AppConfig.Value.SystemType == SystemType.Master ? 0 : 1;

            ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(id, "lookuptableslavemaster", DataType.Normal);
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "clientcode", Value = AppConfig.Value.ClientCode.ToString() });
            // The enum name of the system type is sent as text, alongside the client code.
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "value", Value = AppConfig.Value.SystemType.ToString() });

            ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, id.ToString(), user, dc);
        }

        /// <summary>
        /// Sends the same waste-type products as SendWasteTypesAsLookups, but the "description"
        /// item carries the linked EWC code's Code.
        /// </summary>
        public static void SendWasteTypeEWCAsLookups(string user, ZalroniaDataContext dc)
        {
            // first call to clear
            ExternalBase.ExchangeItem item = ExternalBase.CreateHeaderSection(0, "lookuptablewastetypeewcclear", DataType.Normal);
            ExternalBase.SaveToQue(TargetType.ChapiTable, item, "0", user, dc);

            // now add all waste types
            foreach (Product p in dc.Products.Where(a => a.WasteType == true && a.PushToHandheld == true && a.Deleted == false))
            {
                ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(p.Id, "lookuptablewastetypeewc", DataType.Normal);
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = p.Code });
                // An empty string is sent when a product has no linked EWC code, rather than
                // failing on the null reference.
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "description", Value = p.EWCCode != null ? p.EWCCode.Code : "" });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "order", Value = p.Order.ToString() });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = p.Deleted.ToString() });

                ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, p.Id.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Clears the device's EWC code table, then queues every non-deleted EWC code flagged
        /// PushToHandheld through SaveEwcCodeAsLookup.
        /// </summary>
        public static void SendEwcCodesAsLookups(string user, ZalroniaDataContext dc)
        {
            ExternalBase.ExchangeItem item = ExternalBase.CreateHeaderSection(0, "lookuptableewccodeclear", DataType.Normal);
            ExternalBase.SaveToQue(TargetType.ChapiTable, item, "0", user, dc);

            // now add all EWC codes
            foreach (EWCCode p in dc.EWCCodes.Where(a => a.PushToHandheld == true && a.Deleted == false))
            {
                SaveEwcCodeAsLookup(p, user, dc);
            }
        }

        /// <summary>
        /// Queues one EWC code record with no clear record first. It is shared by the bulk resend
        /// and the single-code path in SendEWCCodes, so both produce identical rows.
        /// </summary>
        public static void SaveEwcCodeAsLookup(EWCCode com, string user, ZalroniaDataContext dc)
        {
            ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(com.Id, "lookuptableewccode", DataType.Normal);
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = com.Code });
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "description", Value = com.Description });
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = com.Deleted.ToString() });
            ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, com.Id.ToString(), user, dc);
        }

        /// <summary>
        /// The two channels are checked independently, so one change can go out both as a device
        /// message and as queued table rows.
        /// </summary>
        public static void SendEWCCodes(int? specificEWCCodeId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveMessagebasedCommsExists(dc))
            {
                Zalronia_EWCCodeList msg = SharedMessageHelper.CreateEWCCodeListMessage(specificEWCCodeId, dc);
                // Only devices running one of these five application types receive the EWC code
                // list message.
                MobileDeviceHelper.SendMessageToDevices(msg, dc, mc,
                    new[] { ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveBanksman, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaLiveMaterials });
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                // With a specific id, only that code is queued and the device's table is updated
                // in place. Without one, the table is cleared and every eligible code is resent.
                if (specificEWCCodeId.HasValue)
                {
                    EWCCode ewc = dc.EWCCodes.FirstOrDefault(e => e.Id == specificEWCCodeId.Value);
                    SaveEwcCodeAsLookup(ewc, user, dc);
                }
                else
                {
                    SendEwcCodesAsLookups(user, dc);
                }
            }
        }

        /// <summary>
        /// Clears the outlet table, then queues every non-deleted outlet flagged PushToHandheld
        /// with code, name, order and deleted.
        /// </summary>
        public static void SendOutletsAsLookups(string user, ZalroniaDataContext dc)
        {
            // first call to clear
            ExternalBase.ExchangeItem item = ExternalBase.CreateHeaderSection(0, "lookuptableoutletclear", DataType.Normal);
            ExternalBase.SaveToQue(TargetType.ChapiTable, item, "0", user, dc);

            // now add all outlets
            foreach (Outlet p in dc.Outlets.Where(a => a.PushToHandheld == true && a.Deleted == false))
            {
                ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(p.Id, "lookuptableoutlet", DataType.Normal);
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = p.Code });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "name", Value = p.Name });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "order", Value = p.Order.ToString() });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = p.Deleted.ToString() });

                ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, p.Id.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Whenever table-based vehicles exist, this resends the whole outlet table (clear plus all
        /// rows) rather than a single outlet.
        /// </summary>
        public static void SendOutlets(string UserName, int? specificOutletId, ZalroniaDataContext dc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                SendOutletsAsLookups(UserName, dc);
            }
        }

        /// <summary>
        /// Sends every non-deleted cancellation type after a clear record.
        /// </summary>
        public static void SendCancellationTypeAsLookups(string user, ZalroniaDataContext dc)
        {
            // first call to clear
            ExternalBase.ExchangeItem item = ExternalBase.CreateHeaderSection(0, "lookuptablecancellationclear", DataType.Normal);
            ExternalBase.SaveToQue(TargetType.ChapiTable, item, "0", user, dc);

            // now add all cancellation types
            foreach (CancellationType p in dc.CancellationTypes.Where(a => a.Deleted == false))
            {
                ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(p.Id, "lookuptablecancellation", DataType.Normal);
                // Description is sent as both "code" and "name" for each cancellation type.
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = p.Description });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "name", Value = p.Description });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = p.Deleted.ToString() });

                ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, p.Id.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Empties the device's settings table; SendAllSettingToAllTableBasedHandheldDevices queues
        /// this before anything else.
        /// </summary>
        public static void SendLookupSettingsClear(string user, ZalroniaDataContext dc)
        {
            ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(0, "lookuptablesettingclear", DataType.Normal);
            ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, "0", user, dc);
        }

        /// <summary>
        /// Every setting record uses header id 0 and queue key "0", so settings are told apart only
        /// by the "code" item carrying the key.
        /// </summary>
        public static void SendLookupSettings(string user, string key, string setting, bool deleted, ZalroniaDataContext dc, bool clear = false)
        {
            ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(0, "lookuptablesetting", DataType.Normal);
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = key });
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "value", Value = setting });
            exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = deleted.ToString() });

            ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, "0", user, dc);
        }

        /// <summary>
        /// Sends every non-deleted exception type after a clear record.
        /// </summary>
        public static void SendExceptionTypeAsLookups(string user, ZalroniaDataContext dc)
        {
            // first call to clear
            ExternalBase.ExchangeItem item = ExternalBase.CreateHeaderSection(0, "lookuptableexceptionsclear", DataType.Normal);
            ExternalBase.SaveToQue(TargetType.ChapiTable, item, "0", user, dc);

            // now add all exception types
            foreach (ExceptionType p in dc.ExceptionTypes.Where(a => a.Deleted == false))
            {
                ExternalBase.ExchangeItem exItem = ExternalBase.CreateHeaderSection(p.Id, "lookuptableexceptions", DataType.Normal);
                // The row's Id, as text, is used as the code, so exception type 7 is sent with
                // code "7".
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "code", Value = p.Id.ToString() });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "value", Value = p.Description });
                // The "order" item carries the Description, the same text as "value".
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "order", Value = p.Description });
                exItem.Items.Add(new ExternalBase.ExchangeRecordItem { Name = "deleted", Value = p.Deleted.ToString() });

                ExternalBase.SaveToQue(TargetType.ChapiTable, exItem, p.Id.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Requests every questionnaire and its questions by passing no questionnaire id, with
        /// Replace for both update modes, unlike the single-item path in SendLookupObject.
        /// </summary>
        public static void SendQuestionnaires(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalQuestionHelper.SendQuestionnaireAndQuestions(user, dc, mc, null, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace);
        }
        #endregion

        public static void SendAddresses(int? specificAddressId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
        }

        public static void SendAccounts(int? specificAccountId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
        }

        public static void SendContainers(int? specificContainerId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendCompanies(int? specificCompanyId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendDrivers(int? specificDriverId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendProducts(int specificProductId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendRiskIcons(int? specificRiskIconId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendSicCodes(int? specificSICCodeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendSuppliers(int? specificSupplierId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendVehicles(int? specificVehicleId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendCancellationTypes(int? specificCancellationTypeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendExceptionTypes(int? specificExceptionTypeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendUser(string userName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        public static void SendDeleteUser(string userName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }
        #endregion
    }
}
