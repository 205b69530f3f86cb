/*
 * Stores a bin lift reported by a vehicle's weighing equipment. Round, vehicle and driver are
 * looked up from the message ids, and a lift is recorded only when both round and vehicle exist.
 * The lift number, round and vehicle form the duplicate check, so a repeated message is logged
 * rather than inserted twice. A new BinLift copies the weights, position, RFID, status and
 * diagnostic fields from the message, gets its timestamps normalised, and is inserted with a
 * single submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using ZalroniaStoreDatabase;
using log4net;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    class LiftRecordedMessageProcessor
    {
        public static void Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded(Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded binLiftRecordedMessage, string user, DataBase.ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Each lookup uses SingleOrDefault and throws if more than one row matches its id.
            var lRound = dc.Rounds.SingleOrDefault(r => r.Id == binLiftRecordedMessage.RoundId);
            var lVehicle = dc.Vehicles.SingleOrDefault(v => v.Id == binLiftRecordedMessage.VehicleId);
            var lDriver = dc.Drivers.SingleOrDefault(d => d.Id == binLiftRecordedMessage.DriverId);

            WelteBexLogHelper.Log.InfoFormat("{0} / {1} / {2} bin lifted", lRound != null ? lRound.Description : "", lVehicle != null ? lVehicle.Registration : "", lDriver != null ? lDriver.Name : "");

            // The driver is not required; without one the lift is saved with DriverId left unset.
            if (lRound != null && lVehicle != null)
            {
                // Same lift-number, round and vehicle key that the allocation processor later uses
                // to find this lift.
                var lBinLift = dc.BinLifts.FirstOrDefault(bl => bl.BinLift1 == binLiftRecordedMessage.LiftId && bl.RoundId == lRound.Id && bl.VehicleId == lVehicle.Id);

                if (lBinLift == null)
                {
                    lBinLift = new DataBase.BinLift() { Created = DateTime.Now };
                    lBinLift.BinLift1 = binLiftRecordedMessage.LiftId;

                    // If building the timestamp throws, the error is logged and Timestamp keeps
                    // its default value.
                    try
                    {
                        // A recorded time before the year 2000 is treated as a bare time of day:
                        // its time is joined to the date of ReceivedTimestamp, so 14:30 on a
                        // default date becomes 14:30 on the day the message was received. Both the
                        // formatting and the parsing use the current culture.
                        if (binLiftRecordedMessage.RecordedTimestamp < Convert.ToDateTime("2000-01-01 00:00:00"))
                        {
                            lBinLift.Timestamp = Convert.ToDateTime(binLiftRecordedMessage.ReceivedTimestamp.ToShortDateString() + " " + binLiftRecordedMessage.RecordedTimestamp.ToShortTimeString());
                        }
                        else
                        {
                            lBinLift.Timestamp = binLiftRecordedMessage.RecordedTimestamp;
                        }
                    }
                    catch (Exception ex)
                    {
                        WelteBexLogHelper.Log.InfoFormat("RecordedTimestamp error {0}, error {1}", binLiftRecordedMessage.RecordedTimestamp, ex.Message);
                    }

                    try
                    {
                        lBinLift.MobileReceivedTimestamp = binLiftRecordedMessage.ReceivedTimestamp;
                    }
                    catch (Exception ex)
                    {
                        WelteBexLogHelper.Log.InfoFormat("ReceivedTimestamp error {0}, error {1}", binLiftRecordedMessage.ReceivedTimestamp, ex.Message);
                    }

                    // The remaining fields are copied from the message as sent, without
                    // validation.
                    lBinLift.RawData = binLiftRecordedMessage.RawData;
                    lBinLift.StatusCode = binLiftRecordedMessage.StatusCode;
                    lBinLift.Latitude = binLiftRecordedMessage.Latitude;
                    lBinLift.Longitude = binLiftRecordedMessage.Longitude;
                    lBinLift.SequenceNumber = binLiftRecordedMessage.SequenceNumber;
                    lBinLift.WeighingSystem = binLiftRecordedMessage.WeighingSystemType;
                    lBinLift.LiftDesignator = binLiftRecordedMessage.LiftDesignator;
                    lBinLift.RFID = binLiftRecordedMessage.Rfid;
                    lBinLift.GrossWeight = binLiftRecordedMessage.GrossWeight;
                    lBinLift.NetWeight = binLiftRecordedMessage.NetWeight;
                    lBinLift.TareWeight = binLiftRecordedMessage.TareWeight;

                    if (lRound != null)
                        lBinLift.RoundId = lRound.Id;
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("RoundId {0} does not exist.", binLiftRecordedMessage.RoundId);
                    }
                    if (lVehicle != null)
                        lBinLift.VehicleId = lVehicle.Id;
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("VehicleId {0} does not exist.", binLiftRecordedMessage.VehicleId);
                    }
                    if (lDriver != null)
                        lBinLift.DriverId = lDriver.Id;
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("DriverId {0} does not exist.", binLiftRecordedMessage.DriverId);
                    }
                    lBinLift.DiagnosticMessage = binLiftRecordedMessage.Message;
                    // A null Error stores the default value of its type.
                    lBinLift.Error = binLiftRecordedMessage.Error.GetValueOrDefault();

                    dc.BinLifts.InsertOnSubmit(lBinLift);
                    // The new lift's Id is only available after the submit, which is why it is
                    // logged afterwards.
                    dc.SubmitChanges();
                    WelteBexLogHelper.Log.InfoFormat("Created new BinLift with Id {0}", lBinLift.Id);
                }
                else
                {
                    WelteBexLogHelper.Log.InfoFormat("This lift has already been recorded {0}", lBinLift.Id);
                }
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("No round or vehicle found {0}", binLiftRecordedMessage.LiftId);
            }
        }
    }
}
