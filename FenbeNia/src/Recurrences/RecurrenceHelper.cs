/*
 * Stores recurrence schedules through the ZalroniaDataContext and turns them into created skip
 * jobs, calendar views and search results. CreateUpdateRecurrence writes a schedule from string
 * inputs, and the Get lookups read names, flags and rows back by recurrence id or schedule job id.
 * CheckOffsetInitalDays works out which weekdays fall in the coming offset window and calls
 * CheckOffsetIsDayInRange for each selected one. That method calls CreateSkipJob, which prices and
 * creates the jobs and may assign them to a vehicle. GetRecurrenceOverview expands one recurrence
 * into booked days and lays out a year of calendar cells. The remaining methods feed search
 * screens and convert weekday selections into bit values.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.External;
using FenbeNia.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Text;

namespace FenbeNia.Recurrences
{
    /// <summary>
    /// A static helper with no fields of its own. Every method receives the data context (and the
    /// store and message contexts where needed) from the caller, so the caller decides when work is
    /// shared or submitted. The nested classes are the argument and result shapes these methods
    /// use.
    /// </summary>
    public class RecurrenceHelper
    {
        /// <summary>
        /// Creates or updates one recurrence and returns the entity after SubmitChanges. Most
        /// schedule values arrive as strings and are parsed here, so a caller passes the raw form
        /// values. Every field is overwritten on each call: a blank string clears the nullable date
        /// and day fields rather than keeping the stored value.
        /// </summary>
        public static Recurrence CreateUpdateRecurrence(int? reccurenceId, int? reportTemplateId, bool enabled, string startDate, string endDate, string recurrenceType,
            bool mon, bool tue, bool wed, bool thu, bool fri, bool sat, bool sun, int recurrenceFactor, string executionTime, string to, string cc,
            string daily, string monthly, int monthRelativeInterval, string user, string overrideName, string reportIdName, SchedulerItemType scheduleItemType, 
            bool _internal, bool saveToNetwork, SQLSchedulerDailyFrequencyType dailyType, int? dailyInterval, ZalroniaDataContext dc)
        {
           Recurrence recurrence = null;

            // A null or zero id means "new". A non-zero id that matches no non-deleted row also
            // falls through to the insert below, so an update of a deleted recurrence silently
            // creates a fresh record instead of failing.
            if (reccurenceId != null && reccurenceId != 0)
            {
                recurrence = dc.Recurrences.Where(a => a.Deleted == false && a.Id == reccurenceId).FirstOrDefault();
            }

            if (recurrence == null)
            {
                // Created and CreatedBy are set only on insert. LastModified and LastModifiedBy
                // are set below on every call, so for a new row both pairs carry the same user.
                recurrence = new Recurrence { Created = DateTime.Now, CreatedBy = user };
                // InsertOnSubmit only queues the new row. It is written by the single
                // SubmitChanges at the end of the method, the same call that persists an update.
                dc.Recurrences.InsertOnSubmit(recurrence);
            }

            if( recurrence != null )
            {
                recurrence.LastModified = DateTime.Now;
                recurrence.LastModifiedBy = user;

                // Convert.ToDateTime parses with the current culture and throws a FormatException
                // on text it cannot read. Null or empty text clears the stored start date instead.
                if (!string.IsNullOrEmpty(startDate))
                {
                    recurrence.StartDate = Convert.ToDateTime(startDate);
                }
                else
                {
                    recurrence.StartDate = null;
                }

                if ( !string.IsNullOrEmpty(endDate) )
                {
                    recurrence.EndDate = Convert.ToDateTime(endDate);
                }
                else
                {
                    recurrence.EndDate = null;
                }

                // The enum is stored as its integer value. GetRecurrences later filters on this
                // same integer.
                recurrence.ScheduleItemTypeId = (int)scheduleItemType;
                recurrence.Name = overrideName;
                recurrence.GeneratorTemplateId = reportTemplateId;
                recurrence.ReportIdName = reportIdName;
                // Convert.ToInt16 turns the text into the stored type code, so "2" becomes 2. A
                // null string gives 0, and non-numeric text throws.
                recurrence.RecurrenceType = Convert.ToInt16(recurrenceType);
                recurrence.Monday = mon;
                recurrence.Tuesday = tue;
                recurrence.Wednesday = wed;
                recurrence.Thursday = thu;
                recurrence.Friday = fri;
                recurrence.Saturday = sat;
                recurrence.Sunday = sun;
                recurrence.RecurrenceFactor = recurrenceFactor;
                recurrence.ExecutionTime = executionTime;
                recurrence.Enabled = enabled;
                recurrence.To = to;
                recurrence.Cc = cc;
                recurrence.Internal = _internal;
                recurrence.SaveToNetwork = saveToNetwork;

                // A blank daily value stores null, which also forces DailyInterval to null two
                // steps below.
                if (!string.IsNullOrEmpty(daily))
                {
                    recurrence.DailyDay = Convert.ToInt16(daily);
                }
                else
                {
                    recurrence.DailyDay = null;
                }

                recurrence.DailyFrequencyType = (int)dailyType;
                // DailyInterval is kept only when DailyDay is exactly 1. For example, daily "1"
                // with dailyInterval 15 stores 15, while daily "3" stores null whatever interval
                // was passed.
                recurrence.DailyInterval = recurrence.DailyDay == 1 ? dailyInterval : null;

                if (!string.IsNullOrEmpty(monthly))
                {
                    recurrence.MonthlyDay = Convert.ToInt16(monthly);
                }
                else
                {
                    recurrence.MonthlyDay = null;
                }

                // The interval is stored as given and also sets the relative flag. 0 gives
                // MonthlyRelative false, and any other value, such as 4, gives true. A caller
                // therefore selects relative monthly mode only by passing a non-zero interval.
                recurrence.MonthlyRelativeInterval = monthRelativeInterval;

                if( monthRelativeInterval != 0 )
                {
                    recurrence.MonthlyRelative = true;
                }
                else
                {
                    recurrence.MonthlyRelative = false;
                }

                // This one call persists either the queued insert or the field changes on the
                // loaded row. Database errors propagate to the caller.
                dc.SubmitChanges();
            }

            return recurrence;
        }

        /// <summary>
        /// Returns defaultReportName unless the "useschedulenameasreportname" setting reads as
        /// true. CastAsBool is given false as its default, so a missing or unreadable setting keeps
        /// the default name.
        /// </summary>
        public static string GetName(int? reccurenceId, string defaultReportName, ZalroniaDataContext dc)
        {
            string retVal = defaultReportName;

            if( SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useschedulenameasreportname", dc), false))
            {
                // With the setting on, the name comes from the non-deleted recurrence with this
                // id. Null or 0 skips the lookup.
                if (reccurenceId != null && reccurenceId != 0)
                {
                    retVal = dc.Recurrences.Where(a => a.Deleted == false && a.Id == Convert.ToInt64( reccurenceId )).Select(a=>a.Name).FirstOrDefault();
                }

                // This covers a missing or deleted recurrence as well as an empty Name, so the
                // caller always gets the default rather than null or "" on this path.
                if (string.IsNullOrEmpty(retVal))
                {
                    retVal = defaultReportName;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gated by the same setting as GetName, but the recurrence is matched by ScheduleJobId.
        /// There is no fallback afterwards, so a missing row or an empty name is returned as it is.
        /// </summary>
        public static string GetNameByReportSchedulerId(int? scheduleJobId, string defaultReportName, ZalroniaDataContext dc)
        {
            string retVal = defaultReportName;

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useschedulenameasreportname", dc), false))
            {
                if (scheduleJobId != null && scheduleJobId != 0)
                {
                    // FirstOrDefault with no ordering means that if several non-deleted
                    // recurrences share one schedule job id, whichever row the database returns
                    // first supplies the name.
                    retVal = dc.Recurrences.Where(a => a.Deleted == false && a.ScheduleJobId == Convert.ToInt64( scheduleJobId )).Select(a => a.Name).FirstOrDefault();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the SaveToNetwork flag of the first non-deleted recurrence linked to the schedule
        /// job. A null or 0 id returns false without querying.
        /// </summary>
        public static bool GetSaveToNetworkFromSchedulerId(int? scheduleJobId, ZalroniaDataContext dc)
        {
            bool? retVal = false;

            if (scheduleJobId != null && scheduleJobId != 0)
            {
                retVal = dc.Recurrences.Where(a => a.Deleted == false && a.ScheduleJobId == Convert.ToInt64(scheduleJobId)).Select(a => a.SaveToNetwork).FirstOrDefault();
            }

            return retVal.Value;
        }

        /// <summary>
        /// Builds the human-readable sentence for a pattern. The switch matches "Daily", "Weekly"
        /// and "Monthly" exactly and case-sensitively. Any other type, including null, returns "".
        /// The arguments are inserted as given, with no parsing. For example, "Weekly" with factor
        /// "2" and days "Mon, Wed" gives "Occurs every 2 week(s) on Mon, Wed".
        /// </summary>
        public static string GetRecurrenceSummary( string type, string daily, string weeklyDays, string monthly, bool monthlyRelative, string relativeInterval,
            string relativeDays, string recurrenceFactorWeekly, string recurrenceFactorMonthly)
        {
            string retVal = "";

            switch (type)
            {
                case "Daily":

                    retVal = string.Format("Occurs every {0} day(s)", daily);

                    break;
                case "Weekly":

                    retVal = string.Format("Occurs every {0} week(s) on {1}", recurrenceFactorWeekly, weeklyDays);

                    break;
                case "Monthly":
                    if (monthlyRelative == false)
                    {
                        retVal = string.Format("Occurs every {0} month(s) on day {1}", recurrenceFactorMonthly, monthly);
                    }
                    else
                    {
                        // In relative mode the interval and day texts come first. For example,
                        // "first", "Monday" and "3" give "Occurs every first Monday, every 3
                        // month(s)". Only recurrenceFactorMonthly is used for the month count
                        // here.
                        retVal = string.Format("Occurs every {0} {1}, every {2} month(s)", relativeInterval, relativeDays, recurrenceFactorMonthly);
                    }

                    break;
            }

            return retVal;
        }

        
        /// <summary>
        /// Lists the non-deleted recurrences of one item type for a report. A positive reportId
        /// matches on GeneratorTemplateId. A null, zero or negative reportId matches on
        /// ReportIdName instead, so the two keys are never combined. ToList runs the query before
        /// returning. Both RecurrenceFactorWeekly and RecurrenceFactorMonthly are filled from the
        /// one RecurrenceFactor column.
        /// </summary>
        public static List<RecurrenceObject> GetRecurrences(SchedulerItemType reportType, int? reportId, string reportIdName, ZalroniaDataContext dc)
        {
            return dc.Recurrences
                .Where(a => a.Deleted == false &&  a.ScheduleItemTypeId == (int)reportType  &&
                    ((reportId != null && reportId > 0) ? (a.GeneratorTemplateId == reportId) : (a.ReportIdName == reportIdName)  ) )
                .Select(a => new RecurrenceObject
                {
                    Id = a.Id,
                    Name = a.Name,
                    Enabled = a.Enabled,
                    RecurrencePattern = a.RecurrenceType,
                    Monday = a.Monday,
                    Tuesday = a.Tuesday,
                    Wednesday = a.Wednesday,
                    Thursday = a.Thursday,
                    Friday = a.Friday,
                    Saturday = a.Saturday,
                    Sunday = a.Sunday,
                    RecurrenceFactorWeekly = a.RecurrenceFactor,
                    RecurrenceFactorMonthly = a.RecurrenceFactor,
                    DailyDay = a.DailyDay,
                    MonthlyDay = a.MonthlyDay,
                    StartDate = a.StartDate,
                    EndDate = a.EndDate,
                    ExecutionTime = a.ExecutionTime,
                    CustomStartDate = a.TimespanPeriodCustomFrom,
                    CustomEndDate = a.TimespanPeriodCustomTo,
                    To = a.To,
                    Cc = a.Cc,
                    RelativeIntervalValue = a.MonthlyRelativeInterval,
                    RelativeDayValue = a.MonthlyRelative,
                    TimeSpanValue = a.TimespanPeriod,
                    ExportFormat = a.FileFormat,
                    SaveToNetwork = a.SaveToNetwork,
                    DailyInterval = a.DailyInterval
                }).ToList();
        }

        /// <summary>
        /// Creates any jobs that are missing in the window from tomorrow through offsetDays ahead,
        /// for the weekdays flagged in days. days is indexed by DayOfWeek number (0 Sunday to 6
        /// Saturday) and must hold at least seven entries. For example, on a Monday with offsetDays
        /// 3 the window is Tuesday to Thursday, and a true days[3] creates Thursday's job unless
        /// one already exists.
        /// </summary>
        public static List<RecurrenceSkipJob> CheckOffsetInitalDays(long orderId, string type, int offsetDays, List<bool> days, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            DateTime tempDate = DateTime.Now;
            List<DayOfWeek> withinRangeDays = new List<DayOfWeek>();

            // The loop starts from tomorrow. Zero or negative offsetDays leaves the list empty, so
            // the count test below (0 < 0) fails and nothing is created. With offsetDays above 7,
            // weekdays repeat in the list.
            for (int i = 0; i < offsetDays; i++)
            {
                tempDate = tempDate.AddDays(1);
                withinRangeDays.Add(tempDate.DayOfWeek);
            }

            // The query bounds use DateTime.Now.Date, so the window covers whole days. Only jobs
            // created by "Recurrence" or by a user starting with "AUTO" count. The dates are
            // reduced to .Date so they compare with the scanned dates in CheckOffsetIsDayInRange.
            var JobDatesOfExistingReccurnceJobsCreatedForOrder = dc.SkipJobs.Where(a => a.OrderId == orderId && a.Deleted == false && (a.Date.HasValue && a.Date >= DateTime.Now.Date.AddDays(1) && a.Date <= DateTime.Now.Date.AddDays(offsetDays))
                && (a.CreatedBy.StartsWith("AUTO") || a.CreatedBy == "Recurrence")).Select(a => a.Date.Value.Date).ToList();

            var retVal = new List<RecurrenceSkipJob>();

            // Generation runs only when fewer existing job dates are found than days in the
            // window. With offsetDays 3, two existing jobs pass (2 < 3) and three stop it. Two
            // jobs on one day add two entries, which counts toward the total even though a date is
            // left empty.
            if (JobDatesOfExistingReccurnceJobsCreatedForOrder.Count < withinRangeDays.Count)
            {
                // Casting i to DayOfWeek lines up with the days indexing, because DayOfWeek.Sunday
                // is 0.
                for (int i = 0; i < 7; i++)
                {
                    if (days[i])
                    {
                        // Each flagged weekday contributes the jobs created for its one date. A
                        // weekday outside the window contributes none.
                        retVal.AddRange(
                         CheckOffsetIsDayInRange(orderId, type, withinRangeDays, DateTime.Now, (DayOfWeek)i, JobDatesOfExistingReccurnceJobsCreatedForOrder, user, dc, dcImage, mc)
                        );
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// For a weekday inside the window, finds the date with that weekday among the seven days
        /// after currentDay. It creates jobs for that date unless a listed job date matches. A
        /// weekday occurs exactly once in 7 days, so there is at most one date per call.
        /// </summary>
        public static List<RecurrenceSkipJob> CheckOffsetIsDayInRange(long orderId, string type, List<DayOfWeek> withinRangeDays, DateTime currentDay, DayOfWeek dayOfWeek, List<DateTime> JobDatesOfExistingReccurnceJobsCreatedForOrder, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Collects the jobs CreateSkipJob returns for the matching date. The list stays empty
            // when the weekday is outside the window or its date already has a job.
            List<RecurrenceSkipJob> recurrenceJobsToProcess = new List<RecurrenceSkipJob>();

            if (withinRangeDays.Contains(dayOfWeek))
            {
                for (int i = 1; i <= 7; i++)
                {
                    // The scan starts the day after currentDay, so the date chosen lies in the
                    // window. _d keeps currentDay's time of day, which is why
                    // the comparison uses .Date.
                    DateTime _d = currentDay.AddDays(i);

                    // The comparison uses .Date because the listed job dates were reduced to dates
                    // in the query.
                    if (_d.DayOfWeek == dayOfWeek && !JobDatesOfExistingReccurnceJobsCreatedForOrder.Contains(_d.Date))
                    {
                        // DateTime.Now is passed as created and _d as forDate, so the due date is
                        // _d itself and the recurrence's DayOffset is not added a second time.
                        recurrenceJobsToProcess.AddRange(
                            CreateSkipJob(orderId, type, DateTime.Now, _d, user, dc, dcImage, mc)
                            );
                    }
                }
            }

            return recurrenceJobsToProcess;
        }

        /// <summary>
        /// Creates jobs for one due date from the order's recurrence and returns one entry for each
        /// job that was created. The result is empty when type is blank, the order or account is
        /// missing, the account is on stop or inactive, the order is closed or deleted, there is no
        /// recurrence, or the recurrence is disabled. When forDate is null, the due date is created
        /// plus the recurrence's DayOffset.
        /// </summary>
        public static List<RecurrenceSkipJob> CreateSkipJob(long orderId, string type, DateTime created, DateTime? forDate, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            int numberOfMonths = 100;
            List<RecurrenceSkipJob> retVal = new List<RecurrenceSkipJob>();

            if (!String.IsNullOrEmpty(type))
            {
                var companyInfo = SettingsHelper.LoadCompanyInfo(dc);
                var order = dc.SkipOrders.Where(a => a.Id == orderId).FirstOrDefault();

                // Every check must hold before anything is written. Active is compared with ==
                // true, so a null Active also blocks creation.
                if (order != null && order.Account != null && !order.Account.OnStop && order.Account.Active == true && order.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                {
                    if (order.Recurrence != null)
                    {
                        if ((order.Deleted == false && order.Recurrence.Enabled == true))
                        {
                            // Each iteration recomputes the same price, VAT and due date, so a
                            // RecurrenceMultiplier of 3 creates three identical jobs for one date.
                            // A multiplier of 0 or less creates none.
                            for (int i = 1; i <= order.Recurrence.RecurrenceMultiplier; i++)
                            {
                                RecurrenceSkipJob recurrenceSkipJob = new RecurrenceSkipJob();

                                int typeid = (int)SkipJobHelper.GetJobTypeFromShortCode(type);
                                // DayOffset defaults to 1 when unset. It only affects the due date
                                // and VAT date when forDate is null.
                                int offSetDays = order.Recurrence.DayOffset.HasValue ? order.Recurrence.DayOffset.Value : 1;

                                decimal vatPrice = 0;
                                decimal? vatValue = new decimal?(vatPrice);
                                decimal? orderPrice = SkipJobHelper.GetJobPriceFromOrder(typeid, order);

                                // The VAT code is taken from the delivery address first, then from
                                // the order's product, and otherwise falls back to the literal
                                // "1". For example, an address without a code and a product with
                                // code "X" gives "X".
                                string vatcode = order.Address.VATCode != null ? order.Address.VATCode.Code : order.Product != null ? order.Product.VATCode != null ? order.Product.VATCode.Code : "1" : "1";

                                // The rate is looked up for the due date, computed the same way as
                                // dateDue below, so a rate change takes effect from the job's date
                                // rather than today's.
                                decimal? vatRate = FinanceHelper.GetVatRate(null, vatcode, forDate != null ? forDate.Value : created.AddDays(offSetDays), dc);

                                if (vatRate > 0)
                                {
                                    // The VAT is the price divided by numberOfMonths (100) and
                                    // multiplied by the rate. For example, price 150 and rate 20
                                    // give 1.5 × 20 = 30.00. Math.Round on a decimal rounds half
                                    // to even, so 2.345 becomes 2.34. A null or non-positive rate
                                    // leaves the VAT at 0.
                                    vatValue = (orderPrice / numberOfMonths) * vatRate;
                                    vatValue = Convert.ToDecimal(Math.Round(Convert.ToDecimal(vatValue), 2));
                                }

                                // These null checks come after the VAT step. With a null price and
                                // a positive rate, the VAT computes to null, and both values reset
                                // to 0 here before the surcharges are added.
                                if (orderPrice == null)
                                {
                                    orderPrice = 0;
                                }

                                if (vatValue == null)
                                {
                                    vatValue = 0;
                                }

                                List<SkipJobHelper.ExtraChargeItem> retChargingItems = new List<SkipJobHelper.ExtraChargeItem>();
                                //attach extra surcharges to price
                                foreach (var orderCharge in order.SkipOrderCharges.Where(a => a.Deleted == false && a.UseOnRecurrenceJobCreation == true))
                                {
                                    retChargingItems.Add(new SkipJobHelper.ExtraChargeItem { OrderItemId = Convert.ToInt32(orderCharge.Id) });

                                    if (orderCharge.Total != null)
                                    {
                                        // A charge with a null Total leaves the net price
                                        // unchanged but is still listed as an extra charge above.
                                        orderPrice = orderPrice + orderCharge.Total;
                                    }

                                    // The charge's VAT code comes from VATCodeHelper using the
                                    // address and the charge's own product. Its rate is taken at
                                    // today's date, not at the job's due date as the order rate
                                    // is.
                                    var chargeVatCode = VATCodeHelper.VatCodeExemptChecker(order.Address, orderCharge.Product,null);
                                    decimal? chargeVatRate = FinanceHelper.GetVatRate(null, chargeVatCode, DateTime.Now.Date, dc);
                                    decimal? chargeCalculatedRate = decimal.Zero;

                                    if (chargeVatRate > 0)
                                    {
                                        // The charge VAT uses the same arithmetic as the order
                                        // VAT. For example, Total 50 and rate 20 give 0.5 × 20 =
                                        // 10.00, which is added to the running VAT.
                                        chargeCalculatedRate = orderCharge.Total / numberOfMonths;
                                        chargeCalculatedRate = Convert.ToDecimal(Math.Round(Convert.ToDecimal(chargeCalculatedRate * chargeVatRate), 2));
                                        vatValue = vatValue + chargeCalculatedRate;
                                    }
                                }

                                // jobCreatedDate is only used in the result message.
                                DateTime? jobCreatedDate = created;
                                // dateDue is a culture-formatted short date string. It is parsed
                                // back with Convert.ToDateTime for the start-date check and the
                                // vehicle schedule lookup, and that round trip relies on the same
                                // culture for formatting and parsing.
                                string dateDue = forDate != null ? forDate.Value.ToShortDateString() : created.AddDays(offSetDays).ToShortDateString();

                                // A due date before the recurrence's StartDate skips the job
                                // silently. For example, StartDate on the 10th and a due date on
                                // the 8th create nothing and add no result entry. A null StartDate
                                // allows any date.
                                if (order.Recurrence.StartDate == null || (order.Recurrence.StartDate != null && Convert.ToDateTime(dateDue).Date >= order.Recurrence.StartDate.Value.Date))
                                {
                                    // Only CashSale == true selects cash. False or null bills to
                                    // the account.
                                    PaymentMethodType paymentType = order.CashSale == true ? PaymentMethodType.Cash : PaymentMethodType.Account;

                                    // Combined example: price 150 with one 50 charge gives net
                                    // 200, and VAT of 30 + 10 gives 40, so PayTotal is 240. The
                                    // status id is 0, OrderedBy is "Recurrence", and every
                                    // optional behaviour flag is false.
                                    SkipJobHelper.CreateUpdateJobParams skipJobParams = new SkipJobHelper.CreateUpdateJobParams
                                    {
                                        PaymentType = paymentType,
                                        OrderId = order.Id,
                                        TypeId = typeid,
                                        StatusTypeId = 0,
                                        DateDue = dateDue,
                                        TimeType = order.TimeType,
                                        Time = order.Time,
                                        TimeSlotId = order.TimeSlotId,
                                        ShortNotes = order.ShortNotes,
                                        Notes = order.Notes,
                                        PrivateNotes = order.NotesPrivate,
                                        CustomerOrderNo = order.CustOrderNo,
                                        OrderedBy = "Recurrence",
                                        SiteContact = order.ContactName,
                                        SiteMobile = order.ContactTel,
                                        ExtraCharges = retChargingItems,
                                        PayNet = orderPrice,
                                        PayVat = vatValue,
                                        PayTotal = orderPrice + vatValue,
                                        IsProductExchange = false,
                                        IsUsingProductExchangePrices = false,
                                        WebPortalEnabled = false,
                                        IsProductExchangePriceChoice = false,
                                        SendMailOnJobCreated = false,
                                        AllowOrderNoJobChange = false,
                                        CreateOrderProductComponents = false

                                    };

                                    // A null id means no job was made, so nothing is recorded for
                                    // this iteration and the loop moves on.
                                    long? skipId = SkipJobHelper.CreateUpdateJobBase(skipJobParams, user, dc, dcImage, false);

                                    if (skipId != null)
                                    {
                                        recurrenceSkipJob.JobId = skipId.Value;
                                        // The ticket number is read back after creation, so it
                                        // reflects what CreateUpdateJobBase assigned.
                                        recurrenceSkipJob.TicketNo = SkipJobHelper.GetTicketNoFromJobId(skipId, dc);

                                        //allocate auto-allocatable skips
                                        if (order.RecurrenceScheduleVehicleId != null)
                                        {
                                            // Auto-assignment needs the vehicle to exist and to
                                            // have a schedule on the due date. If either is
                                            // missing, the job stays unassigned and nothing is
                                            // logged.
                                            var vehicle = VehicleHelper.GetVehicleFromId(order.RecurrenceScheduleVehicleId.Value, dc);

                                            if (vehicle != null)
                                            {
                                                var vehichleSchedule = VehicleScheduleHelper.GetVehicleScheduleForVehicleAndDate(order.RecurrenceScheduleVehicleId.Value, Convert.ToDateTime(dateDue), dc);

                                                if (vehichleSchedule != null)
                                                {
                                                    // The Assigned, IsMobile and IsTracking flags of the
                                                    // result decide the follow-up steps. A successful
                                                    // assignment is logged, and the job is sent to the
                                                    // mobile or tracking system only when it was
                                                    // assigned.
                                                    var result = SkipJobHelper.AssignJobToVehicleRecurrence(skipId.Value, vehichleSchedule.Id, order.TipOutletId, user, "", dc);

                                                    if (result.Assigned == true)
                                                    {
                                                        LoggedDataHelper.Log(LogAction.ADDED, String.Format("Skip Job Id: {0} auto scheduled {1} - {2}", recurrenceSkipJob.TicketNo, vehicle.Registration, dateDue), order.AccountId, order.AddressId, skipId.ToString(), LogType.SKIP_JOB, dc, true);
                                                    }

                                                    if (result.IsMobile == true && result.Assigned == true)
                                                    {
                                                        FenbeNia.External.ExternalSkipHelper.SendJob(skipId.Value, user, dc, mc);
                                                    }

                                                    if (result.IsTracking == true && result.Assigned == true)
                                                    {
                                                        FenbeNia.External.ExternalTrackingHelper.SendJob(skipId.Value, user, dc);
                                                    }

                                                    // This message is logged whenever it is non-empty,
                                                    // whatever Assigned says.
                                                    if (!string.IsNullOrEmpty(result.Message))
                                                    {
                                                        LoggedDataHelper.Log(LogAction.CHANGED, String.Format("{0} failed to auto schedule {1} - {2}, message: {3}", recurrenceSkipJob.TicketNo, vehicle.Registration, dateDue, result.Message), order.AccountId, order.AddressId, skipId.ToString(), LogType.SKIP_JOB, dc, true);
                                                    }
                                                }
                                            }
                                        }
                                        
                                        // The message records the ticket, due date, order numbers,
                                        // tonnage charge, offset, creation time, the connection's
                                        // database name and the recurrence id, so the caller can
                                        // trace which database produced the job.
                                        recurrenceSkipJob.Message = string.Format("Skip Job Recurrence Created {0} for {1}, custOrderNo {2}, orderNo {3}, tonnSurcharge {4}, dayOffset {5}, jobCreatedDate {6}, dbconn {7}, recId {8}",
                                            recurrenceSkipJob.TicketNo, dateDue, order.CustOrderNo, order.OrderNo, order.TonnageChargeValue, order.Recurrence.DayOffset, jobCreatedDate, dc.Connection.Database, order.RecurrenceId);

                                        // Only jobs that were actually created reach the result.
                                        // Skipped or failed iterations leave no entry.
                                        retVal.Add(recurrenceSkipJob);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the non-deleted recurrence with this id, or null for a null or zero id or when
        /// no such row exists.
        /// </summary>
        public static Recurrence GetRecurrenceFromId( int? RecurrenceId, ZalroniaDataContext dc )
        {
            Recurrence recurrence = null;

            //get recurrence using the jobs recurrence id
            if (RecurrenceId != null && RecurrenceId != 0)
            {
                recurrence = dc.Recurrences.Where(a => a.Deleted == false && a.Id == RecurrenceId).FirstOrDefault();
            }

            return recurrence;
        }

        /// <summary>
        /// Identifies a calendar day by year and day-of-year. GetRecurrenceOverview compares these
        /// two numbers to mark booked days.
        /// </summary>
        public class DayWithJob{
            public int Year { get; set; }
            public int DayOfYearNo { get; set; }
        }

        /// <summary>
        /// The result of GetRecurrenceOverview. The constructor creates DayInfoList, so it is never
        /// null on a new instance. GetRecurrenceOverview fills only DayInfoList and leaves the text
        /// fields unset.
        /// </summary>
        public class RecurrenceOverview
        {
            public RecurrenceOverview()
            {
                DayInfoList = new List<DayInfo>();
            }

            public string AccountName { get; set; }
            public string AddressName { get; set; }
            public string ProductDescription { get; set; }
            public string WasteDescription { get; set; }
            public string Location { get; set; }
            public string Outlet { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }

            public List<DayInfo> DayInfoList { get; set; }
        }

        public class ContractItemWeekNo
        {
            public int? ContractItemId { get; set; }
            public int WeekNo { get; set; }
        }

        /// <summary>
        /// Filters shared by GetJobsCreatedViaRecurrence and GetOrderRecurrences. Null AccountId,
        /// AddressId, FromDate and ToDate switch their filters off, and the date bounds are
        /// inclusive. The two URLs are prefixes to which "?orderId=" and the order id are appended.
        /// </summary>
        public class RecurrenceSearchParams
        {
            public bool ShowOnlyEnabled { get; set; }
            public bool ShowClosedOrders { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string FreeText { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public bool SearchActive { get; set; }
            public bool SearchCancelled { get; set; }
            public int DateType { get; set; }
            public string SkipInputScreenUrl { get; set; }
            public string MaterialInputScreenUrl { get; set; }
        }

        /// <summary>
        /// One calendar cell. XmlSerializer writes only public read/write properties, so the
        /// computed members derived from Date are not serialized, and only Date, Day, Status and
        /// Buffer are.
        /// </summary>
        [XmlType(Namespace = "RecurrenceDayInfo")]
        public class DayInfo
        {
            public DateTime Date { get; set; }
            /// <summary>
            /// In the custom format "/" is replaced by the current culture's date separator, so the
            /// separator can vary by culture.
            /// </summary>
            public string DateStr { get { return string.Format("{0:dd/MM/yyyy}", Date); } }

            public string Day { get; set; }
            /// <summary>
            /// Sunday is 0 and Saturday is 6, the same numbering GetRecurrenceOverview uses to
            /// count buffer cells.
            /// </summary>
            public int DayOfWeekNo { get { return Convert.ToInt32(Date.DayOfWeek); } }
            public int DayOfMonthNo { get { return Convert.ToInt32(Date.Day); } }
            public int MonthNo { get { return Date.Month; } }
            public string MonthName { get { return Date.NameOfMonth(); } }
            public ScheduleStatus Status { get; set; }
            /// <summary>
            /// True for the padding cells placed before the first of a month.
            /// </summary>
            public bool Buffer { get; set; }

            public string Info
            {
                get
                {
                    StringBuilder buffer = new StringBuilder();
                    return buffer.ToString();
                }
            }
        }

        /// <summary>
        /// A weekday choice with its bit value. Summing the Value of the selected days gives a day
        /// mask, as CalculateDaysWithOffset does.
        /// </summary>
        public class RecurrenceDay
        {
            public DayOfWeek DayOfWeek { get; set; }
            public bool Selected { get; set; }
            /// <summary>
            /// Each weekday gets its own power of two, with Sunday as the lowest bit (1) and
            /// Saturday as the highest (64). For example, Monday and Friday together give 2 + 32 =
            /// 34.
            /// </summary>
            public int Value
            {
                get
                {
                    switch (DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            return 2;
                        case DayOfWeek.Tuesday:
                            return 4;
                        case DayOfWeek.Wednesday:
                            return 8;
                        case DayOfWeek.Thursday:
                            return 16;
                        case DayOfWeek.Friday:
                            return 32;
                        case DayOfWeek.Saturday:
                            return 64;
                        case DayOfWeek.Sunday:
                            return 1;
                        default:
                            return 0;
                    }
                }
            }
        }

        /// <summary>
        /// The input to GetRecurrenceOverview. Year picks the calendar year to lay out, and
        /// RecurrenceId picks the recurrence.
        /// </summary>
        public class RecurrenceArguments
        {
            public int Year { get; set; }
            public int? RecurrenceId { get; set; }
        }
        /// <summary>
        /// One job made by CreateSkipJob: its id, its ticket number and a message describing how it
        /// was created.
        /// </summary>
        public class RecurrenceSkipJob
        {
            public long JobId { get; set; }
            public string TicketNo { get; set; }

            public string Message { get; set; }
        }

        /// <summary>
        /// A flat view of a recurrence row for GetRecurrences. Several names differ from the
        /// columns: RecurrencePattern comes from RecurrenceType, RelativeDayValue from
        /// MonthlyRelative, TimeSpanValue from TimespanPeriod, ExportFormat from FileFormat, and
        /// the custom dates from TimespanPeriodCustomFrom and TimespanPeriodCustomTo.
        /// </summary>
        public class RecurrenceObject
        {
            public int? Id {get;set;}
            public string Name {get;set;}
            public bool Enabled {get;set;}
            public int? RecurrencePattern {get;set;}
            public bool Monday {get;set;}
            public bool Tuesday {get;set;}
            public bool Wednesday {get;set;}
            public bool Thursday {get;set;}
            public bool Friday {get;set;}
            public bool Saturday {get;set;}
            public bool Sunday {get;set;}
            public int? RecurrenceFactorWeekly {get;set;}
            public int? RecurrenceFactorMonthly {get;set;}
            public int? DailyDay {get;set;}
            public int? MonthlyDay {get;set;}
            public DateTime? StartDate {get;set;}
            public DateTime? EndDate {get;set;}
            public string ExecutionTime {get;set;}
            public int? TimeSpanValue {get;set;}
            public int? CustomStartDate {get;set;}
            public int? CustomEndDate {get;set;}
            public string To {get;set;}
            public string Cc {get;set;}
            public int? RelativeIntervalValue {get;set;}
            public bool? RelativeDayValue {get;set;}
            public int? ExportFormat {get;set;}
            public bool SaveToNetwork {get;set;}
            public int? DailyInterval { get; set; }
        }

        /// <summary>
        /// One row of GetJobsCreatedViaRecurrence, filled from either a skip job or a material job.
        /// Type tells which.
        /// </summary>
        public class RecurrenceJobOut
        {
            public long Id { get; set; }
            public string Type { get; set; }
            public string TicketNo { get; set; }
            public string OrderNo { get; set; }
            public string OrderNoUrl { get; set; }
            public DateTime? Created { get; set; }
            public string CreatedBy { get; set; }
            public DateTime? Delivery { get; set; }
            public int? AccountId { get; set; }
            public string AccountCode { get; set; }
            public int? AddressId { get; set; }
            private string _deliveryName { get; set; }
            /// <summary>
            /// Falls back to DeliveryLine1 when no delivery name was set or the name is empty.
            /// </summary>
            public string DeliveryName
            {
                get
                {
                    if (!string.IsNullOrEmpty(_deliveryName))
                    {
                        return _deliveryName;
                    }
                    else
                    {
                        return DeliveryLine1;
                    }
                }
                set
                {
                    _deliveryName = value;
                }
            }

            public string DeliveryLine1 { get; set; }
            public string Product { get; set; }
            public string Status { get; set; }
            public string JobStatusColor { get; set; }
        }

        /// <summary>
        /// One row of GetOrderRecurrences. MonthlyRelative is given as "Yes" or "No", and
        /// HasMultipleItems as "block" or "none".
        /// </summary>
        public class OrderRecurrenceOut
        {
            public string Type { get; set; }
            public long OrderId { get; set; }
            public string OrderNo { get; set; }
            public string OrderNoUrl { get; set; }
            public int OrderStatus { get; set; }
            public int? AccountId { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public int? AddressId { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string Product { get; set; }
            public string HasMultipleItems { get; set; }
            public int? RecurrenceId { get; set; }
            public bool Enabled { get; set; }
            public DateTime? StartDate { get; set; }
            public DateTime? GenerationStartDate { get; set; }
            public int? DayOffset { get; set; }
            public long? ScheduleJobId { get; set; }
            public int? DailyDay { get; set; }
            public int? MonthlyDay { get; set; }
            public string MonthlyRelative { get; set; }
            public int? MonthlyRelativeInterval { get; set; }
        }

        /// <summary>
        /// Builds one year's calendar for a recurrence in two passes. The first expands the
        /// recurrence from its StartDate up to the day before its EndDate into a list of booked
        /// days. The second walks 1 January to 31 December, adding buffer cells before each month
        /// and marking booked days. StartDate must be set, because its Value is read.
        /// </summary>
        public static RecurrenceOverview GetRecurrenceOverview(RecurrenceArguments args, ZalroniaDataContext dc)
        {
            RecurrenceOverview overView = new RecurrenceOverview();

            // The year boundaries are parsed from text with Convert.ToDateTime. The second pass
            // runs from the first boundary up to, but not including, the second.
            DateTime FirstOfYear = Convert.ToDateTime(string.Format("1 Jan {0}", args.Year));
            DateTime FirstOfYearNextYear = Convert.ToDateTime(string.Format("1 Jan {0}", args.Year + 1));

            DateTime IncrementDate = FirstOfYear;

            // The lookup uses the id alone. If no row is found, the method returns an overview
            // with an empty DayInfoList.
            var recurrence = dc.Recurrences.Where(x => x.Id == args.RecurrenceId).FirstOrDefault();
            
            if (recurrence!= null)
            {
                // Without an EndDate, the expansion runs to the end of the requested year. Dates
                // that fall outside that year are still collected but never match a cell.
                var EndDate = recurrence.EndDate != null ? recurrence.EndDate.GetValueOrDefault() : FirstOfYearNextYear;

                var DaysWithJobsOfTheYear = new List<DayWithJob>();

                // Example: StartDate 1 Mar and EndDate 1 Apr give 30 days, so i runs from 0 to 30
                // and covers 1 Mar to 31 Mar. If StartDate carries a time of day, TotalDays is
                // fractional and the last step is cut off at the whole day.
                var diffDays = (EndDate.AddDays(-1) - recurrence.StartDate.Value).TotalDays;

                // RecurrenceFactor, defaulting to 1, is the step in weeks or months that the
                // weekly and monthly branches use as their modulus.
                var OffsetDays = recurrence.RecurrenceFactor != null ? recurrence.RecurrenceFactor.GetValueOrDefault() : 1;

                switch (recurrence.RecurrenceType)
                {
                    case (int)RecurrenceType.DAILY:
                        {
                            // The loop steps by this many days: 3 from 1 Mar gives 1, 4 and 7 Mar.
                            // A stored value below 1 steps by 1.
                            int dailyJobIntervalsDays = recurrence.DailyDay != null ? recurrence.DailyDay.GetValueOrDefault() : 1;

                            for (int i = 0; i <= diffDays; i += Math.Max(1, dailyJobIntervalsDays))
                            {
                                var tempDate = recurrence.StartDate.Value.AddDays(i);

                                DaysWithJobsOfTheYear.Add(new DayWithJob
                                {
                                    Year = tempDate.Year,
                                    DayOfYearNo = tempDate.DayOfYear
                                });
                            }

                            break;
                        }
                    case (int)RecurrenceType.WEEKLY:
                        {
                            // WeekNo is an extension method. The branch counts the week changes it
                            // reports from the start week.
                            var startWeekNo = recurrence.StartDate.Value.WeekNo();
                            var consumedWeeks = 0;

                            for (int i = 0; i <= diffDays; i++)
                            {
                                var tempDate = recurrence.StartDate.Value.AddDays(i);
                                var tempDayOfweek = Convert.ToInt32(tempDate.DayOfWeek);

                                // consumedWeeks rises once each time the week number changes.
                                // While the start week is 52 or 53, the change is accepted only on
                                // a Monday.
                                if (startWeekNo != tempDate.WeekNo())
                                {
                                    //52 and 53 are the indexes for December
                                    if ((startWeekNo == 52 || startWeekNo == 53) && tempDate.DayOfWeek == DayOfWeek.Monday || (startWeekNo != 52 && startWeekNo != 53))
                                    {
                                        consumedWeeks = consumedWeeks + 1;
                                        startWeekNo = tempDate.WeekNo();
                                    }
                                }

                                //do calculations with the added consumedweeks over the whole time period, then check if the month/day both equal to reach 2 criterias
                                if ((consumedWeeks % OffsetDays == 0) && startWeekNo == tempDate.WeekNo())
                                {
                                    //if the day in which the test is being evaluated has the same value as the chosen recurrence pattern, add it to the log of days for the year
                                    if ((tempDayOfweek == (int)DayOfWeek.Sunday && recurrence.Sunday) || (tempDayOfweek == (int)DayOfWeek.Monday && recurrence.Monday) || (tempDayOfweek == (int)DayOfWeek.Tuesday && recurrence.Tuesday) || (tempDayOfweek == (int)DayOfWeek.Wednesday && recurrence.Wednesday) || (tempDayOfweek == (int)DayOfWeek.Thursday && recurrence.Thursday) || (tempDayOfweek == (int)DayOfWeek.Friday && recurrence.Friday) || (tempDayOfweek == (int)DayOfWeek.Saturday && recurrence.Saturday))
                                    {
                                        DaysWithJobsOfTheYear.Add(new DayWithJob
                                        {
                                            Year = tempDate.Year,
                                            DayOfYearNo = tempDate.DayOfYear
                                        });
                                    }
                                }
                            }
                                                         
                            break;
                        }
                    case (int)RecurrenceType.MONTHLY:
                    case (int)RecurrenceType.MONTHLY_RELATIVE:
                        {
                            // MonthlyDay is the day of the month in absolute mode and the weekday
                            // code in relative mode. Both it and MonthlyRelativeInterval default
                            // to 1 when unset.
                            int monthlyIntervalDay = recurrence.MonthlyDay != null ? recurrence.MonthlyDay.GetValueOrDefault() : 1;
                            int relativeInterval = recurrence.MonthlyRelativeInterval != null ? recurrence.MonthlyRelativeInterval.GetValueOrDefault() : 1;

                            // A null MonthlyRelative counts as absolute mode.
                            bool absoluteMonth = (!recurrence.MonthlyRelative).GetValueOrDefault();

                            int? currentMonthLogged = recurrence.StartDate.Value.Month;

                            // The count starts at the factor, so the start month passes the
                            // modulus test. With a factor of 3 and a March start, the counts for
                            // March to June are 3, 4, 5 and 6, so March, June and September are
                            // booked.
                            var monthsConsumed = OffsetDays;

                            for (int i = 0; i <= diffDays; i++)
                            {
                                // Like the daily and weekly scans, this one starts on StartDate
                                // and ends the day before EndDate.
                                var tempDate = recurrence.StartDate.Value.AddDays(i);

                                if (currentMonthLogged != tempDate.Month)
                                {
                                    // Both modes advance the month count, so the factor picks
                                    // the months and the day rule picks the day.
                                    monthsConsumed = monthsConsumed + 1;

                                    currentMonthLogged = tempDate.Month;
                                }

                                //do calculations with the added consumedweeks over the whole time period, then check if the month/day both equal to reach 2 criterias
                                if ((monthsConsumed % OffsetDays == 0) && currentMonthLogged == tempDate.Month)
                                {
                                    //if the day in which the test is being evaluated has the same value as the chosen recurrence pattern, add it to the log of days for the year
                                    if (absoluteMonth == true)
                                    {
                                        // Absolute mode books the day whose number equals
                                        // MonthlyDay. For example, 31 finds no day in a 30-day
                                        // month, so that month gets no booking.
                                        if (tempDate.Day == monthlyIntervalDay)
                                        {
                                            DaysWithJobsOfTheYear.Add(new DayWithJob
                                            {
                                                Year = tempDate.Year,
                                                DayOfYearNo = tempDate.DayOfYear
                                            });
                                        }
                                    }
                                    else
                                    {
                                        //Day special case
                                        if (monthlyIntervalDay == 8)
                                        {
                                            // When MonthlyDay is 8, the relative interval picks
                                            // the first, second, third, fourth or last day of the month.
                                            if (tempDate.Day == (relativeInterval == 16 ? DateTime.DaysInMonth(tempDate.Year, tempDate.Month) : relativeInterval == 8 ? 4 : relativeInterval == 4 ? 3 : relativeInterval))
                                            {
                                                DaysWithJobsOfTheYear.Add(new DayWithJob
                                                {
                                                    Year = tempDate.Year,
                                                    DayOfYearNo = tempDate.DayOfYear
                                                });
                                            }

                                        }
                                        else
                                        {
                                            //7-X day - 1, since x days goes up to 7, also subtract one since I start the day of the week index from 1, and not 0.

                                            if (relativeInterval == 1) //first interval
                                            {
                                                // move the date to first day of week 
                                                DateTime firstOfWeek = DateHelper.FirstDayOfWeekInMonth(tempDate.Year, tempDate.Month, (DayOfWeek)(monthlyIntervalDay - 1));

                                                // MonthlyDay minus one becomes the DayOfWeek, so 1
                                                // is Sunday and 7 is Saturday. For example,
                                                // MonthlyDay 2 with interval 1 books the month's
                                                // first Monday. The helper's result is compared with
                                                // tempDate as a full DateTime.
                                                if (firstOfWeek == tempDate)
                                                {
                                                    DaysWithJobsOfTheYear.Add(new DayWithJob
                                                    {
                                                        Year = tempDate.Year,
                                                        DayOfYearNo = tempDate.DayOfYear
                                                    });
                                                }
                                            }
                                            else if (relativeInterval == 2)//second interval
                                            {
                                                // move the date to second day of week 
                                                DateTime xthOfWeek = DateHelper.XthDayOfWeekInMonth(tempDate.Year, tempDate.Month, (DayOfWeek)(monthlyIntervalDay - 1), 2);

                                                // Interval 2 books the second occurrence of the
                                                // weekday. For example, MonthlyDay 4 gives the
                                                // second Wednesday.
                                                if (xthOfWeek == tempDate)
                                                {
                                                    DaysWithJobsOfTheYear.Add(new DayWithJob
                                                    {
                                                        Year = tempDate.Year,
                                                        DayOfYearNo = tempDate.DayOfYear
                                                    });
                                                }
                                            }
                                            else if (relativeInterval == 4)//third interval
                                            {
                                                // move the date to third day of week 
                                                DateTime xthOfWeek = DateHelper.XthDayOfWeekInMonth(tempDate.Year, tempDate.Month, (DayOfWeek)(monthlyIntervalDay - 1), 3);

                                                // Interval 4 books the third occurrence. For
                                                // example, MonthlyDay 6 gives the third Friday.
                                                if (xthOfWeek == tempDate)
                                                {
                                                    DaysWithJobsOfTheYear.Add(new DayWithJob
                                                    {
                                                        Year = tempDate.Year,
                                                        DayOfYearNo = tempDate.DayOfYear
                                                    });
                                                }
                                            }
                                            else if (relativeInterval == 8)//fourth interval
                                            {
                                                // move the date to fourth day of week 
                                                DateTime xthOfWeek = DateHelper.XthDayOfWeekInMonth(tempDate.Year, tempDate.Month, (DayOfWeek)(monthlyIntervalDay - 1), 4);

                                                // Interval 8 books the fourth occurrence of the
                                                // weekday in the month.
                                                if (xthOfWeek == tempDate)
                                                {
                                                    DaysWithJobsOfTheYear.Add(new DayWithJob
                                                    {
                                                        Year = tempDate.Year,
                                                        DayOfYearNo = tempDate.DayOfYear
                                                    });
                                                }
                                            }
                                            else if (relativeInterval == 16)//last day of week in month
                                            {
                                                // move the date to last day of week 
                                                DateTime? LastDayOfMonth = DateHelper.LastDayOfWeekInMonth(tempDate.Year, tempDate.Month, (DayOfWeek)(monthlyIntervalDay - 1), FirstOfYear);

                                                // Interval 16 books the last occurrence. The helper
                                                // returns a nullable date, and a null never equals
                                                // tempDate, so such a month gets no booking.
                                                if (LastDayOfMonth == tempDate)
                                                {
                                                    DaysWithJobsOfTheYear.Add(new DayWithJob
                                                    {
                                                        Year = tempDate.Year,
                                                        DayOfYearNo = tempDate.DayOfYear
                                                    });
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            break;
                        }
                }

                //iterate days of the year - would not be able to adjust for leap year and other types of adjustments if it was anything but the first day of a year
                for (; IncrementDate < FirstOfYearNextYear; IncrementDate = IncrementDate.AddDays(1))
                {
                    //pad the first week or buffer the view to indicate that it is the new month and the previous month has started
                    if (IncrementDate.Day == 1)
                    {
                        // The number of leading buffer cells equals the weekday number of the 1st.
                        // A month starting on a Wednesday (3) gets three cells, and one starting
                        // on a Sunday gets none.
                        for (int i = 0; i < (int)IncrementDate.DayOfWeek; i++)
                        {
                            // Buffer cells carry the date and day letter of the 1st with Status
                            // None, so they belong to the new month but are flagged by Buffer.
                            overView.DayInfoList.Add(new DayInfo
                            {
                                Date = IncrementDate,
                                Day = IncrementDate.DayOfWeek.ToString().Substring(0, 1),
                                Status = ScheduleStatus.None,
                                Buffer = true
                            });
                        }
                    }

                    // Exactly one real cell is added for every day of the year, after that month's
                    // buffer cells.
                    DayInfo calendarDay = new DayInfo();
                    calendarDay.Date = IncrementDate;
                    // The first letter of the English enum name is used, so Tuesday and Thursday
                    // both show "T", as do Saturday and Sunday with "S".
                    calendarDay.Day = IncrementDate.DayOfWeek.ToString().Substring(0, 1);
                    calendarDay.Status = ScheduleStatus.None;


                    // A day is booked when its year and day-of-year appear in the expanded list.
                    // Each day scans the whole list.
                    if (DaysWithJobsOfTheYear.Where(x => x.Year == IncrementDate.Year && x.DayOfYearNo == IncrementDate.DayOfYear).Any())
                    {
                       calendarDay.Status = ScheduleStatus.BOOKED;
                    }

                   overView.DayInfoList.Add(calendarDay);
                }
            }

            return overView;
        }

        /// <summary>
        /// Maps a timespan interval value to its display label. Any value outside the listed cases
        /// returns "none".
        /// </summary>
        public static string GetStringScheduleTimespanTye(int value)
        {
            switch (value)
            {
                case (int)SchedulerIntervalType.TODAY:
                    return "Today";
                case (int)SchedulerIntervalType.YESTERDAY:
                    return "Yesterday";
                case (int)SchedulerIntervalType.PREVIOUS_WEEK:
                    return "Previous Week";
                case (int)SchedulerIntervalType.PREVIOUS_2_WEEKS:
                    return "Previous 2 Weeks";
                case (int)SchedulerIntervalType.PREVIOUS_30_DAYS:
                    return "Previous 30 Days";
                case (int)SchedulerIntervalType.CUSTOM:
                    return "Custom";
                case (int)SchedulerIntervalType.NO_INTERVAL:
                    return "No Range";
                case (int)SchedulerIntervalType.PREVIOUS_MONTH:
                    return "Previous Month";
                case (int)SchedulerIntervalType.PREVIOUS_CALENDAR_MONTH:
                    return "Previous Calendar Month";
                default:
                    return "none";
            }
        }

        /// <summary>
        /// Returns the product code of a material job item, or "" when the item is null or has no
        /// ProductId.
        /// </summary>
        private static string GetProductCode(MaterialJobItem item)
        {
            if (item != null)
            {
                return item.ProductId. HasValue ? item.Product.Code : "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns skip orders first, then material orders, unsorted. ShowClosedOrders true selects
        /// only closed orders; false selects only non-closed ones.
        /// </summary>
        /// <summary>
        /// The skip and material jobs that recurrences made (created by "Recurrence" or by an
        /// "AUTO" user, on an order with a recurrence), narrowed by the search: account, address,
        /// the date range on the job date (DateType 0) or the created date (any other DateType),
        /// the free text in the ticket or order number, and the active or cancelled jobs when
        /// either is asked for.
        /// </summary>
        public static List<RecurrenceJobOut> GetJobsCreatedViaRecurrence(RecurrenceSearchParams param, ZalroniaDataContext dc)
        {
            List<RecurrenceJobOut> returnval = new List<RecurrenceJobOut>();
            // DateType 0 filters on the job date, and any other value filters on the created date,
            // for both job kinds below.
            bool byJobDate = param.DateType == 0;
            // A null FreeText becomes "", which switches the text filter off in both queries.
            string freeText = param.FreeText ?? "";
            // When neither status flag is set, no status filter applies. When both are set, active
            // and cancelled jobs are both returned.
            bool byStatus = param.SearchActive || param.SearchCancelled;
            long freeNo;
            // Material order numbers are numeric, so free text matches them only when it parses as
            // a whole number. For example, "1234" matches order 1234 exactly, while "12a" can
            // match only a ticket number.
            bool freeTextIsNo = long.TryParse(freeText, out freeNo);

            // Each optional filter is a conditional that becomes true when its parameter is unset.
            // The database query returns an anonymous projection, and ToList brings the rows into
            // memory. The final Select then builds the URL, status text and colour there.
            returnval.AddRange(dc.SkipJobs.Where(a => a.Deleted == false && a.SkipOrder.RecurrenceId != null
                && (a.CreatedBy == "Recurrence" || a.CreatedBy.StartsWith("AUTO"))
                && (param.AccountId != null ? a.SkipOrder.AccountId == param.AccountId : true)
                && (param.AddressId != null ? a.SkipOrder.AddressId == param.AddressId : true)
                && (param.FromDate != null ? (byJobDate ? a.Date : a.Created) >= param.FromDate : true)
                && (param.ToDate != null ? (byJobDate ? a.Date : a.Created) <= param.ToDate : true)
                && (freeText != "" ? a.TicketNo.Contains(freeText) || a.SkipOrder.OrderNo.Contains(freeText) : true)
                && (byStatus ? (param.SearchActive && a.Status == (int)JobStatusType.Active) || (param.SearchCancelled && a.Status == (int)JobStatusType.Cancelled) : true))
                .Select(a => new
                {
                    a.Id,
                    a.TicketNo,
                    a.SkipOrder.OrderNo,
                    a.OrderId,
                    a.Created,
                    a.CreatedBy,
                    a.Date,
                    a.SkipOrder.AccountId,
                    AccountCode = a.SkipOrder.AccountId.HasValue ? a.SkipOrder.Account.AccountNo : "",
                    a.SkipOrder.AddressId,
                    a.SkipOrder.DeliveryAddressName,
                    a.SkipOrder.DeliveryAddressLine1,
                    Product = a.ProductId.HasValue ? a.Product.Code : "",
                    a.Status,
                    a.MobileReceived,
                    a.StatusMobile
                })
                .ToList()
                .Select(a => new RecurrenceJobOut
                {
                    Id = a.Id,
                    Type = OperationJobType.SKIP.ToString(),
                    TicketNo = a.TicketNo,
                    OrderNo = a.OrderNo,
                    OrderNoUrl = param.SkipInputScreenUrl + "?orderId=" + a.OrderId,
                    Created = a.Created,
                    CreatedBy = a.CreatedBy,
                    Delivery = a.Date,
                    AccountId = a.AccountId,
                    AccountCode = a.AccountCode,
                    AddressId = a.AddressId,
                    DeliveryName = a.DeliveryAddressName,
                    DeliveryLine1 = a.DeliveryAddressLine1,
                    Product = a.Product,
                    Status = JobHelper.GetStatusTypeText(a.Status),
                    JobStatusColor = JobHelper.SetJobStatusColour(a.Status, a.MobileReceived, a.StatusMobile)
                }));

            // Material jobs follow the skip query with three differences. The order number matches
            // only when it equals the parsed free text. The product is the first non-deleted job
            // item that has a product, or "". A null Status is passed to the colour helper as 0.
            returnval.AddRange(dc.MaterialJobs.Where(a => a.Deleted == false && a.MaterialOrder.RecurrenceId != null
                && (a.CreatedBy == "Recurrence" || a.CreatedBy.StartsWith("AUTO"))
                && (param.AccountId != null ? a.MaterialOrder.AccountId == param.AccountId : true)
                && (param.AddressId != null ? a.MaterialOrder.AddressId == param.AddressId : true)
                && (param.FromDate != null ? (byJobDate ? a.Date : a.Created) >= param.FromDate : true)
                && (param.ToDate != null ? (byJobDate ? a.Date : a.Created) <= param.ToDate : true)
                && (freeText != "" ? a.TicketNo.Contains(freeText) || (freeTextIsNo && a.MaterialOrder.OrderNo == freeNo) : true)
                && (byStatus ? (param.SearchActive && a.Status == (int)JobStatusType.Active) || (param.SearchCancelled && a.Status == (int)JobStatusType.Cancelled) : true))
                .Select(a => new
                {
                    a.Id,
                    a.TicketNo,
                    a.MaterialOrder.OrderNo,
                    OrderId = a.MaterialOrder.Id,
                    a.Created,
                    a.CreatedBy,
                    a.Date,
                    a.MaterialOrder.AccountId,
                    AccountCode = a.MaterialOrder.AccountId.HasValue ? a.MaterialOrder.Account.AccountNo : "",
                    a.MaterialOrder.AddressId,
                    a.MaterialOrder.DeliveryAddressName,
                    a.MaterialOrder.DeliveryAddressLine1,
                    Product = a.MaterialJobItems.Where(i => i.Deleted == false && i.ProductId.HasValue).Select(i => i.Product.Code).FirstOrDefault(),
                    a.Status,
                    a.MobileReceived,
                    a.StatusMobile
                })
                .ToList()
                .Select(a => new RecurrenceJobOut
                {
                    Id = a.Id,
                    Type = OperationJobType.MATERIAL.ToString(),
                    TicketNo = a.TicketNo,
                    OrderNo = a.OrderNo.HasValue ? a.OrderNo.Value.ToString() : "",
                    OrderNoUrl = param.MaterialInputScreenUrl + "?orderId=" + a.OrderId,
                    Created = a.Created,
                    CreatedBy = a.CreatedBy,
                    Delivery = a.Date,
                    AccountId = a.AccountId,
                    AccountCode = a.AccountCode,
                    AddressId = a.AddressId,
                    DeliveryName = a.DeliveryAddressName,
                    DeliveryLine1 = a.DeliveryAddressLine1,
                    Product = a.Product ?? "",
                    Status = JobHelper.GetStatusTypeText(a.Status),
                    JobStatusColor = JobHelper.SetJobStatusColour(a.Status ?? 0, a.MobileReceived, a.StatusMobile)
                }));

            // Skip jobs come first, then material jobs, in no particular order.
            return returnval;
        }

        /// <summary>
        /// Lists orders that have a recurrence, as one row per order. The skip query and the
        /// material query use the same filter shape, and their results are appended in that order.
        /// </summary>
        public static List<OrderRecurrenceOut> GetOrderRecurrences(RecurrenceSearchParams param, ZalroniaDataContext dc)
        {
            List<OrderRecurrenceOut> returnval = new List<OrderRecurrenceOut>();

            // For skip orders, HasMultipleItems is always "none". GenerationStartDate comes from
            // the recurrence's own GenerationStartDate.
            returnval.AddRange(dc.SkipOrders.Where(et => et.Deleted == false && et.Recurrence != null &&
               (param.ShowOnlyEnabled ? et.Recurrence.Enabled : true) &&
               (param.ShowClosedOrders ? et.Status == (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed : et.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed) &&
               (param.AddressId != null ? et.AddressId == param.AddressId : true) &&
               (param.AccountId != null ? et.AccountId == param.AccountId : true))
             .Select(et => new OrderRecurrenceOut
             {
                 OrderId = et.Id,
                 OrderNo = et.OrderNo,
                 OrderNoUrl = param.SkipInputScreenUrl + "?orderId=" + et.Id,
                 AccountId = et.AccountId,
                 AddressId = et.AddressId,
                 AccountCode = et.AccountId.HasValue ? et.Account.AccountNo : "",
                 AccountName = et.AccountId.HasValue ? et.Account.Name : "",
                 AddressName = et.DeliveryAddressName,
                 AddressLine1 = et.DeliveryAddressLine1,
                 Product = et.ProductId.HasValue ? et.Product.Code : "",
                 HasMultipleItems = "none",
                 Type = OperationJobType.SKIP.ToString(),
                 RecurrenceId = et.RecurrenceId,
                 Enabled = et.Recurrence.Enabled,
                 StartDate = et.Recurrence.StartDate,
                 GenerationStartDate = et.Recurrence.GenerationStartDate,
                 DayOffset = et.Recurrence.DayOffset,
                 OrderStatus = et.Status.GetValueOrDefault(),
                 ScheduleJobId = et.Recurrence.ScheduleJobId,
                 DailyDay = et.Recurrence.DailyDay,
                 MonthlyDay = et.Recurrence.MonthlyDay,
                 MonthlyRelative = et.Recurrence.MonthlyRelative == true ? "Yes" : "No",
                 MonthlyRelativeInterval = et.Recurrence.MonthlyRelativeInterval,
             })
             .ToList());

            // For material orders, the product is taken from the first non-deleted recurrence
            // item. HasMultipleItems is "block" when there is more than one such item.
            // GenerationStartDate is filled from the recurrence's StartDate.
            returnval.AddRange(dc.MaterialOrders.Where(et => et.Deleted == false && et.Recurrence != null &&
                (param.ShowOnlyEnabled ? et.Recurrence.Enabled : true) &&
               (param.ShowClosedOrders ? et.Status == (int)Zalronia.Core.Modules.Material.OrderStatusType.Closed : et.Status != (int)Zalronia.Core.Modules.Material.OrderStatusType.Closed) &&
               (param.AddressId != null ? et.AddressId == param.AddressId : true) &&
               (param.AccountId != null ? et.AccountId == param.AccountId : true))
            .Select(et => new OrderRecurrenceOut
            {
                OrderId = et.Id,
                Enabled = et.Recurrence.Enabled,
                OrderNo = et.OrderNo.HasValue ? et.OrderNo.Value.ToString() : "",
                OrderNoUrl = param.MaterialInputScreenUrl + "?orderId=" + et.Id,
                AccountId = et.AccountId,
                AddressId = et.AddressId,
                AccountCode = et.AccountId.HasValue ? et.Account.AccountNo : "",
                AccountName = et.AccountId.HasValue ? et.Account.Name : "",
                AddressName = et.DeliveryAddressName,
                AddressLine1 = et.DeliveryAddressLine1,
                Product = GetProductCodeFromItem(et.MaterialOrderItems.FirstOrDefault(r => r.Deleted == false && r.IsRecurrence == true)),
                HasMultipleItems = et.MaterialOrderItems.Where(r => r.Deleted == false && r.IsRecurrence == true).Count() > 1 ? "block" : "none",
                Type = OperationJobType.MATERIAL.ToString(),
                DayOffset = et.Recurrence.DayOffset,
                OrderStatus = et.Status.GetValueOrDefault(),
                GenerationStartDate = et.Recurrence.StartDate,
                RecurrenceId = et.RecurrenceId,
                StartDate = et.Recurrence.StartDate,
                ScheduleJobId = et.Recurrence.ScheduleJobId,
                DailyDay = et.Recurrence.DailyDay,
                MonthlyDay = et.Recurrence.MonthlyDay,
                MonthlyRelative = et.Recurrence.MonthlyRelative == true ? "Yes" : "No",
                MonthlyRelativeInterval = et.Recurrence.MonthlyRelativeInterval
            })
            .ToList());

            return returnval;
        }

        /// <summary>
        /// Returns the product code of a material order item, or "" when the item is null or has no
        /// ProductId.
        /// </summary>
        private static string GetProductCodeFromItem(MaterialOrderItem item)
        {
            if (item != null)
            {
                return item.ProductId.HasValue ? item.Product.Code : "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Turns the selected days into a weekday bit mask after shifting each day earlier by
        /// dayOffset days. With an offset of 0, the mask is simply the sum of the selected Values.
        /// </summary>
        public static int CalculateDaysWithOffset(int dayOffset, List<RecurrenceDay> SelectedDays)
        {
            int days = 0;

            int i = 0;

            // Example: Monday and Friday selected with offset 0 give 2 + 32 = 34.
            if (dayOffset == 0)
            {
                while (i != SelectedDays.Count)
                {
                    if (SelectedDays[i].Selected)
                    {
                        days += SelectedDays[i].Value;
                    }

                    i++;
                }
            }
            else
            {
                // Index 0 is Sunday through index 6 for Saturday, matching the bits
                // RecurrenceDay.Value returns.
                int[] i1 = new int[] { 1, 2, 4, 8, 16, 32, 64 };
                while (i != SelectedDays.Count)
                {
                    if (SelectedDays[i].Selected)
                    {
                        int selecteddayIndex = 0;
                        // Finds the index of the selected day's bit. A Value not in the array
                        // leaves the index at 0 (Sunday).
                        for (int z = 0; z < 7; z++)
                        {
                            if (i1[z] == SelectedDays[i].Value)
                            {
                                selecteddayIndex = z;

                                break;
                            }
                        }

                        int scheduledDayIndex = 0;

                        // Moving back past Sunday wraps to the end of the week. For example,
                        // Monday (index 1) with offset 2 gives -1, then 7 - 1 = 6, which is
                        // Saturday (64). For dayOffset 1 to 7, the result stays within 0 to 6.
                        if ((selecteddayIndex - dayOffset) < 0)
                        {
                            scheduledDayIndex = 7 - System.Math.Abs(selecteddayIndex - dayOffset);
                        }
                        else
                        {
                            scheduledDayIndex = (selecteddayIndex - dayOffset);
                        }

                        // Every selected day is shifted by the same amount, so two distinct days
                        // never land on the same bit, and the sum equals the combined mask.
                        days += i1[scheduledDayIndex];
                    }
                    i++;
                }
            }

            return days;
        } 
    }
}
