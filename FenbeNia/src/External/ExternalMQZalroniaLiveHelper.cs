/*
 * Pushes settings, device initialisation, reference data and user records from the server to
 * mobile devices over the message context. Most Send methods follow one pattern. They return at
 * once unless MessageHelper.MobileMessengerServerMessagesEnabled reports messaging on for the data
 * context. Otherwise they ask SharedMessageHelper or UserMessageHelper to build a message from the
 * database and pass it to MobileDeviceHelper with a fixed list of ApplicationType recipients.
 * SendLookupObject is the generic entry point that picks the right Send method from an entity's
 * runtime type, while the settings and device-init methods skip the enabled check and hand off to
 * other helpers. The class holds no state: both contexts come from the caller on every call.
 */
using System;
using Zalronia.DataBase;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using System.Data.Entity;
using System.Net.Http;

namespace FenbeNia.External
{
    /// <summary>
    /// All members are static and each recipient list is written out in its own method, so adding a
    /// new application type to a kind of data means editing that method's SendMessageToDevices
    /// call.
    /// </summary>
    public class ExternalMQZalroniaLiveHelper
    {
        #region All Messages

        /// <summary>
        /// Builds the setting list from dc and sends it to every device through
        /// SendMessageToAllDevices rather than to chosen application types, and it does so without
        /// first checking whether server messages are enabled.
        /// </summary>
        public static void SendJustSettings_MessageBasedDevices(string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var UpdateMessage = SharedMessageHelper.CreateSettingListMessage(dc);
            MobileDeviceHelper.SendMessageToAllDevices(UpdateMessage, dc, mc);
        }

        /// <summary>
        /// Pass-through to DeviceInitHelper.PerformDeviceInit_AllDevices with the same arguments in
        /// the same order; no messaging-enabled check happens at this level, and an omitted
        /// OfApplicationType is forwarded as an empty string.
        /// </summary>
        public static void PerformDeviceInit_MessageBasedDevices(string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge, string OfApplicationType = "")
        {
            DeviceInitHelper.PerformDeviceInit_AllDevices(UserName, dc, mc, IsAResendAfterAPurge, OfApplicationType);
        }

        /// <summary>
        /// Single-device counterpart of the method above, forwarding the given MobileDevice and the
        /// same flags to DeviceInitHelper.PerformDeviceInit.
        /// </summary>
        internal static void PerformDeviceInit_MessageBasedDevice(string UserName, MobileDevice device, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge, string OfApplicationType = "")
        {
            DeviceInitHelper.PerformDeviceInit(UserName, device, dc, mc, IsAResendAfterAPurge, OfApplicationType);
        }

        /// <summary>
        /// Routes one changed entity to the matching Send method, passing that entity's Id, so the
        /// message builder always receives a concrete id here rather than null.
        /// </summary>
        internal static void SendLookupObject(object lookupItem, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // When server messaging is off, nothing is sent and lookupItem is never inspected, so
            // a null lookupItem only throws, from GetType, when messaging is on.
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // Dispatch compares the simple runtime type name only, so a subclass whose name
                // differs from the listed ones matches no case and is silently ignored. Types with
                // no case here, such as Account, Address, RiskIcon or UnitOfSale, are skipped the
                // same way.
                switch (lookupItem.GetType().Name)
                {
                    case "AreaCode":
                        SendAreaCodes((lookupItem as AreaCode).Id, dc, mc);
                        break;
                    case "Driver":
                        SendDrivers((lookupItem as Driver).Id, dc, mc);
                        break;
                    case "EWCCode":
                        SendEWCCodes((lookupItem as EWCCode).Id, dc, mc);
                        break;
                    case "Location":
                        SendLocations((lookupItem as Location).Id, dc, mc);
                        break;
                    case "Outlet":
                        SendOutlets((lookupItem as Outlet).Id, dc, mc);
                        break;
                    case "Product":
                        SendProducts((lookupItem as Product).Id, dc, mc);
                        break;
                    case "SicCode":
                        // SicCode changes through this path always pass deleted as false; a caller
                        // that needs true must call SendSicCodes directly.
                        SendSicCodes((lookupItem as SicCode).Id, dc, mc, false);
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
                        // Questionnaires go through ExternalQuestionHelper rather than
                        // SharedMessageHelper, with the user name and Update followed by Replace
                        // as the two mode arguments.
                        ExternalQuestionHelper.SendQuestionnaireAndQuestions(user, dc, mc, (lookupItem as Questionnaire).Id, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Update, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace);
                        break;
                    case "QuestionnaireQuestion":
                        // A single question is sent with both its own Id and its parent
                        // QuestionnaireId, and unlike the questionnaire case both mode arguments
                        // are Update.
                        QuestionnaireQuestion QuestionnaireQuestion = (QuestionnaireQuestion)lookupItem;
                        if (QuestionnaireQuestion != null)
                        {
                            ExternalQuestionHelper.SendQuestion(user, dc, mc, QuestionnaireQuestion.Id, QuestionnaireQuestion.QuestionnaireId, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Update, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Update);
                        }
                        break;
                    case "Company":
                        SendCompanies((lookupItem as Company).Id, dc, mc);
                        break;
                    case "Container":
                        SendContainers((lookupItem as Container).Id, dc, mc);
                        break;
                    case "Bay":
                        SendBays((lookupItem as Bay).Id, dc, mc);
                        break;
                }
            }
        }

