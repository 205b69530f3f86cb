/*
 * Holds the data for a materials scheduler board. JobDatabaseExtract is one flat row per job.
 * GroupItem gathers jobs together with totals, delivery details and display colours. Each nested
 * Item works out a minute offset and a status colour that the board can use to place and colour
 * that job. JobData carries the fuller detail for a single job, including contacts, position and
 * its JobItem lines. Status text, status colour and the joined address are worked out on every
 * read through JobHelper and AddressHelper, not stored. Nothing here builds groups or fills
 * totals, so those values come from whoever assigns them.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Models.Modules.Materials.Operations
{
    /// <summary>
    /// Scheduler board: jobs grouped under GroupItems, one group per order.
    /// </summary>
    public class SchedulerVM : BaseVM
    {
        /// <summary>
        /// Only GroupItems is set here; CurrentTimeInMinute stays null.
        /// </summary>
        public SchedulerVM() {
            // GroupItems starts empty, so it is never null after construction.
            GroupItems = new List<GroupItem>();
        }

        /// <summary>
        /// The setter is public, so a caller can still replace the list after construction,
        /// including with null.
        /// </summary>
        public List<GroupItem> GroupItems { get; set; }

        /// <summary>
        /// One scheduler group with its totals and display colours. Jobs is not created here and
        /// stays null until assigned.
        /// </summary>
        public class GroupItem {
            /// <summary>
            /// This is a material order item id, while OrderId below holds the order's own id; the
            /// two are separate values.
            /// </summary>
            public long MaterialOrderItemId { get; set; }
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

            /// <summary>
            /// TotalQty and TotalJobs are plain settable values, and nothing here sums or counts
            /// Jobs to keep them in step.
            /// </summary>
            public decimal? TotalQty { get; set; }

            public int TotalJobs { get; set; }

            public string TimeOnSite { get; set; }

            public string ShortNotes { get; set; }

            public string Notes { get; set; }

            /// <summary>
            /// These colours are stored strings, unlike Item.StatusColor, which is worked out from
            /// the status on each read.
            /// </summary>
            public string BackgroundColor { get; set; }

            public string ForegroundColor { get; set; }

            public string WBLink { get; set; }

            public int? AddressId { get; set; }
            
            public int? AccountId { get; set; }

            public bool CashSale { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string VehicleTypeCode { get; set; }

            public List<Item> Jobs { get; set; }

            /// <summary>
            /// One job within a group; Minute, StatusColor and Status are recomputed each time they
            /// are read.
            /// </summary>
            public class Item {
                public long Id { get; set; }

                public string TicketNo { get; set; }

                public decimal? Qty { get; set; }
                
                public string Time { get; set; }

                public string TimeEstZoneRate { get; set; }

                public string TimeOnSite { get; set; }

     
                /// <summary>
                /// Status passes this nullable value to GetStatusTypeText as it is, while
                /// StatusColor passes 0 in place of null.
                /// </summary>
                public int? StatusId { get; set; }

                /// <summary>
                /// StatusMobileIn and MobileReceived only matter here as inputs to
                /// SetJobStatusColour, together with StatusId.
                /// </summary>
                public int? StatusMobileIn { get; set; }

                public bool MobileReceived { get; set; }

                public string Status
                {
                    get
                    {
                        return JobHelper.GetStatusTypeText(StatusId);
                    }
                }

                /// <summary>
                /// Start time as minutes since midnight, returned as text. For example, "09:30"
                /// gives "570". The date part is ignored.
                /// </summary>
                public string Minute
                {
                    get
                    {

                        // This default stays when no branch matches, for example when Time is
                        // empty and ShowAdjustedToSiteTime is false.
                        string _time = "0";

                        // Without ShowAdjustedToSiteTime, Time wins. With it, TimeEstZoneRate is
                        // used, falling back to Time. If neither is set the result is "0".
                        // Convert.ToDateTime parses in the current culture and throws
                        // FormatException on unparsable text.
                        if (!string.IsNullOrEmpty(Time) && !ShowAdjustedToSiteTime)
                        {
                            DateTime _value = Convert.ToDateTime(Time);
                            // Seconds are dropped, so "14:05:45" gives 14 * 60 + 5 = 845.
                            _time = ((_value.Hour * 60) + _value.Minute).ToString();
                        }
                        else if (!string.IsNullOrEmpty(TimeEstZoneRate) && TimeEstZoneRate != "00:00:00" && TimeEstZoneRate != "00:00" && ShowAdjustedToSiteTime)
                        {
                            // The two exact-string checks skip midnight placeholders, so a
                            // TimeEstZoneRate of "00:00" falls through to the Time branch rather
                            // than giving 0.
                            DateTime _value = Convert.ToDateTime(TimeEstZoneRate);
                            _time = ((_value.Hour * 60) + _value.Minute).ToString();
                        }
                        else if (!string.IsNullOrEmpty(Time))
                        {
                            // This branch is reached only when ShowAdjustedToSiteTime is true and
                            // TimeEstZoneRate is empty or one of the midnight placeholders.
                            DateTime _value = Convert.ToDateTime(Time);
                            _time = ((_value.Hour * 60) + _value.Minute).ToString();
                        }

                        // The result is text, so comparing by value needs parsing first; as
                        // strings, "845" sorts before "90".
                        return _time;
                    }
                }

                /// <summary>
                /// Bare colour value for the job's status. The "background-color:" prefix the
                /// helper returns is removed, and white is used when the helper returns nothing.
                /// </summary>
                public string StatusColor
                {
                    get
                    {
                        // A null StatusId is passed as 0.
                        string _colour = JobHelper.SetJobStatusColour(StatusId.GetValueOrDefault(), MobileReceived, StatusMobileIn, true);

                        if (!string.IsNullOrEmpty(_colour))
                        {
                            // Replace is case-sensitive and removes every occurrence.
                            // "background-color:#ff0000" gives "#ff0000", but "background-color:
                            // red" keeps the leading space as " red".
                            return _colour.Replace("background-color:", "");
                        } else
                        {
                            // White is used when the helper returns null or an empty string.
                            return "#ffffff";
                        }
                    }
                }

                /// <summary>
                /// Minute does not read this value; Minute uses only Time and TimeEstZoneRate.
                /// </summary>
                public string EstTimeOverride { get; set; }

                public string Vehicle { get; set; }
                public string Product { get; set; }
                /// <summary>
                /// This flag chooses which time Minute reads. Its default of false means Time is
                /// used whenever Time is set.
                /// </summary>
                public bool ShowAdjustedToSiteTime { get; set; }
            }
        }

        /// <summary>
        /// Held as text and only set from outside this class.
        /// </summary>
        public string CurrentTimeInMinute { get; set; }

        /// <summary>
        /// Flat per-job row as read for the scheduler, before grouping.
        /// </summary>
        public class JobDatabaseExtract
        {
            /// <summary>
            /// Nothing is initialised, so FirstItem starts null and Product returns "" until
            /// FirstItem is assigned.
            /// </summary>
            public JobDatabaseExtract()
            {

            }

            public long Id { get; set; }
 
            public string TicketNo { get; set; }

            /// <summary>
            /// Inside this class, the name DateTime refers to this property and not to the type,
            /// which is why Date can call DateTime.HasValue.
            /// </summary>
            public DateTime? DateTime { get; set; }

            /// <summary>
            /// Empty string when DateTime is null.
            /// </summary>
            public string Date
            {
                get
                {
                    // ToShortDateString uses the current culture's short date pattern, so day and
                    // month order differ between en-GB and en-US.
                    return DateTime.HasValue ? DateTime.Value.ToShortDateString() : "";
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
            /// Returns the first item's ProductDescription only when FirstItem and its Product code
            /// are both present, otherwise "". The description itself may still be null.
            /// </summary>
            public string Product
            {
                get
                {
                    if(FirstItem != null && FirstItem.Product != null)
                    {
                        return FirstItem.ProductDescription;
                    } else
                    {
                        return "";
                    }
                }
            }

            public int? OutletId { get; set; }

            public string Area { get; set; }

            public string Zone { get; set; }

            public int? ZoneId { get; set; }

            /// <summary>
            /// This is the quantity for one job; GroupItem.TotalQty is a separate field and is not
            /// derived from it.
            /// </summary>
            public decimal? Qty { get; set; }

            public string TimeOnSite { get; set; }

            public string ShortNotes { get; set; }

            public string Notes { get; set; }
            public string TimeEstZoneRate { get; set; }

            /// <summary>
            /// A stored hex value, kept apart from the colour that Item.StatusColor works out from
            /// the status.
            /// </summary>
            public string StatusColorHex { get; set; }

            public string BackgroundColor { get; set; }

            public string ForegroundColor { get; set; }

            public string WBLink { get; set; }

            public int? AddressId { get; set; }

            public int? AccountId { get; set; }

            public string Vehicle { get; set; }
            public string VehicleTypeCode { get; set; }

            public string EstTimeOverride { get; set; }
            /// <summary>
            /// An int that reads 0 unless it is set.
            /// </summary>
            public int Loads { get; set; }

            public string Status
            {
                get {
                    return JobHelper.GetStatusTypeText(StatusId);
                }
            }

            public int? StatusId { get; set; }

            public int? StatusMobileIn { get; set; }

            public bool MobileReceived { get; set; }

            public bool IsCashJobValue { get; set; }

            public string CustomerOrderNo { get; set; }

            public MaterialJobFirstItem FirstItem { get; set; }

            /// <summary>
            /// A summary of the job's first item; its Product code is what
            /// JobDatabaseExtract.Product checks before returning the description.
            /// </summary>
            public class MaterialJobFirstItem {
                public long? MaterialOrderItemId { get; set; }
                public string Product { get; set; }
                public string ProductDescription { get; set; }
                public string UnitOfSaleCode { get; set; }
            }

        }

        /// <summary>
        /// Full detail for one job: delivery address, contacts, position, items and completed or
        /// dispatched progress.
        /// </summary>
        public class JobData
        {
            /// <summary>
            /// Nothing is initialised, so Items starts null.
            /// </summary>
            public JobData()
            {

            }

            public long Id { get; set; }

            public string TicketNo { get; set; }

            public DateTime? DateTime { get; set; }

            public string Date
            {
                get
                {
                    return DateTime.HasValue ? DateTime.Value.ToShortDateString() : "";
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
            /// Parts are joined with "&lt;br/&gt;", so this value is meant to be rendered as HTML.
            /// An empty string is passed in the town position.
            /// </summary>
            public string Address
            {
                get
                {
                    // The parts go in as name, four delivery lines, town and postcode; empty parts
                    // are left to GetAddressAsString to handle.
                    return AddressHelper.GetAddressAsString(DeliveryName, DeliveryLine1, DeliveryLine2, DeliveryLine3, DeliveryLine4, "", DeliveryPostcode, "<br/>");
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
                    return JobHelper.GetStatusTypeText(StatusId);
                }
            }

            public int? StatusId { get; set; }

            public int? StatusMobileIn { get; set; }

            public bool MobileReceived { get; set; }

            public bool IsCashJobValue { get; set; }

            public string CustomerOrderNo { get; set; }
            public string ContactName { get; set; }
            public string ContactTel { get; set; }
            public string ContactEmail { get; set; }
            public string VehicleTypeCode { get; set; }
            /// <summary>
            /// Latitude and Longitude are nullable, and CanTrackingMap is a separate flag that is
            /// not worked out from them.
            /// </summary>
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
            public bool CanTrackingMap { get; set; }


            /// <summary>
            /// Not created by the constructor; null until assigned.
            /// </summary>
            public List<JobItem> Items { get; set; }

            /// <summary>
            /// The complete and dispatched quantities and load counts are set directly; nothing
            /// here totals them from Items.
            /// </summary>
            public decimal? QuantityComplete { get; set; }
            public decimal? QuantityDispatched { get; set; }
            public int LoadsComplete { get; set; }
            public int LoadsDispatched { get; set; }

            /// <summary>
            /// One product line of the job, with its quantity and its unit of sale.
            /// </summary>
            public class JobItem
            {

                public long Id { get; set; }

                /// <summary>
                /// Nullable, so a line can have no link to a material order item.
                /// </summary>
                public long? MaterialOrderItemId { get; set; }

                public string Product { get; set; }
                public string ProductDescription { get; set; }

                public string Unit { get; set; }

                public string UnitOfSale { get; set; }

                public decimal? Qty { get; set; }


            }
        }
    }
}
