/*
 * Records the end of a trade waste round reported by a driver. For a known round it first inserts
 * a note holding the driver's notes and the user, and saves that note on its own. It then copies
 * the completion time, fuel used and odometer readings converted from kilometres to miles onto the
 * round. Miles driven are derived when both readings are usable, and the round is saved again. An
 * unknown round id is only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia;
using Zalronia.Core;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using System.Transactions;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    public class RoundFinishedMessageProcessor
    {
        public static void Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished(Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished roundFinishedMessage, string user, ZalroniaDataContext dc)
        {

            // SingleOrDefault throws if more than one round shares the id.
            Round round = dc.Rounds.SingleOrDefault(r => r.Id == roundFinishedMessage.RoundId);
            if (round == null)
            {
                WelteBexLogHelper.Log.WarnFormat("RoundId {0} does not exist.", roundFinishedMessage.RoundId);
            }

            if (round != null)
            {
                // Create the round comment.
                var roundNote = new RoundNote
                {
                    RoundId = round.Id,
                    Timestamp = DateTime.Now,
                    Note = roundFinishedMessage.DriverRoundNotes,
                    Username = user
                };
                // The note is saved by itself before the round fields are set, so it is stored
                // even if the later save fails. DriverRoundNotes is stored as given, even when
                // empty.
                dc.RoundNotes.InsertOnSubmit(roundNote);
                dc.SubmitChanges();

                // update complete.
                round.MobileComplete = roundFinishedMessage.TimeComplete;

                // Fuel readings.
                if (roundFinishedMessage.FuelStart.GetValueOrDefault() > 0 &&
                    roundFinishedMessage.FuelEnd.GetValueOrDefault() > 0)
                {
                    // Fuel used is start minus end, and is set only when both readings are present
                    // and above zero. For example, a start of 80 and an end of 55 gives 25. An end
                    // above the start gives a negative value.
                    round.FuelUsed = (Decimal)(roundFinishedMessage.FuelStart.GetValueOrDefault() - roundFinishedMessage.FuelEnd.GetValueOrDefault());
                }

                // Odometer readings.
                if (roundFinishedMessage.OdometerStartKm != null)
                {
                    // Kilometres times 0.62137 gives miles, rounded to a whole number with
                    // Math.Round's default to-even rounding. For example, 100 km gives 62.137,
                    // which is stored as 62.
                    round.MileageStart = Math.Round(Convert.ToDecimal(roundFinishedMessage.OdometerStartKm.GetValueOrDefault() * 0.62137), 0);
                }
                if (roundFinishedMessage.OdometerEndKm != null)
                {
                    // Each reading is set independently, so a message with only one reading leaves
                    // the other as it was on the round.
                    round.MileageEnd = Math.Round(Convert.ToDecimal(roundFinishedMessage.OdometerEndKm.GetValueOrDefault() * 0.62137), 0);
                }

                // Miles.
                if (round.MileageStart != null && round.MileageEnd != null
                    && round.MileageStart != 0.0m && round.MileageEnd != 0
                    && round.MileageStart < round.MileageEnd)
                {
                    // Miles are derived only when both readings are non-zero and increasing. For
                    // example, a start of 62 and an end of 93 gives 31. Otherwise Miles keeps its
                    // previous value.
                    round.Miles = round.MileageEnd - round.MileageStart;
                }

                // Persists the completion time, fuel and mileage together in one call.
                dc.SubmitChanges();
            }
        }
    }
}
