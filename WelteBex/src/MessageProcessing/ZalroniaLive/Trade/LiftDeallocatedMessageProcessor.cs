/*
 * Detaches a bin lift from a collection. The lift is found by lift number together with the
 * collection it was on; if it has since moved to another collection, nothing matches and only a
 * log entry is written. On a match the collection link and guid are cleared, the audit fields
 * stamped and the change submitted.
 */
using System;
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    class LiftDeallocatedMessageProcessor
    {
        public static void Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated(Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated binLiftDeallocatedMessage, string user, DataBase.ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            
            // No round or vehicle filter here, so SingleOrDefault throws if two lifts with this
            // number sit on the same collection.
            var lBinLift = dc.BinLifts.SingleOrDefault(b => b.BinLift1 == binLiftDeallocatedMessage.LiftId && b.CollectionId == binLiftDeallocatedMessage.PreviousCollectionId);

            if (lBinLift != null)
            {
                WelteBexLogHelper.Log.InfoFormat("{0} / {1} bin lift deallocated from collection", binLiftDeallocatedMessage.VehicleRegistration, binLiftDeallocatedMessage.DriverName);
                lBinLift.LastModified = DateTime.Now;
                lBinLift.LastModifiedBy = user;
                // Clears the link through the Collection association; AutoAllocated is left as it
                // was.
                lBinLift.Collection = null;
                lBinLift.CollectionGuid = null;
                dc.SubmitChanges();
                WelteBexLogHelper.Log.InfoFormat("Deallocated BinLift with Id {0} from collection", lBinLift.Id);
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("BinLift not found for Id {0} or lift no longer on collection", binLiftDeallocatedMessage.LiftId);
            }
        }
    }
}
