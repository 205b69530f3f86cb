using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.CRM.Events;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.External
{
    /// <summary>
    /// Routes trade-waste round and collection changes to the devices through the message queue
    /// (ExternalMQTradeWasteHelper), and raises the mails, notifications and CRM events of
    /// collection exceptions.
    /// </summary>
    public class ExternalTradeHelper : ExternalBase
    {
        /// <summary>
        /// An unknown id sends nothing.
        /// </summary>
        public static void SendCollection(long collectionId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode, bool SignatureRequired = false)
        {
            Collection collection = dc.Collections.FirstOrDefault(a => a.Id == collectionId);

            if (collection != null)
            {
                ExternalMQTradeWasteHelper.SendCollection(collection, dc, mc, UpdateMode, SignatureRequired);
            }
        }

        /// <summary>
        /// The round summary goes to every trade-waste device, the full round to the devices
        /// subscribed to it.
        /// </summary>
        public static void SendRound(int roundId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode)
        {
            ExternalMQTradeWasteHelper.SendRoundSummaryToAllTradeWasteDevices(roundId, dc, mc, UpdateMode);
            ExternalMQTradeWasteHelper.SendFullRoundInfoToSubscribedDevices(roundId, dc, mc, UpdateMode);
        }

        /// <summary>
        /// A change of the round itself (vehicle, driver, date) replaces the round on the devices.
        /// </summary>
        public static void RoundDataChanged_SuchAsVehicleDriverOrDateEtc(int roundId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, string reason)
        {
            LoggedDataHelper.Log(LogAction.Sent, "Round sent to mobiles: " + reason, null, null, roundId.ToString(), LogType.Round, user, dc, false);

            SendRound(roundId, user, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace);
        }

        /// <summary>
        /// The collection's stop (address and time slot) is taken off the former round and put on
        /// the new one, so both rounds are replaced on their subscribed devices.
        /// </summary>
        public static void TransferCollection_MappedToResetJobDataOnOldAndNewRound(long collectionId, int addressId, int timeSlotId, Round formerRound, Round newRound, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (formerRound != null)
            {
                ExternalMQTradeWasteHelper.SendFullRoundInfoToSubscribedDevices(formerRound.Id, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace);
            }

            if (newRound != null && (formerRound == null || newRound.Id != formerRound.Id))
            {
                ExternalMQTradeWasteHelper.SendFullRoundInfoToSubscribedDevices(newRound.Id, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace);
            }
        }

        public static void SendOnStopStatus(Int64? accountId, Int64? addressId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQTradeWasteHelper.SendOnStopStatus(accountId, addressId, dc, mc);
        }

        /// <summary>
        /// Devices below version 623 get one delete per collection; later versions get the list
        /// (SendDeleteCollectionListForLaterVersions).
        /// </summary>
        public static void SendDeleteCollectionForEarlierVersions(long collectionId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Collection collection = dc.Collections.FirstOrDefault(a => a.Id == collectionId);

            if (collection != null)
            {
                ExternalMQTradeWasteHelper.SendDeleteCollection(collection, user, dc, mc, null, 623);
            }
        }

        public static void SendDeleteCollectionListForLaterVersions(List<long> CollectionIds, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQTradeWasteHelper.SendDeleteCollectionListForLaterVersions(CollectionIds, user, dc, mc);
        }

        public static void SendDeleteCollectionAllVersions(long collectionId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Collection collection = dc.Collections.FirstOrDefault(a => a.Id == collectionId);

            if (collection != null)
            {
                ExternalMQTradeWasteHelper.SendDeleteCollection(collection, user, dc, mc, null, null);
            }
        }

        /// <summary>
        /// Mails tradeemailexceptionsraised that a collection was changed to an exception. The body
        /// is emailrulestradecollectionexceptioncontent with the collection's fields put in, else a
        /// summary of the collection.
        /// </summary>
        public static void SendExceptionEmail(Collection collection, string vehicleRegistration, ZalroniaDataContext dc, ZalroniaStoreDataContext sdc)
        {
            string exceptionEmails = SettingsHelper.LoadSetting("tradeemailexceptionsraised", dc);

            if (collection == null || string.IsNullOrEmpty(exceptionEmails)) return;

            string content = SettingsHelper.LoadSetting("emailrulestradecollectionexceptioncontent", dc);
            string emailBody;

            if (!string.IsNullOrEmpty(content))
            {
                emailBody = FenbeNia.Modules.Trade.TradeHelper.SubstituteCollectionFields(content, collection, dc);
            }
            else
            {
                emailBody = GetExceptionDetail(collection, 1, "<br/>") + string.Format("Vehicle: {0}<br/>", vehicleRegistration);
            }

            MailHelper.EmailParameters myEmailParameters = new MailHelper.EmailParameters()
            {
                Type = EmailType.NoAddress,
                LookupId = Convert.ToString(collection.Id),
                LogMailSend = true,
                MailMessage = new System.Net.Mail.MailMessage()
                {
                    Subject = "Collection Exception",
                    Body = emailBody,
                    Priority = System.Net.Mail.MailPriority.High
                }
            };

            MailHelper.AddAddresses(myEmailParameters.MailMessage.To, exceptionEmails);

            MailHelper.SendMail(myEmailParameters, FenbeNia.Modules.Trade.TradeHelper.GetCompanyCodeForJob(collection, dc), dc);
        }

        /// <summary>
        /// Notifies every enabled notification user of an exception group: its first collection and
        /// how many collections it holds.
        /// </summary>
        public static void SendExceptionNotification(Collection collection, int count, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext sdc)
        {
            if (collection == null) return;

            List<string> notifyUsers = dc.NotificationUsers.Where(a => a.Enabled && !a.Deleted).Select(a => a.Username).ToList();

            if (notifyUsers.Count > 0)
            {
                NotificationHelper.Add(NotificationType.MobileCollectionException, collection.Id.ToString(), (DateTime?)null, "Collection Exception", GetExceptionDetail(collection, count, Environment.NewLine), notifyUsers, user, dc);
            }
        }

        /// <summary>
        /// One CRM event on the account and address of the group's first collection.
        /// </summary>
        public static void AddCRMExceptionEvent(Collection collection, int count, string user, ZalroniaDataContext dc)
        {
            if (collection == null) return;

            EventHelper.CreateUpdateEvent(collection.AccountId, collection.AddressId, Zalronia.Core.CRM.Case.Types.TradeCollection, collection.Id, "Collection Exception", GetExceptionDetail(collection, count, Environment.NewLine), (Contact)null, user, dc);
        }

        private static string GetExceptionDetail(Collection collection, int count, string newLine)
        {
            return string.Format("Exception: {0}{1}", collection.ExceptionType != null ? collection.ExceptionType.Description : "", newLine)
                   + string.Format("{0}{1}", collection.ExceptionText, newLine)
                   + string.Format("Address: {0}{1}", collection.Address != null ? collection.Address.Name + " " + collection.Address.Line1 : "", newLine)
                   + string.Format("Round: {0}{1}", collection.Round != null ? collection.Round.Date + " " + collection.Round.Description : "", newLine)
                   + string.Format("Collections: {0}{1}", count, newLine);
        }
    }
}
