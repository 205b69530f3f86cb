/*
 * Marks a set of trade collections as received by a mobile device. When the message carries
 * collection ids, it looks up the driver's name and the vehicle's registration for context, builds
 * a short description of the sender, and hands the round, the ids and a received flag of true to
 * the collection helper. A null message or empty id string does nothing.
 */
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{

    public class CollectionReceivedMessageProcessor
    {
        public static void Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived(Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived message, string user, DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext sdc, ZalroniaMessageContext mc)
        {
            if (message != null && !string.IsNullOrEmpty(message.CollectionIds))
            {
                // Stays empty when the message has no DriverId or the driver is not found.
                string lDriver = "";
                if (message.DriverId != null)
                {
                    var lTradeDriver = dc.Drivers.FirstOrDefault(d => d.Id == message.DriverId);
                    if (lTradeDriver != null)
                    {
                        lDriver = lTradeDriver.Name;
                    }
                }

                string lVehicleReg = "";
                if (message.VehicleId != null)
                {
                    var lTradeVehicle = dc.Vehicles.FirstOrDefault(h => h.Id == message.VehicleId.Value);
                    if (lTradeVehicle != null)
                    {
                        lVehicleReg = lTradeVehicle.Registration;
                    }
                }
                // Segments are added only when known: device "D1", a registration "AB12" and
                // VehicleId 7 give " DeviceIdentifier D1 Vehicle: 'AB12' VehicleId: 7 ", while a
                // vehicle id with no matching row drops the Vehicle part but keeps the id.
                string lUserInfo = string.Format(" DeviceIdentifier {0}{1}{2}", message.DeviceIdentifier,
                    string.IsNullOrWhiteSpace(lVehicleReg) ? "" : string.Format(" Vehicle: '{0}'", lVehicleReg),
                    message.VehicleId != null
                        ? string.Format(" VehicleId: {0} ", message.VehicleId.Value.ToString())
                        : "");
                //The new use, where MobileReceivedRound, MobileReceivedDriver, MobileReceivedVehicle are set for collections has in mind 
                //the situaiton that there would be direct input on tablets for volunteers colelctors.            
                FenbeNia.CollectionHelper.SetTradeCollectionsMobileReceivedValue(message.RoundId, message.CollectionIds,
                    true, lUserInfo, lDriver, dc);
            }
        }
    }
}
