/*
 * Forwards changes in lookup and reference data (locations, outlets, EWC codes, users and similar)
 * to mobile devices by picking a delivery route for each call. A method checks one or two
 * conditions on the data context and hands the same request to the message-queue sender, the
 * table-based sender, or both. The message route is gated mostly by
 * MessageHelper.MobileMessengerServerMessagesEnabled, and in a few methods by
 * MobileDeviceHelper.MobileDeviceLiveMessagebasedCommsExists. The table route is gated by
 * MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist. The checks are independent, so one
 * call can take both routes, message first. No state is held: dc and mc are passed straight
 * through, and a few methods build and send their message body here.
 */
using System.Data.Entity;
using System;
using System.Linq.Expressions;
using System.Data.Linq;
using Zalronia.DataBase;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using System.Data.SqlClient;



namespace FenbeNia.External
{
    /// <summary>
    /// Every member is static, so callers use the class without an instance and nothing is shared
    /// between calls except what dc and mc carry.
    /// </summary>
    public class ExternalZalroniaLiveHelper : ExternalBase
    {

        #region lookups
        /// <summary>
        /// Both checks are evaluated even when the first one is true, so a site running both kinds
        /// of device gets the item through each route. If neither check is true, nothing is sent
        /// and no error is raised.
        /// </summary>
        public static void SendLookupObject(object lookupItem, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendLookupObject(lookupItem, user, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendLookupObject(lookupItem, user, dc, mc);
            }
        }
        #endregion
        #region settings
        /// <summary>
        /// Only the message route is checked. Table-based vehicles get no settings from this
        /// method, even when they exist.
        /// </summary>
        public static void SendAllSettingstoAllDevices(string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendJustSettings_MessageBasedDevices(UserName, dc, mc);
            }
        }
        #endregion
        #region end of session
        #region device init
        /// <summary>
        /// No gate is checked here, so the message helper runs on every call. It receives
        /// IsAResendAfterAPurge and OfApplicationType unchanged; when the caller omits
        /// OfApplicationType, it receives an empty string.
        /// </summary>
        public static void PerformDeviceInit_MessageBasedDevices(string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge, string OfApplicationType = "")
        {
            ExternalMQZalroniaLiveHelper.PerformDeviceInit_MessageBasedDevices(UserName, dc, mc, IsAResendAfterAPurge, OfApplicationType);
        }
        
        /// <summary>
        /// Single-device form of the call above, also forwarded without any gate. Unlike the plural
        /// form, it takes no application type.
        /// </summary>
        public static void PerformDeviceInit_MessageBasedDevice(string UserName, MobileDevice device, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge)
        {
            ExternalMQZalroniaLiveHelper.PerformDeviceInit_MessageBasedDevice(UserName, device, dc, mc, IsAResendAfterAPurge);

        }

        #endregion
        #endregion


        #region addresses
        #region locations
        /// <summary>
        /// specificLocationId is passed unchanged to both routes, so a null here reaches both
        /// senders as null.
        /// </summary>
        public static void SendLocations(int? specificLocationId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendLocations(specificLocationId, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendLocations(specificLocationId, dc, mc);
            }
        }
        #endregion
        #region address risk assessment
        /// <summary>
        /// No gate is checked, so the message helper runs whether or not messenger messages are
        /// enabled. Any such check has to happen inside the callee. The table route is not used
        /// here.
        /// </summary>
        public static void SendAddressRiskAssessments(int id, ZalroniaDataContext dc, ZalroniaMessageContext zalroniaMessageContext)
        {
            ExternalMQZalroniaLiveHelper.SendAddressRiskAssessments(id, dc, zalroniaMessageContext);
        }
        #endregion
        #endregion

        #region materials
        #region product components
        /// <summary>
        /// The message route sends the product list with a null id, while the table route sends
        /// product components; each route therefore receives a different payload. Only the table
        /// route uses user.
        /// </summary>
        public static void SendProductComponentsAsLookups(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendProducts(null, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendProductComponentsAsLookups(user, dc);
            }
        }



        #endregion
        #region waste types
        /// <summary>
        /// The message route makes the same SendProducts call as SendProductComponentsAsLookups;
        /// only the table-based call differs between the two methods.
        /// </summary>
        public static void SendWasteTypesAsLookups(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendProducts(null, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendWasteTypesAsLookups(user, dc);
            }
        }
        #endregion

