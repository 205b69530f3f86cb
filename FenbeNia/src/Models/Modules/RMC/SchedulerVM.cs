/*
 * Shapes the data for a job scheduler. SchedulerVM holds a list of GroupItem plus
 * CurrentTimeInMinute, and each GroupItem carries one order item's delivery, account and mix
 * details, with its jobs as Item entries. Item works out a minutes-after-midnight value from its
 * time strings and a bare colour from the status helper's style text. JobDatabaseExtract is a flat
 * per-job row whose Product, Slump and BatchCode read through a nested FirstItem. JobData is a
 * fuller per-job record with address, contact, plant, position, item and load details. Nothing
 * here copies values from one shape into another.
 */
using System;
using System.Collections.Generic;
using Zalronia.Core;
using LanbeZo;

namespace FenbeNia.Models.Modules.RMC
{
    public class SchedulerVM : BaseVM
    {
       public SchedulerVM()
        {
            // GroupItems starts empty, but nothing here creates a GroupItem's Jobs list, so that
            // list stays null until it is set.
            GroupItems = new List<GroupItem>();
        }

        public List<GroupItem> GroupItems { get; set; }
        
        /// <summary>
        /// Stored as text and not derived here; Item.Minute also gives its minutes after midnight
        /// as text.
        /// </summary>
        public string CurrentTimeInMinute { get; set; }

        public class GroupItem
        {
            public long RMCOrderItemId { get; set; }
            public string AccountCode { get; set; }
            public string DeliveryName { get; set; }
            public string DeliveryLine1 { get; set; }
            public string DeliveryPostcode { get; set; }
            public string OrderNo { get; set; }
            public long OrderId { get; set; }
            public string Outlet { get; set; }
            public int? OutletId { get; set; }
            public string Area { get; set; }
            public string Zone { get; set; }
            public int? ZoneId { get; set; }
            public decimal? TotalQty { get; set; }
            public int TotalJobs { get; set; }

            
            public string AggType { get; set; }
            public string AggSize { get; set; }
            public string MixType { get; set; }

            /// <summary>
            /// These are strings here, while JobDatabaseExtract.RMCJobFirstItem holds WRA as a
            /// bool, so copying from it needs a conversion.
            /// </summary>
            public string WRA { get; set; }
            public string Class { get; set; }
            public string ConcreteGrade { get; set; }


            public string MinCementContent { get; set; }
            public string WaterCemenetContent { get; set; }

            public string TimeOnSite { get; set; }
            public string ShortNotes { get; set; }

            public string Notes { get; set; }
            
            public List<Item> Jobs { get; set; }

            public string BackgroundColor { get; set; }
            public string ForegroundColor { get; set; }

            public string WBLink { get; set; }
            public int? AddressId { get; set; }
            public int? AccountId { get; set; }

