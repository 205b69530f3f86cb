/*
 * Builds one EmailOpenRate row from a stored external message and saves it. The message is looked
 * up by id among non-deleted ExternalMsgs, and if none matches nothing happens. Each non-deleted
 * item is a key/value pair whose key picks the property to set, and keys other than the six
 * handled ones are skipped.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.External.WebPortal
{
    public class EmailOpenRateHelper : ExternalBase
    {
        public static void ProcessInTraffic(long msgId, string user, ZalroniaDataContext dc)
        {
            var msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
            if (msg != null)
            {
                var model = new EmailOpenRate();
                foreach (var item in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                {
                    // Keys are lowered before matching, so "IsMobile" and "ismobile" both set
                    // IsMobile.
                    switch (item.Key.ToLower())
                    {
                        case "created":
                            // Convert throws on text that is not a date or boolean, nothing here
                            // catches it, and the row is then never inserted.
                            model.Created = Convert.ToDateTime(item.Value);
                            break;
                        case "invoiceid":
                            model.InvoiceId = item.Value;
                            break;
                        case "browser":
                            model.Browser = item.Value;
                            break;
                        case "version":
                            model.Version = item.Value;
                            break;
                        case "useragent":
                            model.UserAgent = item.Value;
                            break;
                        case "ismobile":
                            model.IsMobile = Convert.ToBoolean(item.Value);
                            break;
                    }
                }

                dc.EmailOpenRates.InsertOnSubmit(model);
                dc.SubmitChanges();
            }
        }
    }
}
