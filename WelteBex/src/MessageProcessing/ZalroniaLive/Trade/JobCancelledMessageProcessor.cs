/*
 * Handles a mobile report that a trade waste job was cancelled by looking up the vehicle, driver,
 * round and address ids and writing one info log line.
 */
using System.Linq;
using System.Data.Linq.SqlClient;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    class JobCancelledMessageProcessor
    {
        public static bool Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled(Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled jobCancelledMessage, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext sdc, ZalroniaMessageContext mc)
        {
            // An unknown id gives null here, and the log call puts empty text in place of each
            // missing name.
            Vehicle vh = dc.Vehicles.SingleOrDefault(v => v.Id == jobCancelledMessage.VehicleId);
            Driver dr = dc.Drivers.SingleOrDefault(d => d.Id == jobCancelledMessage.DriverId);
            Round round = dc.Rounds.SingleOrDefault(r => r.Id == jobCancelledMessage.RoundId);
            Address address = dc.Addresses.SingleOrDefault(a => a.Id == jobCancelledMessage.SiteAddressId);

            // The round date is printed only when both the round and its nullable Date exist, and
            // the raw RoundId and SiteAddressId are logged too, so an id that matched no row still
            // shows up.
            WelteBexLogHelper.Log.InfoFormat(
                "{0} / {1} has cancelled a trade waste job on RoundId {2} ({3} - {4}) at AddressId {5} ({6})",
                (dr != null) ? dr.Name : "",
                (vh != null) ? vh.Registration : "",
                jobCancelledMessage.RoundId,
                (round != null) ? round.Description : "",
                (round != null && round.Date != null) ? round.Date.Value.ToShortDateString() : "",
                jobCancelledMessage.SiteAddressId,
                (address != null) ? address.Line1 : "");

            Collection collectionForTradeDB = null;

            // True is returned whether or not any lookup found a row.
            return true;
        }
    }
}
