/*
 * Pushes the reference data a mobile device needs to initialise, as a sequence of messages sent
 * through MobileDeviceHelper.SendMessageToDevice. PerformDeviceInit works out one device's
 * application type string. A pure Site device goes to ZalroniaSiteMessageHelper; any other device
 * gets a message list built by GetAllStaticDataMessagesToSend, and Site-capable devices also get
 * Site start and finish markers around it. PerformDeviceInit_AllDevices builds that list once per
 * distinct ApplicationType and reuses it for every device in the group. Both send loops drop a
 * second message whose runtime type name was already sent, except address lists, which
 * AddAddressListInBatchesAsRequired may split into several messages.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using FenbeNia.External;
using FenbeNia.Messaging.Shared;
using FenbeNia.Messaging.ZalroniaLive;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using FenbeNia.Messaging.ZalroniaSite;
using FenbeNia.MobileDevices;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    public class DeviceInitHelper
    {
        /// <summary>
        /// The type comes from OfApplicationType when given, then the device's
        /// InitialisedApplicationType, then its ApplicationType. The type used is returned. A
        /// string exactly equal to ZalroniaSite goes whole to the Site helper. Any other string,
        /// which may join several types with "|", takes the Live path.
        /// </summary>
        public static string PerformDeviceInit(string UserName, MobileDevice device, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge, string OfApplicationType = "")
        {
            string ForApplicationTypeString;

            // A non-blank OfApplicationType overrides anything stored on the device, and a
            // whitespace-only value counts as not given.
            if (!string.IsNullOrWhiteSpace(OfApplicationType))
            {
                ForApplicationTypeString = OfApplicationType;
            }
            else
            {

                //Prefer the initialised type to allow a device to connect to a different Site and retain its SCADAID setting
                if (string.IsNullOrWhiteSpace(device.InitialisedApplicationType))
                {
                    // With neither type set the string becomes empty, never null. That takes the
                    // Live path, and the device receives only the Live start and finish markers.
                    ForApplicationTypeString = device.ApplicationType ?? string.Empty;
                }
                else
                {
                    ForApplicationTypeString = device.InitialisedApplicationType;
                }
            }

            // This is an exact, case-sensitive match. A combined value that joins ZalroniaSite to
            // another type with "|" fails here, and the Contains checks below then add the Site
            // steps around the Live lists.
            if (ForApplicationTypeString == ApplicationType.ZalroniaSite.ToString())
            {
                ZalroniaSiteMessageHelper.PerformDeviceInit(device.DeviceIdentifier, dc, mc, IsAResendAfterAPurge);
            }
            else
            {
                // Filled by GetAllStaticDataMessagesToSend and sent in the order it was built.
                List<object> MessagesToSend = new List<object>();

                //Handle Init for Live Mobile Applications:
                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaSite.ToString()))
                {
                    //Send Live DeviceInit Started:
                    MobileDeviceHelper.SendMessageToDevice(new Zalronia_ZalroniaSite_DeviceInitStarted(), device.DeviceIdentifier, dc, mc);

                    // After a purge the current order list goes out right after the Site start
                    // marker, before any static list. Otherwise it is sent after them, just before
                    // the Site finish marker.
                    if (IsAResendAfterAPurge == true)
                    {
                        //Refresh all Current Orders List for this device
                        List<object> MessagesToSendImmediately = new List<object>();
                        MessagesToSendImmediately.Add(ZalroniaSiteMessageHelper.CreateMaterialOrderItemListMessage(null, dc));
                        foreach (var msg in MessagesToSendImmediately)
                        {
                            MobileDeviceHelper.SendMessageToDevice(msg, device.DeviceIdentifier, dc, mc);
                        }
                    }
                }

                GetAllStaticDataMessagesToSend(ForApplicationTypeString, ref MessagesToSend, dc, mc);

                // Questionnaire results are sent directly rather than collected, so they reach the
                // device before every collected message, including the Live start marker. A device
                // without a VehicleId gets none.
                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveRoRo.ToString()) || ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveMaterials.ToString()))
                {
                    if (device.VehicleId.HasValue)
                    {
                        ExternalMQQuestionnaireHelper.SendAllCurrent_QuestionaireResultAndResultItems(device.VehicleRegWITHNOSPACES, device.VehicleId.Value, QuestionnaireType.Live, "", dc, mc);
                    }
                }

                // Deduplication is by runtime class name, so when several branches add the same
                // list type, only the first one added is sent. The outlet list, for example, can
                // be added by up to three branches.
                HashSet<string> alreadySent = new HashSet<string>();
                foreach (object o in MessagesToSend)
                {
                    string MessageType = o.GetType().Name.ToString();
                    // Zalronia_AddressList is exempt so that every batch produced by
                    // AddAddressListInBatchesAsRequired reaches the device.
                    if (alreadySent.Contains(MessageType) == false || MessageType.Equals("Zalronia_AddressList"))
                    {
                        MobileDeviceHelper.SendMessageToDevice(o, device.DeviceIdentifier, dc, mc);
                        alreadySent.Add(MessageType);
                    }
                }

                //Handle End Init for Live Mobile Applications:
                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaSite.ToString()))
                {
                    // This mirrors the purge check above, so the order list is sent exactly once
                    // per Site-capable init, at one end or the other.
                    if (IsAResendAfterAPurge == false)
                    {
                        //Refresh all Current Orders List for this device
                        List<object> MessagesToSendImmediately = new List<object>();
                        MessagesToSendImmediately.Add(ZalroniaSiteMessageHelper.CreateMaterialOrderItemListMessage(null, dc));
                        foreach (var msg in MessagesToSendImmediately)
                        {
                            MobileDeviceHelper.SendMessageToDevice(msg, device.DeviceIdentifier, dc, mc);
                        }
                    }

                    //Send Live DeviceInit Finished:
                    MobileDeviceHelper.SendMessageToDevice(new Zalronia_ZalroniaSite_DeviceInitFinished(), device.DeviceIdentifier, dc, mc);
                }
            }

            // Returns the type actually used, including when it came from the device's own fields
            // rather than from OfApplicationType.
            return ForApplicationTypeString;
        }

        /// <summary>
        /// Unlike PerformDeviceInit, this groups by ApplicationType only and ignores
        /// InitialisedApplicationType. It sends only the static-data list: no Site helper call, no
        /// Site start or finish markers, no order list and no questionnaire results.
        /// </summary>
        public static void PerformDeviceInit_AllDevices(string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge, string OfApplicationType = "")
        {
            //This does PerformDeviceInit for all devices in an optimized way: rather than repeatedly
            //calling the database for devices/messages of the same type, it gets the full list of 'DeviceInitMessages' 
            //for each type of device only once then is able to send them to each relevant device individually.

            IQueryable<DevicesAndInitMessages> devicesAndInitMessages;

            // Without a filter, devices with a null or empty ApplicationType form their own group,
            // and that group receives just the Live start and finish markers.
            if (string.IsNullOrEmpty(OfApplicationType))
            {
                //for each type of device
                devicesAndInitMessages = dc.MobileDevices
                    .Where(md => md.Deleted == false)
                        .GroupBy(md => md.ApplicationType)
                        //for each application type of device workout what init actions we need to do
                        .Select(applicationTypeGroups => new DevicesAndInitMessages
                        {
                            ApplicationTypes = applicationTypeGroups.Key,
                            MobileDevices = applicationTypeGroups.ToList(),
                            Messages = new List<object>()
                        });
            }
            else
            {
                // The group filter is a substring test on the key. For example, OfApplicationType
                // ZalroniaSite also selects a combined key that joins it to another type with "|".
                devicesAndInitMessages = dc.MobileDevices
                    .Where(md => md.Deleted == false && md.ApplicationType != "" && md.ApplicationType != null)
                        .GroupBy(md => md.ApplicationType)
                        .Where(applicationTypeGroups => applicationTypeGroups.Key.Contains(OfApplicationType))
                        //for each application type of device workout what init actions we need to do
                        .Select(applicationTypeGroups => new DevicesAndInitMessages
                        {
                            ApplicationTypes = applicationTypeGroups.Key,
                            MobileDevices = applicationTypeGroups.ToList(),
                            Messages = new List<object>()
                        });
            }

            foreach (DevicesAndInitMessages devicesAndInitMessage in devicesAndInitMessages)
            {
                //only get once because it is expensive and there is an applicationType for each mobile device 
                List<object> MessagesToSend = new List<object>();
                //set into returned object for reference in code below
                GetAllStaticDataMessagesToSend(devicesAndInitMessage.ApplicationTypes, ref MessagesToSend, dc, mc);
                // Built once per group, so the database reads inside
                // GetAllStaticDataMessagesToSend happen once per distinct type rather than once
                // per device.
                devicesAndInitMessage.Messages = MessagesToSend;

                // The same message objects are sent to every device in the group.
                foreach (MobileDevice md in devicesAndInitMessage.MobileDevices)
                {
                    // Reset for each device so that each one receives every message type once,
                    // rather than only the first device in the group.
                    HashSet<string> alreadySent = new HashSet<string>();
                    foreach (object o in devicesAndInitMessage.Messages)
                    {
                        string MessageType = o.GetType().Name.ToString();
                        if (alreadySent.Contains(MessageType) == false || MessageType.Equals("Zalronia_AddressList"))
                        {
                            MobileDeviceHelper.SendMessageToDevice(o, md.DeviceIdentifier, dc, mc);
                            alreadySent.Add(MessageType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to the caller's list rather than replacing it. The list always gains the Live
        /// start marker first and the Live finish marker last. Everything in between is added only
        /// when the type string is non-empty.
        /// </summary>
        public static void GetAllStaticDataMessagesToSend(string ForApplicationTypeString, ref List<object> MessagesToSend, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            MessagesToSend.Add(new Zalronia_ZalroniaLive_Server_DeviceInitStarted());

            if (!string.IsNullOrEmpty(ForApplicationTypeString))
            {
                //Common to All Applications:
                MessagesToSend.Add(SharedMessageHelper.CreateEWCCodeListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateProductListMessage(dc));
                MessagesToSend.Add(SharedMessageHelper.CreateSettingListMessage(dc));
                MessagesToSend.Add(SharedMessageHelper.CreateCompanyListMessage(dc));
                MessagesToSend.Add(SharedMessageHelper.CreateContainerListMessage(dc));

                //Applies to Banksman: - so can run vehicle compliance
                if (!ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveBanksman.ToString()) || ForApplicationTypeString.Contains("|"))
                {
                    // This block is skipped only for a string that contains ZalroniaLiveBanksman
                    // and no "|". So "ZalroniaLiveBanksman" alone gets none of these six lists,
                    // while "ZalroniaLiveBanksman|ZalroniaLiveRoRo" gets all of them.
                    MessagesToSend.Add(SharedMessageHelper.CreateDriverListMessage(true, dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateAddressRiskAssessmentListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateCancellationTypeListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateRiskIconListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateOutletListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateVehicleListMessage(true, dc));
                }

                //Static Items Common to Zalronia Site and Live:
                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaSite.ToString()))
                {
                    MessagesToSend.Add(SharedMessageHelper.CreateAreaCodeListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateDriverListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateLocationListMessage(dc));
                    // When the block above also ran, this outlet list repeats a type already
                    // queued, and the send loops keep only the earlier one.
                    MessagesToSend.Add(SharedMessageHelper.CreateOutletListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateSICCodeListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateSupplierListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateUnitOfSaleListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateVehicleListMessage(dc));
                    // The cast requires the data context to run over a SqlConnection; any other
                    // connection type throws InvalidCastException.
                    MessagesToSend.Add(UserMessageHelper.CreateMobileUserMessage(null, (SqlConnection)dc.Connection));
                    MessagesToSend.Add(SharedMessageHelper.CreateAccountListMessage(null, dc));
                }

                //Static Items Common to Site and Banksman
                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaSite.ToString())
                    || ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveBanksman.ToString()) 
                    && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobileenableloadanalysis", dc), false))
                {
                    // Because && binds tighter than ||, the test reads Site || (Banksman &&
                    // setting). Any Site string gets the address list. A Banksman-only string gets
                    // it only when mobileenableloadanalysis is true, with false passed as the
                    // CastAsBool fallback. The setting is loaded only when the string has no Site
                    // part.
                    AddAddressListInBatchesAsRequired(ref MessagesToSend, dc);
                }

                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveTradeWaste.ToString()))
                {
                    // Takes every non-deleted round dated today or later, with no upper bound on
                    // the date.
                    List<Round> Rounds = dc.Rounds.Where(r => r.Date >= DateTime.Today && r.Deleted == false).ToList(); //Plus all rounds for Today and tomorrow.
                    Zalronia_ZalroniaLiveTrade_Server_RoundList msg = TradeWasteMessageHelper.CreateRoundListMessage(Rounds, dc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace);
                    MessagesToSend.Add(msg);
                }

                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveTradeWaste.ToString()) ||
                    ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveSkips.ToString()) ||
                    ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveRoRo.ToString())
                   || ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveBanksman.ToString()))
                {
                    // Exception types go to TradeWaste, Skips, RoRo and Banksman strings, but not
                    // to Materials or Site alone.
                    MessagesToSend.Add(SharedMessageHelper.CreateExceptionTypeListMessage(dc));
                }

                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveBanksman.ToString()))
                {
                    // For a string that also contains ZalroniaSite, the outlet, supplier,
                    // location, mobile-user and unit-of-sale messages below repeat types already
                    // queued, and only the earlier copies are sent.
                    MessagesToSend.Add(SharedMessageHelper.CreateBaysListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateBayOutletListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateOutletListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateSupplierListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateLocationListMessage(dc));
                    MessagesToSend.Add(UserMessageHelper.CreateMobileUserMessage(null, (SqlConnection)dc.Connection));
                    MessagesToSend.Add(SharedMessageHelper.CreateUnitOfSaleListMessage(dc));
                    MessagesToSend.Add(SharedMessageHelper.CreateStockControlListMessage(dc));
                }

                if (ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveMaterials.ToString()) || ForApplicationTypeString.Contains(ApplicationType.ZalroniaLiveRoRo.ToString()))
                {
                    // Materials and RoRo both receive the questionnaire list, which matches the
                    // condition PerformDeviceInit uses for questionnaire results.
                    MessagesToSend.Add(Zalronia_Questionnaire_Server_MessageHelper.Create_Zalronia_Questionnaire_Server_List("", dc, mc, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace));
                }
            }

            // Added even for an empty type string, so a device with no type still sees a complete
            // start-to-finish sequence.
            MessagesToSend.Add(new Zalronia_ZalroniaLive_Server_DeviceInitFinished());
        }

        /// <summary>
        /// Builds the full address list once. If it has more than 1000 entries, it splits them into
        /// consecutive messages of at most 1000 each. For example, 2500 addresses give batches of
        /// 1000, 1000 and 500, while exactly 1000 addresses, or none, stay a single message.
        /// </summary>
        private static void AddAddressListInBatchesAsRequired(ref List<object> MessagesToSend, ZalroniaDataContext dc)
        {
            Zalronia_AddressList addressList = SharedMessageHelper.CreateAddressListMessage(dc);

            // how many records per constituent message?
            const int batchSize = 1000;

            if (addressList.Addresses.Count > batchSize)
            {
                // batch the addresses up into multiple packages
                int pos = 0;
                while (pos < addressList.Addresses.Count)
                {
                    // Math.Min sizes the final, shorter batch. With 2500 addresses and pos at
                    // 2000, it gives min(1000, 500) = 500.
                    int size = Math.Min(batchSize, addressList.Addresses.Count() - pos);
                    // GetRange copies this slice into a new list, so each batch message owns its
                    // own list.
                    List<AddressData> batch = addressList.Addresses.GetRange(pos, size);

                    // increment the batch start position
                    pos += size;

                    // add the batch to the messages to be sent
                    MessagesToSend.Add(new Zalronia_AddressList()
                    {
                        Addresses = batch
                    });
                }
            }
            else
            {
                MessagesToSend.Add(addressList);
            }
        }
    }
}