            public bool CashSale { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public string BatchCode { get; set; }
            /// <summary>
            /// Held as int? here, while JobData.JobItem keeps Slump as a string.
            /// </summary>
            public int? SlumpValue { get; set; }

            public class Item
            {
                public long Id { get; set; }
                public string TicketNo { get; set; }
                public decimal? Qty { get; set; }
                public decimal? QtyConcrete { get; set; }
                public string Time { get; set; }
                public string TimeEstZoneRate { get; set; }
                public string TimeOnSite { get; set; }
                public bool PlusItem { get; set; }
                public int? StatusId { get; set; }
                public int? StatusMobileIn { get; set; }
                public bool MobileReceived { get; set; }
                /// <summary>
                /// The text comes from JobHelper.GetStatusTypeText, which is given the nullable
                /// StatusId as is.
                /// </summary>
                public string Status
                {
                    get
                    {
                        return FenbeNia.JobHelper.GetStatusTypeText(StatusId);
                    }
                }

                /// <summary>
                /// Minutes after midnight, as text. With ShowAdjustedToSiteTime false, Time is used
                /// if set. With it true, TimeEstZoneRate is used unless it is empty, "00:00:00" or
                /// "00:00", and Time is the fallback. Only hour and minute count, so "14:35" and
                /// "14:35:50" both give 14*60+35 = 875. With no usable string the result is "0".
                /// Convert.ToDateTime parses with the current culture and throws FormatException on
                /// text it cannot read, so a bad value makes this getter throw.
                /// </summary>
                public string Minute
                {
                    get
                    {
                        string strMinute = "0";
                        if (!string.IsNullOrEmpty(this.Time) && !this.ShowAdjustedToSiteTime)
                        {
                            var time = Convert.ToDateTime(this.Time);
                            strMinute = ((time.Hour * 60) + (time.Minute)).ToString();
                        }
                        else if (!string.IsNullOrEmpty(this.TimeEstZoneRate) && this.TimeEstZoneRate != "00:00:00" && this.TimeEstZoneRate != "00:00" && this.ShowAdjustedToSiteTime)
                        {
                            var time = Convert.ToDateTime(this.TimeEstZoneRate);
                            strMinute = ((time.Hour * 60) + (time.Minute)).ToString();
                        }
                        else if (!string.IsNullOrEmpty(this.Time))
                        {
                            var time = Convert.ToDateTime(this.Time);
                            strMinute = ((time.Hour * 60) + (time.Minute)).ToString();
                        }

                        return strMinute + "";
                    }
                }

                /// <summary>
                /// Takes the style text from JobHelper.SetJobStatusColour, passing StatusId (null
                /// as 0), MobileReceived, StatusMobileIn and true. It then strips
                /// "background-color:" so only the value is left, e.g. "background-color:#ff0000"
                /// becomes "#ff0000". Replace is case-sensitive and removes just that text, so any
                /// space or semicolon around the value stays. A null or empty result gives white,
                /// "#ffffff".
                /// </summary>
                public string StatusColor
                {
                    get
                    {
                        var res = FenbeNia.JobHelper.SetJobStatusColour(this.StatusId.GetValueOrDefault(), this.MobileReceived, this.StatusMobileIn, true);
                        if (!string.IsNullOrEmpty(res))
                        {
                            return res.Replace("background-color:", "");
                        }
                        else
                        {
                            return "#ffffff";
                        }
                    }
                }

                public string EstTimeOverride { get; set; }
                public bool TBC { get; set; }
                public string Vehicle { get; set; }
                public string VehicleType { get; set; }
                public string Product { get; set; }
                /// <summary>
                /// Selects which time string Minute reads: true prefers TimeEstZoneRate, false uses
                /// Time.
                /// </summary>
                public bool ShowAdjustedToSiteTime { get; set; }
                public bool SentToPlant { get; set; }
                public bool CompleteAtPlant { get; set; }

            }
        }
        
