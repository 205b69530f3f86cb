using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaSite;
using Zalronia.DataBase;

namespace FenbeNia.External
{
    public class ExternalMaterialOrderHelper
    {
        /// <summary>
        /// Does nothing, and builds no message, unless a vehicle is mobile, mc is present and a
        /// live device exists.
        /// </summary>
        public static void SendMaterialOrder(long materialOrderId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // only proceed is any vehicles are mobile
            // don't need to check if devices are mobile, tablet has to be mobile

            if (VehicleHelper.IsAnyVehicleMobile(dc) && mc != null)
            {
                // all we need is one zalronia live to be there
                if (MobileDeviceHelper.MobileDeviceLiveMessagebasedCommsExists(dc))
                {
                    Zalronia_ZalroniaSite_MaterialOrderItemList msgMaterialOrderItemList = ZalroniaSiteMessageHelper.CreateMaterialOrderItemListMessage(materialOrderId, dc);

                    // Only devices running the ZalroniaSite application are targeted.
                    MobileDeviceHelper.SendMessageToDevices(
                        msgMaterialOrderItemList,
                        dc,
                        mc,
                        new ApplicationType[] { ApplicationType.ZalroniaSite });
                }
            }
        }
    }
}
