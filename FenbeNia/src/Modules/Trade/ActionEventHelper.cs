using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Trade
{
    public class ActionEventHelper
    {
        /// <summary>
        /// Moves the action event onto the given round, as when its collection is transferred.
        /// An unknown or deleted action event is left alone.
        /// </summary>
        public static void UpdateRound(int actionEventId, int roundId, string user, ZalroniaDataContext dc)
        {
            ActionEvent actionEvent = dc.ActionEvents.FirstOrDefault(a => a.Id == actionEventId && a.Deleted == false);
            if (actionEvent != null && actionEvent.RoundId != roundId)
            {
                actionEvent.RoundId = roundId;
                actionEvent.LastModified = DateTime.Now;
                actionEvent.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }
    }
}
