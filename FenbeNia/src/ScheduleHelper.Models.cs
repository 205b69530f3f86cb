/*
 * Defines the models ScheduleHelper uses for schedule overviews, contract item details, driver
 * events, unscheduled bins, round template data and imported round parameters, plus a few schedule
 * lookups against ZalroniaDataContext. A ScheduleOverview holds DayInfo entries, and each DayInfo
 * matches its contract item details to week numbers by contract item id and renders them as a
 * multi-line text block through Info. The lookups read the ScheduleDays and ScheduleWeeks rows of
 * one schedule id. A compiled LINQ to SQL query kept in a static field finds a schedule by round
 * template, week, day and optional trade contract item, and cq_FindSchedule runs it with the
 * caller's data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Data.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;
using System.Xml.Serialization;


using Zalronia.DataBase;

using Zalronia.Core;
using FenbeNia;

namespace FenbeNia
{
    public partial class ScheduleHelper
    {

        #region CompiledQueries


        /// <summary>
        /// Compiled once and shared by every call, with each call supplying its own data context. A
        /// schedule matches when it has any week row equal to week and any day row equal to day;
        /// the two are checked separately, not as a pair. The explicit null branch makes a null
        /// tradeContractItemId select schedules with no trade contract item, not try to compare
        /// against null. FirstOrDefault gives null when nothing matches.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, int, int, int, int?, Schedule> cq_findSchedule = CompiledQuery.Compile((ZalroniaDataContext dc, int roundTemplateId, int week, int day, int? tradeContractItemId) =>
                                       dc.Schedules.FirstOrDefault(
                                        x =>
                                            x.RoundTemplateId == roundTemplateId
                                            &&
                                            x.ScheduleWeeks.Any(w => w.Week == week)
                                            &&
                                            x.ScheduleDays.Any(d => d.Day == day)
                                            &&
                                            (
                                                (tradeContractItemId.HasValue ? x.TradeContractItemId == tradeContractItemId : (x.TradeContractItemId == null))
                                            )
                              ));

        #endregion



        /// <summary>
        /// Per-overview result: account, address, product and waste text, dates already formatted
        /// as strings, and the days that make up the overview.
        /// </summary>
        public class ScheduleOverview
        {
            public ScheduleOverview()
            {
                // Created here so callers can add days without a null check.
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
            public string RoundName { get; set; }
        }


        /// <summary>
        /// Filters for building an overview: a year plus optional contract, contract item, address,
        /// product and waste type ids.
        /// </summary>
        public class OverviewArguments
        {
            public int Year { get; set; }
            public int? ContractId { get; set; }
            public int? ContractItemId { get; set; }
            public int? AddressId { get; set; }
            public int? ProductId { get; set; }
            public int? WasteTypeId { get; set; }
            public string Type { get; set; }
        }

        
        /// <summary>
        /// Pairs a contract item id with a week number; DayInfo.Info looks up the week number here
        /// by contract item id.
        /// </summary>
        public class ContractItemWeekNo
        {
            public int? ContractItemId { get; set; }
            public int WeekNo { get; set; }
           
        }
        
        public class ContractItemInfo
        {
            public int? ContractId { get; set; }

            public int? ContractItemId { get; set; }
            public string ContractNo { get; set; }

            public DateTime? ContracStartDate { get; set; }
            public DateTime? ContracEndDate { get; set; }

            /// <summary>
            /// Formats as day/month/four-digit year; a null start date gives an empty string. The
            /// '/' in the format is the current culture's date separator, so other cultures may
            /// show a different character.
            /// </summary>
            public string ContractStart
            {
                get
                {
                    return String.Format("{0:dd/MM/yyyy}", ContracStartDate);
                }
            }
            /// <summary>
            /// Same format and null handling as ContractStart, applied to the end date.
            /// </summary>
            public string ContractEnd
            {
                get
                {
                    return String.Format("{0:dd/MM/yyyy}", ContracEndDate);
                    
                }
            }
            public string ProductDescription { get; set; }
            public string WasteTypeDescription { get; set; }
            public int? Quantity { get; set; }

            public string Outlet { get; set; }
            public int? DriverId { get; set; }
            public string Driver { get; set; }
            public string DriverEvent { get; set; }
            public DateTime? ScheduleStartDate { get; set; }
            public int WeekNo { get; set; }
            public string RoundName { get; set; }

        }
                  
        
        
        
        /// <summary>
        /// The XmlType namespace sets the XML namespace this class gets when serialized.
        /// </summary>
        [XmlType(Namespace = "ScheduleDayInfo")]
        public class DayInfo
        {
            public DayInfo()
            {

                // Both lists start empty so the computed properties below never see null.
                ContractItemWeekNoList = new List<ContractItemWeekNo>();
                ContractItemInfoList = new List<ContractItemInfo>();
                

            }
            public DateTime Date { get; set; }
            /// <summary>
            /// Same day/month/year format and culture-dependent separator as
            /// ContractItemInfo.ContractStart.
            /// </summary>
            public string DateStr
            {
                get
                {
                    return String.Format("{0:dd/MM/yyyy}", Date);
                }
            }
            public List<ContractItemWeekNo> ContractItemWeekNoList { get; set; }
            public List<ContractItemInfo> ContractItemInfoList { get; set; }
            /// <summary>
            /// True only when the day carries two or more contract items; one or zero gives false.
            /// </summary>
            public bool MultiItems { 
                get
                {
                    return ContractItemInfoList.Count > 1;
                }
            }
            public string Day { get; set; }
            /// <summary>
            /// Numeric value of System.DayOfWeek, so Sunday is 0, Monday is 1 and Saturday is 6.
            /// </summary>
            public int DayOfWeekNo {
                get
                {
                   return  Convert.ToInt32(Date.DayOfWeek); 
                }
            }
            public int DayOfMonthNo
            {
                get
                {
                    return Convert.ToInt32(Date.Day);
                }
            }
            public int MonthNo
            {
                get
                {
                    return Date.Month;
                }
            }
            public string MonthName
            {
                get
                {
                    return Date.NameOfMonth();
                }
            }

            public ScheduleStatus Status { get; set; }
            public bool Buffer { get; set; }
            public bool HasOneOffCollections { get; set; }
            public bool HasSuspension {get;set;}
            /// <summary>
            /// Builds one block of text per contract item, in list order, each ending with a blank
            /// line; an empty item list gives an empty string.
            /// </summary>
            public string Info
            {
                get
                {
                    StringBuilder content = new StringBuilder();
                    foreach (var info in ContractItemInfoList)
                    {
                        // Takes the week number of the first pair with the same contract item id;
                        // null ids match null ids, and when no pair matches, FirstOrDefault on int
                        // gives 0, so the block shows "Week No: 0".
                        var weekNo = ContractItemWeekNoList.Where(x => x.ContractItemId == info.ContractItemId).Select(x => x.WeekNo).FirstOrDefault();
                        
                        // The Driver Event line appears only for a serviced day whose item has a
                        // non-empty driver event; every other case uses the shorter format below.
                        if(Status == ScheduleStatus.Serviced && !String.IsNullOrEmpty(info.DriverEvent))
                        {
                            // "Day" shows DayOfWeekNo, so a Sunday prints "Day 0". A null Quantity
                            // prints as an empty value, and the Round line is an empty string when
                            // RoundName is null or empty.
                            content.Append(String.Format("Contract No: {0}\nStart Date: {1}\nEnd Date: {2}\nProduct: {3} \nWaste: {4}\nQuantity: {5}\nWeek No: {6}\nDay {7}\nDriver: {8}\nDriver Event: {9}\n{10} \n\n",
                                                                          info.ContractNo,
                                                                          info.ContractStart,
                                                                          info.ContractEnd,
                                                                          info.ProductDescription,
                                                                          info.WasteTypeDescription,
                                                                          info.Quantity,
                                                                          weekNo,
                                                                          DayOfWeekNo,
                                                                          info.Driver,
                                                                          info.DriverEvent,
                                                                          !String.IsNullOrEmpty(info.RoundName) ? "Round: " + info.RoundName : ""));
                        }
                        else
                        {
                            // Same fields as the serviced format, without the Driver Event line.
                            content.Append(String.Format("Contract No: {0}\nStart Date: {1}\nEnd Date: {2}\nProduct: {3} \nWaste: {4}\nQuantity: {5}\nWeek No: {6}\nDay {7}\nDriver: {8}\n{9} \n\n",
                                                                                info.ContractNo,
                                                                                info.ContractStart,
                                                                                info.ContractEnd,
                                                                                info.ProductDescription,
                                                                                info.WasteTypeDescription,
                                                                                info.Quantity,
                                                                                weekNo,
                                                                                DayOfWeekNo,
                                                                                info.Driver,
                                                                                !String.IsNullOrEmpty(info.RoundName) ? "Round: " + info.RoundName : ""));
                        }

                    }
                    return content.ToString(); ;
                }
            }
        }

        /// <summary>
        /// One scheduled collection: optional date and contract item, bin quantity, product and
        /// waste codes, optional driver, and week and day numbers.
        /// </summary>
        public class ScheduleItem
        {
 
            public DateTime? ScheduleDate { get; set; }
            public int? ContractItemId { get; set; }
            public int BinQuantity { get; set; }
            public string ProductCode { get; set; }
            public string WasteCode { get; set; }

            public int? DriverId { get; set; }
            public string DriverName { get; set; }
            public int WeekNo { get; set; }
            public int DayNo { get; set; }
        }

        /// <summary>
        /// A driver's event with an optional date range and description.
        /// </summary>
        public class DriverEventDate
        {
            public int? DriverId { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// A contract bin with its product, waste type, address, account code, optional dates,
        /// contract item and a ScheduleUrl string.
        /// </summary>
        public class UnscheduledContractBins
        {
            public int? BinId { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Address { get; set; }
            public string AccountCode { get; set; }
            public DateTime? StartDate { get; set; }
            public DateTime? EndDate { get; set; }
            public int? ContractItemId { get; set; }
            public string ScheduleUrl { get; set; }
        }
        
        /// <summary>
        /// A round template's name, vehicle, driver and optional round type, tied to one date.
        /// </summary>
        public class ScheduledRoundTemplateData
        {
            public int RoundTemplateId { get; set; }
            public string RoundTemplateName { get; set; }
            public string RoundTemplateVehicle { get; set; }
            public string RoundTemplateDriver { get; set; }
            public int? RoundTypeId { get; set; }
            public string RoundType { get; set; }
            public DateTime Date { get; set; }
        }

        /// <summary>
        /// Parameters for one imported round schedule row, with the day given as a three-letter
        /// abbreviation.
        /// </summary>
        public class Import_RoundScheduleParams
        {
            
            /// <summary>
            /// Maps "Mon" to "Monday" and so on through "Sun"; matching is case-sensitive, so
            /// "mon", a full name, null or any other value falls to the default and gives an empty
            /// string.
            /// </summary>
            public string FullDayOfWeek
            {
                get
                {
                    switch(DayOfWeek)
                    {
                        case "Mon":
                            return "Monday";
                        case "Tue":
                            return "Tuesday";
                        case "Wed":
                            return "Wednesday";
                        case "Thu":
                            return "Thursday";
                        case "Fri":
                            return "Friday";
                        case "Sat":
                            return "Saturday";
                        case "Sun":
                            return "Sunday";
                        default:
                            return "";
                    }
                }
            }
            public string DayOfWeek { get; set; }
            public string Driver { get; set; }
            public string VehicleReg { get; set; }
            public string WasteType { get; set; }
        }

        
        #region Utilities
        
        /// <summary>
        /// Runs the query at once through ToList and returns the Day value of each ScheduleDays row
        /// for the schedule, or an empty list when it has none.
        /// </summary>
        public static List<int> GetScheduleDays(int scheduleId, ZalroniaDataContext dc)
        {
             var scheduleDays = dc.ScheduleDays.Where(a => a.ScheduleId == scheduleId)
                                .Select(a => a.Day).ToList();
             return scheduleDays;
        }

        /// <summary>
        /// Builds a short text of a schedule's weeks and days. For weeks 1 and 3 and a single day 2
        /// it gives "weeks: 1, 3, day: " followed by RoundHelper.GetDayName(2). With no weeks it
        /// starts with " day:" or " days:", and with neither it returns an empty string.
        /// </summary>
        public static string GetScheduleDetails(int scheduleId, ZalroniaDataContext dc)
        {
            // Both queries are deferred, so each Any, Count and foreach below sends its own
            // database query. Values come in the order the database returns them, since no
            // ordering is applied.
            var scheduleDays = dc.ScheduleDays.Where(a => a.ScheduleId == scheduleId)
                               .Select(a => a.Day);
            var scheduleWeeks = dc.ScheduleWeeks.Where(a => a.ScheduleId == scheduleId)
                               .Select(a => a.Week);
            var content = new System.Text.StringBuilder();

            if (scheduleWeeks.Any())
            {
                // The plural label is chosen when there is more than one row: one week gives
                // "week:", two or more give "weeks:".
                var label = scheduleWeeks.Count() > 1 ? "weeks" : "week";
                content.Append(string.Format("{0}:", label));
                var first = true;
                foreach (var a in scheduleWeeks)
                {
                    // The first value follows the label after a space; later values are preceded
                    // by ", ".
                    if (first)
                    {
                        first = false;
                        content.Append(" " + a);
                    }
                    else
                    {
                        content.Append(", " + a);
                    }
                }
            }
            if (scheduleDays.Any())
            {
                var label = scheduleDays.Count() > 1 ? "days" : "day";
                // The days part is joined to an existing weeks part with ", ", and otherwise
                // starts with a single space.
                if (scheduleWeeks.Any())
                {
                    content.Append(string.Format(", {0}:", label));
                }
                else
                {
                    content.Append(string.Format(" {0}:", label));
                }
                

                var first = true;
                foreach (var a in scheduleDays)
                {
                    if (first)
                    {
                        first = false;
                        // Day numbers are passed to RoundHelper.GetDayName, not printed as raw
                        // numbers.
                        content.Append(" " + RoundHelper.GetDayName(a));
                    }
                    else
                    {
                        content.Append(", " + RoundHelper.GetDayName(a));
                    }
                }
            }
            return content.ToString();
        }

        /// <summary>
        /// Puts the data context last for callers and passes the arguments to the compiled query
        /// unchanged, so it returns the first matching schedule or null.
        /// </summary>
        public static Schedule cq_FindSchedule(int roundTemplateId, int week, int day, int? tradeContractItemId, ZalroniaDataContext dc)
        {
            return cq_findSchedule(dc, roundTemplateId, week, day, tradeContractItemId);
        }

        public static void AddBinToFutureRounds()
        {

            
        }

        #endregion

    }
}
