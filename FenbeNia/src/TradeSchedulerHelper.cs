/*
 * Provides helpers for a trade scheduler: it joins record ids into comma-separated text, picks the
 * bin-scheduling page URL from a configuration flag, holds per-row display data in SchedulerItem
 * and checks whether any collection is still waiting for a round. The members keep no shared
 * state, so they can be called in any order.
 */
using Zalronia.DataBase;
using Zalronia.Core.Modules.Trade;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Data;

namespace FenbeNia
{
    public class TradeSchedulerHelper
    {
        private static string GetGroupIds(List<ActionEvent> list)
        {
            // Aggregate has no seed, so the ids join left to right: ids 3, 7 and 9 give "3,7,9",
            // and one id gives just that id. An empty list throws InvalidOperationException, so
            // callers must pass at least one item.
            return list.Select(i => i.Id.ToString()).Aggregate((i, j) => i + "," + j);
        }

        /// <summary>
        /// Same joining rule as the ActionEvent overload, including the exception on an empty list.
        /// </summary>
        private static string GetGroupIds(List<Collection> list)
        {
            return list.Select(i => i.Id.ToString()).Aggregate((i, j) => i + "," + j);
        }

        private static string FormatScheduleBinsUrl(int? addressId, int contractItemId)
        {
            // The flag only changes which page is used, and both branches build the same query
            // string. A null addressId is concatenated as empty text, so null and 12 give
            // "id=&contractItemId=12".
            if (AppConfig.Value.Trade.TemplatePatternMultiSchedule)
                return "/Modules/Trade/Rounds/Templates/ScheduleBins.aspx?page=schedulder&id=" + addressId + "&contractItemId=" + contractItemId;
            else
                return "/Modules/Trade/Rounds/Templates/AddBinToScheduleBatchAddress.aspx?page=schedulder&id=" + addressId + "&contractItemId=" + contractItemId;
        }

        public class SchedulerItem
        {
            public long Id { get; set; }
            public string Type { get; set; }
            public string Color { get; set; }
            public string ViewUrl { get; set; }

            public string Address { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressLine3 { get; set; }
            public string AddressTown { get; set; }
            public string Postcode { get; set; }
            /// <summary>
            /// Recomputed on every read from the six stored parts, joined with ", " by
            /// AddressHelper.
            /// </summary>
            public string AddressCombined { get { return AddressHelper.JoinAddressFields(new string[] { AddressName, AddressLine1, AddressLine2, AddressLine3, AddressTown, Postcode }, ", "); } }

            public string ScheduledUrl { get; set; }
            public string ScheduleUrl { get; set; }

            public DateTime DueDateValue { get; set; }
            public string ContractNo { get; set; }
            public int? ContractId { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Unit { get; set; }
            public int? Qty { get; set; }
            public int? QtyOfBins { get; set; }
            public string Frequency { get; set; }
            public string QtyProducts { get; set; }
            public string _date { get; set; }
            /// <summary>
            /// Parses _date with Convert.ToDateTime under the current culture and reformats it as a
            /// short date. Null or empty gives "", and text that will not parse throws
            /// FormatException.
            /// </summary>
            public string DueDate { get { return (string.IsNullOrEmpty(_date)) ? "" : Convert.ToDateTime(_date).ToShortDateString(); } }

            public string ShowScheduledButton { get; set; }
            public bool ShowDiaryButton { get; set; }

            public string ShowDeleteButton { get; set; }
            public string DeleteUrl { get; set; }

            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string GroupIds { get; internal set; }

            public string ViewUrlVisable { get; internal set; }

            public string OnStopColour
            {
                get
                {
                    return "";
                }
            }
            public string HasNotes { get; set; }

        }

        public class ScheduleMultiObject
        {
            public SchedulerType Type { get; set; }
            public long[] Ids { get; set; }
        }


        /// <summary>
        /// True when any collection has no round, is not collected, has no completed collection,
        /// and has an address and a requested date. A non-null roundDate also requires the request
        /// to fall on or before it, so a request one day later is ignored, while a null roundDate
        /// applies no date limit.
        /// </summary>
        public static bool GetAnyUnscheduledCollections(DateTime? roundDate, ZalroniaDataContext dc)
        {
            return dc.Collections
                .Where(c => c.RoundId.HasValue == false &&
                    c.Collected == false &&
                    c.CompletedCollectionId == null &&
                    c.AddressId != null &&
                    c.RequestedDate.HasValue &&
                    (roundDate != null ? c.RequestedDate <= roundDate : true)
                )
                .Select(c => c.Id).Any();
        }

    }
}
