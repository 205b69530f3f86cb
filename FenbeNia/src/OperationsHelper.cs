/*
 * Supports the operations screen for skip, material and RMC jobs by declaring the data shapes
 * exchanged between the job helpers and the page, plus static methods that dispatch each request
 * to the helper for its job type. A schedule view starts in GetScheduledVehicleDataForDate, which
 * finds a vehicle's schedule for a day and loads its items and details. It turns those items into
 * "id|type" strings with GetScheduleJobsArray and hands them to GetScheduleStatusOut, which
 * returns job colours and HTML traffic-light fragments. ScheduleJob, UnAssignJob and
 * UnAssignAllJobs route assignment changes per job type and push results to external systems,
 * while GetOperationsExportToCSVData stacks optional filters on database queries to build export
 * rows. All database work uses the ZalroniaDataContext passed in, and
 * ForceHandheldLogoutAndDeassignFromVehicle is the one method here that calls SubmitChanges
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Modules.RMC;
using FenbeNia.Messaging;
using FenbeNia.External;
using static FenbeNia.VehicleHelper;
using System.Data;
using FenbeNia.Lookups;
using System.Drawing;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public partial class OperationsHelper
    {
        /// <summary>
        /// Result of GetScheduledVehicleDataForDate, which fills ScheduleItems, Schedule,
        /// VehicleScheduleId and ScheduleStatusOut for one vehicle schedule. Jobs and ScheduleItems
        /// are fields initialised to empty lists, so code that adds to them never meets null, even
        /// on an instance nothing has filled yet.
        /// </summary>
        public class OperationsOut
        {
            public VehicleScheduleHelper.ScheduleDetails Schedule { get; set; }
            public List<JobItem> Jobs = new List<JobItem>();

            public string HeaderControlId { get; set; }
            public string HeaderControlWay { get; set; }
            public string HeaderControlBy { get; set; }

            public long VehicleScheduleId { get; set; }

            public int JobLimit { get; set; }
            public bool JobLimitReached { get; set; }

            public OperationsHelper.ScheduleStatusOut ScheduleStatusOut { get; set; }
            public List<VehicleScheduleHelper.ScheduleItem> ScheduleItems = new List<VehicleScheduleHelper.ScheduleItem>();
        }
        /// <summary>
        /// Filter options read by GetOperationsExportToCSVData. Account and Address are text codes
        /// that method turns into ids. IncExcCrossHire is compared with "Exclude" (keep jobs with
        /// no supplier) and "Only" (keep jobs with a supplier); any other text applies neither
        /// filter. A non-empty LocationIds list wins over the single Location description. When
        /// UserCompanyId is set, each RetrieveCompanyViaOutletFor flag picks whether that job type
        /// is matched on its outlet's company or its account's company.
        /// </summary>
        public class OperationsSearchParams
        {
            public string Account { get; set; }
            public string Address { get; set; }
            public string IncExcCrossHire { get; set; }
            public string Location { get; set; }
            public List<int> LocationIds { get; set; }
            public bool CheckJobLimit { get; set; }
            public string Area { get; set; }
            public int? UserCompanyId { get; set; }
            public List<int> UserCompanyIds { get; set; }
            public bool MultiCompany_OperationsAllowAllUserCompanies { get; set; }
            public bool RetrieveCompanyViaOutletForSkip { get; set; }
            public bool RetrieveCompanyViaOutletForMaterial { get; set; }
            public bool RetrieveCompanyViaOutletForRMC { get; set; }
            public bool ShowUnacceptedPortalJobs { get; set; }
        }
        /// <summary>
        /// A sort column name paired with a direction, both held as plain text.
        /// </summary>
        public class OrderByItem
        {
            public string By { get; set; }
            public string Way { get; set; }
        }
        /// <summary>
        /// One row of the operations job list, shared by skip, material and RMC jobs. Raw values
        /// such as DateIn, TimeType, TimeRawField, TypeIn and StatusColorIn are stored as set. The
        /// read-only properties derive the display text, sort keys, inline CSS styles and CSS
        /// display values ("block", "inline-block", "none") from them. So changing a raw value
        /// changes every property that is derived from it.
        /// </summary>
        public class JobItem
        {
            /// <summary>
            /// Builds the relative edit-page address for the job's order from JobType, with the
            /// order id appended. It returns "#" when OrderId is 0 or the type is not Skip,
            /// Material or RMC. For example, a Material job with OrderId 57 yields
            /// "/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId=57".
            /// </summary>
            public string OrderLink
            {
                get
                {
                    if (OrderId != 0)
                    {
                        switch (JobType)
                        {
                            case OperationJobType.Skip:
                                return "/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId=" + OrderId;
                            case OperationJobType.Material:
                                return "/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId=" + OrderId;
                            case OperationJobType.RMC:
                                return "/RMC/Order/CreateUpdate/" + OrderId;
                            default:
                                return "#";
                        }
                    }
                    else
                    {
                        return "#";
                    }
                }
            }

            public long? OrderId { get; set; }
            public OperationJobType JobType { get; set; }
            /// <summary>
            /// Gives the enum member name, whereas GetScheduleJobsArray writes the numeric value of
            /// the same enum.
            /// </summary>
            public string JobTypeString { get { return JobType.ToString(); } }
            public long Id { get; set; }
            public string OrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public int GroupedCount { get; set; }
            public bool OneOff { get; set; }
            /// <summary>
            /// Returns a CSS display value rather than a flag: "block" when GroupedCount is 2 or
            /// more, so the group marker shows. Counts of 0 or 1 give "none".
            /// </summary>
            public string IsGrouped
            {
                get
                {
                    if (GroupedCount > 1)
                    {
                        return "block";
                    }
                    else
                    {
                        return "none";
                    }
                }
            }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string AccountName { get; set; }
            public string AccountCode { get; set; }
            public string AccountAddressName { get; set; }
            public string AccountAddressLine1 { get; set; }
            public string AccountAddressLine2 { get; set; }
            public string AccountAddressLine3 { get; set; }
            public string AccountAddressLine4 { get; set; }
            public string AccountAddressLine5 { get; set; }
            public string AccountAddressPostcode { get; set; }
            public string DeliveryAddressShort { get; set; }
            public string AccountType { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressLine4 { get; set; }
            public string DeliveryAddressTown { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public string DeliveryAddressFull
            {
                get
                {
                    List<string> parts = new List<string>();
                    if (!String.IsNullOrEmpty(DeliveryAddressName))
                        parts.Add(DeliveryAddressName);

                    if (!String.IsNullOrEmpty(DeliveryAddressLine1))
                        parts.Add(DeliveryAddressLine1);

                    if (!String.IsNullOrEmpty(DeliveryAddressLine2))
                        parts.Add(DeliveryAddressLine2);

                    if (!String.IsNullOrEmpty(DeliveryAddressLine3))
                        parts.Add(DeliveryAddressLine3);

                    if (!String.IsNullOrEmpty(DeliveryAddressLine4))
                        parts.Add(DeliveryAddressLine4);

                    if (!String.IsNullOrEmpty(DeliveryAddressPostcode))
                        parts.Add(DeliveryAddressPostcode);

                    string combinedAddress = String.Join(", ", parts.ToArray());
                    return combinedAddress;
                }
            }
            public string HaulierName { get; set; }
            public string AccountContact { get; set; }
            public string AccountContactTel { get; set; }

            public string Zone { get; set; }
            public string Pen { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public string ProductColour { get; set; }
            public decimal Haulage { get; set; }
            public string Permit { get; set; }
            public string Council { get; set; }
            public string PermitNo { get; set; }
            public string OutletCode { get; set; }
            public string PermitExpiry { get; set; }
            public decimal? PermitPrice { get; set; }
            public decimal? AdditionalChargesWOutPermit { get; set; }
            public string WasteType { get; set; }
            public string WasteTypeDescription { get; set; }
            public string SkipOnSite { get; set; }
            public string TipOutletId { get; set; }
            public string SkipNo { get; set; }
            public string CreatedDate { get; set; }
            public DateTime? srtCreatedDate { get; set; } // used to sort, will display as CreatedDate
            public string ActivityCode { get; set; }
            public string ImageUrl { get; set; }
            public string ImageUrl1 { get; set; }
            public string SupplierCode { get; set; }
            public string SupplierName { get; set; }
            public string HasNotes { get; set; }
            public string Unit { get; set; }
            public string AccessTimes { get; set; }
            public string ExchangeDeliveredProduct { get; set; }
            public string ExchangeDeliveredProdDesc { get; set; }
            public string ShowExchangeDeliveredProduct { get; set; }
            public string ShowCrossHire { get; set; }
            public string TimeField { get; set; }
            /// <summary>
            /// TypeShort and Type are both looked up from the numeric TypeIn through SkipJobHelper,
            /// whatever the JobType. Setting TypeIn is therefore what changes them, and sorting by
            /// "Type" compares the long text.
            /// </summary>
            public string TypeShort
            {
                get
                {
                    return SkipJobHelper.GetShortCodeJobType(TypeIn);
                }
            }
            public string Type
            {
                get
                {
                    return SkipJobHelper.GetJobTypeAsLongString(TypeIn);
                }
            }

            public int TypeIn { get; set; }
            /// <summary>
            /// Short date text of DateIn in the current culture, or an empty string when DateIn is
            /// null.
            /// </summary>
            public string Date
            {
                get
                {
                    return DateIn.HasValue ? DateIn.Value.ToShortDateString() : "";
                }
            }
            /// <summary>
            /// Day of month without a leading zero followed by the abbreviated month name; null
            /// rather than an empty string when DateIn is missing.
            /// </summary>
            public string DatedMMM
            {
                get
                {
                    if (DateIn.HasValue)
                    {
                        return DateIn.Value.ToString("d MMM");
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            /// <summary>
            /// Year-month-day digits of DateIn, or null when there is no date; JobItemGroups has
            /// the same property over a non-nullable date.
            /// </summary>
            public string DateCalender
            {
                get
                {
                    if (DateIn.HasValue)
                    {
                        return DateIn.Value.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            public DateTime? DateIn { get; set; }
            /// <summary>
            /// Sort key used by the date-based sorts in SortMaterialRMCData. For material jobs with
            /// a date, it adds the time text to the day so that jobs on one day order by time.
            /// Every other case returns DateIn unchanged, including a null DateIn.
            /// </summary>
            public DateTime? DateTimeSort
            {
                get
                {
                    if (JobType == OperationJobType.Material && DateIn.HasValue)
                    {
                        DateTime dt = DateIn.Value;

                        // Builds the time suffix. Null or whitespace TimeRawField gives "", and so
                        // does the literal text "null". Otherwise a space is prefixed and dots
                        // become colons, so "9.15" becomes " 9:15" and is appended to the short
                        // date text.
                        string combTime = !String.IsNullOrWhiteSpace(TimeRawField) ? (TimeRawField.Equals("null") ? "" : " " + TimeRawField.Replace(".", ":")) : "";
                        // If the combined text does not parse, TryParse sets dt to
                        // DateTime.MinValue, and that value is returned. Such jobs then sort ahead
                        // of every job with a real date.
                        DateTime.TryParse(DateIn.Value.ToShortDateString() + combTime, out dt);

                        return dt;
                    }
                    else
                        return DateIn;
                }
            }

            /// <summary>
            /// Skip jobs map TimeType 0 to "AM", 1 to "PM", 2 to the time part of DateIn, 3 to
            /// TimeSlot and anything else to "". Material jobs map only 0 and 1 and show
            /// TimeRawField otherwise. RMC and other types always show TimeRawField.
            /// </summary>
            public string Time
            {
                get
                {
                    if (JobType == OperationJobType.Skip)
                    {
                        switch (TimeType)
                        {
                            case 0:
                                return "AM";

                            case 1:
                                return "PM";

                            case 2:
                                // A custom skip time uses the current culture's short time format
                                // of DateIn, and is empty when DateIn is null.
                                return DateIn.HasValue ? DateIn.Value.ToShortTimeString() : "";

                            case 3:
                                return TimeSlot;

                            default:
                                return "";
                        }
                    }
                    else if (JobType == OperationJobType.Material)
                    {
                        switch (TimeType)
                        {
                            case 0:
                                return "AM";
                            case 1:
                                return "PM";
                            default:
                                return TimeRawField;
                        }
                    }
                    else
                        return TimeRawField;
                }
            }
            public TimeSpan? TimeCollated { get; set; }
            public int TimeType { get; set; }
            public string TimeRawField { get; set; }
            public string TimeSlot { get; set; }
            public string Priority { get; set; } // 0 (Normal) || 1 (High) || 2 (Low)
            /// <summary>
            /// Inline style for the Priority codes noted above: "1" gives a red background with
            /// white text and "2" an orange background with black text. "0", null or any other text
            /// give no style.
            /// </summary>
            public string PriorityColor
            {
                get
                {
                    switch (Priority)
                    {
                        case "1":
                            return "background-color:red;color:#ffffff;";

                        case "2":
                            return "background-color:orange;color:#000000;";

                        default:
                            return "";
                    }
                }
            }
            public string Notes { get; set; }
            public string ShortNotes { get; set; }

            public string BackgroundColor { get; set; }
            public string ForegroundColor { get; set; }
            public string DateBackgroundColor { get; set; }
            public string TicketNoIn { get; set; }
            public string TicketNo { get; set; }
            public string OriginalTicketNo { get; set; }
            public long? TippTicketNo { get; set; }
            public string TippTicketNoStr { get; set; }
            public decimal? TippWeight { get; set; }
            public string TippDisposalSite { get; set; }
            public int? OutletId { get; set; }
            public string Outlet { get; set; }
            public string OutletName { get; set; }
            public string OutletAddressLine1 { get; set; }
            public string OutletAddressLine2 { get; set; }
            public string OutletAddressLine3 { get; set; }
            public string OutletAddressPostcode { get; set; }
            public string OutletAddressTown { get; set; }
            public string OutletWasteCode { get; set; }
            public string Vehicle { get; set; }
            public bool VehicleInternal { get; set; }
            public string VehicleType { get; set; }
            public int VehicleScheduleOrder { get; set; }

            public string SupplierWasteCarrierLicence { get; set; }
            public int? Miles { get; set; }
            public string UnitOfSale { get; set; }
            public string UnitOfSaleDesc { get; set; }
            public decimal? Qty { get; set; }
            public string Price { get; set; }
            /// <summary>
            /// Currency text for the current culture. A null GrossValue formats as an empty string,
            /// because String.Format writes null arguments as nothing.
            /// </summary>
            public string Gross
            {
                get
                {
                    return string.Format("{0:C}", GrossValue);
                }
            }
            public decimal? GrossValue { get; set; }
            public decimal? PriceValue { get; set; }
            public string HaulierRate { get; set; }
            public string Nett
            {
                get
                {
                    return string.Format("{0:C}", Price);
                }
            }
            public string Status { get; set; }
            public int StatusColorIn { get; set; }
            /// <summary>
            /// Inline background style for the job status, with colours read from AppConfig on each
            /// call. Created, VehicleAssigned, VehicleAssignedAwaitingSynch, Scheduled and any
            /// status not listed fall through to an empty string. Cancelled and DeAssigned share
            /// one colour.
            /// </summary>
            public string StatusColor
            {
                get
                {
                    switch ((JobStatusType)StatusColorIn)
                    {
                        case JobStatusType.Created:
                        case JobStatusType.VehicleAssigned:
                        case JobStatusType.VehicleAssignedAwaitingSynch:
                        case JobStatusType.Scheduled:
                            break;

                        case JobStatusType.EnRoute:
                            return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;

                        case JobStatusType.OnSite:
                            return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;

                        case JobStatusType.AtRoadPoint:
                            return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;

                        case JobStatusType.Cancelled:
                        case JobStatusType.DeAssigned:
                            return "background-color:" + AppConfig.Value.Operation.CancelledStatusColor;

                        case JobStatusType.Complete:
                            return "background-color:" + AppConfig.Value.Operation.WeighbridgeCompleteStatusColor;

                        default:
                            break;
                    }

                    return "";
                }
            }
            /// <summary>
            /// Same mapping as StatusColor but returns the bare configured colour without the
            /// "background-color:" prefix.
            /// </summary>
            public string StatusColorHex
            {
                get
                {
                    switch ((JobStatusType)StatusColorIn)
                    {
                        case JobStatusType.Created:
                        case JobStatusType.VehicleAssigned:
                        case JobStatusType.VehicleAssignedAwaitingSynch:
                        case JobStatusType.Scheduled:
                            break;

                        case JobStatusType.EnRoute:
                            return AppConfig.Value.Operation.OnRouteStatusColor;

                        case JobStatusType.OnSite:
                            return AppConfig.Value.Operation.OnSiteStatusColor;

                        case JobStatusType.AtRoadPoint:
                            return AppConfig.Value.Operation.MobileCompleteStatusColor;

                        case JobStatusType.Cancelled:
                        case JobStatusType.DeAssigned:
                            return AppConfig.Value.Operation.CancelledStatusColor;

                        case JobStatusType.Complete:
                            return AppConfig.Value.Operation.WeighbridgeCompleteStatusColor;

                        default:
                            break;
                    }

                    return "";
                }
            }
            public string IsCashJob { get; set; }
            public int? PaymentType { get; set; }
            public string PaymentTypeString { get; set; }
            public string JobPaymentType { get; set; }
            public string OnOffRoad { get; set; }
            /// <summary>
            /// The setter keeps CongestionChargeIconDisplay in step, giving "inline-block" for true
            /// and "none" for false. Both values change only through this setter.
            /// </summary>
            public bool HasCongestionCharge
            {
                get
                {
                    return _HasCongestionCharge;
                }
                set
                {
                    if (value)
                        _CongestionChargeIconDisplay = "inline-block";
                    else
                        _CongestionChargeIconDisplay = "none";

                    _HasCongestionCharge = value;
                }
            }
            public string CongestionChargeIconDisplay
            {
                get
                {
                    return _CongestionChargeIconDisplay;
                }
            }

            /// <summary>
            /// Defaults hide the congestion icon until HasCongestionCharge is assigned.
            /// </summary>
            private bool _HasCongestionCharge = false;
            private string _CongestionChargeIconDisplay = "none";

            public string DeAssignReason { get; set; }
            public string CancellationNotes { get; set; }
            public string CancellationType { get; set; }

            public DateTime? LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public string EnteredBy { get; set; }

            /// <summary>
            /// Shows the service date and who serviced it, joined by " - ". When LastServicedDate
            /// is null the result is empty even if LastServicedBy has a value.
            /// </summary>
            public string LastServiced
            {
                get
                {
                    if (LastServicedDate.HasValue)
                    {
                        return LastServicedDate.Value.ToShortDateString() + " - " + LastServicedBy;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            public DateTime? LastServicedDate { get; set; }
            public string LastServicedBy { get; set; }
            /// <summary>
            /// Payments less refunds, as currency text. Payments of 100 with refunds of 20 give the
            /// currency text for 80. With no refund value the full payment is shown, and with no
            /// payment value the result is an empty string even if refunds exist.
            /// </summary>
            public string TotalPayment
            {
                get
                {
                    if (TotalPaymentIn != null)
                    {
                        if (TotalPaymentRefundsIn != null)
                        {
                            return string.Format("{0:C}", TotalPaymentIn - TotalPaymentRefundsIn);
                        }
                        else
                        {
                            return string.Format("{0:C}", TotalPaymentIn);
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            public decimal? TotalPaymentIn { get; set; }
            public decimal? TotalPaymentRefundsIn { get; set; }
            public string JobItemPaymentType { get; set; }
            public string HasExtras { get; set; }
            public string Driver { get; set; }
            public string ShowPartLoad { get; set; }

            public string TippOutlet { get; set; }
            public string TippOutletCode { get; set; }

            public bool bIsCashJob { get; set; }

            public string SicCode { get; set; }
            public string SicCodeDescription { get; set; }
            public string SiteContact { get; set; }
            public string SiteContactTel { get; set; }

            public string OrderedBy { get; set; }
            public string OrderedByTel { get; set; }
            public string SiteTel { get; set; }
            public string EwcCode { get; set; }
            public string EwcDesc { get; set; }
            public string Direction { get; set; }
            public string DeliveryAddressNo { get; set; }

            public string CarrierReg { get; set; }
            public string HaulierRef { get; set; }
            public string Area { get; set; }

            public decimal PaymentNet { get; set; }
            public decimal PaymentVat { get; set; }
            public decimal PaymentGross { get; set; }
            /// <summary>
            /// These wrap non-nullable decimals, so a zero amount still shows as zero currency
            /// rather than blank; JobValueString below shows blank for a null JobValue.
            /// </summary>
            public string PaymentNetString
            {
                get
                {
                    return string.Format("{0:C}", PaymentNet);
                }
            }
            public string PaymentVatString
            {
                get
                {
                    return string.Format("{0:C}", PaymentVat);
                }
            }
            public string PaymentGrossString
            {
                get
                {
                    return string.Format("{0:C}", PaymentGross);
                }
            }
            public string PaymentReceived { get; set; }
            public string PaymentMethod { get; set; }
            public string PaymentCreditAuthNo { get; set; }

            public Image OperatorSignature { get; set; }
            public Image DriverSignature { get; set; }

            public string HaulageRequired { get; set; }

            public string SupplierAddressLn1 { get; set; }
            public string SupplierAddressLn2 { get; set; }
            public string SupplierAddressLn3 { get; set; }
            public string SupplierTown { get; set; }
            public string SupplierPostcode { get; set; }
            public string SupplierContact { get; set; }

            public string SupplierCodeFromVehSch { get; set; }
            public string SupplierNameFromVehSch { get; set; }
            public string SupplierAddressLn1FromVehSch { get; set; }
            public string SupplierAddressLn2FromVehSch { get; set; }
            public string SupplierAddressLn3FromVehSch { get; set; }
            public string SupplierTownFromVehSch { get; set; }
            public string SupplierPostcodeFromVehSch { get; set; }
            public string SupplierContactFromVehSch { get; set; }
            public string SupplierWasteCarrierLicenceFromVehSch { get; set; }

            public string VehicleLoadPosition { get; set; }

            public DateTime? TimeComplete { get; set; }

            public List<JobProduct> Products { get; set; }

            public bool HasWarning { get; set; }


            public decimal? JobValue { get; set; }
            public string JobValueString
            {
                get
                {
                    return String.Format("{0:C}", JobValue);
                }
            }
            /// <summary>
            /// HasNotes holds a CSS class name rather than a flag. Only when it equals
            /// "spnHasNotes" is an empty span produced, with id "spnNotes" plus Id, data-id and
            /// data-type set to the enum name. Any other value gives an empty string.
            /// </summary>
            public string NoteHover
            {
                get
                {
                    return HasNotes == "spnHasNotes" ? "<span class='spnHasNotes' id='spnNotes" + Id + "' data-id='" + Id + "' data-type='" + JobType + "' title='' alt=''></span>" : "";
                }
            }
            public string MultipleProductsDesc { get; set; }
            /// <summary>
            /// CSS display value that shows the extra-items marker only when MultipleProductsDesc
            /// has text.
            /// </summary>
            public string ShowExtraItems
            {
                get
                {
                    return !string.IsNullOrEmpty(MultipleProductsDesc) ? "inline-block" : "none";
                }
            }
            public string JobStatus { get; set; }
            public string CustOrderNo { get; set; }

            /// <summary>
            /// Buy cost as currency text, with two formulas chosen by HaulageCostUnitCode. With
            /// code "L", haulage counts once: haulage 10, supplier unit cost 2 and Qty 5 give 10 +
            /// 2×5 = 20. For any other code the haulage is per unit and SupplierBuy is used
            /// instead: haulage 10, SupplierBuy 3 and Qty 5 give (10+3)×5 = 65. Missing costs count
            /// as 0, but a null Qty makes the product null, so the text is empty.
            /// </summary>
            public string BuyPrice
            {
                get
                {
                    decimal haulageUnit;

                    if (!String.IsNullOrEmpty(HaulageCostUnitCode) && HaulageCostUnitCode == "L")
                    {
                        haulageUnit = HaulageCostUnitCost ?? 0;
                        var supplierUnitQty = ((SupplierUnitCost ?? 0) * Qty);
                        var combineValue = haulageUnit + supplierUnitQty;
                        return string.Format("{0:C}", combineValue);
                    }
                    else
                    {

                        var haulage = HaulageCostUnitCost ?? 0;
                        var supplierValue = SupplierBuy ?? 0;

                        var unitValue = haulage + supplierValue;

                        var combineValue = unitValue * Qty;
                        return string.Format("{0:C}", combineValue);
                    }
                }
            }
            public decimal? HaulageCostUnitCost { get; set; }
            public string HaulageCostUnitCode { get; set; }
            public decimal? SupplierUnitCost { get; set; }
            public decimal? SupplierBuy { get; set; }

            public int? CompanyId { get; set; }

            public bool InQuery { get; set; }
            public string AccountOnStop { get; internal set; }
            public string AddressOnStop { get; internal set; }
            public bool IsRMC { get; set; }

            public int? Location { get; set; }

            public string CompanyCode { get; set; }

            public int? OrderOutletId { get; set; }
            public string IsHaz { get; set; }
            public Zalronia.Core.External.TrafficDirection TrafficDirection { get; set; }

            public DateTime? TimeOnDeliverSite { get; set; }
            public DateTime? TimeDelivered { get; set; }
            public DateTime? TimeOnCollectSite { get; set; }
            public DateTime? TimeOnRouteToDeliver { get; set; }
            public bool Deleted { get; set; }

            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }

            /// <summary>
            /// Summary row for jobs sharing a product, waste type, date, time, status and one-off
            /// flag, with how many jobs fell into it. DateIn is non-nullable here, so DateCalender
            /// always returns text.
            /// </summary>
            public class JobItemGroups
            {
                public string Product { get; set; }
                public string WasteType { get; set; }
                public DateTime DateIn { get; set; }
                public int Count { get; set; }
                public string DateCalender
                {
                    get
                    {
                        return DateIn.ToString("yyyy-MM-dd");
                    }
                }
                public string Time { get; set; }
                public string Status { get; set; }
                public bool OneOff { get; set; }
            }
        }
        /// <summary>
        /// One product line of a job. Weights and payment amounts are held as preformatted text,
        /// while quantities, haulage, unit price and haulier rate stay numeric. The RMC-prefixed
        /// fields carry concrete mix details.
        /// </summary>
        public class JobProduct
        {
            public string Code { get; set; }
            public string Description { get; set; }
            public decimal Qty { get; set; }
            public string Unit { get; set; }
            public DateTime? Required { get; set; }
            public decimal Haulage { get; set; }
            public string ProductColour { get; set; }
            public string EWCCode { get; set; }
            public string EWCDescription { get; set; }
            public string Container { get; set; }
            public string Pen { get; set; }
            public string GrossWeight { get; set; }
            public string NettWeight { get; set; }
            public string TareWeight { get; set; }
            public decimal? Quantity { get; set; }
            public string HaulierRef { get; set; }
            public string ItemSICCode { get; set; }
            public string ZoneDistance { get; set; }
            public string Haulier { get; set; }
            public string IsCashJob { get; set; }
            public string Vehicle { get; set; }
            public string Driver { get; set; }
            public string ZoneId { get; set; }
            public string OutletId { get; set; }

            public string ItemEwcCode { get; set; }
            public string ItemPaymentNett { get; set; }
            public string ItemPaymentVatt { get; set; }
            public string ItemPaymentGross { get; set; }
            public decimal? ItemUnitPrice { get; set; }

            public int? Capacity { get; set; }
            public decimal? HaulierRate { get; set; }

            public string RMCMixDescription { get; set; }
            public string RMCAggregateSize { get; set; }
            public string RMCCementType { get; set; }
            public string RMCAdMixtures { get; set; }
            public string RMCSlump { get; set; }
            public string RMCMinCementContent { get; set; }
            public string RMCBatchCode { get; set; }
            public string RMCClassCode { get; set; }
        }
        /// <summary>
        /// Full detail of a single job for display.
        /// </summary>
        public class JobDetailsOut
        {
            public string ConsignmentNoteNumber { get; set; }
            /// <summary>
            /// JobItems is created here so callers can add lines without checking for null.
            /// </summary>
            public JobDetailsOut()
            {
                JobItems = new List<JobItemsDetailsOut>();
            }
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public long? OrderId { get; set; }

            public int? AccountId { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string AccountAddress1 { get; set; }
            public string AccountAddress2 { get; set; }
            public string AccountAddress3 { get; set; }
            public string AccountAddress4 { get; set; }
            public string AccountCounty { get; set; }
            public string AccountAddressPostcode { get; set; }
            public bool AccountAddressAreaRequired { get; set; }
            public string SicCode { get; set; }

            public int? DeliveryAddressId { get; set; }
            public string DeliveryAddressCode { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddress1 { get; set; }
            public string DeliveryAddress2 { get; set; }
            public string DeliveryAddress3 { get; set; }
            public string DeliveryAddress4 { get; set; }
            public string DeliveryAddressCounty { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public decimal? DeliveryLatitude { get; set; }
            public decimal? DeliveryLongitude { get; set; }

            public string OrderDate { get; set; }
            public string CreatedBy { get; set; }

            public bool CreatedByWeighbridge { get; set; }

            /// <summary>
            /// Short date text of DeliveryDate, or empty when it is null.
            /// </summary>
            public string Date
            {
                get
                {
                    return DeliveryDate.HasValue ? DeliveryDate.Value.ToShortDateString() : "";
                }
            }
            public DateTime? DeliveryDate { get; set; }
            public string Time { get; set; }
            public string Product { get; set; }
            public string ProductCode { get; set; }
            public string WasteType { get; set; }
            public decimal? Qty { get; set; }
            public string Pen { get; set; }
            public string OutletCode { get; set; }
            public int? TippOutletId { get; set; }
            public string TippOutletCode { get; set; }
            public string TippOutletActivityCode { get; set; }
            public string OrderNo { get; set; }
            public string EWCCode { get; set; }
            public string OrderedBy { get; set; }
            public string CustOrderNo { get; set; }
            public string Unit { get; set; }
            public string Area { get; set; }
            public string Zone { get; set; }
            public string Rep { get; set; }
            public string Notes { get; set; }
            public string NotesPrivate { get; set; }
            public string ShortNotes { get; set; }
            public string Directions { get; set; }
            public string Log { get; set; }
            public string ContactTel { get; set; }
            public string ContactName { get; set; }
            public string ContactEmail { get; set; }
            public OperationJobType Type { get; set; }
            public string ActionType { get; set; }
            public bool IsCash { get; set; }
            public int ItemCount { get; set; }
            public string Vehicle { get; set; }
            public string Driver { get; set; }
            public string Haulier { get; set; }
            public string CarrierId { get; set; }
            public bool TTBC { get; set; }

            public bool ShowLoadingNotesTotals { get; set; }

            public string PaymentMethod { get; set; }
            public string PaymentSuccess { get; set; }
            public string PaymentTaken { get; set; }
            public string PaymentNett { get; set; }
            public string PaymentVatt { get; set; }
            public string PaymentTotal { get; set; }
            public string PaymentCCAuthNo { get; set; }

            public string SkipDeliveredNo { get; set; }
            public string SkipCollectedNo { get; set; }

            public string LastJobDetails { get; set; }
            public bool AddressShowCashValuesOnTicket { get; set; }

            public string TimeCreated { get; set; }
            public string TimeComplete { get; set; }
            public string TimeEnRoute { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeStart { get; set; }
            public string TimeStop { get; set; }

            public List<JobItemsDetailsOut> JobItems { get; set; }
        }
        /// <summary>
        /// One line of a job's items, carrying the quantity both as display text (Quantity) and as
        /// a number (Qty). SortOrder gives the line's position.
        /// </summary>
        public class JobItemsDetailsOut
        {
            public string ProductCode { get; set; }
            public string ProductDesc { get; set; }
            public string Quantity { get; set; }
            public decimal Qty { get; set; }
            public string Pen { get; set; }
            public string UnitCode { get; set; }
            public string UnitDesc { get; set; }
            public int SortOrder { get; set; }
        }
        /// <summary>
        /// Identifies a job by id, ticket number and type, with its account, address and product as
        /// text.
        /// </summary>
        public class JobDeleteDetailsOut
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }

            public OperationJobType JobType { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string Address { get; set; }
            public string Product { get; set; }
        }
        /// <summary>
        /// Result of an assign request, filled by the per-type AssignJobToVehicle helpers. Assigned
        /// reports success, and Question and Message carry what should go back to the user.
        /// ScheduleJob reads IsMobile, IsTracking and IsSolderia to decide which external sends to
        /// run, and overwrites TipOutletId with the outlet that was requested.
        /// </summary>
        public class JobScheduleOut
        {
            public string JobType { get; set; }
            public bool Assigned { get; set; }
            public int? TipOutletId { get; set; }
            public string Message { get; set; }
            public string AddressNo { get; set; }

            /// <summary>
            /// False unless the skip assign helper sets it; ScheduleJob reads this flag only for
            /// skip jobs.
            /// </summary>
            public bool IsSolderia { get; set; } = false;

            private bool _question = false;
            public bool Question
            {
                get
                {
                    return _question;
                }
                set
                {
                    _question = value;
                }
            }

            public string VehicleReg { get; set; }

            private bool _isMobile = false;
            public bool IsMobile
            {
                get
                {
                    return _isMobile;
                }
                set
                {
                    _isMobile = value;
                }
            }

            private bool _isTracking = false;
            public bool IsTracking
            {
                get
                {
                    return _isTracking;
                }
                set
                {
                    _isTracking = value;
                }
            }
        }
        /// <summary>
        /// Result of UnAssignJob. For RMC jobs a true IsMobile makes UnAssignJob also send the
        /// de-assignment to the concrete messaging service.
        /// </summary>
        public class JobUnassignedOut
        {
            public bool IsComplete { get; set; }
            public bool IsMobile { get; set; }
            public MessagingSystem MessagingSystem { get; set; }
            public string UnassignedFromVehicle { get; set; }
            public string UnassignedFromDate { get; set; }
            public string CancelledReason { get; set; }
            private bool _isTracking = false;
            public bool IsTracking
            {
                get
                {
                    return _isTracking;
                }
                set
                {
                    _isTracking = value;
                }
            }
        }
        /// <summary>
        /// Outcome of a delete request with the same mobile and tracking flags as the other result
        /// types; all flags start false.
        /// </summary>
        public class JobDeletedOut
        {
            public bool IsDeleted { get; set; }
            public bool IsMobile { get; set; }
            private bool _isTracking = false;
            public bool IsTracking
            {
                get
                {
                    return _isTracking;
                }
                set
                {
                    _isTracking = value;
                }
            }
            public string Message { get; set; }
        }
        /// <summary>
        /// Outcome of a reorder request; IsTracking defaults to false through its backing field.
        /// </summary>
        public class JobReOrderOut
        {
            public bool IsOrdered { get; set; }
            public bool IsMobile { get; set; }
            private bool _isTracking = false;
            public bool IsTracking
            {
                get
                {
                    return _isTracking;
                }
                set
                {
                    _isTracking = value;
                }
            }
        }
        /// <summary>
        /// Job colours plus, when built by GetScheduleStatusOut, the vehicle's handheld link state
        /// and HTML fragments. GetScheduleItemStatuses fills only Items.
        /// </summary>
        public class ScheduleStatusOut
        {
            public VehicleHandheldConnectivityStatus VehicleConnectivityStatus { get; set; }
            public List<ScheduleItemStatusOut> Items { get; set; }
        }
        /// <summary>
        /// JobId is text matching the id part of the "id|type" strings that GetScheduleItemStatuses
        /// reads.
        /// </summary>
        public class ScheduleItemStatusOut
        {
            public string JobId { get; set; }
            public string BackgroundColor { get; set; }
        }
        public class JobRaisePOOut
        {
            public bool Sent { get; set; }
            public string To { get; set; }
            public string Error { get; set; }
        }
        /// <summary>
        /// Values of a job edit. TimeType is text here rather than a number.
        /// </summary>
        public class JobUpdateOut
        {
            public string Type { get; set; }
            public string OpsType { get; set; }
            public long Id { get; set; }
            public string PreviousJobType { get; set; }

            public string JobType { get; set; }
            public string Date { get; set; }
            public string Time { get; set; }
            public string TimeType { get; set; }
            /// <summary>
            /// Uses the same codes as JobItem.Time does for skip jobs: "0" gives AM, "1" PM, "2"
            /// Custom and "3" Slot. Null or any other text gives an empty string.
            /// </summary>
            public string TimeTypeString
            {
                get
                {
                    switch (TimeType)
                    {
                        case "0":
                            return "AM";
                        case "1":
                            return "PM";
                        case "2":
                            return "Custom";
                        case "3":
                            return "Slot";
                        default:
                            return "";
                    }
                }
            }
            public int? TimeSlotId { get; set; }
            public string TimeSlotCode { get; set; }
            public string Outlet { get; set; }
            public string Vehicle { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string TicketNo { get; set; }
            public string TareWeight { get; set; }
            public string GrossWeight { get; set; }
            public string NetWeight { get; set; }
            public string Qty { get; set; }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string NotesPrivate { get; set; }
            public int AccountId { get; set; }
            public bool IsProductExchange { get; set; }
            public string CustOrderNo { get; set; }
            public int? Priority { get; set; }
            public string Status { get; set; }
            public bool CanSetTBC { get; set; }
            public string SiteContact { get; set; }
            public string SiteContactTel { get; set; }
            public string AddressNo { get; set; }
            private bool _canSplitLoad = false;
            public bool CanSplitLoad
            {
                get
                {
                    return _canSplitLoad;
                }
                set
                {
                    _canSplitLoad = value;
                }
            }
            public string LoadA { get; set; }
            public string LoadB { get; set; }
            public bool AddressHasOtherActiveOrders { get; set; }

            public bool IsCashJob { get; set; }

            public bool UpdateAllInGroup { get; set; }
        }
        /// <summary>
        /// Comparer that puts null or empty strings after the ones with text. For example,
        /// Compare("abc", "") returns -1, so "abc" comes first. When both have text, or both are
        /// empty, the result falls back to the culture-sensitive string.Compare.
        /// </summary>
        public class EmptyStringsAreLast : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                if (string.IsNullOrEmpty(y) && !string.IsNullOrEmpty(x))
                {
                    return -1;
                }
                else if (!string.IsNullOrEmpty(y) && string.IsNullOrEmpty(x))
                {
                    return 1;
                }
                else
                {
                    return string.Compare(x, y);
                }
            }
        }
        /// <summary>
        /// One export row. ScheduleDate is the text of the schedule's date, or empty when the job
        /// is unscheduled. Only skip rows fill Type, ProductCode and ProductType; material and RMC
        /// rows leave them null.
        /// </summary>
        public class OpsCSVOut
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public DateTime? Date { get; set; }
            public string ScheduleDate { get; set; }
            public string AccountNo { get; set; }
            public string DeliveryAddressName { get; set; }
            public string Status { get; set; }
            public string Type { get; set; }
            public string ProductCode { get; set; }
            public string ProductType { get; set; }
        }
        public class OperationsTicketShort
        {
            public long TargetJobId { get; set; }
            public string JobType { get; set; }

            public string JobId { get; set; }
            public string TicketNo { get; set; }
            public string Notes { get; set; }
            public int? OutletId { get; set; }
            public string AddressNo { get; set; }
        }
        public class HoverPopDetails
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public string Notes { get; set; }
        }
        /// <summary>
        /// Key and value answers passed into ScheduleJob, which forwards them only to the RMC
        /// assign helper.
        /// </summary>
        public class JobScheduleQuestionAnswers
        {
            public class Answer
            {
                public string Key { get; set; }
                public string Value { get; set; }
            }
            public List<Answer> Answers { get; set; }
        }
        /// <summary>
        /// The constructor creates ReassignJobIds, so the list is never null on a new instance.
        /// </summary>
        public class ReassignAllData
        {
            public ReassignAllData()
            {
                ReassignJobIds = new List<long>();
            }
            public string Message { get; set; }
            public List<long> ReassignJobIds { get; set; }
        }
        /// <summary>
        /// Finds the live schedule for a vehicle on a given day and assembles its items, details
        /// and status. It returns null when no schedule matches. The vehicle text is first matched
        /// against registrations and, if allowed, against fleet numbers.
        /// </summary>
        public static OperationsHelper.OperationsOut GetScheduledVehicleDataForDate(string vehicle, DateTime date, OperationJobType opsType, bool showLastKnownJobDetails, bool isRMCInstalled, int? userCompanyId, List<int> allUserCompanyIds, ZalroniaDataContext dc, bool GetFromAppConfig, bool hideTrafficLightInfo, bool GetScheduleItemStatusesAfterADelay, bool UseVehicleFleetNo, bool hideRMCJobs)
        {
            // Compares Date for equality, so the caller must pass the schedule's date value
            // exactly; a time part would miss. Only the first match is used.
            VehicleSchedule sch = dc.VehicleSchedules.Where(a => a.Deleted == false && a.Vehicle != null && a.Vehicle.Registration == vehicle && a.Date == date).FirstOrDefault();
            // The fleet number fallback runs only when the flag is set, no registration matched
            // and the vehicle text is not empty.
            if (UseVehicleFleetNo && sch == null && vehicle != "")
            {
                sch = dc.VehicleSchedules.Where(a => a.Deleted == false && a.Vehicle != null && a.Vehicle.FleetNo == vehicle && a.Date == date).FirstOrDefault();
            }
            if (sch != null)
            {
                OperationsOut op = new OperationsOut
                {
                    ScheduleItems = VehicleScheduleHelper.GetScheduledItems(sch.Id, opsType, isRMCInstalled, userCompanyId, allUserCompanyIds, dc, GetFromAppConfig),
                    Schedule = VehicleScheduleHelper.GetScheduleDetails(opsType, sch.Id, showLastKnownJobDetails, dc, GetFromAppConfig, UseVehicleFleetNo),
                    VehicleScheduleId = sch.Id
                };

                // Runs after the initializer because it needs op.ScheduleItems already loaded. The
                // items are turned into "id|type" strings here.
                op.ScheduleStatusOut = OperationsHelper.GetScheduleStatusOut(sch.Id, OperationsHelper.GetScheduleJobsArray(op.ScheduleItems), opsType, userCompanyId, allUserCompanyIds, hideTrafficLightInfo, GetScheduleItemStatusesAfterADelay, showLastKnownJobDetails, dc, GetFromAppConfig, UseVehicleFleetNo, hideRMCJobs);

                return op;
            }
            else
            {
                // No schedule for that vehicle and day, so callers must check for null before
                // reading any field.
                return null;
            }
        }
        /// <summary>
        /// Encodes each schedule item as its id and the numeric value of its job type, separated by
        /// "|". For example, Id 42 with a JobType whose value is 1 gives "42|1".
        /// GetScheduleItemStatuses splits this form back apart, and the output keeps the order of
        /// the list.
        /// </summary>
        public static string[] GetScheduleJobsArray(List<VehicleScheduleHelper.ScheduleItem> ScheduleItems)
        {
            var items = new List<string>();
            for (int i = 0; i < ScheduleItems.LongCount(); i++)
            {
                VehicleScheduleHelper.ScheduleItem _item = ScheduleItems[i];
                items.Add(String.Format("{0}|{1}", _item.Id, _item.JobType.ToString("d")));
            }
            return items.ToArray();
        }
        /// <summary>
        /// Returns the id of the vehicle's live schedule on the parsed date, or 0 when none exists,
        /// since FirstOrDefault over a long yields 0.
        /// </summary>
        public static long GetVehicleScheduleIdForUpdate(int vehicleId, string newDate, ZalroniaDataContext dc )
        {
            DateTime? NewDate =  newDate.ToNullDateTime();
            return dc.VehicleSchedules.Where(v => v.VehicleId == vehicleId && v.Deleted == false && v.Date == NewDate).Select(v => v.Id).FirstOrDefault();
        }
        /// <summary>
        /// Orders a job list by one named column. Most keys use Priority as the tie-breaker, and
        /// that tie-breaker stays ascending even when the main key is descending. Priority is text,
        /// so "0", "1" and "2" compare as strings.
        /// </summary>
        public static List<OperationsHelper.JobItem> SortMaterialRMCData(List<OperationsHelper.JobItem> data, String sortWay, String sortBy)
        {
            // Only the exact lower-case text "asc" sorts ascending. Any other direction, including
            // null, takes the descending branch.
            if (sortWay == "asc")
            {
                switch (sortBy)
                {
                    case "AccountCode":
                        return data.OrderBy(a => a.AccountCode).ThenBy(n => n.Priority).ToList();
                    case "AccountName":
                        return data.OrderBy(a => a.AccountName).ThenBy(n => n.Priority).ToList();
                    case "AddressTown":
                        // The "AddressTown" key compares DeliveryAddressLine4.
                        return data.OrderBy(a => a.DeliveryAddressLine4).ThenBy(n => n.Priority).ToList();
                    case "Address":
                        return data.OrderBy(a => a.DeliveryAddressName).ThenBy(n => n.Priority).ToList();
                    case "Postcode":
                        return data.OrderBy(a => a.DeliveryAddressPostcode).ThenBy(n => n.Priority).ToList();
                    case "Zone":
                        return data.OrderBy(a => a.Zone).ThenBy(n => n.Priority).ToList();
                    case "Product":
                        return data.OrderBy(a => a.Product).ThenBy(n => n.Priority).ToList();
                    case "ProductDescription":
                        return data.OrderBy(a => a.ProductDescription).ThenBy(n => n.Priority).ToList();
                    case "Type":
                        return data.OrderBy(a => a.Type).ThenBy(n => n.Priority).ToList();
                    case "Time":
                        // Compares the displayed Time text, so "AM", "PM", clock times and slot
                        // codes are ordered as plain strings.
                        return data.OrderBy(a => a.Time).ThenBy(n => n.Priority).ToList();
                    case "TicketNo":
                        return data.OrderBy(a => a.TicketNo).ThenBy(n => n.Priority).ToList();
                    case "EnteredBy":
                        return data.OrderBy(a => a.EnteredBy).ThenBy(n => n.Priority).ToList();
                    case "Date":
                        // Uses DateTimeSort, so material jobs on the same day also order by their
                        // time.
                        return data.OrderBy(a => a.DateTimeSort).ThenBy(n => n.Priority).ToList();
                    case "CreatedDate":
                        return data.OrderBy(a => a.srtCreatedDate).ThenBy(n => n.Priority).ToList();
                    case "VehicleType":
                        return data.OrderBy(a => a.VehicleType).ThenBy(n => n.Priority).ToList();
                    case "Miles":
                        return data.OrderBy(a => a.Miles).ThenBy(n => n.Priority).ToList();
                    case "ShortNotes":
                        return data.OrderBy(a => a.ShortNotes, new EmptyStringsAreLast()).ThenBy(n => n.Priority).ToList();
                    case "Unit":
                        return data.OrderBy(a => a.Unit).ThenBy(n => n.Priority).ToList();
                    case "ProductDateTime":
                        // The date tie-breaker here is the short date text and the time is the
                        // displayed Time, both compared as strings.
                        return data.OrderBy(a => a.Product).ThenBy(n => n.Date).ThenBy(z => z.Time).ToList();
                    case "DateTimeShortNotes":
                        // Strips the time from DateTimeSort so that jobs group by day, then orders
                        // by the Time text and then by ShortNotes. Null dates stay null and sort
                        // first.
                        return data.OrderBy(a => a.DateTimeSort.HasValue ? (DateTime?)a.DateTimeSort.Value.Date : null).ThenBy(z => z.Time).ThenBy(n => n.ShortNotes).ToList();
                    case "AccessTimes":
                        return data.OrderBy(a => a.AccessTimes).ThenBy(z => z.Priority).ToList();
                    case "Priority":
                        // Sorts on Priority alone, so jobs with equal priority keep their input
                        // order, because OrderBy is stable.
                        return data.OrderBy(z => z.Priority).ToList();
                    case "Haulier":
                        return data.OrderBy(a => a.HaulierName).ThenBy(z => z.Priority).ToList();
                    case "Area":
                        return data.OrderBy(a => a.Area).ThenBy(z => z.Priority).ToList();
                    case "VehicleLoadPosition":
                        return data.OrderBy(a => a.VehicleLoadPosition).ThenBy(z => z.Priority).ToList();
                    case "DateShortNotes":
                        return data.OrderBy(a => a.DateTimeSort.HasValue ? (DateTime?)a.DateTimeSort.Value.Date : null).ThenBy(n => n.ShortNotes).ToList();

                    default:
                        // An unknown key returns the same list instance unsorted, not a copy.
                        return data;
                }
            }
            else
            {
                // Mirrors the ascending keys with OrderByDescending on the main key only; the
                // secondary keys remain ascending.
                switch (sortBy)
                {
                    case "AccountCode":
                        return data.OrderByDescending(a => a.AccountCode).ThenBy(n => n.Priority).ToList();
                    case "AccountName":
                        return data.OrderByDescending(a => a.AccountName).ThenBy(n => n.Priority).ToList();
                    case "AddressTown":
                        return data.OrderByDescending(a => a.DeliveryAddressLine4).ThenBy(n => n.Priority).ToList();
                    case "Address":
                        return data.OrderByDescending(a => a.DeliveryAddressName).ThenBy(n => n.Priority).ToList();
                    case "Postcode":
                        return data.OrderByDescending(a => a.DeliveryAddressPostcode).ThenBy(n => n.Priority).ToList();
                    case "Zone":
                        return data.OrderByDescending(a => a.Zone).ThenBy(n => n.Priority).ToList();
                    case "Product":
                        return data.OrderByDescending(a => a.Product).ThenBy(n => n.Priority).ToList();
                    case "ProductDescription":
                        return data.OrderByDescending(a => a.ProductDescription).ThenBy(n => n.Priority).ToList();
                    case "Type":
                        return data.OrderByDescending(a => a.Type).ThenBy(n => n.Priority).ToList();
                    case "Time":
                        return data.OrderByDescending(a => a.Time).ThenBy(n => n.Priority).ToList();
                    case "TicketNo":
                        return data.OrderByDescending(a => a.TicketNo).ThenBy(n => n.Priority).ToList();
                    case "EnteredBy":
                        return data.OrderByDescending(a => a.EnteredBy).ThenBy(n => n.Priority).ToList();
                    case "Date":
                        return data.OrderByDescending(a => a.DateTimeSort).ThenBy(n => n.Priority).ToList();
                    case "CreatedDate":
                        return data.OrderByDescending(a => a.srtCreatedDate).ThenBy(n => n.Priority).ToList();
                    case "VehicleType":
                        return data.OrderByDescending(a => a.VehicleType).ThenBy(n => n.Priority).ToList();
                    case "Miles":
                        return data.OrderByDescending(a => a.Miles).ThenBy(n => n.Priority).ToList();
                    case "ShortNotes":
                        return data.OrderByDescending(a => a.ShortNotes, new EmptyStringsAreLast()).ThenBy(n => n.Priority).ToList();
                    case "Unit":
                        return data.OrderByDescending(a => a.Unit).ThenBy(n => n.Priority).ToList();
                    case "ProductDateTime":
                        return data.OrderByDescending(a => a.Product).ThenBy(n => n.Date).ThenBy(z => z.Time).ToList();
                    case "DateTimeShortNotes":
                        return data.OrderByDescending(a => a.DateTimeSort.HasValue ? (DateTime?)a.DateTimeSort.Value.Date : null).ThenBy(z => z.Time).ThenBy(n => n.ShortNotes).ToList();
                    case "AccessTimes":
                        return data.OrderByDescending(a => a.AccessTimes).ThenBy(z => z.Priority).ToList();
                    case "Priority":
                        return data.OrderByDescending(z => z.Priority).ToList();
                    case "Haulier":
                        return data.OrderByDescending(a => a.HaulierName).ThenBy(z => z.Priority).ToList();
                    case "Area":
                        return data.OrderByDescending(a => a.Area).ThenBy(z => z.Priority).ToList();
                    case "VehicleLoadPosition":
                        return data.OrderByDescending(a => a.VehicleLoadPosition).ThenBy(z => z.Priority).ToList();
                    case "DateShortNotes":
                        return data.OrderByDescending(a => a.DateTimeSort.HasValue ? (DateTime?)a.DateTimeSort.Value.Date : null).ThenBy(n => n.ShortNotes).ToList();

                    default:
                        return data;
                }
            }
        }
        /// <summary>
        /// Builds export rows for skip jobs, or for material jobs with RMC jobs appended when RMC
        /// is installed. Text filters are resolved to ids first, then each filter that has a value
        /// is added as a further Where on the query. The database work runs at each ToList. Zone,
        /// account, address, date, search text, cross-hire, location and company filters apply to
        /// every branch. The product group applies only to skips, and vehicle type only to material
        /// and RMC jobs.
        /// </summary>
        public static List<OperationsHelper.OpsCSVOut> GetOperationsExportToCSVData(
            string dateFrom,
            string dateTo,
            string zone,
            string product,
            string group,
            string vehicleType,
            string searchText,
            string opsType,
            bool rmcInstalled,
            OperationsHelper.OperationsSearchParams searchParams, 
            ZalroniaDataContext dc)
        {
            DateTime? _fromDate = null, _toDate = null;
            int? zoneId = null;
            int? productId = null;
            int? groupId = null;
            int? vehicleTypeId = null;

            if (!String.IsNullOrEmpty(dateFrom))
            {
                // Convert.ToDateTime parses using the current culture, so a date text that does
                // not parse raises a FormatException.
                _fromDate = Convert.ToDateTime(dateFrom);
            }
            if (!String.IsNullOrEmpty(dateTo))
            {
                // Moving the end date on one day, together with the strict "<" comparison below,
                // keeps the whole of the last day. A dateTo of day D becomes midnight at the start
                // of day D+1.
                _toDate = Convert.ToDateTime(dateTo).AddDays(1);
            }
            // Each code lookup is run only when its text is given. A null id skips that filter.
            if (!String.IsNullOrEmpty(zone))
            {
                zoneId = ZoneHelper.GetZoneIdFromCodeExclDeleted(zone, dc);
            }
            if (!String.IsNullOrEmpty(product))
            {
                productId = ProductHelper.GetProductIdFromCode(product, dc);
            }
            if (!String.IsNullOrEmpty(group))
            {
                groupId = ProductTypeHelper.GetProductTypeIdFromCode(group, dc);
            }
            if (!String.IsNullOrEmpty(vehicleType))
            {
                vehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(vehicleType, dc);
            }

            var doingSearch = false;
            // The literal text "search" counts as no search.
            if (!String.IsNullOrEmpty(searchText) && searchText != "search")
            {
                doingSearch = true;
            }

            #region Search Params obtained
            int? accountId = null;
            int? addressId = null;
            int? areaId = null;

            bool Search_ExcludeCrossHire = false;
            bool Search_OnlyCrossHire = false;
            bool doingLocationIdsSearch = false;

            List<int> locationIds = new List<int>();

            // With no searchParams, none of the account, address, cross-hire, location or company
            // filters apply.
            if (searchParams != null)
            {
                if (!String.IsNullOrEmpty(searchParams.Account))
                    accountId = AccountHelper.GetAccountIdFromAccountNo(searchParams.Account, dc, false);
                if (!String.IsNullOrEmpty(searchParams.Address))
                    addressId = AddressHelper.GetAddressIdFromAddressNo(searchParams.Address, dc);


                if (!String.IsNullOrEmpty(searchParams.IncExcCrossHire))
                {
                    Search_ExcludeCrossHire = searchParams.IncExcCrossHire == "Exclude";
                    Search_OnlyCrossHire = searchParams.IncExcCrossHire == "Only";
                }
                // A non-empty id list wins. The single Location description is used only when the
                // list is null or empty.
                if (searchParams.LocationIds != null && searchParams.LocationIds.Any())
                {
                    locationIds = searchParams.LocationIds;
                    doingLocationIdsSearch = true;
                }
                else if (!String.IsNullOrEmpty(searchParams.Location))
                {
                    // The description must resolve to a location, because .Value on a null id
                    // throws InvalidOperationException.
                    locationIds.Add(LocationHelper.GetLocationIdFromDescription(searchParams.Location, dc).Value);
                    doingLocationIdsSearch = true;
                }
                if (!String.IsNullOrEmpty(searchParams.Area))
                    areaId = AreaHelper.GetAreaIdFromCode(searchParams.Area, dc);
            }
            #endregion

            // Exactly "Skip" takes this branch, and any other text, including "Material", "RMC" or
            // null, takes the material branch.
            if (opsType == "Skip")
            {
                // The base query drops deleted jobs, jobs whose account or address is deleted, and
                // five terminal or failed statuses. Every later filter narrows this set.
                var skips = dc.SkipJobs.Where(a => a.Deleted == false
                                                   && a.SkipOrder.Account.Deleted == false
                                                   && a.SkipOrder.Address.Deleted == false
                                                   && a.Status != (int)JobStatusType.Cancelled
                                                   && a.Status != (int)JobStatusType.DeAssigned
                                                   && a.Status != (int)JobStatusType.NotDelivered
                                                   && a.Status != (int)JobStatusType.NoMaterials
                                                   && a.Status != (int)JobStatusType.NoSkipAvailable);
                if (accountId != null)
                {
                    skips = skips.Where(a => a.SkipOrder.AccountId == accountId);
                }
                if (addressId != null)
                {
                    skips = skips.Where(a => a.SkipOrder.AddressId == addressId);
                }

                if (_fromDate != null)
                {
                    // A scheduled job is judged by its schedule's date and an unscheduled one by
                    // its own Date, so a job moved to another day's schedule is exported under
                    // that day.
                    skips = skips.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date >= _fromDate : a.Date >= _fromDate));
                }
                if (_toDate != null)
                {
                    skips = skips.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date < _toDate : a.Date < _toDate));
                }
                if (zoneId != null)
                {
                    skips = skips.Where(a => a.SkipOrder.ZoneId == zoneId);
                }
                if (productId != null)
                {
                    skips = skips.Where(a => a.SkipOrder.ProductId == productId);
                }
                if (groupId != null)
                {
                    skips = skips.Where(a => a.SkipOrder.Product.ProductTypeId == groupId);
                }
                if (doingSearch)
                {
                    // Matches the search text as a substring of the account name, account number,
                    // delivery address fields or the ticket number turned into text, combined with
                    // OR.
                    skips = skips.Where(a =>
                          (a.SkipOrder.Account != null ? a.SkipOrder.Account.Name.Contains(searchText) : true)
                          || (a.SkipOrder.Account != null ? a.SkipOrder.Account.AccountNo.Contains(searchText) : true)
                          || a.SkipOrder.DeliveryAddressName.Contains(searchText)
                          || a.SkipOrder.DeliveryAddressLine1.Contains(searchText)
                          || a.SkipOrder.DeliveryAddressLine2.Contains(searchText)
                          || a.SkipOrder.DeliveryAddressLine3.Contains(searchText)
                          || a.SkipOrder.DeliveryAddressLine4.Contains(searchText)
                          || a.SkipOrder.DeliveryAddressPostcode.Contains(searchText)
                          || a.TicketNo.ToString().Contains(searchText));
                }


                #region Extra search params
                if (Search_ExcludeCrossHire)
                    skips = skips.Where(a => a.Supplier == null);
                if (Search_OnlyCrossHire)
                    skips = skips.Where(a => a.Supplier != null);

                if (doingLocationIdsSearch)
                    skips = skips.Where(a => a.SkipOrder.Outlet != null ? locationIds.Contains(a.SkipOrder.Outlet.LocationId.Value) : true);
                #endregion

                #region Multi Tenant
                // With the outlet rule, a job is kept when its outlet's company equals the user's
                // company. Jobs with no outlet, or whose outlet has no company, are also kept.
                // With the account rule, a job needs an account whose company equals the user's
                // company, so jobs without an account are dropped.
                if (searchParams != null && searchParams.UserCompanyId != null)
                {
                    if (searchParams.RetrieveCompanyViaOutletForSkip)
                        skips = skips.Where(a => a.SkipOrder.Outlet != null && a.SkipOrder.Outlet.CompanyId.HasValue ? a.SkipOrder.Outlet.CompanyId == searchParams.UserCompanyId : true);
                    else
                        skips = skips.Where(a => a.SkipOrder.Account != null && a.SkipOrder.Account.CompanyId == searchParams.UserCompanyId);

                }
                #endregion
                // Only this skip projection fills Type, ProductCode and ProductType. Status and
                // Type text come from helper lookups on the stored numbers.
                var Jobs = skips.Select(a => new OperationsHelper.OpsCSVOut
                {
                    Id = a.Id,
                    TicketNo = a.TicketNo,
                    Date = a.Date,
                    ScheduleDate = a.VehicleSchedule != null ? a.VehicleSchedule.Date.ToString() : "",
                    AccountNo = a.SkipOrder.Account != null ? a.SkipOrder.Account.AccountNo : "",
                    DeliveryAddressName = a.SkipOrder.DeliveryAddressName,
                    Status = JobHelper.GetStatusTypeText(a.Status),
                    Type = SkipJobHelper.GetJobTypeAsString(a.Type),
                    ProductCode = a.Product != null ? a.Product.Code : "",
                    ProductType = a.Product != null ? a.Product.ProductType != null ? a.Product.ProductType.Code : "" : ""
                }).ToList();

                return Jobs;
            }
            else
            {
                // Same base exclusions as the skip query, applied to material jobs through their
                // material order.
                var materials = dc.MaterialJobs.Where(a => a.Deleted == false
                                                   && a.MaterialOrder.Account.Deleted == false
                                                   && a.MaterialOrder.Address.Deleted == false
                                                   && a.Status != (int)JobStatusType.Cancelled
                                                   && a.Status != (int)JobStatusType.DeAssigned
                                                   && a.Status != (int)JobStatusType.NotDelivered
                                                   && a.Status != (int)JobStatusType.NoMaterials
                                                   && a.Status != (int)JobStatusType.NoSkipAvailable);
                if (accountId != null)
                {
                    materials = materials.Where(a => a.MaterialOrder.AccountId == accountId);
                }
                if (addressId != null)
                {
                    materials = materials.Where(a => a.MaterialOrder.AddressId == addressId);
                }
                if (_fromDate != null)
                {
                    materials = materials.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date >= _fromDate : a.Date >= _fromDate));
                }
                if (_toDate != null)
                {
                    materials = materials.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date < _toDate : a.Date < _toDate));
                }
                if (zoneId != null)
                {
                    materials = materials.Where(a => a.MaterialOrder.ZoneId == zoneId);
                }
                if (productId != null)
                {
                    // Keeps a job when any item on its order has the product. The Deleted check in
                    // the condition is on the job rather than the item.
                    materials = materials.Where(a => a.MaterialOrder.MaterialOrderItems.Any(m => ((m.ProductId == productId && a.Deleted == false))));
                }
                if (vehicleTypeId != null)
                {
                    // The vehicle type filter exists only for material and RMC jobs. A product
                    // group code has no effect outside the skip branch.
                    materials = materials.Where(a => a.VehicleTypeId == vehicleTypeId);
                }
                if (doingSearch)
                {
                    materials = materials.Where(a =>
                          (a.MaterialOrder.Account != null ? a.MaterialOrder.Account.Name.Contains(searchText) : true)
                          || (a.MaterialOrder.Account != null ? a.MaterialOrder.Account.AccountNo.Contains(searchText) : true)
                          || a.MaterialOrder.DeliveryAddressName.Contains(searchText)
                          || a.MaterialOrder.DeliveryAddressLine1.Contains(searchText)
                          || a.MaterialOrder.DeliveryAddressLine2.Contains(searchText)
                          || a.MaterialOrder.DeliveryAddressLine3.Contains(searchText)
                          || a.MaterialOrder.DeliveryAddressLine4.Contains(searchText)
                          || a.MaterialOrder.DeliveryAddressPostcode.Contains(searchText)
                          || a.TicketNo.ToString().Contains(searchText));
                }

                #region Extra search params
                if (Search_ExcludeCrossHire)
                    materials = materials.Where(a => a.Supplier == null);
                if (Search_OnlyCrossHire)
                    materials = materials.Where(a => a.Supplier != null);

                if (doingLocationIdsSearch)
                    materials = materials.Where(a => a.Outlet != null ? locationIds.Contains(a.Outlet.LocationId.Value) : true);
                #endregion

                #region Multi Tenant
                if (searchParams != null && searchParams.UserCompanyId.HasValue)
                {
                    // The same rules as the skip branch apply.
                    // RetrieveCompanyViaOutletForMaterial picks outlet company or account company, and
                    // the outlet rule keeps jobs whose outlet has no company.
                    if (searchParams.RetrieveCompanyViaOutletForMaterial)
                        materials = materials.Where(a => a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == searchParams.UserCompanyId : true);
                    else
                        materials = materials.Where(a => a.MaterialOrder.Account != null && a.MaterialOrder.Account.CompanyId == searchParams.UserCompanyId);

                }
                #endregion
                // Material rows carry no type or product columns.
                var Jobs = materials.Select(a => new OperationsHelper.OpsCSVOut
                {
                    Id = a.Id,
                    TicketNo = a.TicketNo,
                    Date = a.Date,
                    ScheduleDate = a.VehicleSchedule != null ? a.VehicleSchedule.Date.ToString() : "",
                    AccountNo = a.MaterialOrder.Account != null ? a.MaterialOrder.Account.AccountNo : "",
                    DeliveryAddressName = a.MaterialOrder.DeliveryAddressName,
                    Status = JobHelper.GetStatusTypeText(a.Status)
                }).ToList();

                #region Add in RMC Jobs
                // RMC jobs go through the same filter chain, and their rows are added to the
                // material rows.
                if (rmcInstalled)
                {
                    var rmc = dc.RMCJobs.Where(a => a.Deleted == false
                                                   && a.RMCOrder.Account.Deleted == false
                                                   && a.RMCOrder.Address.Deleted == false
                                                   && a.Status != (int)JobStatusType.Cancelled
                                                   && a.Status != (int)JobStatusType.DeAssigned
                                                   && a.Status != (int)JobStatusType.NotDelivered
                                                   && a.Status != (int)JobStatusType.NoMaterials
                                                   && a.Status != (int)JobStatusType.NoSkipAvailable);
                    if (accountId != null)
                    {
                        rmc = rmc.Where(a => a.RMCOrder.AccountId == accountId);
                    }
                    if (addressId != null)
                    {
                        rmc = rmc.Where(a => a.RMCOrder.AddressId == addressId);
                    }
                    if (_fromDate != null)
                    {
                        rmc = rmc.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date >= _fromDate : a.Date >= _fromDate));
                    }
                    if (_toDate != null)
                    {
                        rmc = rmc.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date < _toDate : a.Date < _toDate));
                    }
                    if (zoneId != null)
                    {
                        rmc = rmc.Where(a => a.RMCOrder.ZoneId == zoneId);
                    }
                    if (productId != null)
                    {
                        rmc = rmc.Where(a => a.RMCOrder.RMCOrderItems.Any(m => ((m.ProductId == productId && a.Deleted == false))));
                    }
                    if (vehicleTypeId != null)
                    {
                        rmc = rmc.Where(a => a.VehicleTypeId == vehicleTypeId);
                    }
                    if (doingSearch)
                    {
                        rmc = rmc.Where(a =>
                              (a.RMCOrder.Account != null ? a.RMCOrder.Account.Name.Contains(searchText) : true)
                              || (a.RMCOrder.Account != null ? a.RMCOrder.Account.AccountNo.Contains(searchText) : true)
                              || a.RMCOrder.DeliveryAddressName.Contains(searchText)
                              || a.RMCOrder.DeliveryAddressLine1.Contains(searchText)
                              || a.RMCOrder.DeliveryAddressLine2.Contains(searchText)
                              || a.RMCOrder.DeliveryAddressLine3.Contains(searchText)
                              || a.RMCOrder.DeliveryAddressLine4.Contains(searchText)
                              || a.RMCOrder.DeliveryAddressPostcode.Contains(searchText)
                              || a.TicketNo.ToString().Contains(searchText));
                    }

                    #region Extra search params
                    if (Search_ExcludeCrossHire)
                        rmc = rmc.Where(a => a.Supplier == null);
                    if (Search_OnlyCrossHire)
                        rmc = rmc.Where(a => a.Supplier != null);

                    if (doingLocationIdsSearch)
                        rmc = rmc.Where(a => a.Outlet != null ? locationIds.Contains(a.Outlet.LocationId.Value) : true);
                    #endregion

                    #region Multi Tenant
                    if (searchParams != null && searchParams.UserCompanyId.HasValue)
                    {
                        // RetrieveCompanyViaOutletForRMC picks outlet company or account company
                        // for RMC jobs, with the same rules as the skip branch.
                        if (searchParams.RetrieveCompanyViaOutletForRMC)
                            rmc = rmc.Where(a => a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == searchParams.UserCompanyId : true);
                        else
                            rmc = rmc.Where(a => a.RMCOrder.Account != null && a.RMCOrder.Account.CompanyId == searchParams.UserCompanyId);

                    }
                    #endregion
                    var JobsRMC = rmc.Select(a => new OperationsHelper.OpsCSVOut
                    {
                        Id = a.Id,
                        TicketNo = a.TicketNo,
                        Date = a.Date,
                        ScheduleDate = a.VehicleSchedule != null ? a.VehicleSchedule.Date.ToString() : "",
                        AccountNo = a.RMCOrder.Account != null ? a.RMCOrder.Account.AccountNo : "",
                        DeliveryAddressName = a.RMCOrder.DeliveryAddressName,
                        Status = JobHelper.GetStatusTypeText(a.Status)
                    }).ToList();
                    if (JobsRMC.Any())
                    {
                        Jobs.AddRange(JobsRMC);
                        // The merged list is reordered by Date only when RMC rows were added.
                        // Without them the material rows keep the order the database returned.
                        // OrderBy places null dates first and keeps ties in their current order.
                        Jobs = Jobs.OrderBy(a => a.Date).ToList();
                    }
                }
                #endregion

                return Jobs;
            }
        }
        /// <summary>
        /// Assigns one job to a vehicle schedule through the helper for its type, then runs the
        /// external sends that the result's flags call for. The returned object always carries the
        /// requested outlet id. Unknown job types return an unassigned result without touching the
        /// database.
        /// </summary>
        public static OperationsHelper.JobScheduleOut ScheduleJob(long jobId,
                                                                  long scheduleId,
                                                                  OperationJobType opsType,
                                                                  int? tippOutletId,
                                                                  bool overrideQuestion,
                                                                  string eta,
                                                                  JobScheduleQuestionAnswers answers,
                                                                  string user,
                                                                  bool linkSupplierOnAssignVehicle,
                                                                  bool linkSupplierIdFieldOnAssignVehicle,
                                                                  ZalroniaDataContext dc,
                                                                  FenbeNia.Messaging.ZalroniaMessageContext mc,
                                                                  bool LoadFromAppConfig = true,
                                                                  bool dateChangeConfirmed = false)
        {
            // Starts as not assigned so the default branch has a defined answer.
            OperationsHelper.JobScheduleOut assignedData = new OperationsHelper.JobScheduleOut()
            {
                Assigned = false
            };

            switch (opsType)
            {
                case OperationJobType.Skip:

                    // Skip assignment always reads its rules from AppConfig memory
                    // (GetScheduleJobSettings with true) rather than from stored settings.
                    assignedData = SkipJobHelper.AssignJobToVehicle(jobId, scheduleId, tippOutletId, user, overrideQuestion, eta, dateChangeConfirmed, GetScheduleJobSettings(true, dc), dc);
                    // Each external send runs only when the handler reports the job as assigned. A
                    // result with Assigned false triggers no send, even if IsMobile, IsTracking or
                    // IsSolderia is set.
                    if (assignedData.IsMobile && assignedData.Assigned)
                    {
                        FenbeNia.External.ExternalSkipHelper.SendJob(jobId, user, dc, mc);
                    }
                    if (assignedData.IsTracking && assignedData.Assigned)
                    {
                        FenbeNia.External.ExternalTrackingHelper.SendJob(jobId, user, dc);
                    }
                    if (assignedData.IsSolderia && assignedData.Assigned)
                    {
                        FenbeNia.Solderia.SolderiaHelper.SendStatusUpdate(jobId, Core.Solderia.SolderiaStatusCode.AllocatedToDriver, user, dc, null, SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("solderia_testmodeenabled", dc), false));
                    }
                    break;
                case OperationJobType.Material:

                    // Material assignment can trigger only the mobile send; tracking and
                    // status-update sends are for skip jobs.
                    assignedData = MaterialJobHelper.AssignJobToVehicle(jobId, scheduleId, tippOutletId, user, overrideQuestion, eta, linkSupplierOnAssignVehicle, linkSupplierIdFieldOnAssignVehicle, dateChangeConfirmed, dc, LoadFromAppConfig);

                    if (assignedData.IsMobile && assignedData.Assigned)
                    {
                        FenbeNia.External.ExternalMaterialJobHelper.SendJob(jobId, user, dc,mc);
                    }
                    break;
                case OperationJobType.RMC:

                    assignedData = RMCJobHelper.AssignJobToVehicle(jobId, scheduleId, tippOutletId, user, overrideQuestion, eta, linkSupplierOnAssignVehicle, dateChangeConfirmed, answers, dc, mc);

                    if (assignedData.IsMobile && assignedData.Assigned)
                    {
                        // The concrete messaging send goes out only when at least one live item's
                        // product has an RMC product record with an aggregate type set.
                        var job = dc.RMCJobs.FirstOrDefault(a => a.Deleted == false && a.Id == jobId);
                        if (job.RMCJobItems.Any(a => a.Deleted == false && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId.HasValue))
                        {
                            #region User MQ Concrete
                            FenbeNia.External.ExternalMQConcreteHelper.SendJob(jobId, null, user, dc, mc);
                            #endregion
                        }
                    }
                    break;
                default:
                    break;
            }

            // Overwrites whatever outlet id the helper returned with the one requested.
            assignedData.TipOutletId = tippOutletId;

            return assignedData;
        }
        /// <summary>
        /// Collects the assignment rules in one object. With fromMemory, it reads the values
        /// already held in AppConfig; otherwise each rule is read by key through SettingsHelper,
        /// with false passed as the CastAsBool fallback. FromMemory records which source was used.
        /// </summary>
        public static OpsSchedulerJobSettings GetScheduleJobSettings(bool fromMemory, ZalroniaDataContext dc)
        {
            var data = new OpsSchedulerJobSettings();
            if (fromMemory)
            {
                // The AppConfig source reads no database and ignores dc.
                data.AllowAssignToVehicleInPast = AppConfig.Value.Operation.AllowAssignToVehiclesInPast;
                data.AllowAssignDifferentVehicleType = AppConfig.Value.Operation.AllowJobAssignVehicleType;
                data.BlockAssignPaymentVerified = AppConfig.Value.Operation.BlockAssignPaymentVerified;
                data.StopAccountOnstopAssign = AppConfig.Value.Operation.StopAccountOnstopAssign;
                data.StopAddressOnstopAssign = AppConfig.Value.Operation.StopAddressOnstopAssign;
                data.StopPortalUnacceptedAssign = AppConfig.Value.Operation.StopPortalUnacceptedAssign;

                data.ShowVehicleAllJobs = AppConfig.Value.Operation.ShowVehicleAllJobs;

                data.StopIfCommittedAboveCreditLimit = AppConfig.Value.Finance.CreditControl.StopIfCommittedAboveCreditLimit;
                data.WarningIfCommittedAboveCreditLimit = AppConfig.Value.Finance.CreditControl.WarningIfCommittedAboveCreditLimit;

                data.HideAssignDateDiffQuestion = AppConfig.Value.Operation.HideAssignDateDiffQuestion;
                data.SwitchJobDateToScheduled = AppConfig.Value.Operation.SwitchJobDateToScheduled;

                data.WebPortalEnabled = AppConfig.Value.WebPortalEnabled;

                data.SendOnJobAssigned = AppConfig.Value.Texting.SendOnJobAssigned;
                data.SendOnSkipJobAssigned = AppConfig.Value.Texting.SendOnJobAssigned;

                data.FromMemory = true;
            }
            else
            {
                // Each key is read separately from the settings store, so this path runs one read
                // per rule.
                data.AllowAssignToVehicleInPast = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallowassigntovehicleinpast", dc), false);
                data.AllowAssignDifferentVehicleType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallowjobassigndiffvehicletype", dc), false);
                data.BlockAssignPaymentVerified = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsblockassignpaymentverified", dc), false);
                data.StopAccountOnstopAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsaccountstoponstopassign", dc), false);
                data.StopAddressOnstopAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsaddressstoponstopassign", dc), false);
                data.StopPortalUnacceptedAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsstopportalunacceptedassign", dc), false);

                data.ShowVehicleAllJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowvehiclealljobs", dc), false);

                data.StopIfCommittedAboveCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccstopifcommittedabovecreditlimit", dc), false);
                data.WarningIfCommittedAboveCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccwarningifcommittedabovecreditlimit", dc), false);

                data.HideAssignDateDiffQuestion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opshideassigndatediffquestion", dc), false);
                data.SwitchJobDateToScheduled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opswitchjobdatetoscheduled", dc), false);

                data.WebPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
                
                data.SendOnJobAssigned = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobassigned", dc), false);
                data.SendOnSkipJobAssigned = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendskipjobassignedemail", dc), false);

                data.FromMemory = false;
            }

            return data;
        }
        /// <summary>
        /// Builds the HTML list of vehicles that have an active schedule, one div per vehicle. Each
        /// div is labelled with the fleet number or registration, shows two traffic lights unless
        /// hidden, and has "+1" and "Today" buttons.
        /// </summary>
        private static string Get_VehiclesToMobiles_HtmlFrags(bool hideTrafficLightInfo, long vehicleScheduleId, OperationJobType opsType, VehicleHandheldConnectivityStatus vhhcs, int? userCompanyId, List<int> userCompanyIds, bool useVehicleFleetNo, bool hideRMCJobs, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();
            // The list comes from VehicleHelper for the job type and companies, not from the
            // schedule id passed in.
            var vehicleList = VehicleHelper.GetTodaysVehiclesAndStatsWithActiveSchedule(opsType, userCompanyId,userCompanyIds, hideRMCJobs, dc);

            string OutboundTooltipMessage = "";
            string InboundTooltipMessage = "";
            string OutboundCss = "";
            string InboundCss = "";
            
            foreach (var item in vehicleList)
            {
                // With fleet numbers on, a vehicle with a null or empty fleet number falls back to
                // its registration. The same label is repeated as the visible text below.
                sb.Append(string.Format("<div class='vehiclePop' data-vehicle='{0}'>", (useVehicleFleetNo ? (item.FleetNo != "" && item.FleetNo != null) ? item.FleetNo : item.Registration : item.Registration)));
                sb.Append("<div style='display:flex;'>");
                if (!hideTrafficLightInfo)
                {
                    // Coloured lights with tooltips are drawn only when the vehicle's messaging
                    // system text equals "2". A colour that is empty or whitespace leaves that
                    // light without a background.
                    if (item.MessagingSystem == "2")
                    {
                        OutboundCss = (!String.IsNullOrWhiteSpace(item.MobileOutboundStatusColour) ? "background-color:" + item.MobileOutboundStatusColour + ";" : "");
                        InboundCss = (!String.IsNullOrWhiteSpace(item.MobileInboundStatusColour) ? "background-color:" + item.MobileInboundStatusColour + ";" : "");
                        if (!string.IsNullOrWhiteSpace(item.OutboundHandheldDetail))
                        {
                            // Tooltip text: "<br />" becomes a newline and "<br/>" is removed
                            // before other HTML is stripped, so the title attribute shows plain
                            // lines.
                            OutboundTooltipMessage = HtmlStringHelper.StripHTML(item.OutboundHandheldDetail.Replace("<br />","\n").Replace("<br/>", ""));
                        }
                        else
                        {
                            OutboundTooltipMessage = "";
                        }
                        if (!string.IsNullOrWhiteSpace(item.InboundHandheldDetail))
                        {
                            InboundTooltipMessage = item.InboundHandheldDetail.Replace("<br />", "\n").Replace("<br/>", "");
                            InboundTooltipMessage = HtmlStringHelper.StripHTML(item.InboundHandheldDetail.Replace("<br />", "\n").Replace("<br/>", ""));
                        }
                        else
                        {
                            InboundTooltipMessage = "";
                        }
                        sb.Append("<div class='TrafficLight' style='padding: 6px;");
                        sb.AppendFormat("{0}' title='{1}'></div>", OutboundCss, OutboundTooltipMessage);

                        sb.Append("<div class='TrafficLight' style='padding: 6px;margin-left:0px;");
                        sb.AppendFormat("{0}' title='{1}'></div>", InboundCss, InboundTooltipMessage);
                    }
                    else
                    {
                        // Other messaging systems still get two blank lights, so every row has the
                        // same layout.
                        sb.Append("<div class='TrafficLight' style='padding: 6px;'></div>");
                        sb.Append("<div class='TrafficLight' style='padding: 6px; margin-left:0px;'></div>");
                    }
                }
                sb.AppendFormat("<div style='white-space: nowrap; width: 150px; overflow: hidden; text-overflow: ellipsis;'>{0}</div>", (useVehicleFleetNo ? (item.FleetNo != "" && item.FleetNo != null) ? item.FleetNo : item.Registration : item.Registration));
                sb.Append("<div class='dvVehicleScrollBtn clsdvplus1'>+1</div>");
                sb.Append("<div class='dvVehicleScrollBtn'>Today</div>");

                sb.Append("</div>");
                sb.Append("</div>");
            }
            return sb.ToString();
        }
        /// <summary>
        /// HTML for the top of one schedule. Material schedules show the vehicle type when it has a
        /// description; skip schedules with last-known details on show the last bin. Queue status
        /// lines follow only for vehicles on the external messaging system, and only when lights
        /// are not hidden.
        /// </summary>
        private static string Get_VehiclesToMobiles_HtmlFrag_ScheduleHeaderSummary(DateTime? ScheduledDate, long vehicleScheduleId, OperationJobType opsType, bool showLastKnownJobDetails, VehicleHandheldConnectivityStatus vhhcs, bool hideTrafficLightInfo, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();
            // The material vehicle-type line and the skip last-bin line are exclusive, and RMC
            // schedules get neither.
            if (opsType == OperationJobType.Material && !string.IsNullOrEmpty(vhhcs.Vehicle_TypeDescription))
            {
                sb.AppendFormat("<div class='vehicleScheduleHeader'>Vehicle Type: {0}</div>", vhhcs.Vehicle_TypeDescription);
            }
            else if(showLastKnownJobDetails && opsType == OperationJobType.Skip)
            {
                string LastBin = VehicleScheduleHelper.GetLastBinDetails(ScheduledDate, vhhcs.VehicleId,showLastKnownJobDetails,dc);
                sb.AppendFormat("<div class='vehicleScheduleHeader'>Last Bin: {0}</div>", LastBin);
            }

            if (!hideTrafficLightInfo)
            {
                // The enum value is turned into its number so it can be compared with the
                // vehicle's stored messaging system number.
                int MessagingSystem_HandHeld = Convert.ToInt32(MessagingSystem.ExternalMessages.ToString("d"));
                if (vhhcs.Vehicle_MessagingSystem == MessagingSystem_HandHeld)
                {
                    string OutboundBackgroundColor;
                    string InboundBackgroundColor;
                    switch (vhhcs.ConnectionReportingState)
                    {
                        // A healthy link shows only the inbound line. A comment that starts with
                        // the plain contact text is reworded to an "ALL GOOD" message first.
                        case VehicleHandheldConnectivityStatus.ConnectionStates.ActiveGood:
                            InboundBackgroundColor = (!String.IsNullOrWhiteSpace(vhhcs.Vehicle_InboundQueueTraficLightColour) ? "background-color:" + vhhcs.Vehicle_InboundQueueTraficLightColour + ";" : "");
                            if (!string.IsNullOrEmpty(vhhcs.Vehicle_InboundQueueComment) && vhhcs.Vehicle_InboundQueueComment.IndexOf("Last handheld contact was at: ") == 0)
                            {
                                // The rewrite changes vhhcs in place, so the object that
                                // GetScheduleStatusOut returns also carries the reworded comment.
                                vhhcs.Vehicle_InboundQueueComment = vhhcs.Vehicle_InboundQueueComment.Replace("Last handheld contact was at: ", "<strong>ALL GOOD</strong>: Nothing to send. Last contact at: ");
                            }
                            sb.Append(OperationsHelper.GetAScheduleHeaderSummary(InboundBackgroundColor, vhhcs.Vehicle_InboundQueueComment));
                            break;

                        case VehicleHandheldConnectivityStatus.ConnectionStates.ActiveComplex:
                            OutboundBackgroundColor = (!String.IsNullOrWhiteSpace(vhhcs.Vehicle_OutboundQueueTraficLightColour) ? "background-color:" + vhhcs.Vehicle_OutboundQueueTraficLightColour + ";" : "");
                            InboundBackgroundColor = (!String.IsNullOrWhiteSpace(vhhcs.Vehicle_InboundQueueTraficLightColour) ? "background-color:" + vhhcs.Vehicle_InboundQueueTraficLightColour + ";" : "");

                            // When both queue comments have text and are identical, one line is
                            // shown with the outbound colour instead of two duplicate lines.
                            if (!string.IsNullOrEmpty(vhhcs.Vehicle_OutboundQueueComment) && !string.IsNullOrEmpty(vhhcs.Vehicle_InboundQueueComment) && (vhhcs.Vehicle_OutboundQueueComment.CompareTo(vhhcs.Vehicle_InboundQueueComment) == 0))
                            {
                                sb.Append(OperationsHelper.GetAScheduleHeaderSummary(OutboundBackgroundColor, vhhcs.Vehicle_OutboundQueueComment));
                            }
                            else
                            {
                                sb.Append(OperationsHelper.GetAScheduleHeaderSummary(OutboundBackgroundColor, vhhcs.Vehicle_OutboundQueueComment));
                                sb.Append(OperationsHelper.GetAScheduleHeaderSummary(InboundBackgroundColor, vhhcs.Vehicle_InboundQueueComment));
                            }

                            break;

                        // An idle or unknown link adds no status line.
                        case VehicleHandheldConnectivityStatus.ConnectionStates.UnknownOrIdle:
                            break;

                        // One-direction states add their single line only when that side has a
                        // comment.
                        case VehicleHandheldConnectivityStatus.ConnectionStates.JustInbound:
                            if (!string.IsNullOrEmpty(vhhcs.Vehicle_InboundQueueComment))
                            {
                                InboundBackgroundColor = (!String.IsNullOrWhiteSpace(vhhcs.Vehicle_InboundQueueTraficLightColour) ? "background-color:" + vhhcs.Vehicle_InboundQueueTraficLightColour + ";" : "");
                                sb.Append(OperationsHelper.GetAScheduleHeaderSummary(InboundBackgroundColor, vhhcs.Vehicle_InboundQueueComment));
                            }
                            break;

                        case VehicleHandheldConnectivityStatus.ConnectionStates.JustOutbound:
                            if (!string.IsNullOrEmpty(vhhcs.Vehicle_OutboundQueueComment))
                            {
                                OutboundBackgroundColor = (!String.IsNullOrWhiteSpace(vhhcs.Vehicle_OutboundQueueTraficLightColour) ? "background-color:" + vhhcs.Vehicle_OutboundQueueTraficLightColour + ";" : "");
                                sb.Append(OperationsHelper.GetAScheduleHeaderSummary(OutboundBackgroundColor, vhhcs.Vehicle_OutboundQueueComment));
                            }
                            break;
                        // Any other state shows both lines, even when a comment is empty.
                        default:
                            OutboundBackgroundColor = (!String.IsNullOrWhiteSpace(vhhcs.Vehicle_OutboundQueueTraficLightColour) ? "background-color:" + vhhcs.Vehicle_OutboundQueueTraficLightColour + ";" : "");
                            InboundBackgroundColor = (!String.IsNullOrWhiteSpace(vhhcs.Vehicle_InboundQueueTraficLightColour) ? "background-color:" + vhhcs.Vehicle_InboundQueueTraficLightColour + ";" : "");
                            sb.Append(OperationsHelper.GetAScheduleHeaderSummary(OutboundBackgroundColor, vhhcs.Vehicle_OutboundQueueComment));
                            sb.Append(OperationsHelper.GetAScheduleHeaderSummary(InboundBackgroundColor, vhhcs.Vehicle_InboundQueueComment));
                            break;
                    }
                }                
            }

            return sb.ToString();
        }
        /// <summary>
        /// Wraps one queue comment in a header div with a coloured light. An empty StatusColour
        /// leaves the light uncoloured.
        /// </summary>
        private static string GetAScheduleHeaderSummary(string StatusColour, string QueueComment)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<div class='vehicleScheduleHeader'>");

            sb.AppendFormat("<div class='TrafficLight' style='padding: 6px; align: right; {0}' ></div>", StatusColour);

            // The comment is inserted as HTML without encoding, so markup such as "<strong>" and
            // "<br />" from the comments renders.
            sb.AppendFormat("<div style='white-space: nowrap; width: 100%; text-align: center;'>{0}</div>", QueueComment);

            sb.Append("</div>");

            return sb.ToString();
        }
        /// <summary>
        /// Looks up the current colour of each job named in "id|type" form, asking the helper for
        /// its type. Entries that are empty, have an empty id or have a type not listed add
        /// nothing, so Items can be shorter than the input.
        /// </summary>
        public static OperationsHelper.ScheduleStatusOut GetScheduleItemStatuses(string[] scheduleJobs, OperationJobType opsType, ZalroniaDataContext dc)
        {
            OperationsHelper.ScheduleStatusOut res = new OperationsHelper.ScheduleStatusOut();
            res.Items = new List<OperationsHelper.ScheduleItemStatusOut>();
            foreach (string scheduleJob in scheduleJobs)
            {
                if (!string.IsNullOrEmpty(scheduleJob))
                {
                    // Each non-empty entry must contain "|" followed by a whole number, otherwise
                    // the index or the conversion throws.
                    string[] parts = scheduleJob.Split('|');

                    string jobId = parts[0];
                    int? jobType = parts[1] == null ? (int?)null : Convert.ToInt32(parts[1]);
                    if (!string.IsNullOrEmpty(jobId) && jobType.HasValue)
                    {
                        switch ((OperationJobType)jobType.Value)
                        {
                            case OperationJobType.Skip:

                                res.Items.Add(SkipJobHelper.GetJobStatus(jobId, dc));
                                break;
                            case OperationJobType.Material:

                                res.Items.Add(MaterialJobHelper.GetJobStatus(jobId, dc));
                                break;
                            case OperationJobType.RMC:

                                res.Items.Add(FenbeNia.Modules.RMC.RMCJobHelper.GetJobStatus(jobId, dc));
                                break;
                        }
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// The state of one vehicle schedule for the operations screen: the colours of its jobs
        /// (scheduleJobs in the "id|type" form of GetScheduleJobsArray) and its vehicle's handheld
        /// link, with the schedule header and the vehicle list's traffic lights as HTML. With
        /// getScheduleItemStatusesAfterADelay the job colours are left out, for the screen to ask
        /// GetScheduleItemStatuses for them later.
        /// </summary>
        public static OperationsHelper.ScheduleStatusOut GetScheduleStatusOut(long vehicleScheduleId, string[] scheduleJobs, OperationJobType opsType, int? userCompanyId, List<int> allUserCompanyIds, bool hideTrafficLightInfo, bool getScheduleItemStatusesAfterADelay, bool showLastKnownJobDetails, ZalroniaDataContext dc, bool GetFromAppConfig, bool UseVehicleFleetNo, bool hideRMCJobs)
        {
            OperationsHelper.ScheduleStatusOut res;
            // In delayed mode the job colours are left as an empty list, and only the connectivity
            // part is built.
            if (getScheduleItemStatusesAfterADelay)
            {
                res = new OperationsHelper.ScheduleStatusOut { Items = new List<OperationsHelper.ScheduleItemStatusOut>() };
            }
            else
            {
                res = GetScheduleItemStatuses(scheduleJobs, opsType, dc);
            }

            // Deleted schedules count as missing here.
            var schedule = dc.VehicleSchedules.FirstOrDefault(a => a.Id == vehicleScheduleId && a.Deleted == false);
            // VehicleIsScheduled reflects whether a live schedule was found, even when it has no
            // vehicle. In that case the other vehicle fields keep their defaults.
            var vhhcs = new VehicleHandheldConnectivityStatus { VehicleIsScheduled = schedule != null };
            if (schedule != null && schedule.Vehicle != null)
            {
                var vehicle = schedule.Vehicle;
                vhhcs.VehicleId = vehicle.Id;
                // Shows the fleet number when fleet numbers are on and it is non-empty, and the
                // registration otherwise.
                vhhcs.VehicleRegistration = UseVehicleFleetNo && !string.IsNullOrEmpty(vehicle.FleetNo) ? vehicle.FleetNo : vehicle.Registration;
                vhhcs.IsMobile = vehicle.IsMobile;
                vhhcs.BitFieldInboundState = vehicle.MobileConnectivityInboundStatus;
                vhhcs.BitFieldOutboundState = vehicle.MobileConnectivityOutboundStatus;
                vhhcs.OutboundQueuedQuantity = vehicle.QueuedOutboundMessageCount;
                vhhcs.Vehicle_InboundQueueComment = vehicle.InboundQueueComment;
                vhhcs.Vehicle_InboundQueueTraficLightColour = vehicle.InboundQueueTraficLightColour;
                vhhcs.Vehicle_OutboundQueueComment = vehicle.OutboundQueueComment;
                vhhcs.Vehicle_OutboundQueueTraficLightColour = vehicle.OutboundQueueTraficLightColour;
                vhhcs.Vehicle_TypeDescription = vehicle.VehicleType != null ? vehicle.VehicleType.Description : "";
                vhhcs.Vehicle_MessagingSystem = vehicle.MessagingSystem;
                vhhcs.Vehicle_ScheduleDate = schedule.Date;
                vhhcs.LastBinDetails = VehicleScheduleHelper.GetLastBinDetails(schedule.Date, vehicle.Id, showLastKnownJobDetails, dc);
            }

            // Built before the vehicle list. The header step may reword the inbound comment stored
            // in vhhcs, and the connectivity status returned carries that rewording.
            vhhcs.ScheduleHeaderSummary = Get_VehiclesToMobiles_HtmlFrag_ScheduleHeaderSummary(schedule != null ? schedule.Date : null, vehicleScheduleId, opsType, showLastKnownJobDetails, vhhcs, hideTrafficLightInfo, dc);
            vhhcs.VehiclesToMobiles_ConnectivityStatusesPopupHtml = Get_VehiclesToMobiles_HtmlFrags(hideTrafficLightInfo, vehicleScheduleId, opsType, vhhcs, userCompanyId, allUserCompanyIds, UseVehicleFleetNo, hideRMCJobs, dc);

            res.VehicleConnectivityStatus = vhhcs;
            return res;
        }
        /// <summary>
        /// Returns the status number of one job from the helper for its type, or 0 for any other
        /// type.
        /// </summary>
        public static int? GetScheduleItemStatus(long jobId, OperationJobType opsType, ZalroniaDataContext dc)
        {
            switch (opsType)
            {
                case OperationJobType.Skip:
                    return SkipJobHelper.GetJobStatus(jobId, dc);

                case OperationJobType.Material:
                    return MaterialJobHelper.GetJobStatus(jobId, dc);

                case OperationJobType.RMC:
                    return FenbeNia.Modules.RMC.RMCJobHelper.GetJobStatus(jobId, dc);

            }

            return 0;
        }
        /// <summary>
        /// Reason must not be null, because it is trimmed before being passed on. The method
        /// returns 1 for every job type, including types it does nothing for.
        /// </summary>
        public static int? UnAssignAllJobs(long jobId, OperationJobType opsType, string Reason, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {

            switch (opsType)
            {
                case OperationJobType.Skip:
                    SkipJobHelper.UnassignAllJobs(jobId, Reason.Trim(), user,dc,mc);
                    break;
                case OperationJobType.Material:
                    MaterialJobHelper.UnassignAllJobs(jobId, Reason.Trim(), user,dc,mc);
                    break;
                case OperationJobType.RMC:
                    RMCJobHelper.UnassignAllJobs(jobId, Reason.Trim(), user, dc, mc);
                    break;
                default:
                    break;
            }
            return 1;

        }
        /// <summary>
        /// Removes one job from its vehicle through the helper for its type. clearTipOutlet matters
        /// only to skip jobs. An unknown type returns a new result with every flag false.
        /// </summary>
        public static OperationsHelper.JobUnassignedOut UnAssignJob(long jobId, OperationJobType opsType, string deAssignReason, bool clearTipOutlet, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            OperationsHelper.JobUnassignedOut successOut = new OperationsHelper.JobUnassignedOut();

            switch (opsType)
            {
                case OperationJobType.Skip:
                    successOut = SkipJobHelper.UnassignJobFromVehicle(jobId, deAssignReason, clearTipOutlet, user, dc, mc);
                    break;

                case OperationJobType.Material:
                    successOut = MaterialJobHelper.UnassignJobFromVehicle(jobId, deAssignReason, user, dc, mc);
                    break;

                case OperationJobType.RMC:
                    successOut = RMCJobHelper.UnassignJobFromVehicle(jobId, deAssignReason, user, dc);
                    // For RMC jobs with IsMobile set on the result, this method itself sends the
                    // de-assignment to the concrete messaging service.
                    if (successOut.IsMobile)
                    {
                        #region User MQ Concrete
                        ExternalMQConcreteHelper.SendDeAssign(jobId, null, user, dc, mc);
                        #endregion
                    }
                    break;

                default:
                    break;
            }

            return successOut;
        }
        /// <summary>
        /// Turns a job type name into the enum, ignoring case. Null, empty or unrecognised text
        /// gives Skip.
        /// </summary>
        public static OperationJobType GetTypeFromString(string type)
        {
            if (String.IsNullOrEmpty(type))
            {
                return OperationJobType.Skip;
            }
            switch (type.ToLower())
            {
                case "skip":
                    return OperationJobType.Skip;

                case "material":
                    return OperationJobType.Material;

                case "rmc":
                    return OperationJobType.RMC;

                default:
                    return OperationJobType.Skip;
            }
        }

        /// <summary>
        /// Forces a handheld off a vehicle, then tries to hand the vehicle to another live device
        /// registered to the same registration. The steps run in order: tell the device to log out,
        /// unlink it, log that, then look for a replacement. A replacement is the most recently
        /// seen other device and the driver whose name matches its user. Everything changed on dc
        /// is committed once at the end.
        /// </summary>
        public static void ForceHandheldLogoutAndDeassignFromVehicle(int VehicleScheduleId, string DeviceIdentifer, int VehicleId, string VehicleRegistration, string DriverName, string UserName, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // Notify the handheld it's being forced offline...
            FenbeNia.External.ExternalMQMobileDeviceHelper.ForceHandheldLogout(UserName, DeviceIdentifer, VehicleId, VehicleRegistration, DriverName, dc, mc);

            // Deassign from vehicle...
            var md = dc.MobileDevices.FirstOrDefault(md_item => md_item.DeviceIdentifier == DeviceIdentifer && md_item.Deleted == false);
            // Local time stamp used only inside the log messages.
            string SQLTime = DateTime.Now.ToString("hh:mm:ss dd/MM/yy");
            // If the device is not found, nothing is cleared on it, but the log entry and the
            // search for a replacement still happen.
            if (md != null)
            {
                md.VehicleRegWITHNOSPACES = "";
                md.Vehicle = null;
            }

            LoggedDataHelper.Log(LogAction.Assigned, "Mobile device force logout and deassign " + DeviceIdentifer + " From vehicle: " + VehicleRegistration + " at " + SQLTime + " For Driver " + DriverName + ", By User " + UserName + ")",
                    null, null, DeviceIdentifer, LogType.MobileDeviceTracking, dc, true);

            // Look for next handheld matching this vehicle...
            string vehicleRegNoSpaces = VehicleRegistration.Replace(" ", "");
            // Registrations are compared with spaces removed on both sides, and the forced device
            // itself is excluded.
            var FilterMobilesOrderedByLastSeenDesc = dc.MobileDevices
                                                       .Where(
                                                           md_item =>
                                                                   md_item.VehicleRegWITHNOSPACES == vehicleRegNoSpaces
                                                               &&  md_item.DeviceIdentifier != DeviceIdentifer
                                                               &&  md_item.Deleted == false
                                                           )
                                                                  .OrderByDescending(selectThisItemForOrderBy => selectThisItemForOrderBy.LastSeen);
            // Count runs one query and First runs another on the same ordering, so the replacement
            // is the device with the latest LastSeen.
            if (FilterMobilesOrderedByLastSeenDesc != null && !(FilterMobilesOrderedByLastSeenDesc.Count() < 1))
            {
                // We've found a mobile to assign to this vehicle, so let's do so ...
                var mobileToUse = FilterMobilesOrderedByLastSeenDesc.First();
                // The vehicle and schedule are looked up by id. A vehicle that is not found means
                // nothing is assigned and nothing is logged, although the driver switch may still
                // run.
                var v = dc.Vehicles.FirstOrDefault(veh => veh.Id == VehicleId);
                var vs = dc.VehicleSchedules.FirstOrDefault(v_item => v_item.Id == VehicleScheduleId);
                // The driver is matched by exact name against the replacement device's user name;
                // no match skips the driver switch.
                var dr = dc.Drivers.FirstOrDefault(d_item => d_item.Name == mobileToUse.UserName);

                // Assign to sched
                if (dr != null)
                {
                    VehicleScheduleHelper.SwitchScheduleDriver(dr.Id, VehicleScheduleId, true, UserName, dc);
                }

                // Assign to vehicle
                if (v != null)
                {
                    // Copies the replacement device's login, vehicle-check and heartbeat details
                    // onto the vehicle record.
                    v.HandheldDeviceIdentifier = mobileToUse.DeviceIdentifier;
                    v.HandheldLastLogin = mobileToUse.LastLoginTime;
                    if (dr != null)
                    {
                        v.HandheldLastLoginUser = dr.Name;
                    }
                    v.HandheldLastVehicleCheckComplete = mobileToUse.LastVehicleCheckTime;
                    v.HandheldLastVehicleCheckFailureCount = mobileToUse.LastVehicleCheckFailureCount;
                    v.HBMessagesCountStillTobeReceived = 0;
                    v.HBMQBridgeRequestTimestamp = mobileToUse.HBMQBridgeRequestTimestamp;
                    v.HBMessagesCountStillTobeReceived = mobileToUse.HBMessagesCountStillTobeReceived;
                    // The inbound comment names the new device and the heartbeat interval from the
                    // "MQBridgeHeartbeatInterval" setting, with "5" as the fallback text.
                    v.InboundQueueComment = String.Format("Awaiting connected confirmation from new handheld: {0}.<br />This might take up to: {1} minutes or more<br />(A handheld logoff/logon on the newly selected / no longer duplicated handheld will probably cause a refresh/ re-contact sooner than just waiting)", mobileToUse.DeviceIdentifier, SettingsHelper.LoadSettingWithDefault("MQBridgeHeartbeatInterval", "5", dc));
                    v.OutboundQueueComment = "";
                    v.OutboundQueueTraficLightColour = "";
                    // Outbound queue counts, message times and both connectivity statuses are
                    // cleared on the vehicle rather than copied from the device.
                    v.QueuedOutboundMessageCount = null;
                    v.MessageLastAdded = null;
                    v.MessageLastProcessedAndRemoved = null;
                    v.MobileConnectivityInboundStatus = null;
                    v.MobileConnectivityOutboundStatus = null;
                    v.OldestQueuedMessageDateTime = mobileToUse.OldestQueuedMessage;
                    // The link is recorded on the device as well as on the vehicle, so both sides
                    // agree once saved.
                    mobileToUse.VehicleRegWITHNOSPACES = vehicleRegNoSpaces;
                    mobileToUse.VehicleId = v.Id;

                    LoggedDataHelper.Log(LogAction.Assigned, "Driver " + (dr != null ? dr.Name : "") + " assigned after Mobile device auto assigned " + mobileToUse.DeviceIdentifier + " at " + SQLTime, null, null,
                    mobileToUse.Id.ToString(), LogType.DriverVehicleAssignments, dc, true);

                    LoggedDataHelper.Log(LogAction.Assigned, "Vehicle " + v.Registration + " Handheld :" + mobileToUse.DeviceIdentifier + " auto assigned at " + SQLTime + " after mobile device force logout and deassign", null, null,
                           v.Id.ToString(), LogType.Vehicle, dc, true);

                    LoggedDataHelper.Log(LogAction.Assigned, "Mobile device auto assigned after forced deassign " + mobileToUse.DeviceIdentifier + " To vehicle: " + VehicleRegistration + " at " + SQLTime + " For Driver " + mobileToUse.UserName + ", By User " + UserName + ")", null, null,
                        mobileToUse.DeviceIdentifier.ToString(), LogType.MobileDeviceTracking, dc, true);
                }
            }
            // Commits the device unlink, the vehicle and device updates, and any other pending
            // changes on dc in one call.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Returns the schedule order position of a job, dispatched on the numeric job type. Types
        /// not listed give null.
        /// </summary>
        public static int? GetVehicleScheduleOrderIdForJob(long jobId, int jobType, ZalroniaDataContext dc)
        {
            switch (jobType)
            {
                case (int)OperationJobType.Skip:
                    return SkipJobHelper.GetVehicleScheduleOrderIdForJob(Convert.ToInt64(jobId), dc);
                case (int)OperationJobType.Material:
                    return MaterialJobHelper.GetVehicleScheduleOrderIdForJob(Convert.ToInt64(jobId), dc);
                case (int)OperationJobType.RMC:
                    return FenbeNia.Modules.RMC.RMCJobHelper.GetVehicleScheduleOrderIdForJob(Convert.ToInt64(jobId), dc);
            }

            return null;
        }
    }
}
