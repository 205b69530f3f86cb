using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using Zalronia.DataBase;
using FenbeNia;
using System.Data;
using System.Web.UI.WebControls;
using FenbeNia.Messaging;
using Zalronia.Core;
using FenbeNia.External;

namespace FenbeNia
{
    /// <summary>
    /// Helper class for rounds and trade
    /// </summary>
    public partial class RoundHelper
    {
        /// <summary>
        /// Gets the existing future rounds for schedule trade.
        /// </summary>
        /// <param name="scheduleId">The schedule identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static List<Round> GetExistingFutureRoundsForScheduleTrade(int scheduleId, DateTime fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            List<Round> result = new List<Round>();

            // A null toDate leaves the upper bound open. fromDate itself is excluded, and deleted
            // rounds are skipped.
            List<Round> rounds1 = dc.Rounds.Where(r => r.ScheduleId == scheduleId && r.Date > fromDate && (toDate != null ? r.Date <= toDate : true) && r.Deleted == false).ToList();

            Schedule schedule = dc.Schedules.FirstOrDefault(a => a.Id == scheduleId);

            if (schedule != null)
            {
                // Trade rounds on the same round template that belong to other schedules. Each one
                // is kept only if its date falls on one of this schedule's weeks and days.
                List<Round> rounds2 = dc.Rounds.Where(r => r.RoundTemplateId == schedule.RoundTemplateId && r.ScheduleId != scheduleId && r.IsTrade == true && r.Date > fromDate && (toDate != null ? r.Date <= toDate : true) && r.Deleted == false).ToList();

                foreach (Round r in rounds2)
                {
                    if (schedule.TradeContractItem != null)
                    {
                        // When the schedule has a trade contract item, the week number is counted
                        // from that item's start date over its week cycle, not from the data
                        // context.
                        int weekNumber = GetWeekNumber(r.Date.Value, schedule.TradeContractItem.ScheduleStartDate, schedule.TradeContractItem.ScheduleWeeks);
                        int dayNumber = GetDayNumber(r.Date.Value.DayOfWeek);
                        if (schedule.ScheduleWeeks.Any(a => a.Week == weekNumber) && schedule.ScheduleDays.Any(a => a.Day == dayNumber))
                            result.Add(r);
                    }
                    else
                    {
                        // Schedules without a trade contract item use the overload that works out
                        // the week from the data context.
                        int week = GetWeekNumber(r.Date.Value, dc);
                        if (schedule.ScheduleWeeks.Any(a => a.Week == week))
                        {
                            if (schedule.ScheduleDays.Any(a => a.Day == GetDayNumber(r.Date.Value.DayOfWeek)))
                                result.Add(r);
                        }
                    }

                }
            }

            // Union drops duplicates by default equality. A LINQ to SQL context returns one object
            // per row, so a round found by both queries is listed once.
            return rounds1.Union(result).ToList();
        }

        /// <summary>
        /// The value of a nullable count, 0 when it has none.
        /// </summary>
        public static int AsInt32(int? value)
        {
            return value ?? 0;
        }

        /// <summary>
        /// Gets the day number.
        /// </summary>
        /// <param name="dayName">Name of the day.</param>
        /// <returns></returns>
        public static int GetDayNumber(string dayName)
        {
            // Only the first two letters are compared, ignoring case, so "Mon", "monday" and "MO"
            // all give 1. Names shorter than two characters, or unrecognised ones, give 0. A null
            // name throws.
            if (dayName.Length > 1)
            {
                switch (dayName.Substring(0, 2).ToLower())
                {
                    case "mo": return 1;
                    case "tu": return 2;
                    case "we": return 3;
                    case "th": return 4;
                    case "fr": return 5;
                    case "sa": return 6;
                    case "su": return 7;
                }
            }
            return 0;
        }

        /// <summary>
        /// Gets the day number.
        /// </summary>
        /// <param name="day">The day.</param>
        /// <returns></returns>
        public static int GetDayNumber(DayOfWeek day)
        {
            // Monday is 1 and Sunday is 7. In DayOfWeek, Sunday is 0, so the enum values cannot be
            // cast directly.
            switch (day)
            {
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Saturday:
                    return 6;
                case DayOfWeek.Sunday:
                    return 7;
            }
            return 0;
        }

        /// <summary>
        /// Gets the name of the day.
        /// </summary>
        /// <param name="dayNumber">The day number.</param>
        /// <returns></returns>
        public static string GetDayName(int dayNumber)
        {
            // Any number outside 1 to 7 returns an empty string.
            switch (dayNumber)
            {
                case 1:
                    return "Monday";
                case 2:
                    return "Tuesday";
                case 3:
                    return "Wednesday";
                case 4:
                    return "Thursday";
                case 5:
                    return "Friday";
                case 6:
                    return "Saturday";
                case 7:
                    return "Sunday";

            }
            return "";
        }