        #endregion

        #region Addresses

        /// <summary>
        /// The optional id is passed unchanged to the message builder, as in every list sender in
        /// this class; address lists reach ZalroniaSite and ZalroniaLiveBanksman only.
        /// </summary>
        internal static void SendAddresses(int? specificAddressId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateAddressListMessage(specificAddressId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        /// <summary>
        /// Takes a non-nullable id, so this message always concerns exactly one address.
        /// </summary>
        internal static void SendAddressOnStopStatusChanged(int addressId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // The on-stop change also reaches ZalroniaLiveTradeWaste, which does not get the
                // full address list above. The two recipient lists are kept separately on purpose,
                // so changing one does not change the other.
                var UpdateMessage = SharedMessageHelper.CreateAddressOnStopStatusChangedMessage(addressId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        /// <summary>
        /// Risk assessments go to the three field apps ZalroniaLiveSkips, ZalroniaLiveTradeWaste
        /// and ZalroniaLiveMaterials, and not to ZalroniaSite or ZalroniaLiveBanksman;
        /// SendRiskIcons uses the same three recipients.
        /// </summary>
        internal static void SendAddressRiskAssessments(int? specificAddressRiskAssessmentId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateAddressRiskAssessmentListMessage(specificAddressRiskAssessmentId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaLiveMaterials);
            }
        }

        #endregion

        #region Accounts

        /// <summary>
        /// Accounts reach ZalroniaSite devices only.
        /// </summary>
        internal static void SendAccounts(int? specificAccountId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateAccountListMessage(specificAccountId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite);
            }
        }

        internal static void SendAccountOnStopStatusChanged(int accountId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // As with addresses, the on-stop change reaches ZalroniaLiveTradeWaste as well,
                // even though SendAccounts sends only to ZalroniaSite.
                var UpdateMessage = SharedMessageHelper.CreateAccountOnStopStatusChangedMessage(accountId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaSite);
            }
        }

        #endregion

        #region Area Code

        /// <summary>
        /// Area codes, like accounts, go to ZalroniaSite only.
        /// </summary>
        internal static void SendAreaCodes(int? specificAreaCodeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateAreaCodeListMessage(specificAreaCodeId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite);
            }
        }

        #endregion

        #region Containers