        /// <summary>
        /// Flat per-job row with FirstItem nested. Unlike RMCJob in OutstandingTicketsVM, Time is
        /// stored here rather than derived from DateTime, so Date and Time come from separate
        /// values and are not checked against each other.
        /// </summary>
        public class JobDatabaseExtract
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public DateTime? DateTime { get; set; }
            public string Date
            {
                get
                {
                    return new
                    {
                        Date = this.DateTime.HasValue ? this.DateTime.Value.ToShortDateString() : ""
                    }.Date;
                }
            }
            public string Time { get; set; }
            public string AccountCode { get; set; }
            public string DeliveryName { get; set; }
            public string DeliveryLine1 { get; set; }
            public string DeliveryPostcode { get; set; }
            public string OrderNo { get; set; }
            public long OrderId { get; set; }
            public string Outlet { get; set; }
            /// <summary>
            /// Follows the same rule as RMCJob.Product: empty when FirstItem or its Product is
            /// null, otherwise ProductDescription, which may itself be null.
            /// </summary>
            public string Product
            {
                get
                {
                    if (this.FirstItem != null)
                    {
                        return this.FirstItem.Product != null ? this.FirstItem.ProductDescription : "";
                    }
                    else
                    {
                        return "";
                    };
                }
            }
            public int? OutletId { get; set; }
            public string Area { get; set; }
            public string Zone { get; set; }
            public int? ZoneId { get; set; }
            public decimal? Qty { get; set; }
            public decimal? QtyConcrete { get; set; }
            public string AggregateType { get; set; }
            public string AggregateSize { get; set; }
            public string MixType { get; set; }
            public string MinCementContent { get; set; }
            public string WaterCemenetContent { get; set; }
            /// <summary>
            /// Empty when FirstItem or SlumpValue is null; otherwise the int as text.
            /// </summary>
            public string Slump
            {
                get
                {
                    if (this.FirstItem != null)
                    {
                        return FirstItem.SlumpValue.HasValue ? FirstItem.SlumpValue.Value.ToString() : "";
                    }
                    else
                    {
                        return "";
                    };
                }
            }
            public string TimeOnSite { get; set; }
            /// <summary>
            /// Empty only for a null FirstItem; a null BatchCode on FirstItem comes through as
            /// null.
            /// </summary>
            public string BatchCode
            {
                get
                {
                    if (this.FirstItem != null)
                    {
                        return this.FirstItem.BatchCode;
                    }
                    else
                    {
                        return "";
                    };
                }
            }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string TimeEstZoneRate { get; set; }
            public string StatusColorHex { get; set; }
            public string BackgroundColor { get; set; }
            public string ForegroundColor { get; set; }
            public string WBLink { get; set; }
            public int? AddressId { get; set; }
            public int? AccountId { get; set; }
            public string Vehicle { get; set; }
            public string VehicleType { get; set; }
            public string EstTimeOverride { get; set; }
            public int Loads { get; set; }
            public string Status
            {
                get
                {
                    return FenbeNia.JobHelper.GetStatusTypeText(StatusId);
                }
            }
            public int? StatusId { get; set; }
            public int? StatusMobileIn { get; set; }
            public bool MobileReceived { get; set; }
            public bool IsCashJobValue { get; set; }
            public string CustomerOrderNo { get; set; }
            public bool PlusItem { get; set; }
            public bool TBC { get; set; }
            public bool SentToPlant { get; set; }
            public bool CompleteAtPlant { get; set; }
            /// <summary>
            /// Product, Slump and BatchCode read from this, and with it null all three read as
            /// empty.
            /// </summary>
            public RMCJobFirstItem FirstItem { get; set; }
            public class RMCJobFirstItem
            {
                /// <summary>
                /// Nullable here, while GroupItem.RMCOrderItemId is a non-nullable long, so a
                /// missing id has to be dealt with before it can be stored there.
                /// </summary>
                public long? RMCOrderItemId { get; set; }
                public string Product { get; set; }
                public string ProductDescription { get; set; }
                public string BatchCode { get; set; }
                public int? SlumpValue { get; set; }            
                public bool WRA { get; set; }
                public string MixType { get; set; }
                public string Class { get; set; }
                public string ConcreteGrade { get; set; }
                public string AggSize { get; set; }
                public string AggType { get; set; }
            }
        }

