/*
 * Sends diagnostic-upload, crash-log-upload and clear-user-data commands to a device by forwarding
 * each call to one shared server-to-device command helper with a fixed command type. The caller
 * supplies the device identifier, message data and both contexts, and this class adds only the
 * command type.
 */
using Zalronia.DataBase;
using FenbeNia.Messaging.ServerToDeviceCommands;


namespace FenbeNia.External.Messaging
{
    /// <summary>
    /// Holds no state of its own, so the data and message contexts the caller passes are the only
    /// context each send uses.
    /// </summary>
    public class ExternalMQServerToDeviceCommandsHelper
    {
        public static void Send_Zalronia_Server_UPLOAD_DIAGNOSTIC_DATA_Command_ToDevice(string DeviceIdentifier, string MessageData, Zalronia.DataBase.ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // The shared helper takes the message data last, after both contexts, so the arguments
            // are reordered here rather than passed through in signature order.
            FenbeNia.Messaging.ServerToDeviceCommands.ServerToDeviceCommandHelper.Send_Zalronia_Server_XXX_Command_ToDevice(DeviceIdentifier, FenbeNia.Messaging.ServerToDeviceCommands.ZalroniaServerCommandTypes.UPLOAD_DIAGNOSTIC_DATA,
                dc, mc, MessageData);

           
        }

        public static void Send_Zalronia_Server_UPLOAD_CRASH_LOGS_Command_ToDevice(string DeviceIdentifier, string MessageData, Zalronia.DataBase.ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            FenbeNia.Messaging.ServerToDeviceCommands.ServerToDeviceCommandHelper.Send_Zalronia_Server_XXX_Command_ToDevice(DeviceIdentifier, FenbeNia.Messaging.ServerToDeviceCommands.ZalroniaServerCommandTypes.UPLOAD_CRASH_LOGS,
                dc, mc, MessageData);

        }

        public static void Send_Zalronia_Server_CLEAR_USER_DATA_Command_ToDevice(string DeviceIdentifier, string MessageData, Zalronia.DataBase.ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // This forward differs from the two above only in its command type constant.
            FenbeNia.Messaging.ServerToDeviceCommands.ServerToDeviceCommandHelper.Send_Zalronia_Server_XXX_Command_ToDevice(DeviceIdentifier, FenbeNia.Messaging.ServerToDeviceCommands.ZalroniaServerCommandTypes.CLEAR_USER_DATA,
                dc, mc, MessageData);

        }

    }

}
