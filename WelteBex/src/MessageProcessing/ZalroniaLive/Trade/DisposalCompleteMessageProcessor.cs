/*
 * Records a trade waste disposal reported from a mobile device as a TradeDisposal row, unless one
 * with the same round, vehicle, outlet and time already exists. The single static method looks up
 * each id from the message in the data context, logs a summary, checks for a duplicate, then fills
 * in and inserts a new row. An id that matches no row is logged as a warning and its field is left
 * unset, and the row is still inserted, so a partly filled disposal can be saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    class DisposalCompleteMessageProcessor
    {
        public static void Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete(Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete disposalCompleteMessage, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Each lookup gives null when the id has no row, and every result is checked before
            // use, so an unknown id never stops processing.
            Round round = dc.Rounds.SingleOrDefault(r => r.Id == disposalCompleteMessage.RoundId);
            Vehicle vh = dc.Vehicles.SingleOrDefault(v => v.Id == disposalCompleteMessage.VehicleId);
            Driver dr = dc.Drivers.SingleOrDefault(d => d.Id == disposalCompleteMessage.DriverId);
            Outlet dispOutlet = dc.Outlets.SingleOrDefault(o => o.Id == disposalCompleteMessage.DisposalOutletId);
            Product wasteType = dc.Products.SingleOrDefault(p => p.Id == disposalCompleteMessage.WasteTypeId);

            WelteBexLogHelper.Log.InfoFormat(
                "{0} / {1} / {2} has completed a trade waste disposal at {3}", 
                (round != null) ? round.Description : "", 
                (vh != null) ? vh.Registration : "", 
                (dr != null) ? dr.Name : "", 
                (dispOutlet != null ? dispOutlet.Name: ""));

            // has a matching TradeDisposal already been recorded?
            TradeDisposal previousDisposal = dc.TradeDisposals.FirstOrDefault(t =>
                t.RoundId == disposalCompleteMessage.RoundId &&
                t.VehicleId == disposalCompleteMessage.VehicleId &&
                t.DisposalOutletId == disposalCompleteMessage.DisposalOutletId &&
                t.Created == disposalCompleteMessage.TimeOffDisposalSite);

            // The duplicate test ignores driver, ticket, weight and waste type, so a resent
            // message with the same round, vehicle, outlet and time off site is logged and dropped
            // even if those other values differ.
            if (previousDisposal == null)
            {
                // create new TradeDisposal
                TradeDisposal newDisposal = new TradeDisposal();

                if (round != null)
                    newDisposal.RoundId = round.Id;
                else
                    WelteBexLogHelper.Log.WarnFormat("RoundId {0} does not exist.", disposalCompleteMessage.RoundId);

                if (vh != null)
                    newDisposal.VehicleId = vh.Id;
                else
                    WelteBexLogHelper.Log.WarnFormat("VehicleId {0} does not exist.", disposalCompleteMessage.VehicleId);

                if (dr != null)
                    newDisposal.CreatedBy = dr.Name;
                else
                {
                    // Without a known driver, CreatedBy is filled with the fixed text mobile so
                    // that it is never left empty.
                    newDisposal.CreatedBy = "mobile";
                    WelteBexLogHelper.Log.WarnFormat("DriverId {0} does not exist.", disposalCompleteMessage.DriverId);
                }
                    
                // Created holds the time the vehicle left the disposal site, not the processing
                // time, which is what lets the duplicate test above match a resent message.
                newDisposal.Created = disposalCompleteMessage.TimeOffDisposalSite;

                if (dispOutlet != null)
                    newDisposal.DisposalOutletId = dispOutlet.Id;
                else
                    WelteBexLogHelper.Log.WarnFormat("Disposal outlet Id {0} does not exist.", disposalCompleteMessage.DisposalOutletId);

                if (!String.IsNullOrEmpty(disposalCompleteMessage.DisposalTicketNumber))
                    newDisposal.TicketReference = disposalCompleteMessage.DisposalTicketNumber;
                else
                    WelteBexLogHelper.Log.WarnFormat("DisposalTicketNumber was not captured.");

                // A missing weight becomes 0, so a null weight and an explicit zero are both
                // stored as 0 and both raise the warning below.
                newDisposal.NetWeight = Convert.ToInt32(disposalCompleteMessage.NetWeight.GetValueOrDefault());
                if (newDisposal.NetWeight == 0)
                    WelteBexLogHelper.Log.WarnFormat("NetWeight was not captured.");

                if (wasteType != null)
                    newDisposal.WasteTypeId = wasteType.Id;
                else
                    WelteBexLogHelper.Log.WarnFormat("WasteType Id {0} does not exist.", disposalCompleteMessage.WasteTypeId);

                // Nothing is written until SubmitChanges runs, and the Id logged on the next line
                // is read only after that call.
                dc.TradeDisposals.InsertOnSubmit(newDisposal);
                dc.SubmitChanges();
                WelteBexLogHelper.Log.InfoFormat("Created new TradeDisposal with Id {0}", newDisposal.Id);
            }
            else
                WelteBexLogHelper.Log.InfoFormat("A disposal has already been recorded for this round, vehicle, outlet and time.");
        }

    }
}
