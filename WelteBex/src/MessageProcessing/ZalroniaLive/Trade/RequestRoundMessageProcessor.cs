/*
 * Answers a device's request for a trade waste round. The round is found by id. If a device with
 * the requesting identifier exists and is not deleted, its current round is switched to the
 * requested one and saved. A round info message is then built in Replace mode and sent only to the
 * requesting device, and the round's LastSentToMobile time is recorded. Deleted rounds are still
 * sent, with a warning.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using System.Transactions;
using System.Data.SqlClient;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    internal class RequestRoundMessageProcessor
    {
        public static void Zalronia_ZalroniaLiveTrade_Mobile_RequestRound(Zalronia_ZalroniaLiveTrade_Mobile_RequestRound requestRoundMessage, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            WelteBexLogHelper.Log.InfoFormat("Device {0} is requesting RoundId {1}.", requestRoundMessage.DeviceIdentifier, requestRoundMessage.RoundId);


            // FirstOrDefault does not throw on duplicate ids. An unknown id only logs a warning,
            // and nothing is sent.
            var round = dc.Rounds.FirstOrDefault(r => r.Id == requestRoundMessage.RoundId);
            if (round != null)
            {
                if (round.Deleted)
                {
                    WelteBexLogHelper.Log.WarnFormat("RoundId {0} has been deleted. It will be sent to the device anyway.", round.Id);
                }

                // Only devices not marked deleted are matched, by exact identifier from the
                // message.
                var device = dc.MobileDevices.FirstOrDefault(m => m.DeviceIdentifier == requestRoundMessage.DeviceIdentifier && m.Deleted == false);
                // If no undeleted device with this identifier exists, device is null and the
                // current round is not changed; the round is still sent.
                if (device != null && device.TradeWasteRoundId != round.Id)
                {
                    WelteBexLogHelper.Log.InfoFormat("The device is requesting a different round. Changing from RoundId {0} to RoundId {1} ({2} on {3}).",
                        device.TradeWasteRoundId.HasValue ? device.TradeWasteRoundId.ToString() : "(None)",
                        round.Id,
                        round.Description,
                        round.Date);
                    // The change is saved straight away, before the round message is built, so the
                    // new assignment is kept even if building or sending fails afterwards.
                    device.TradeWasteRoundId = round.Id;

                    dc.SubmitChanges();
                }

                // An empty string stands in for a round without a date, and is used only in the
                // log line.
                string roundDateString = round.Date.HasValue ? round.Date.Value.ToShortDateString() : "";
                WelteBexLogHelper.Log.InfoFormat("Sending RoundId {0} - {1} on {2} to {3}.",
                                                                     round.Id,
                                                                     round.Description,
                                                                     roundDateString,
                                                                     requestRoundMessage.DeviceIdentifier);

                // The message is built from the round as loaded here, after any change to the
                // device's round has been saved.
                var roundInfoMsg = TradeWasteMessageHelper.CreateRoundInfoMessage(round, dc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace, null);

                // Send to device.
                MobileDeviceHelper.SendMessageToDevice(roundInfoMsg, requestRoundMessage.DeviceIdentifier, dc, mc);

                // The time is stamped only after the send call returns, using local time from
                // DateTime.Now.
                round.LastSentToMobile = DateTime.Now;
                dc.SubmitChanges();
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("RoundId {0} does not exist.", requestRoundMessage.RoundId);
            }

        }

    }
}