        #region slave master
        /// <summary>
        /// Only the table route is used. mc is accepted but not passed on.
        /// </summary>
        public static void SendSlaveMaste(string  user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendSlaveMaste(user, dc);
            }
        }
        #endregion
       

        #region ewcs

        /// <summary>
        /// Both branches match SendWasteTypesAsLookups call for call. Calling either method has the
        /// same effect.
        /// </summary>
        public static void SendWasteTypeEWCAsLookups(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendProducts(null, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendWasteTypesAsLookups(user, dc);
            }
        }

        /// <summary>
        /// The message route calls SendEWCCodes with a null id, and the table route sends the EWC
        /// codes as lookups for the given user.
        /// </summary>
        public static void SendEwcCodesAsLookups(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendEWCCodes(null, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendEwcCodesAsLookups(user, dc);
            }
        }
        /// <summary>
        /// The message route is gated by MobileDeviceLiveMessagebasedCommsExists rather than
        /// MobileMessengerServerMessagesEnabled, so it can run under different conditions from the
        /// methods around it.
        /// </summary>
        public static void SendEWCCodes(EWCCode specificEWCCode, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveMessagebasedCommsExists(dc))
            {
                // specificEWCCode is dereferenced for its Id. A null argument throws a
                // NullReferenceException whenever this branch is reached.
                ExternalMQZalroniaLiveHelper.SendEWCCodes(specificEWCCode.Id, dc, mc);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                // The table route gets the whole EWCCode object rather than its id, and saves it
                // as a lookup for the user.
                ExternalTableBasedZalroniaLiveHelper.SaveEwcCodeAsLookup(specificEWCCode, user, dc);
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// Gated by MobileDeviceLiveMessagebasedCommsExists, like SendEWCCodes. Both routes get
        /// null as the outlet id; the table route also gets the user name.
        /// </summary>
        public static void SendOutletsAsLookups(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MobileDeviceHelper.MobileDeviceLiveMessagebasedCommsExists(dc))
            {
                ExternalMQZalroniaLiveHelper.SendOutlets(null, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendOutlets(user, null, dc);
            }
        }
        /// <summary>
        /// Same routing as SendOutletsAsLookups, but with the messenger-enabled check and a
        /// caller-supplied outlet id. Both routes receive the id unchanged.
        /// </summary>
        public static void SendOutlets(string UserName, int? specificOutletId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendOutlets(specificOutletId, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendOutlets(UserName, specificOutletId, dc);
            }

        }


        #region lookup settings



        #region cancellation type

        /// <summary>
        /// The message route sends cancellation types with a null id, and the table route sends
        /// them as lookups for the user.
        /// </summary>
        public static void SendCancellationTypeAsLookups(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendCancellationTypes(null, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendCancellationTypeAsLookups(user, dc);
            }
        }

        #endregion

        #region exception type
        #endregion

        #region CancellationType
        #endregion


        /// <summary>
        /// The message-route block is empty, so only table-based vehicles receive the clear. When
        /// no such vehicles exist, the call does nothing.
        /// </summary>
        public static void SendLookupSettingsClear(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendLookupSettingsClear(user, dc);
            }
        }

        /// <summary>
        /// Only the table route does any work. It receives user, key, setting and deleted; clear
        /// and mc are not passed on.
        /// </summary>
        public static void SendLookupSettings(string user, string key, String setting, bool deleted, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool clear = false)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendLookupSettings(user, key, setting, deleted, dc);
            }
        }

        #endregion




        #region QUestions and quesitonaires
        /// <summary>
        /// As with the lookup settings methods, only the table route sends anything. Message-based
        /// devices get no exception types from this method.
        /// </summary>
        public static void SendExceptionTypeAsLookups(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                ExternalTableBasedZalroniaLiveHelper.SendExceptionTypeAsLookups(user, dc);
            }
        }
        /// <summary>
        /// No gate is checked here. The questionnaire helper receives null as its fourth argument
        /// and Replace for both update-mode arguments.
        /// </summary>
        public static void SendQuestionnaires(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalQuestionHelper.SendQuestionnaireAndQuestions(user, dc, mc, null, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace);

        }

        #endregion

        #region sites
        /// <summary>
        /// Only the message route is used. When messenger messages are disabled, no addresses are
        /// sent at all.
        /// </summary>
        public static void SendAddresses(int? specificAddressId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendAddresses(specificAddressId, dc, mc);
            }
        }
        #endregion

        #region accounts
        /// <summary>
        /// Message route only; the nullable account id is forwarded unchanged.
        /// </summary>
        public static void SendAccounts(int? specificAccountId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendAccounts(specificAccountId, dc, mc);
            }
        }
        #endregion

        #region containers
        /// <summary>
        /// Message route only; the nullable container id is forwarded unchanged.
        /// </summary>
        public static void SendContainers(int? specificContainerId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendContainers(specificContainerId, dc, mc);
            }
        }
        #endregion

        #region unit of sales
        /// <summary>
        /// Message route only; the nullable unit-of-sale id is forwarded unchanged.
        /// </summary>
        public static void SendUnitOfSales(int? specificUnitOfSaleId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendUnitOfSales(specificUnitOfSaleId, dc, mc);
            }
        }
        #endregion

        #region company
        /// <summary>
        /// The table-route block is empty, so companies reach devices only through the message
        /// route.
        /// </summary>
        public static void SendCompanies(int? specificCompanyId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendCompanies(specificCompanyId, dc, mc);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                //meh ... comps aint going
            }

        }
        #endregion

        #region drivers
        /// <summary>
        /// Drivers are sent only through the message route; the table-route block is empty.
        /// </summary>
        public static void SendDrivers(int? specificDriverId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendDrivers(specificDriverId, dc, mc);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                //meh .. drivers ain't going
            }

        }
        #endregion

        #region products
        /// <summary>
        /// specificProductId is a non-nullable int, so a caller has to name a product and cannot
        /// pass null to this method.
        /// </summary>
        public static void SendProducts(int specificProductId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendProducts(specificProductId, dc, mc);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                //meh ... products ain't going
            }

        }
        #endregion

        #region risk icons
        /// <summary>
        /// Only the message route sends risk icons; the table-route check runs but its block is
        /// empty.
        /// </summary>
        public static void SendRiskIcons(int? specificRiskIconId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendRiskIcons(specificRiskIconId, dc, mc);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }
        #endregion

        #region sic codes
        /// <summary>
        /// deleted is forwarded only to the message route. The table-route block is empty.
        /// </summary>
        public static void SendSicCodes(int? specificSICCodeId, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool deleted)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendSicCodes(specificSICCodeId, dc, mc, deleted);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }
        #endregion

        #region supplier
        /// <summary>
        /// Suppliers go out only through the message route; the table-route block is empty.
        /// </summary>
        public static void SendSuppliers(int? specificSupplierId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendSuppliers(specificSupplierId, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }

        }
        #endregion

        #region vehicle
        /// <summary>
        /// Vehicles go out only through the message route; the table-route block is empty.
        /// </summary>
        public static void SendVehicles(int? specificVehicleId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendVehicles(specificVehicleId, dc, mc);
            }
            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }

        }
        #endregion

        #region cancellationtype
        /// <summary>
        /// Unlike most methods here, this one builds its message itself instead of delegating to
        /// ExternalMQZalroniaLiveHelper.
        /// </summary>
        public static void SendCancellationTypes(int? specificCancellationTypeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
#pragma warning disable CS0612 // Type or member is obsolete
                Zalronia_CancellationTypeList messageBody = SharedMessageHelper.CreateCancellationTypeListMessage(specificCancellationTypeId, dc);
                // Only devices of the two listed application types receive the list, so other
                // application types get no cancellation-type update from this method.
                MobileDeviceHelper.SendMessageToDevices(messageBody, dc, mc, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveMaterials);
#pragma warning restore CS0612 // Type or member is obsolete
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                //meh ... cancellationtype ain't going
            }

        }
        #endregion

        #region exceptiontype
        /// <summary>
        /// Exception types go out only through the message route; the table-route block is empty.
        /// </summary>
        public static void SendExceptionTypes(int? specificExceptionTypeId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                ExternalMQZalroniaLiveHelper.SendExceptionTypes(specificExceptionTypeId, dc, mc);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
                //meh ... exceptiontype ain't going
            }

        }
        #endregion

        #region lookups and settings




        #endregion


        #region USers
        /// <summary>
        /// The user message is built here from the data context's connection, then sent to site and
        /// banksman application types only.
        /// </summary>
        public static void SendUser(string userName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // dc.Connection is cast to SqlConnection. If the context uses any other connection
                // type, the cast throws an InvalidCastException before anything is sent.
                Zalronia_UserList messageBody =  UserMessageHelper.CreateMobileUserMessage(userName, (SqlConnection)(dc.Connection));
                MobileDeviceHelper.SendMessageToDevices(messageBody, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman);
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        /// <summary>
        /// Deletion goes through the queue helper, while SendUser builds its message here and
        /// limits it to two application types. Which devices get the delete is decided by the
        /// callee.
        /// </summary>
        public static void SendDeleteUser(string userName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                
                ExternalMQZalroniaLiveHelper.SendDeleteUser(userName, dc, mc);
           
            }

            if (MobileDeviceHelper.MobileDeviceLiveTableBasedVehiclesExist(dc))
            {
            }
        }

        #endregion

    }
}
