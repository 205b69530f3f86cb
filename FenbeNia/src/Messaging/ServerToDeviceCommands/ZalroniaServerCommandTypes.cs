/*
 * Three commands whose values, 0 to 2, follow declaration order.
 */
namespace FenbeNia.Messaging.ServerToDeviceCommands
{
    public enum ZalroniaServerCommandTypes
    {
        UPLOAD_DIAGNOSTIC_DATA,
        UPLOAD_CRASH_LOGS,
        CLEAR_USER_DATA
    }
}