        /// <summary>
        /// Gets the short name of the day.
        /// </summary>
        /// <param name="dayNumber">The day number.</param>
        /// <returns></returns>
        public static string GetDayNameShort(int dayNumber)
        {
            // Any number outside 1 to 7 returns an empty string.
            switch (dayNumber)
            {
                case 1:
                    return "Mon";
                case 2:
                    return "Tue";
                case 3:
                    return "Wed";
                case 4:
                    return "Thu";
                case 5:
                    return "Fri";
                case 6:
                    return "Sat";
                case 7:
                    return "Sun";

            }
            return "";
        }

        /// <summary>
        /// Gets the round identifier from description.
        /// </summary>
        /// <param name="RoundDesc">The round desc.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static int? GetRoundIdFromDescription(string RoundDesc, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(RoundDesc))
            {
                // If several rounds share the description, the first one the query returns is
                // used.
                Round r = dc.Rounds.FirstOrDefault(a => a.Description == RoundDesc);
                if (r != null)
                    return r.Id;
            }
            return null;
        }

        /// <summary>
        /// Gets the round description from identifier.
        /// </summary>
        /// <param name="RoundId">The round identifier.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static string GetRoundDescriptionFromId(int RoundId, ZalroniaDataContext dc)
        {
            Round round = dc.Rounds.FirstOrDefault(a => a.Id == RoundId);
            // The text comes from Round.ToString().
            string ret = round != null ? round.ToString() : null;
            if (ret != null)
                return ret;
            return null;
        }

        /// <summary>
        /// Gets the existing future rounds for schedule.
        /// </summary>
        /// <param name="scheduleId">The schedule identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static List<Round> GetExistingFutureRoundsForSchedule(int scheduleId, DateTime fromDate, ZalroniaDataContext dc)
        {
            // This filters on ScheduledDate rather than Date and does not exclude deleted rounds.
            return dc.Rounds.Where(r => r.ScheduleId == scheduleId && r.ScheduledDate > fromDate).ToList();
        }

        /// <summary>
        /// Removes the bins from future rounds for schedule.
        /// </summary>
        /// <param name="binIds">The bin ids.</param>
        /// <param name="scheduleId">The schedule identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="allowRemovalFromRounds">if set to <c>true</c> [allow removal from rounds].</param>
        /// <param name="dc">The dc.</param>
        /// <param name="mc">The mc.</param>
        public static void RemoveBinsFromFutureRoundsForSchedule(int[] binIds, int scheduleId, DateTime fromDate, bool allowRemovalFromRounds, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            List<Round> possibleRounds = new List<Round>();
            Schedule schedule = dc.Schedules.FirstOrDefault(a => a.Id == scheduleId);
            // For trade schedules, fromDate is not used. Rounds dated after today on the
            // schedule's template are matched against the trade contract's week cycle and the
            // schedule's days.
            if (schedule != null && schedule.TradeContractItemId != null)
            {
                IQueryable<Round> rounds = dc.Rounds.Where(a => a.Date > DateTime.Today && a.RoundTemplateId == schedule.RoundTemplateId && a.Deleted == false);
                foreach (Round r in rounds)
                {
                    int weekNumber = RoundHelper.GetWeekNumber(r.Date.Value, schedule.TradeContractItem.ScheduleStartDate, schedule.TradeContractItem.ScheduleWeeks);
                    int dayNumber = RoundHelper.GetDayNumber(r.Date.Value.DayOfWeek);

                    if (schedule.ScheduleWeeks.Any(a => a.Week == weekNumber) && schedule.ScheduleDays.Any(a => a.Day == dayNumber))
                        possibleRounds.Add(r);
                }
            }
            else
            {
                possibleRounds = RoundHelper.GetExistingFutureRoundsForSchedule(scheduleId, fromDate, dc);
            }
            foreach (Round r in possibleRounds)
            {
                // Trade rounds are changed only when allowRemovalFromRounds is true. Non-trade
                // rounds are always changed.
                if (!r.IsTrade || allowRemovalFromRounds)
                {
                    foreach (int binId in binIds)
                    {
                        RoundHelper.RemoveBinFromRound(binId, r.Id, dc, mc);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the bin from round.
        /// </summary>
        /// <param name="binId">The bin identifier.</param>
        /// <param name="roundId">The round identifier.</param>
        /// <param name="dc">The dc.</param>
        /// <param name="mc">The mc.</param>
        public static void RemoveBinFromRound(int binId, int roundId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Only uncollected collections are removed. Collected ones stay on the round as
            // history.
            var collections = dc.Collections.Where(c => c.RoundId == roundId && c.BinId == binId && c.Collected == false);
            List<long> deletedIds = new List<long>();            
            foreach (Collection c in collections)
            {
                // Two log entries are written: one in the round log keyed by collection id, and
                // one in the bin history keyed by bin id.
                LoggedDataHelper.Log(LogAction.Destroyed, string.Format("Collection {0} deleted for Bin Id {1} for Round Id {2}",c.Id,binId,roundId), null, c.AddressId, c.Id.ToString(), LogType.Round, dc, true);
                LoggedDataHelper.Log(LogAction.Destroyed, string.Format("Collection {0} deleted for Bin Id {1} for Round Id {2}", c.Id, binId, roundId), null, c.AddressId, binId.ToString(), LogType.BinHistory, dc, true);
                
                // The collection is soft-deleted; the row is kept.
                c.Deleted = true;
                c.LastModified = DateTime.Now;
                c.LastModifiedBy = "RemoveBinFromRound()";
                deletedIds.Add(c.Id);
                // Each deletion is saved before the vehicle is told about it, one collection at a
                // time.
                dc.SubmitChanges();
                // Only rounds whose vehicle is mobile get the delete message.
                if (c.Round != null && c.Round.Vehicle != null && c.Round.Vehicle.IsMobile)
                    ExternalTradeHelper.SendDeleteCollectionForEarlierVersions(c.Id, "RemoveBinFromRound()", dc, mc);
            }

            ExternalTradeHelper.SendDeleteCollectionListForLaterVersions(deletedIds, "RemoveBinFromRound()", dc, mc);
            
        }

        /// <summary>
        /// Resets the round.
        /// </summary>
        /// <param name="roundId">The round identifier.</param>
        /// <param name="user">The user.</param>
        /// <param name="dc">The dc.</param>
        public static void ResetRound(int roundId, string user, ZalroniaDataContext dc)
        {
            ResetRound(roundId, null, user, dc);
        }

        /// <summary>
        /// Resets the round for the devices: the mobile completion and the last send are cleared
        /// and every collection counts as changed, so the round goes out afresh. With a message
        /// context, a round on a mobile vehicle is replaced on the devices at once.
        /// </summary>
        public static void ResetRound(int roundId, ZalroniaMessageContext mc, string user, ZalroniaDataContext dc)
        {
            Round round = dc.Rounds.FirstOrDefault(a => a.Id == roundId && a.Deleted == false);
            if (round != null)
            {
                round.MobileComplete = null;
                round.LastSentToMobile = null;
                round.LastModified = DateTime.Now;
                round.LastModifiedBy = user;
                dc.SubmitChanges();

                ResetLastModifiedDateOnCollections(roundId, dc);

                LoggedDataHelper.Log(LogAction.Update, string.Format("Round {0} {1} has been reset", round.Date, round.Description), null, null, round.Id.ToString(), LogType.Round, dc);

                if (mc != null && round.Vehicle != null && round.Vehicle.IsMobile)
                {
                    ExternalTradeHelper.RoundDataChanged_SuchAsVehicleDriverOrDateEtc(round.Id, user, dc, mc, "Round Reset");
                }
            }
        }

        #region round functions

        /// <summary>
        /// Deletes the round.
        /// </summary>
        /// <param name="roundId">The round identifier.</param>
        /// <param name="user">The user.</param>
        /// <param name="dc">The dc.</param>
        public static void DeleteRound(int roundId, string user, ZalroniaDataContext dc)
        {
            Round r = dc.Rounds.FirstOrDefault(a => a.Id == roundId);
            if (r != null)
            {
                // This is a soft delete. Collections on the round are not changed here.
                r.Deleted = true;
                r.LastModified = DateTime.Now;
                r.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Creates the round.
        /// </summary>
        /// <param name="roundTemplateId">The round template identifier.</param>
        /// <param name="roundDate">The round date.</param>
        /// <param name="user">The user.</param>
        /// <param name="dc">The dc.</param>
        /// <param name="mc">The mc.</param>
        /// <returns></returns>
        public static bool CreateRound(int roundTemplateId, DateTime roundDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Returns true only when CreateRoundBase returns a round.
            return CreateRoundBase(roundTemplateId, roundDate, user, dc, mc) != null;
        }

        #endregion
    }
}
