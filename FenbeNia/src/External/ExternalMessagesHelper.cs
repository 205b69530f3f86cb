/*
 * Counts outbound webhook messages that are not deleted, not yet sent and created after the
 * requested start date, optionally limited to one table. The matches are grouped by table and
 * calendar day, and the result holds one count per group plus an overall total.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
using System.Linq.Expressions;
using FenbeNia.Models.External;
using ExternalMsgDirection = Zalronia.Core.External.TrafficDirection;
using ExternalMsgTargetType = Zalronia.Core.External.TargetType;

namespace FenbeNia.External
{
    public class ExternalMessagesHelper
    {
        public static ExternalMessagesVM GetData(ExternalMessagesVM model, ZalroniaDataContext dc)
        {
            // DateFrom goes through DateTime.Parse, so an empty or malformed value throws, and the
            // comparison is strictly later than that instant.
            var query = dc.ExternalMsgs.Where(a => a.Created > DateTime.Parse(model.DateFrom) && a.Deleted == false && a.TargetType == (byte)ExternalMsgTargetType.Webhook && a.MsgDirection == (byte)ExternalMsgDirection.Outbound && a.Sent == null);

            if (!string.IsNullOrWhiteSpace(model.Table))
            {
                query = query.Where(a => a.Table == model.Table);
            }

            // Grouping on the date part means messages at 09:00 and 17:00 on one day for the same
            // table become a single item with Count 2.
            var items = query.GroupBy(a => new { table = a.Table, created = (a.Created.HasValue ? a.Created.Value.Date : DateTime.Today.AddDays(-1)) })
                .Select(g => new ExternalMessagesItemsVM
                {
                    Table = g.Key.table,
                    Count = g.Count(),
                    Created = g.Key.created
                }).ToList();

            var retModel = new ExternalMessagesVM();
            retModel.DateFrom = model.DateFrom;
            retModel.Items = items;
            // Total equals the sum of all group counts.
            retModel.Total = items.Select(x => x.Count).Sum();
            return retModel;
        }
    }
}
