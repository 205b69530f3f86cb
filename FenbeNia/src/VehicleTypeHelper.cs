/*
 * Looks up vehicle types in the data context by code, description or id, returning the id, the
 * entity, the code or the default load size, or null when no row matches. Code and description
 * lookups skip rows flagged deleted, while the id lookup does not. The last method builds a
 * vehicle list message and sends it to all devices, but only when mobile messenger server messages
 * are enabled.
 */
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class VehicleTypeHelper
    {

        public static int? GetVehicleTypeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // FirstOrDefault takes the first non-deleted row with this code, and no ordering is
            // given, so duplicate codes make the chosen row unpredictable.
            VehicleType vt = dc.VehicleTypes.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (vt != null)
            {
                return vt.Id;
            }
            return null;
        }

        public static int? GetVehicleTypeIdFromDescription(string value, ZalroniaDataContext dc)
        {
            // Same pattern as the code lookup, but matching on Description.
            VehicleType vt = dc.VehicleTypes.FirstOrDefault(a => a.Description == value && a.Deleted == false);
            if (vt != null)
            {
                return vt.Id;
            }
            return null;
        }

        public static VehicleType GetVehicleTypeFromCode(string value, ZalroniaDataContext dc)
        {
            VehicleType vt = dc.VehicleTypes.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (vt != null)
            {
                return vt;
            }
            return null;
        }

        public static string GetVehicleTypeCodeFromId(int value, ZalroniaDataContext dc)
        {
            // There is no Deleted filter here, so a soft-deleted type's code is still returned.
            VehicleType vt = dc.VehicleTypes.FirstOrDefault(a => a.Id == value);
            if (vt != null)
            {
                return vt.Code;
            }
            return null;
        }

        public static string GetVehicleTypeDefaultLoadSizeFromCode(string value, ZalroniaDataContext dc)
        {
            VehicleType vt = dc.VehicleTypes.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (vt != null)
            {
                // Null comes back both when no row matches and when the row's DefaultLoadSize is
                // null, so callers cannot tell these cases apart.
                return vt.DefaultLoadSize;
            }
            return null;
        }


        public static void SendMobileVehicleListMessageAfterVehicleTypeEdit(ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // When disabled, no message is built or sent.
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // Send message to all devices with updated vehicle list
                Zalronia_VehicleList msgData = SharedMessageHelper.CreateVehicleListMessage(dc);
                MobileDeviceHelper.SendMessageToAllDevices(msgData, dc, mc);
            }
        }


    }
}
