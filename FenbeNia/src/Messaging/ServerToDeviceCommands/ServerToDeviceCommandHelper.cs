using System;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ServerToDeviceCommands
{
    /// <summary>
    /// A command the server sends to one handheld, such as uploading its diagnostic data. The
    /// label names the command (Zalronia_Server_UPLOAD_CRASH_LOGS_Command ...), the body carries it
    /// again with its data.
    /// </summary>
    public class Zalronia_Server_Command
    {
        public string DeviceIdentifier { get; set; }
        public DateTime Created { get; set; }
        public string Command { get; set; }
        public string CommandParameters { get; set; }
    }

    public class ServerToDeviceCommandHelper
    {
        public static string GetCommandLabel(ZalroniaServerCommandTypes CommandType)
        {
            return string.Format("Zalronia_Server_{0}_Command", CommandType);
        }

        public static void Send_Zalronia_Server_XXX_Command_ToDevice(string DeviceIdentifier, ZalroniaServerCommandTypes CommandType, ZalroniaDataContext dc, ZalroniaMessageContext mc, string MessageData)
        {
            Zalronia_Server_Command command = new Zalronia_Server_Command
            {
                DeviceIdentifier = DeviceIdentifier,
                Created = DateTime.Now,
                Command = CommandType.ToString(),
                CommandParameters = MessageData
            };
            mc.SendMessageOutbound(command, GetCommandLabel(CommandType), dc, mc, DeviceIdentifier);
        }
    }
}
