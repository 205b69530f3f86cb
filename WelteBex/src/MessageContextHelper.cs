/*
 * Builds the message-queue context from the appservicemessagequeconn setting, which is read
 * through a fresh Zalronia data context.
 */
using FenbeNia.Messaging;
using FenbeNia;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer
{
    class MessageContextHelper
    {
        public static ZalroniaMessageContext GetMessageContext()
        {
            return new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", DatabaseHelper.GetZalroniaDataContext()));
        }
    }
}