        /// <summary>
        /// Fuller record for one job, with every delivery line, contact and plant details,
        /// position, an item list and load totals. Only Date, Address and Status are computed;
        /// every other member is stored as set.
        /// </summary>
        public class JobData
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public DateTime? DateTime { get; set; }
            public string Date
            {
                get
                {
                    return new
                    {
                        Date = this.DateTime.HasValue ? this.DateTime.Value.ToShortDateString() : ""
                    }.Date;
                }
            }
            public string Time { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string DeliveryAddressNo { get; set; }
            public string DeliveryName { get; set; }
            public string DeliveryLine1 { get; set; }
            public string DeliveryLine2 { get; set; }
            public string DeliveryLine3 { get; set; }
            public string DeliveryLine4 { get; set; }
            public string DeliveryPostcode { get; set; }
            /// <summary>
            /// Built by AddressHelper.GetAddressAsString from the delivery name, four lines, an
            /// empty sixth argument and the postcode, joined with "&lt;br/&gt;". The text therefore
            /// holds HTML line breaks, not newlines. How empty parts are handled is up to that
            /// helper.
            /// </summary>
            public string Address
            {
                get {

                    return AddressHelper.GetAddressAsString(this.DeliveryName,
                        this.DeliveryLine1,
                        this.DeliveryLine2,
                        this.DeliveryLine3,
                        this.DeliveryLine4,
                        "",
                        this.DeliveryPostcode,                
                        "<br/>");

                }
            }
            public string OrderNo { get; set; }
            public long OrderId { get; set; }
            public string Outlet { get; set; }
            public int? OutletId { get; set; }
            public string Area { get; set; }
            public string Zone { get; set; }
            public int? ZoneId { get; set; }
            public decimal? TotalQty { get; set; }
            public string TimeOnSite { get; set; }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string NotesPrivate { get; set; }
            public string TimeEstZoneRate { get; set; }
            public string StatusColorHex { get; set; }
            public string BackgroundColor { get; set; }
            public string ForegroundColor { get; set; }
            public string WBLink { get; set; }
            public int? AddressId { get; set; }
            public int? AccountId { get; set; }
            public string Vehicle { get; set; }
            public string EstTimeOverride { get; set; }
            public int Loads { get; set; }
            public string Status
            {
                get
                {
                    return FenbeNia.JobHelper.GetStatusTypeText(StatusId);
                }
            }
            public int? StatusId { get; set; }
            public int? StatusMobileIn { get; set; }
            public bool MobileReceived { get; set; }
            public bool IsCashJobValue { get; set; }
            public string CustomerOrderNo { get; set; }
            public bool PlusItem { get; set; }

            public string ContactName { get; set; }
            public string ContactTel { get; set; }
            public string ContactEmail { get; set; }

            // Plant Information            
            public string PlantLastMessage { get; set; }
            public string PlantLoadTime { get; set; }
            public string PlantError { get; set; }

            /// <summary>
            /// Both coordinates are nullable, and nothing here ties CanTrackingMap to their being
            /// set, so check them before use.
            /// </summary>
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
            public bool CanTrackingMap { get; set; }

            /// <summary>
            /// Has no initializer and is null until set.
            /// </summary>
            public List<JobItem> Items { get; set; }

            /// <summary>
            /// The plain and OnDate quantity and load totals are separate stored values; none is
            /// summed from Items here.
            /// </summary>
            public decimal? QuantityComplete { get; set; }
            public decimal? QuantityDispatched { get; set; }

            public int LoadsComplete { get; set; }
            public int LoadsDispatched { get; set; }

            public decimal? QuantityCompleteOnDate { get; set; }
            public decimal? QuantityDispatchedOnDate { get; set; }

            public int LoadsCompleteOnDate { get; set; }
            public int LoadsDispatchedOnDate { get; set; }

            /// <summary>
            /// Slump and WRA are strings in this item, unlike the int? SlumpValue and bool WRA of
            /// JobDatabaseExtract.RMCJobFirstItem.
            /// </summary>
            public class JobItem
            {
                public long Id { get; set; }
                public long? RMCOrderItemId { get; set; }
                public string Product { get; set; }
                public string ProductDescription { get; set; }
                public string Unit { get; set; }
                public string UnitOfSale { get; set; }
                public string BatchCode { get; set; }
                public string Slump { get; set; }
                public string AggType { get; set; }
                public string AggSize { get; set; }
                public string CementType { get; set; }
                public string Class { get; set; }
                public string ConcreteGrade { get; set; }
                public string MixType { get; set; }
                public decimal? Qty { get; set; }
                public string WRA { get; set; }
                public string AirE { get; set; }
                public string DynamicMix { get; set; }
                public string WaterCemRatio { get; set; }
            }
        }
    }
}
