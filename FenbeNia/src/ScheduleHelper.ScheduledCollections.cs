/*
 * Counts scheduled bin collections for one contract item over a date range and logs one row per
 * counted collection. GetScheduledCollectionsOverPeriod clamps the range to the contract's dates,
 * then walks it a day at a time. For each day it matches week and day numbers against schedule
 * legs to find the item's bins, and adjusts that count for suspensions in force. Each day's count
 * goes to AddScheduledInvoiceItemLog, which queues that many rows on the shared data context and
 * submits them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia {
    public partial class ScheduleHelper {
        public static int GetScheduledCollectionsOverPeriod(TradeContractItem contractItem, DateTime fromDate, DateTime toDate, List<Suspension> _suspensions, long invoiceItemId, ZalroniaDataContext dc) {
            int count = 0;
            DateTime _validFrom = contractItem.TradeContract.InvoiceFrom ?? contractItem.TradeContract.StartDate ?? DateTime.Now;
            DateTime _validTo = contractItem.TradeContract.InvoiceTo ?? contractItem.TradeContract.EndDate ?? DateTime.Now;
            // The requested range is clamped to the window, e.g. 1–31 March with invoicing from 10
            // March becomes 10–31 March.
            if (_validFrom > fromDate) fromDate = _validFrom;
            if (_validTo < toDate) toDate = _validTo;
            if (fromDate > toDate) return 0;
            while (fromDate <= toDate) {
                int dayCount = 0;
                // A day covered by a suspension with no legs and no by-date counts adds no count and gets no log rows.
                if (_suspensions.Any(x => x.IsInPeriod(fromDate) && RoundHelper.AsInt32(x.LogRoundLegId) == 0 && !x.SuspensionByDates.Any()) == false) {
                    int week = 0;
                    if (contractItem.ScheduleStartDate != null && contractItem.ScheduleWeeks.HasValue) {
                        // The item's own rotation is used only when it has both a start date and a
                        // week count; otherwise the data context supplies the week number.
                        week = RoundHelper.GetWeekNumber(fromDate, contractItem.ScheduleStartDate, contractItem.ScheduleWeeks);
                    } else {
                        week = RoundHelper.GetWeekNumber(fromDate, dc);
                    }
                    int day = RoundHelper.GetDayNumber(fromDate.DayOfWeek);
                    // These are the item's bins on legs scheduled for this week and day, limited
                    // to active, undeleted bins at live addresses with an open, undeleted product
                    // contract for the item.
                    List<ScheduleLegBin> binsOnRoundLeg = dc.ScheduleLegBins.Where(
                        s => s.Bin != null && (
                            s.ScheduleLeg.Schedule.ScheduleWeeks.Any(a => a.Week == week) &&
                            s.ScheduleLeg.Schedule.ScheduleDays.Any(a => a.Day == day) && 
                            s.Bin.Active == true && s.Bin.Deleted == false && (s.Bin.Address != null && s.Bin.Address.Live) && 
                            s.Bin.ProductContracts.Any(a => a.Deleted == false && a.ToDate == null && a.ContractItemId == contractItem.Id)
                        )).ToList();
                    List<int> binsOnRoundLegIds = binsOnRoundLeg.Select(a => a.BinId.Value).ToList();
                    int binSuspensionLegCount = _suspensions.Where(x => x.IsInPeriod(fromDate)).Select(x => x.LogRoundLegId).Sum(x => RoundHelper.AsInt32(x));
                    // This holds one entry per in-period suspension even when its by-date list is
                    // empty, so the check at 40 is true whenever any suspension covers the day.
                    IEnumerable<IEnumerable<SuspensionByDate>> binSuspensionByDate = _suspensions.Where(x => x.IsInPeriod(fromDate)).Select(x => x.SuspensionByDates);

                    // Leg suspensions take priority, e.g. 10 scheduled bins and in-period legs
                    // summing to 3 give 7. Otherwise the summed by-date Bins replace the scheduled
                    // count.
                    if (binSuspensionLegCount > 0)
                        dayCount += binsOnRoundLegIds.Count() - binSuspensionLegCount;
                    else if (binSuspensionByDate.Any()) {
                        dayCount += binSuspensionByDate.Sum(a => a.Sum(b => b.Bins)) ?? 0;
                    } else
                        dayCount += binsOnRoundLegIds.Count();
                    count += dayCount;
                    // Round labels come from the first matched bin's schedule only; missing links
                    // leave empty strings and id 0.
                    var firstBin = binsOnRoundLeg.FirstOrDefault();
                    string roundTemplateName = "";
                    string roundTypeCode = "";
                    string roundTypeDesc = "";
                    int roundTypeId = 0;
                    if (firstBin != null && firstBin.ScheduleLeg != null && firstBin.ScheduleLeg.Schedule != null && firstBin.ScheduleLeg.Schedule.RoundTemplate != null) {
                        roundTemplateName = firstBin.ScheduleLeg.Schedule.RoundTemplate.Description;
                        if (firstBin.ScheduleLeg.Schedule.RoundTemplate.RoundType != null) {
                            roundTypeCode = firstBin.ScheduleLeg.Schedule.RoundTemplate.RoundType.Code;
                            roundTypeDesc = firstBin.ScheduleLeg.Schedule.RoundTemplate.RoundType.Description;
                            roundTypeId = firstBin.ScheduleLeg.Schedule.RoundTemplate.RoundType.Id;
                        }
                    }
                    AddScheduledInvoiceItemLog(invoiceItemId, dayCount, fromDate, roundTemplateName, roundTypeCode, roundTypeDesc, roundTypeId, dc);
                }

                fromDate = fromDate.AddDays(1);
            }
            return count;
        }

        public static void AddScheduledInvoiceItemLog(long invoiceItemId, int count, DateTime date, string roundTemplateName, string roundTypeCode, string roundTypeDesc, int rountTypeId, ZalroniaDataContext dc) {
            // A zero or negative count queues no rows, but SubmitChanges still runs.
            for (int i = 0; i < count; i++) {
                dc.InvoiceItemScheduledLogs.InsertOnSubmit(new InvoiceItemScheduledLog {
                    InvoiceItemId = invoiceItemId,
                    Date = date,
                    RoundTypeId = rountTypeId,
                    RoundTypeCode = roundTypeCode,
                    RoundTypeDesc = roundTypeDesc,
                    RoundTemplateName = roundTemplateName,
                    Created = DateTime.Now,
                    CreatedBy = "INVOICE RUN"
                });
            }
            dc.SubmitChanges();
        }
    }
}
