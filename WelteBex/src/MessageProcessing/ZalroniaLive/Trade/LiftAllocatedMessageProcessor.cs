/*
 * Links a recorded bin lift to a trade collection from a mobile allocation message. The collection
 * is found by id and the lift by the same lift number, round and vehicle key used when lifts are
 * recorded; the lift then gets the collection's id and guid, the auto-allocated flag and audit
 * fields, and is saved. When a setting allows it, the lift's RFID is then copied onto the
 * collection's bin if neither the collection nor its bin has one and no other undeleted bin holds
 * that RFID. Missing collections or lifts are only logged.
 */
using System;
using System.Linq;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using ZalroniaStoreDatabase;
using log4net;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    class LiftAllocatedMessageProcessor
    {
        public static void Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated(Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated binLiftAllocatedMessage, string user, DataBase.ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // SingleOrDefault throws if more than one collection matches the id.
            var lCollection = dc.Collections.SingleOrDefault(c => c.Id == binLiftAllocatedMessage.CollectionId);
            if (lCollection != null)
            {
                var lBinLift = dc.BinLifts.FirstOrDefault(bl => bl.BinLift1 == binLiftAllocatedMessage.LiftId && bl.RoundId == binLiftAllocatedMessage.RoundId && bl.VehicleId == binLiftAllocatedMessage.VehicleId);

                if (lBinLift != null)
                {
                    WelteBexLogHelper.Log.InfoFormat("{0} / {1} bin lift allocated to collection", binLiftAllocatedMessage.VehicleRegistration, binLiftAllocatedMessage.DriverName);
                    lBinLift.LastModified = DateTime.Now;
                    lBinLift.LastModifiedBy = user;
                    lBinLift.CollectionId = lCollection.Id;
                    lBinLift.CollectionGuid = binLiftAllocatedMessage.CollectionGuid;
                    lBinLift.AutoAllocated = binLiftAllocatedMessage.AutoAllocated;
                    // Submitted before the RFID step, so the allocation is already saved if
                    // tagging throws.
                    dc.SubmitChanges();
                    WelteBexLogHelper.Log.InfoFormat("Collection lift allocated to BinLift {0}", lBinLift.Id);

                    #region Rfid tagging

                    // The setting is read on each message, with false passed as the fallback
                    // value.
                    if (FenbeNia.SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("trademobileallocatebinliftrfid", dc), false))
                    {
                        // Tagging needs an RFID on the lift and none on either the collection or
                        // its bin.
                        if (!string.IsNullOrEmpty(lBinLift.RFID) && string.IsNullOrEmpty(lCollection.RFID) && lCollection.Bin != null && string.IsNullOrEmpty(lCollection.Bin.RFID))
                        {
                            // An RFID already on any undeleted bin is never copied; that case is
                            // only logged.
                            var lBinWithSameRFID = dc.Bins.FirstOrDefault(a => a.Deleted == false && a.RFID == lBinLift.RFID);
                            if (lBinWithSameRFID == null && lCollection.Bin != null)
                            {
                                BinHelper.AddRFIDToBin(lCollection.Bin.Id, lBinLift.RFID, user, dc, mc);
                            }
                            else
                            {
                                WelteBexLogHelper.Log.InfoFormat("BinLift RFID {0} not auto assigned to bin {1} as the RFID allready on another bin {2}", lBinLift.RFID, lCollection.BinId, lBinWithSameRFID.Id);
                            }
                        }
                    }


                    #endregion
                }
                else
                {
                    WelteBexLogHelper.Log.InfoFormat("BinLift not found for Id {0}", binLiftAllocatedMessage.LiftId);
                }
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("BinLift Id {0}, collection Id {1} not found", binLiftAllocatedMessage.LiftId, binLiftAllocatedMessage.CollectionId);
            }
        }
    }
}