        /// <summary>
        /// Containers go to ZalroniaSite and ZalroniaLiveSkips.
        /// </summary>
        internal static void SendContainers(int? specificContainerId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateContainerListMessage(specificContainerId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveSkips);
            }
        }

        #endregion

        #region Bays

        /// <summary>
        /// Bays go only to ZalroniaLiveBanksman devices.
        /// </summary>
        internal static void SendBays(int? specificBayId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateBaysListMessage(specificBayId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion

        #region Company

        /// <summary>
        /// Companies go to all five ZalroniaSite and ZalroniaLive types but not to VehicleChecks.
        /// EWC codes, outlets and products share this five-type set, though the order of the types
        /// differs between calls.
        /// </summary>
        internal static void SendCompanies(int? specificCompanyId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateCompanyListMessage(specificCompanyId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman, ApplicationType.ZalroniaLiveMaterials, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveTradeWaste);
            }
        }

        #endregion

        #region Driver

        /// <summary>
        /// Drivers go to VehicleChecks, ZalroniaSite and ZalroniaLiveSkips, the same set
        /// SendVehicles uses, so driver and vehicle lists reach the same devices.
        /// </summary>
        internal static void SendDrivers(int? specificDriverId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateDriverListMessage(specificDriverId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.VehicleChecks, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveSkips);
            }
        }

        #endregion

        #region EWCCode

        /// <summary>
        /// EWC codes use the same five recipients as companies, outlets and products.
        /// </summary>
        internal static void SendEWCCodes(int? specificEWCCodeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateEWCCodeListMessage(specificEWCCodeId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveBanksman, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaLiveMaterials);
            }
        }

        #endregion

        #region Location Holder

        /// <summary>
        /// Locations go to ZalroniaSite and ZalroniaLiveBanksman, matching addresses, suppliers and
        /// units of sale.
        /// </summary>
        internal static void SendLocations(int? specificLocationId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateLocationListMessage(specificLocationId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion

        #region Outlet

        /// <summary>
        /// Outlets go to all five ZalroniaSite and ZalroniaLive types.
        /// </summary>
        internal static void SendOutlets(int? specificOutletId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateOutletListMessage(specificOutletId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaLiveMaterials, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion

        #region Product

        /// <summary>
        /// Products go to all five ZalroniaSite and ZalroniaLive types.
        /// </summary>
        internal static void SendProducts(int? specificProductId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateProductListMessage(specificProductId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveBanksman, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaLiveMaterials);
            }
        }

        #endregion

        #region RiskIcon Holder

        /// <summary>
        /// SendLookupObject has no RiskIcon case, so this method is reached only by a direct call.
        /// </summary>
        internal static void SendRiskIcons(int? specificRiskIconId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateRiskIconListMessage(specificRiskIconId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaLiveMaterials);
            }
        }

        #endregion

        #region SICCode

        /// <summary>
        /// deleted is passed to CreateSICCodeListMessage as its third argument; this is the only
        /// list builder here that takes such a flag.
        /// </summary>
        internal static void SendSicCodes(int? specificSICCodeId, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool deleted)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateSICCodeListMessage(specificSICCodeId, dc,deleted);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion

        #region Supplier

        /// <summary>
        /// Suppliers go to ZalroniaSite and ZalroniaLiveBanksman.
        /// </summary>
        internal static void SendSuppliers(int? specificSupplierId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateSupplierListMessage(specificSupplierId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion

        #region UnitOfSale

        /// <summary>
        /// SendLookupObject has no UnitOfSale case, so this method is reached only by a direct
        /// call; recipients are ZalroniaSite and ZalroniaLiveBanksman.
        /// </summary>
        internal static void SendUnitOfSales(int? specificUnitOfSaleId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateUnitOfSaleListMessage(specificUnitOfSaleId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion

        #region Vehicle

        /// <summary>
        /// Vehicles use the same three recipients as drivers, including VehicleChecks.
        /// </summary>
        internal static void SendVehicles(int? specificVehicleId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateVehicleListMessage(specificVehicleId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.VehicleChecks, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveSkips);
            }
        }

        #endregion

        #region CancellationType

        /// <summary>
        /// Cancellation types go only to ZalroniaLiveSkips and ZalroniaLiveMaterials.
        /// </summary>
        internal static void SendCancellationTypes(int? specificCancellationTypeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateCancellationTypeListMessage(specificCancellationTypeId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveMaterials);
            }
        }

        #endregion

        #region ExceptionType

        /// <summary>
        /// Exception types go only to ZalroniaLiveTradeWaste and ZalroniaLiveBanksman.
        /// </summary>
        internal static void SendExceptionTypes(int? specificExceptionTypeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = SharedMessageHelper.CreateExceptionTypeListMessage(specificExceptionTypeId, dc);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaLiveTradeWaste, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion

        #region User

        /// <summary>
        /// The user message is built from the raw connection rather than the data context;
        /// dc.Connection must be a SqlConnection, or the cast throws InvalidCastException.
        /// </summary>
        internal static void SendUser(string userName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = UserMessageHelper.CreateMobileUserMessage(userName, (System.Data.SqlClient.SqlConnection)dc.Connection);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }
        /// <summary>
        /// The delete message is built from the user name alone, with no database read, and goes to
        /// the same two application types as SendUser, so those devices receive both updates and
        /// removals.
        /// </summary>
        internal static void SendDeleteUser(string userName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                var UpdateMessage = UserMessageHelper.CreateDeleteUserMessage(userName);
                MobileDeviceHelper.SendMessageToDevices(UpdateMessage, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        #endregion
    }
}
