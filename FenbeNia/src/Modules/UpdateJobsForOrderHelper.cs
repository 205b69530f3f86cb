/*
 * Supports a page that updates the jobs of a skip or material order. GetFilters loads the header
 * for that page: order number, account, address, a link back to the order's input screen and the
 * customer order number limit. It can start from either an order id or a job id, and the Type
 * string picks which tables to query. UpdateJobDetails sends the edit to a skip or material
 * helper, built from the Settings carried in the request, and returns that helper's message.
 * WorkOutTime turns a time type and optional time strings into a time of day, using a stored
 * setting when nothing else gives one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Data;
using System.Data.SqlClient;
using ZalroniaStoreDatabase;
using FenbeNia.Messaging;

namespace FenbeNia.Modules
{
    public class UpdateJobsForOrderHelper
    { 
        /// <summary>
        /// Result of GetFilters. Every field is filled inside the database query except
        /// CustomerOrderNoCharLimit, which is copied from the caller's Settings.
        /// </summary>
        public class PageFiltersReturn
        {
            public string OrderNo { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string OrderUrl { get; set; }
            public int CustomerOrderNoCharLimit { get; set; }
        }
        public class PageFiltersParam
        {
            /// <summary>
            /// Settings is created here so GetFilters can read
            /// parameters.Settings.CustomerOrderNoCharLimit without a null check, unless a caller
            /// replaces it with null.
            /// </summary>
            public PageFiltersParam()
            {
                Settings = new Settings();
            }
            /// <summary>
            /// Both ids arrive as strings and are parsed with ToNullInt64 in GetFilters; when both
            /// give a value, OrderId wins and JobId is ignored.
            /// </summary>
            public string OrderId { get; set; }
            public string JobId { get; set; }
            /// <summary>
            /// Must be exactly "Skip" or "Material" (case-sensitive); any other value makes
            /// GetFilters return an empty result without querying.
            /// </summary>
            public string Type { get; set; }
            public Settings Settings { get; set; }
        }
        /// <summary>
        /// Configuration passed with each request. In this class only CustomerOrderNoCharLimit is
        /// read directly; the whole object goes to the skip and material helper constructors.
        /// </summary>
        public class Settings
        {
            public int CustomerOrderNoCharLimit { get; set; }
            public bool WebPortalEnabled { get; set; }
            public bool LogShortNoteChanges { get; set; }
            public bool LogNoteChanges { get; set; }
            public ClientCode ClientCode { get; set; }

            //WorkOutPrice
            public bool UseEachForWLPrices { get; set; }

            //Skip
            public bool CashTicketsAllowTonnageCharge { get; set; }

            public bool AllowZeroPrices { get; set; }
            public bool AllowZeroPriceSkipTonnages { get; set; }
            public bool RetrieveCompanyViaOutletForSkip { get; set; }

            //Material
            public bool RetrieveCompanyViaOutletForMaterial { get; set; }

            public int? UserCompanyId { get; set; }

            public bool MaterialJobCancellation_DeleteWeighbridgeJob { get; set; }

            public bool MaterialProductChangeRequiresOrderItem { get; set; }
        }
        public class SearchFilters
        {
            public string OrderNo { get; set; }
            public long? OrderId { get; set; }
            public string Type { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string Product { get; set; }
            public bool ShowScheduled { get; set; }
            public bool ShowDeleted { get; set; }
            public Settings Settings { get; set; }
        }
        /// <summary>
        /// One job row of the page, with its items in JobItems. Most values are display strings;
        /// LoadSize and the flags are the only typed fields.
        /// </summary>
        public class PageData
        {
            public bool Selected { get; set; }
            public string JobId { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string TicketNo { get; set; }
            public string Type { get; set; }
            public string JobDate { get; set; }
            public string Time { get; set; }
            public string Status { get; set; }
            public string OrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Outlet { get; set; }
            public string VehicleType { get; set; }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string Product { get; set; }
            public bool IsScheduled { get; set; }
            public string Vehicle { get; set; }
            public decimal LoadSize { get; set; }
            public string SchDate { get; set; }
            public string OrderUrl { get; set; }
            public string WasteType { get; set; }
            /// <summary>
            /// Not initialised by the class, so it stays null unless the code that fills the row
            /// assigns a list.
            /// </summary>
            public List<PageDataItem> JobItems { get; set; }
        }
        /// <summary>
        /// One item of a job. Quantity and the price fields are strings, so any numeric meaning
        /// comes from the code that parses them.
        /// </summary>
        public class PageDataItem
        {
            public bool Selected { get; set; }
            public string JobItemId { get; set; }
            public string Product { get; set; }
            public string Quantity { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Pen { get; set; }
            public string HaulageSell { get; set; }
            public string HaulageSellUnitCode { get; set; }
            public string ProductPrice { get; set; }
            public string UnitPrice { get; set; }
            public string Net { get; set; }
            public string VehicleLoadPosition { get; set; }
        }
        /// <summary>
        /// Describes one bulk edit. Most values are paired with an Apply flag. Type picks the
        /// helper in UpdateJobDetails, and Settings is handed to that helper's constructor.
        /// </summary>
        public class UpdateDetails
        {
            public string Type { get; set; }
            public bool ApplyJobDate { get; set; }
            public string JobDate { get; set; }
            public bool ApplyTime { get; set; }
            /// <summary>
            /// Held as a string here, while WorkOutTime and GetJobTime take the time type as an
            /// int.
            /// </summary>
            public string TimeType { get; set; }
            public string Time { get; set; }
            public string TimeSlotId { get; set; }
            public string TimeSlot { get; set; }
            public bool ApplyOutlet { get; set; }
            public string Outlet { get; set; }
            public bool ApplyCustomerOrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public bool ApplyItemCustomerOrderNo { get; set; }
            public string ItemCustomerOrderNo { get; set; }
            public bool ApplyShortNotes { get; set; }
            public string ShortNotes { get; set; }
            public bool ApplyNotes { get; set; }
            public string Notes { get; set; }
            public bool ApplyDeleted { get; set; }
            public string CancelReason { get; set; }
            public string CancelNotes { get; set; }
            public bool ApplyItemDeleted { get; set; }
            public bool ApplyVehicleType { get; set; }
            public string VehicleType { get; set; }
            public bool ApplyPen { get; set; }
            public string Pen { get; set; }
            public bool ApplyProduct { get; set; }
            public string Product { get; set; }
            public bool ApplyQuantity { get; set; }
            public string Quantity { get; set; }
            public bool UpdatePrice { get; set; }
            public bool UpdateHaulage { get; set; }
            public bool UpdatePriceFromOrder { get; set; }
            public bool ApplyVehicleLoadPosition { get; set; }
            public string VehicleLoadPosition { get; set; }
            public bool ApplyWasteType { get; set; }
            public string WasteType { get; set; }
            public bool ApplyProductPrice { get; set; }
            public string ProductPrice { get; set; }
            public bool ApplyHaulageSellUnitPrice { get; set; }
            public string HaulageSellUnitPrice { get; set; }
            public bool ApplyHaulageSellUnitCode { get; set; }
            public string HaulageSellUnitCode { get; set; }
            public Settings Settings { get; set; }
        }
        public static PageFiltersReturn GetFilters(PageFiltersParam parameters, ZalroniaDataContext dc)
        {
            var ret = new PageFiltersReturn();
            // A query runs only when at least one of these parses to a value; otherwise ret stays
            // a new, empty PageFiltersReturn.
            var orderId = parameters.OrderId.ToNullInt64();
            var jobId = parameters.JobId.ToNullInt64();

            if (orderId.HasValue || jobId.HasValue)
            {
                switch (parameters.Type)
                {

                    case "Skip":
                        if (orderId.HasValue)
                        {
                            // The projection runs inside the query, so a missing Account or
                            // Address gives empty strings rather than an error. If no order has
                            // this id, FirstOrDefault gives null and ret becomes null.
                            var query = dc.SkipOrders.Where(so => so.Id == orderId.Value);

                            ret = query.Select(so => new PageFiltersReturn
                            {
                                OrderNo = so.OrderNo,
                                AccountNo = so.Account != null ? so.Account.AccountNo : "",
                                AccountName = so.Account != null ? so.Account.Name : "",
                                AddressNo = so.Address != null ? so.Address.AddressNo : "",
                                AddressName = so.Address != null ? so.Address.Name : "",
                                OrderUrl = "/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId=" + so.Id,
                                CustomerOrderNoCharLimit = parameters.Settings.CustomerOrderNoCharLimit
                            }).FirstOrDefault();
                        }
                        else if (jobId.HasValue)
                        {
                            // The SkipOrder != null condition drops jobs that have no order, so
                            // the projection never reads through a null SkipOrder; such a job
                            // makes the result null.
                            var query = dc.SkipJobs.Where(sj => sj.Id == jobId.Value && sj.SkipOrder != null);

                            ret = query.Select(sj => new PageFiltersReturn
                            {
                                OrderNo = sj.SkipOrder.OrderNo,
                                AccountNo = sj.SkipOrder.Account != null ? sj.SkipOrder.Account.AccountNo : "",
                                AccountName = sj.SkipOrder.Account != null ? sj.SkipOrder.Account.Name : "",
                                AddressNo = sj.SkipOrder.Address != null ? sj.SkipOrder.Address.AddressNo : "",
                                AddressName = sj.SkipOrder.Address != null ? sj.SkipOrder.Address.Name : "",
                                OrderUrl = "/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId=" + sj.SkipOrder.Id,
                                CustomerOrderNoCharLimit = parameters.Settings.CustomerOrderNoCharLimit
                            }).FirstOrDefault();
                        }

                        // The link always points at the skip order screen, using the order's id
                        // even when the search started from a job.
                        break;

                    case "Material":
                        if (orderId.HasValue)
                        {
                            // Same shape as the skip branch. OrderNo goes through Convert.ToString
                            // to fill the string field, while the skip order number is assigned
                            // directly.
                            var query = dc.MaterialOrders.Where(mo => mo.Id == orderId.Value);

                            ret = query.Select(mo => new PageFiltersReturn
                            {
                                OrderNo = Convert.ToString(mo.OrderNo),
                                AccountNo = mo.Account != null ? mo.Account.AccountNo : "",
                                AccountName = mo.Account != null ? mo.Account.Name : "",
                                AddressNo = mo.Address != null ? mo.Address.AddressNo : "",
                                AddressName = mo.Address != null ? mo.Address.Name : "",
                                OrderUrl = "/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId=" + mo.Id,
                                CustomerOrderNoCharLimit = parameters.Settings.CustomerOrderNoCharLimit
                            }).FirstOrDefault();
                        }
                        else if (jobId.HasValue)
                        {
                            // As with skip jobs, material jobs without an order are filtered out,
                            // so an orphan job id gives a null result.
                            var query = dc.MaterialJobs.Where(mj => mj.Id == jobId.Value && mj.MaterialOrder != null);

                            ret = query.Select(mj => new PageFiltersReturn
                            {
                                OrderNo = Convert.ToString(mj.MaterialOrder.OrderNo),
                                AccountNo = mj.MaterialOrder.Account != null ? mj.MaterialOrder.Account.AccountNo : "",
                                AccountName = mj.MaterialOrder.Account != null ? mj.MaterialOrder.Account.Name : "",
                                AddressNo = mj.MaterialOrder.Address != null ? mj.MaterialOrder.Address.AddressNo : "",
                                AddressName = mj.MaterialOrder.Address != null ? mj.MaterialOrder.Address.Name : "",
                                OrderUrl = "/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId=" + mj.MaterialOrder.Id,
                                CustomerOrderNoCharLimit = parameters.Settings.CustomerOrderNoCharLimit
                            }).FirstOrDefault();
                        }

                        break;
                }
            }
            // Three outcomes: a filled object; null when an id was given and Type matched but no
            // row was found; or an empty object when neither id parsed or Type was unrecognised.
            return ret;
        }
        public static string UpdateJobDetails(UpdateDetails details, List<PageData> data, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, Messaging.ZalroniaMessageContext dcMessage)
        {
            var msg = "";

            // Matches Type exactly; any other value runs no helper and returns an empty string. A
            // new helper is built for each call with the request's Settings.
            switch (details.Type)
            {
                case "Skip":
                    msg = new UpdateJobsForOrderSkipHelper(details.Settings).UpdateJobDetails(details, data, user, dc, dcStore, dcMessage);
                    break;

                case "Material":
                    msg = new UpdateJobsForOrderMaterialHelper(details.Settings).UpdateJobDetails(details, data, user, dc, dcStore, dcMessage);
                    break;
            }
            return msg;
        }

        #region Helper Methods

        /// <summary>
        /// Maps a time type to its label. For example, AM gives "AM", Custom gives the Time string
        /// unchanged, and any other value, including Slot, gives "".
        /// </summary>
        private static string GetJobTime(int timeType, string Time)
        {
            if (timeType == (int)TimeType.AM)
            {
                return "AM";
            }
            else if (timeType == (int)TimeType.PM)
            {
                return "PM";
            }
            else if (timeType == (int)TimeType.Custom)
            {
                return Time;
            }
            else return "";
        }
        /// <summary>
        /// Works out a job's time of day in priority order: timeOnSite first, then the time type,
        /// then a stored default. For example, timeOnSite "14:30" gives 14:30:00, with the date
        /// part dropped.
        /// </summary>
        public static TimeSpan? WorkOutTime(int timeType, string timeOnSite, string time, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(timeOnSite))
            {
                // Convert.ToDateTime parses with the current culture and throws FormatException
                // for text it cannot read, so a bad timeOnSite ends the call with an exception.
                return Convert.ToDateTime(timeOnSite).TimeOfDay;
            }
            else
            {
                switch (timeType)
                {
                    case (int)TimeType.AM:
                        // AM maps to midnight, which is the same value the default gives when the
                        // setting below is off, so a returned midnight does not show whether AM
                        // was chosen.
                        return new TimeSpan(0, 0, 0);

                    case (int)TimeType.PM:
                        return new TimeSpan(12, 0, 0);

                    case (int)TimeType.Custom:
                        // A Custom type with an empty time falls through to the default, like Slot
                        // and any unrecognised type value.
                        if (!String.IsNullOrEmpty(time))
                        {
                            return Convert.ToDateTime(time).TimeOfDay;
                        }
                        break;

                    case (int)TimeType.Slot:
                        break;
                }

                //Default
                var skipTimeCollatedSetNullIfEmpty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptimecollatedsetnullifempty", dc), false);
                if (skipTimeCollatedSetNullIfEmpty)
                {
                    return null;
                }
                else
                {
                    return new TimeSpan(0, 0, 0);
                }
            }
        }

        #endregion Helper Methods
    }
}
