/*
 * Forwards three server-to-device commands (diagnostic data upload, crash log upload, user data
 * clearing) to the matching methods of the message-queue helper in the Messaging namespace,
 * passing the device identifier, payload and both contexts through unchanged.
 */
namespace FenbeNia.External
{
	/// <summary>
	/// Holds no state, and its static methods add no checks, so the caller's arguments reach the
	/// queue helper exactly as given.
	/// </summary>
	public class ExternalServerToDeviceCommandsHelper
	{
		public static void Send_Zalronia_Server_UPLOAD_DIAGNOSTIC_DATA_Command_ToDevice(string DeviceIdentifier, string MessageData, Zalronia.DataBase.ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			FenbeNia.External.Messaging.ExternalMQServerToDeviceCommandsHelper.Send_Zalronia_Server_UPLOAD_DIAGNOSTIC_DATA_Command_ToDevice(DeviceIdentifier, MessageData, dc, mc);
		}
		/// <summary>
		/// Uses the same one-line delegation as the diagnostic-data method and differs only in
		/// which queue-helper method it calls.
		/// </summary>
		public static void Send_Zalronia_Server_UPLOAD_CRASH_LOGS_Command_ToDevice(string DeviceIdentifier, string MessageData, Zalronia.DataBase.ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			FenbeNia.External.Messaging.ExternalMQServerToDeviceCommandsHelper.Send_Zalronia_Server_UPLOAD_CRASH_LOGS_Command_ToDevice(DeviceIdentifier, MessageData, dc, mc);
		}
		/// <summary>
		/// Also a plain pass-through, so any checking of this command happens only in the called
		/// method.
		/// </summary>
		public static void Send_Zalronia_Server_CLEAR_USER_DATA_Command_ToDevice(string DeviceIdentifier, string MessageData, Zalronia.DataBase.ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			FenbeNia.External.Messaging.ExternalMQServerToDeviceCommandsHelper.Send_Zalronia_Server_CLEAR_USER_DATA_Command_ToDevice(DeviceIdentifier, MessageData, dc, mc);
		}


	}
}
