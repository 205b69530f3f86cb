/*
 * Reads a non-deleted external message by id and gathers its items into a portal response to a
 * purchase order. The fields then go to
 * Finance.PurchaseOrderHelper.UpdatePurchaseOrderFromPortalRepsonse in one call. Keys are matched
 * in lower case, unknown keys are ignored, and a missing message means no call is made.
 */
using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia.External.WebPortal
{
    public class ExternalPurchaseOrderHelper : ExternalBase
    {
        public static void ProcessInTraffic(long msgId, string user, ZalroniaDataContext dc)
        {
            var msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
            if (msg != null)
            {
                var purchaseOrderId = Convert.ToInt64(0);
                var responseOption = "";
                var userName = "";
                var notes = "";
                // These are the values used for keys the message lacks: id 0, empty strings, and a
                // date fifty years before now.
                var dateResponded = DateTime.Now.AddYears(-50);

                foreach (var item in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                {
                    switch (item.Key.ToLower())
                    {
                        case "purchaseorderid":
                            // Non-numeric text makes Convert.ToInt64 throw, which stops the method
                            // before the update call.
                            purchaseOrderId = Convert.ToInt64(item.Value);
                            break;
                        case "username":
                            userName = item.Value;
                            break;
                        case "notes":
                            notes = item.Value;
                            break;
                        case "dateresponded":
                            // When the text cannot be parsed, TryParse sets dateResponded to
                            // DateTime.MinValue, so a bad value replaces the fifty-years-back
                            // default instead of keeping it.
                            DateTime.TryParse(item.Value, out dateResponded);
                            break;
                        case "responseoption":
                            responseOption = item.Value;
                            break;
                    }
                }

                Finance.PurchaseOrderHelper.UpdatePurchaseOrderFromPortalRepsonse(purchaseOrderId, responseOption, dateResponded, userName, notes, user, dc);
            }
        }
    }
}
