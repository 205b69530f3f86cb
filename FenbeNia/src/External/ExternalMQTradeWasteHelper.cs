/*
 * Pushes trade-waste round data from the database to mobile devices through the message context:
 * round lists, full round info, notes, stop order, collection updates and deletions, and on-stop
 * status. Most methods load or receive a round and skip it unless its date is today or later. They
 * then resolve target devices with GetDeviceIdentifiersSubscribedToRound, build a message with
 * TradeWasteMessageHelper and send it through mc. LastSentToMobile is shared state: full-info
 * sends stamp it and save, and note and stop-order sends go out only once it is set. Version
 * arguments split deletions between older and newer app builds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using FenbeNia.Messaging.ZalroniaLive;
using Zalronia.DataBase;

namespace FenbeNia.External
{

    public class ExternalMQTradeWasteHelper
    {
        // Reset rounds on app
        public static void SendFutureRoundsToMobileDevices(ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The look-ahead comes from the TradeDaysInAdvanceToSendRounds setting, with 3 passed
            // to the parse helper as its fallback.
            int daysToSendRounds = ParseHelper.TryParseInt32(SettingsHelper.LoadSetting("TradeDaysInAdvanceToSendRounds", dc), 3);
            DateTime sendRoundsUntil = DateTime.Today.AddDays(daysToSendRounds);

            // The window is inclusive at both ends, so 3 days ahead on a Monday covers Monday
            // through Thursday: four dates. Deleted rounds and rounds with no date are left out.
            List<Round> futureRounds = dc.Rounds.Where(r => r.Deleted == false &&
                                                            r.Date.HasValue &&
                                                            r.Date >= DateTime.Today &&
                                                            r.Date <= sendRoundsUntil)
                                                 .OrderBy(r => r.Date)
                                                 .ToList();

            // The rounds are already ordered by date, and GroupBy keeps the order in which keys
            // first appear, so one group per date comes out earliest first.
            List<IGrouping<DateTime, Round>> inStoreRoundsGroupedByDate = futureRounds.GroupBy(r => r.Date.Value)
                                                                                       .ToList();

            foreach (var roundsGroup in inStoreRoundsGroupedByDate)
            {
                // Each date produces one list message in Replace mode, broadcast to every device
                // whose initial application type is trade waste, whether or not it follows these
                // rounds.
                Zalronia_ZalroniaLiveTrade_Server_RoundList roundListMsg = TradeWasteMessageHelper.CreateRoundListMessage(roundsGroup.ToList(), dc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace);

                MobileDeviceHelper.SendMessageToDevicesWithTheseInitialApplicationTypes(roundListMsg, null, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveTradeWaste });
            }

            // The second pass sends the full round content only to devices subscribed to each
            // round, and it does so after every list has gone out.
            foreach (Round round in futureRounds)
            {
                string[] DeviceIdentifiers = GetDeviceIdentifiersSubscribedToRound(round, dc);

                if (DeviceIdentifiers != null &&
                    DeviceIdentifiers.Length > 0)
                {
                    var roundInfoMsg = TradeWasteMessageHelper.CreateRoundInfoMessage_REPLACE(round, dc);

                    mc.SendMessageOutbound(roundInfoMsg, null, dc, mc, DeviceIdentifiers);

                    // Stamping LastSentToMobile marks the round as delivered. SendRoundNoteUpdated
                    // and SendChangeRoundOrder check this field and send nothing until it is set.
                    // Changes are saved once per round sent.
                    round.LastSentToMobile = DateTime.Now;

                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Sends a one-round list to every trade-waste device. A round with a null Date fails the
        /// date comparison and is skipped, as is an unknown id.
        /// </summary>
        public static void SendRoundSummaryToAllTradeWasteDevices(Int64 roundId, ZalroniaDataContext dc, ZalroniaMessageContext mc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode)
        {
            Round round = dc.Rounds.SingleOrDefault(r => r.Id == roundId);

            if (round != null && round.Date >= DateTime.Today)
            {
                var roundListMsg = TradeWasteMessageHelper.CreateRoundListMessage(new List<Round> { round }, dc, UpdateMode);

                MobileDeviceHelper.SendMessageToDevices(roundListMsg, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveTradeWaste });
            }
        }

        /// <summary>
        /// Does the same per-round send as the second loop of SendFutureRoundsToMobileDevices, for
        /// one round looked up by id. It stamps LastSentToMobile and saves only when at least one
        /// subscribed device exists.
        /// </summary>
        public static void SendFullRoundInfoToSubscribedDevices(Int64 roundId, ZalroniaDataContext dc, ZalroniaMessageContext mc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode)
        {
            Round round = dc.Rounds.SingleOrDefault(r => r.Id == roundId);

            if (round != null && round.Date >= DateTime.Today)
            {
                string[] DeviceIdentifiers = GetDeviceIdentifiersSubscribedToRound(round, dc);

                if (DeviceIdentifiers != null &&
                    DeviceIdentifiers.Length > 0)
                {
                    var roundInfoMsg = TradeWasteMessageHelper.CreateRoundInfoMessage_REPLACE(round, dc);

                    mc.SendMessageOutbound(roundInfoMsg, null, dc, mc, DeviceIdentifiers);

                    round.LastSentToMobile = DateTime.Now;

                    dc.SubmitChanges();
                }
            }
        }

        public static void SendRoundNoteUpdated(RoundNote roundNote, ZalroniaDataContext dc, ZalroniaMessageContext mc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode)
        {
            // A note is sent only for a round already delivered to mobiles, because a device
            // without the round has nothing to attach the note to.
            if (roundNote.Round != null &&
                roundNote.Round.Date >= DateTime.Today &&
                roundNote.Round.LastSentToMobile != null)
            {
                string[] DeviceIdentifiers = GetDeviceIdentifiersSubscribedToRound(roundNote.Round, dc);

                if (DeviceIdentifiers != null &&
                    DeviceIdentifiers.Length > 0)
                {
                    var roundNoteMsg = TradeWasteMessageHelper.CreateRoundNoteUpdatedMessage(roundNote, UpdateMode);

                    mc.SendMessageOutbound(roundNoteMsg, null, dc, mc, DeviceIdentifiers);
                }
            }
        }

        /// <summary>
        /// Here the date filter is strictly after today, so rounds dated today are not reordered
        /// through this path, although the single-round overload accepts them.
        /// </summary>
        public static void SendChangeRoundOrder(Int32 scheduleId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            List<Round> roundsToChange = dc.Rounds.Where(r => r.ScheduleId == scheduleId &&
                                                              r.Date > DateTime.Today &&
                                                              r.LastSentToMobile != null &&
                                                              r.Deleted == false).ToList();
            foreach (Round round in roundsToChange)
            {
                ExternalMQTradeWasteHelper.SendChangeRoundOrder(round, dc, mc);
            }
        }

        /// <summary>
        /// Sends the stop order for one round as a list of sort keys. It needs the round to have
        /// been sent before and at least one subscribed device.
        /// </summary>
        public static void SendChangeRoundOrder(Round round, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (round.Date >= DateTime.Today &&
                round.LastSentToMobile != null)
            {
                string[] DeviceIdentifiers = GetDeviceIdentifiersSubscribedToRound(round, dc);

                if (DeviceIdentifiers != null &&
                    DeviceIdentifiers.Length > 0)
                {
                    var changeRoundOrderMsg = new Zalronia_ZalroniaLiveTrade_Server_ChangeRoundOrder();
                    changeRoundOrderMsg.RoundId = round.Id;

                    // Collections of the round are grouped so that several collections at the same
                    // address and time slot become one sort key. A null Order becomes -1, so
                    // unordered stops sort ahead of ordered ones; ties break on address name,
                    // Line1 and AddressId.
                    var roundAddressSortKeys = dc.Collections
                    .Where(c => c.RoundId.Value == round.Id)
                    .GroupBy(c => new
                    {
                        Order = c.Order ?? -1,
                        c.Address.Name,
                        c.Address.Line1,
                        c.AddressId,
                        JobId = (c.RoundId != null ? (long)c.RoundId.Value * 4294967295L + (long)c.RoundId.Value : 0L) +
                                (c.TimeSlotId != null ? (long)c.TimeSlotId.Value * 16777215L + (long)c.TimeSlotId.Value : 0L) +
                                (c.AddressId != null ? (long)c.AddressId.Value : 0L)
                    })
                    .Select(groupedAddress => new RoundAddressSortKey
                    {
                        RoundId = round.Id,
                        Order = groupedAddress.Key.Order,
                        Name = groupedAddress.Key.Name,
                        Line1 = groupedAddress.Key.Line1,
                        AddressId = groupedAddress.Key.AddressId,
                        JobId = groupedAddress.Key.JobId
                    })
                    .OrderBy(g => g.Order)
                    .ThenBy(g => g.Name)
                    .ThenBy(g => g.Line1)
                    .ThenBy(g => g.AddressId);

                    changeRoundOrderMsg.RoundAddressSortKeyList.AddRange(roundAddressSortKeys.ToList());

                    mc.SendMessageOutbound(changeRoundOrderMsg, null, dc, mc, DeviceIdentifiers);
                }
            }
        }

        /// <summary>
        /// Sends the round info in the given mode to subscribed devices. Passing the collection to
        /// CreateRoundInfoMessage keeps the message to that collection, per the note below.
        /// </summary>
        public static void SendCollection(Collection collection, ZalroniaDataContext dc, ZalroniaMessageContext mc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode, bool SignatureRequired = false)
        {
            if (collection.Round != null &&
                collection.Round.Date >= DateTime.Today)
            {
                string[] DeviceIdentifiers = GetDeviceIdentifiersSubscribedToRound(collection.Round, dc);

                if (DeviceIdentifiers != null &&
                    DeviceIdentifiers.Length > 0)
                {
                    //v711 pass collection to limit messages
                    var roundInfoMsg = TradeWasteMessageHelper.CreateRoundInfoMessage(collection.Round, dc, UpdateMode, collection);
                    mc.SendMessageOutbound(roundInfoMsg, null, dc, mc, DeviceIdentifiers);
                }
            }
        }

        /// <summary>
        /// Same as SendCollection, but BelowVersion becomes the MaximumVersion filter, so only
        /// devices whose parsed version is lower receive it.
        /// </summary>
        public static void SendCollectionBelowVersion(Collection collection, ZalroniaDataContext dc, ZalroniaMessageContext mc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode, int BelowVersion,  bool SignatureRequired = false)
        {
            if (collection.Round != null &&
                collection.Round.Date >= DateTime.Today)
            {
                string[] DeviceIdentifiers = GetDeviceIdentifiersSubscribedToRound(collection.Round, dc, BelowVersion);

                if (DeviceIdentifiers != null &&
                    DeviceIdentifiers.Length > 0)
                {
                    //v711 pass collection to limit messages
                    var roundInfoMsg = TradeWasteMessageHelper.CreateRoundInfoMessage(collection.Round, dc, UpdateMode, collection);
                    mc.SendMessageOutbound(roundInfoMsg, null, dc, mc, DeviceIdentifiers);
                }
            }
        }

        public static void SendDeleteCollection(Collection collection, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc,  int? MinimumVersion, int? UptoVersion)
        {
            //check round is today - no need to send messages to old rounds
            if (collection.Round != null && collection.Round.Date >= DateTime.Today)
            {
                // Tracing the two version arguments: with both null, only the second block runs;
                // with only UptoVersion, only the first; with only MinimumVersion, only the
                // second; with both, both blocks run.
                if (UptoVersion != null)
                {
                    // A group summary record is not deleted on the device. The round info is
                    // resent in Update mode so the summary is refreshed instead.
                    if (collection.IsGroupSummaryRecord)
                        SendCollectionBelowVersion(collection, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update, UptoVersion.Value);
                    else
                    {
                        var delColl = new Zalronia_ZalroniaLiveTrade_Server_CollectionDelete();
                        delColl.CollectionId = collection.Id;
                        delColl.Created = DateTime.Now;
                        delColl.Username = user;
                        MobileDeviceHelper.SendMessageToDevicesWithTheseInitialApplicationTypesAndBelowMinimumVersion(delColl, null, dc, mc, UptoVersion.Value, new ApplicationType[] { ApplicationType.ZalroniaLiveTradeWaste });

                    }

                }
                // This block sends to all trade-waste devices through SendMessageToDevices; the
                // value of MinimumVersion is checked only for null here.
                if ((MinimumVersion==null && UptoVersion==null) || MinimumVersion!=null)
                {
                    if (collection.IsGroupSummaryRecord)
                        SendCollection(collection, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update);
                    else
                    {
                        var delColl = new Zalronia_ZalroniaLiveTrade_Server_CollectionDelete();
                        delColl.CollectionId = collection.Id;
                        delColl.Created = DateTime.Now;
                        delColl.Username = user;
                        MobileDeviceHelper.SendMessageToDevices(delColl, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveTradeWaste });
                    }

                }

            }
        }


        /// <summary>
        /// Builds one multi-delete message for all the ids and passes 623 as the minimum version to
        /// the device helper, so only builds at or above that bound get it.
        /// </summary>
        public static void SendDeleteCollectionListForLaterVersions(List<long> CollectionIds, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var delCollMultiple = new Zalronia_ZalroniaLiveTrade_Server_CollectionMultiDelete();
            delCollMultiple.CollectionIds = CollectionIds;
            delCollMultiple.Created = DateTime.Now;
            delCollMultiple.UserName = user;
            MobileDeviceHelper.SendMessageToDevicesWithTheseInitialApplicationTypesAndMinimumVersion(delCollMultiple, null, dc, mc, 623, new ApplicationType[] { ApplicationType.ZalroniaLiveTradeWaste });
        }


        /// <summary>
        /// The account and address are handled independently. Either id may be null, and a
        /// notification goes out only for a record that exists.
        /// </summary>
        public static void SendOnStopStatus(Int64? accountId, Int64? addressId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (accountId != null)
            {
                Account account = dc.Accounts.SingleOrDefault(a => a.Id == accountId.Value);

                if (account != null)
                {
                    ExternalMQZalroniaLiveHelper.SendAccountOnStopStatusChanged(account.Id, dc, mc);
                }
            }

            if (addressId != null)
            {
                Address address = dc.Addresses.SingleOrDefault(a => a.Id == addressId.Value);

                if (address != null)
                {
                    ExternalMQZalroniaLiveHelper.SendAddressOnStopStatusChanged(address.Id, dc, mc);
                }
            }
        }

        /// <summary>
        /// A device matches when it is assigned to this round or to the round's vehicle, is not
        /// deleted, and its ApplicationType contains the trade-waste type name anywhere.
        /// </summary>
        public static string[] GetDeviceIdentifiersSubscribedToRound(Round round, ZalroniaDataContext dc, int? MaximumVersion = null)
        {
            // The % wildcards on both sides let an ApplicationType string that lists several
            // application types still match.
            string likeApplicationTypeStr = string.Format("%{0}%", ApplicationType.ZalroniaLiveTradeWaste.ToString());
            IQueryable<string> deviceIdentifiers;
            if (MaximumVersion != null)
            {
                //V711 filter to only get below version
                deviceIdentifiers = dc.MobileDevices
                   .Where(m => (m.TradeWasteRoundId == round.Id || m.VehicleId == round.VehicleId) && //v711a added vehicle to trigger rounds to mobile
                   m.ApplicationType != null &&
                   System.Data.Linq.SqlClient.SqlMethods.Like(m.ApplicationType, likeApplicationTypeStr) &&
                   (MaximumVersion == null || (MaximumVersion != null && m.SWVersion != null && m.SWVersion.Replace(".", "").Replace(" ", "").Replace("-", "").Length >= 0 && MaximumVersion.Value > Convert.ToInt32(m.SWVersion.Replace(".", "").Replace(" ", "").Replace("-", "").Substring(0, 3)))) &&
                   m.Deleted == false).Select(m => m.DeviceIdentifier);
            }
            else
            {
                //not restricting to max version
                deviceIdentifiers = dc.MobileDevices
                 .Where(m => (m.TradeWasteRoundId == round.Id || m.VehicleId == round.VehicleId) && //v711a added vehicle to trigger rounds to mobile
                 m.ApplicationType != null &&
                 System.Data.Linq.SqlClient.SqlMethods.Like(m.ApplicationType, likeApplicationTypeStr) &&
                 m.Deleted == false).Select(m => m.DeviceIdentifier);

            }

            string[] deviceIdentifier;

            // Any() and ToArray() each run the query against the database, so the list is read
            // twice.
            if (deviceIdentifiers != null && deviceIdentifiers.Any())
            {
                deviceIdentifier = deviceIdentifiers.ToArray();
            }
            else
            {
                // Callers get null rather than an empty array, and every caller in this class
                // checks for both null and zero length before sending.
                deviceIdentifier = null; //no need to send an empty array;
            }

            return deviceIdentifier;
        }
        /// <summary>
        /// Unlike the rest of the class, this is an instance method. It returns the device
        /// entities, not just identifiers, and gives an empty list, not null, when nothing matches.
        /// It uses Contains rather than the LIKE pattern.
        /// </summary>
        public List<MobileDevice> GetDevicesSubscribedToRound(Round round, ZalroniaDataContext dc)
        {
            var devices = dc.MobileDevices
               .Where(m => (m.TradeWasteRoundId == round.Id || m.VehicleId == round.VehicleId) &&
               m.ApplicationType.Contains(ApplicationType.ZalroniaLiveTradeWaste.ToString()) &&
               m.Deleted == false).ToList();

            return devices;
        }
    }
}
