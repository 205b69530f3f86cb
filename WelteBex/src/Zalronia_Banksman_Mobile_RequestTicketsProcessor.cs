using Welrobex.Messaging.Common;
using System;
using System.Linq;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Zalronia.Core;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer
{
    public class Zalronia_Banksman_Mobile_RequestTicketsProcessor
    {
        /// <summary>
        /// Answers a ticket request, asking for tickets from a configured number of days back up to
        /// today.
        /// </summary>
        internal static void Zalronia_Banksman_Mobile_RequestTickets(IMessage MessageWrapper, Zalronia_Banksman_Mobile_RequestTickets message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            DateTime showTicketsFrom;

            // A missing or non-numeric setting gives 0, which falls through to the one-day
            // default.
            var unprocessedTicketsShowLastXDays = ParseHelper.TryParseInt32(SettingsHelper.LoadSettingWithDefault("BKsMnShowUnprocessedTicketsFromPrevDays", "0", dc), 0);
            if (unprocessedTicketsShowLastXDays != 0)
            {
                //show tickets from the configured number of previous days
                showTicketsFrom = DateTime.Today.AddDays(-unprocessedTicketsShowLastXDays);
            }
            else
            {
                showTicketsFrom = DateTime.Today.AddDays(-1); //by default, Tell Banksman to show tickets from the previous day as well as today.  Raised at customer
            }

            ExternalBanksmanHelper.Send_RequestedTickets(message.DeviceIdentifier, showTicketsFrom, message.LocationId, message.Username, dc, mc);
        }
    }
}
