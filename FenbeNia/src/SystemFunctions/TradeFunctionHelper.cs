/*
 * Finds bins on a schedule whose trade contract item differs from the bin's current open contract
 * item. It takes each such bin off that schedule's future rounds, then off the schedule itself.
 * Each group of moved bins gets an HTML-formatted line, and the log is written once at the end,
 * even when no bins qualify.
 */
using Zalronia.DataBase;
using Zalronia.Core;
using System;
using System.Linq;
using System.Web;
using System.Text;
using FenbeNia.Messaging;

namespace FenbeNia.SystemFunctions
{
    public class TradeFunctionHelper
    {
        public static void UnscheduleBinsOnCustomSchedules(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            StringBuilder successLog = new StringBuilder();

            successLog.AppendLine("Fixing bins on custom schedules<br />");

            // ToList runs this query immediately, so the projection below runs in memory and
            // issues a separate ProductContracts query for every bin.
            var scheduleLegBins = dc.ScheduleLegBins
                .Where(slb => slb.Bin != null
                     && slb.ScheduleLeg != null
                     && slb.ScheduleLeg.Schedule != null
                     && slb.ScheduleLeg.Schedule.TradeContractItemId != null).ToList();

            // The current item is the first non-deleted, open-ended (ToDate null) product contract
            // for the bin that has a trade contract item. Bins with no such contract, or whose
            // schedule already uses it, are dropped. Grouping also by Days and Weeks splits bins
            // of one contract item that sit on different day or week patterns into separate log
            // lines.
            var groupedSchedules = scheduleLegBins.Select(a =>
                    new
                    {
                        BinId = a.BinId.Value,
                        ScheduleId = a.ScheduleLeg.ScheduleId,
                        ScheduleContractItemId = a.ScheduleLeg.Schedule.TradeContractItemId.Value,
                        Days = string.Join(",", a.ScheduleLeg.Schedule.ScheduleDays.Select(b => b.Day).ToList().Select(d => RoundHelper.GetDayName(d))), //Also include days as they differ if weekly etc
                        Weeks = string.Join(",", a.ScheduleLeg.Schedule.ScheduleWeeks.Select(b => b.Week)),
                        CurrentContractItemId = dc.ProductContracts.Where(pc => pc.Deleted == false
                              && pc.BinId == a.BinId
                              && pc.ToDate == null
                              && pc.TradeContractItem != null).Select(pc => pc.ContractItemId).FirstOrDefault()
                    }).Where(a => a.CurrentContractItemId != null && a.ScheduleContractItemId != a.CurrentContractItemId)
                    .GroupBy(a => new { a.CurrentContractItemId, a.Days, a.Weeks })
                    .OrderBy(a => a.Key.CurrentContractItemId);


            foreach (var scheduleGrouping in groupedSchedules) //Try to remove together so make logging easier
            {
                // Value cannot be null here, because null CurrentContractItemId rows were filtered
                // out above.
                int tradeContractItemId = scheduleGrouping.Key.CurrentContractItemId.Value;
                var contractItem = TradeContractHelper.GetContractItem(tradeContractItemId, dc);
                // If the contract item cannot be loaded, the bins in this group are neither
                // changed nor logged.
                if (contractItem != null)
                {
                    //The bins are on a schedule for a different contract item
                    successLog.AppendLine($"Trade Contract {contractItem.TradeContract.ContractNo}, Product {ProductHelper.GetProductCode(contractItem.ProductId, dc)}, " +
                        $"Waste Type {ProductHelper.GetProductCode(contractItem.WasteTypeId, dc)}, Qty {contractItem.QtyOfBins}, Days {scheduleGrouping.Key.Days}, Weeks {scheduleGrouping.Key.Weeks}, BinIds {string.Join(", ", scheduleGrouping.Select(a => a.BinId))}<br />");

                    foreach (var schedule in scheduleGrouping)
                    {
                        // Bins are removed from rounds from now onward before being removed from
                        // the schedule. The config flag decides whether round deletion through a
                        // template move is allowed.
                        RoundHelper.RemoveBinsFromFutureRoundsForSchedule(new int[] { schedule.BinId }, schedule.ScheduleId.Value, DateTime.Now, AppConfig.Value.Trade.AllowRoundDeleteViaTemplateMove, dc, mc);

                        //Now remove the bin from the schedule
                        ScheduleHelper.RemoveBinFromSchedule(schedule.BinId, schedule.ScheduleId.Value, user, dc);
                    }
                }
            }
            //Save Log
            LogHelper.Log(LogAction.Record_Manually_Actioned, successLog.ToString(), type: LogType.Removed_Bins_From_Schedules, dc: dc);
        }
    }
}
