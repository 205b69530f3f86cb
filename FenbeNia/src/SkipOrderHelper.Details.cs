/*
 * Builds read-only views of a skip order and its related data for web pages. GetOrderDetailsString
 * loads the order, asks GetNewSkipJobTypes which job types may be created next, and writes a
 * two-column HTML fragment: encoded order fields on the left, and prices with create-job icons on
 * the right. The other static helpers resolve the outlet and company for a report, list tickets
 * whose successful payments fall short of their charge, and choose a company id from either an
 * outlet code or an account number. The nested classes hold data for pages, and ExtraCharge turns
 * its permit state into CSS display values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Resources;
using System.Web.UI.WebControls;
using System.Data.Linq;


using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Modules;
using Zalronia.Core.Modules.Skip;

namespace FenbeNia
{    
    public partial class SkipOrderHelper
    {
        /// <summary>
        /// Returns an empty string when no order matches the id, so callers can insert the result
        /// without a null check. globalRes is only passed on to GetNewSkipJobTypes.
        /// </summary>
        public static string GetOrderDetailsString(long id, ResourceManager globalRes, bool viewPricesInAccountAddressOrders, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();
            
            SkipOrder order = dc.SkipOrders.FirstOrDefault(a => a.Id == id);
            if (order != null)
            {       
                // The same jobLinks result drives both the stop banner and which create-job icons
                // appear beside the prices.
                SkipJobLinks jobLinks = GetNewSkipJobTypes(order.Id, globalRes, dc);
                // The order and account ids are joined in now, leaving a single {0} slot for the
                // job type number, which string.Format fills per row. For example, order 42 on
                // account 7 formatted with 2 yields a link with
                // type=2&altj=true&orderId=42&accountId=7.
                string jobImageAdd = "<a style='margin-left:10px;' href='/Modules/Skip/SkipJobCreate.aspx?type={0}&altj=true&orderId=" + order.Id.ToString() + "&accountId=" + order.AccountId.ToString() + "' title='Create Job'><img src=\"/images/misc/iconset/add.png\" /></a>";
                
                // The banner is written above both columns and only for a non-blank message, which
                // is inserted as it stands, without HTML encoding.
                if (!string.IsNullOrWhiteSpace(jobLinks.StopMessage))
                {
                    sb.AppendLine("<div class='pnlStop' style='margin-top:5px; margin-bottom:15px;'>");
                    sb.AppendLine(jobLinks.StopMessage);
                    sb.AppendLine("</div>");
                }

                sb.AppendLine("<div class='tbLeft'>");
                sb.AppendLine("<table class='genericTable'>");
                // Free-text fields are HtmlEncoded before going into the markup; the ids are
                // numbers and go in as they are.
                sb.AppendLine(string.Format("<tr><td>Order No</td><td><a href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId={0}' target='_blank'>{1}</a></td></tr>", order.Id, HttpUtility.HtmlEncode(order.OrderNo)));
                // A missing Account, Supplier or Product reference shows as an empty cell instead
                // of throwing on the navigation.
                sb.AppendLine(string.Format("<tr><td>Account</td><td><a href='/Customers/Accounts/AccountDetails.aspx?accountId={0}' target='_blank'>{1}</a></td></tr>", order.AccountId, HttpUtility.HtmlEncode(order.Account != null ? order.Account.Name : "")));
                sb.AppendLine(string.Format("<tr><td>Address</td><td><a href='/Customers/Addresses/AddressDetails.aspx?AddressId={0}' target='_blank'>{1}</a></td></tr>", order.AddressId, HttpUtility.HtmlEncode(order.DeliveryAddressName)));
                sb.AppendLine(string.Format("<tr><td>Supplier</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(order.Supplier != null ? order.Supplier.Code : "")));
                sb.AppendLine(string.Format("<tr><td>Cust Order No</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(order.CustOrderNo)));
                sb.AppendLine(string.Format("<tr><td>Product</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(order.Product != null ? order.Product.Code : "")));
                sb.AppendLine(string.Format("<tr><td>Waste Type</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(order.Product1 != null ? order.Product1.Code : "")));
                sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");
                sb.AppendLine(string.Format("<tr><td><a href='/Modules/Skip/SkipHistoryTree.aspx?orderId={0}' title='View skip order job history' target='_blank'>View History</a></td></tr>", order.Id));

                // The last-job rows are added only when GetLastJobForOrder finds a job, so an
                // order with no jobs ends its left table after the history link.
                SkipJob lastJob = SkipJobHelper.GetLastJobForOrder(order.Id, dc);
                if (lastJob != null)
                {
                    sb.AppendLine(string.Format("<tr><td>Last Job Ticket No</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(lastJob.TicketNo)));
                    // Casting the stored number to JobType prints the enum name, or the bare
                    // number if no member has that value.
                    sb.AppendLine(string.Format("<tr><td>Last Job Type</td><td>{0}</td></tr>", (JobType)lastJob.Type));
                    // Prefers the date of the vehicle schedule the job is on, and falls back to
                    // the job's own date when it has no schedule.
                    sb.AppendLine(string.Format("<tr><td>Last Job Date</td><td>{0}</td></tr>", string.Format("{0: dd/MM/yyyy}", lastJob.VehicleSchedule != null ? lastJob.VehicleSchedule.Date : lastJob.Date)));
                }                
                sb.AppendLine("</table>");
                sb.AppendLine("</div>");
                
                sb.AppendLine("<div class='tbRight'>");
                sb.AppendLine("<table class='genericTable'>");

                // The price rows and their create-job icons are hidden entirely when the caller
                // may not view prices, so those users get no icons in this table.
                if (viewPricesInAccountAddressOrders)
                {
                    // Each row shows its price as currency, plus an add icon only when jobLinks
                    // allows that job type. The numbers 0 to 4 passed here are the type values put
                    // into the link.
                    sb.AppendLine(string.Format("<tr><td>Delivery</td><td>{0:C}</td><td>{1}</td></tr>", order.DeliveryPrice, jobLinks.Delivery ? string.Format(jobImageAdd, 0) : ""));
                    sb.AppendLine(string.Format("<tr><td>Exchange</td><td>{0:C}</td><td>{1}</td></tr>", order.ExchangePrice, jobLinks.Exchange ? string.Format(jobImageAdd, 1) : ""));
                    sb.AppendLine(string.Format("<tr><td>Collection</td><td>{0:C}</td><td>{1}</td></tr>", order.CollectionPrice, jobLinks.Collection ? string.Format(jobImageAdd, 2) : ""));
                    sb.AppendLine(string.Format("<tr><td>Reposition</td><td>{0:C}</td><td>{1}</td></tr>", order.RepositionPrice, jobLinks.Reposition ? string.Format(jobImageAdd, 3) : ""));
                    sb.AppendLine(string.Format("<tr><td>Wait & Load</td><td>{0:C}</td><td>{1}</td></tr>", order.WaitandLoadPrice, jobLinks.WaitAndLoad ? string.Format(jobImageAdd, 4) : ""));

                    // The Service row depends on the skipsshowservicebutton setting, read per
                    // call, with false passed to CastAsBool as the default.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsshowservicebutton", dc), false))
                    {
                        // Uses type number 5 in the create-job link.
                        sb.AppendLine(string.Format("<tr><td>Service</td><td>{0:C}</td><td>{1}</td></tr>", order.WaitandLoadPrice, jobLinks.WaitAndLoad ? string.Format(jobImageAdd, 5) : ""));
                    }
                }

                // A null TonnageCharge is treated as not set.
                if (order.TonnageCharge == true)
                {                
                    // The charge, threshold and min/max figures are money details, so they follow
                    // the same price permission as the rows above.
                    if (viewPricesInAccountAddressOrders)
                    {
                        sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");
                        sb.AppendLine(string.Format("<tr><td>Tonnage Charge</td><td>{0:C}</td></tr>", order.TonnageChargeValue));
                        sb.AppendLine(string.Format("<tr><td>Tonnage Over</td><td>{0}</td></tr>", order.TonnageOverTNS));
                        sb.AppendLine(string.Format("<tr><td>Tonnage Min</td><td>{0:C}</td></tr>", order.TonnageMin));
                        sb.AppendLine(string.Format("<tr><td>Tonnage Max</td><td>{0:C}</td></tr>", order.TonnageMax));
                    }

                    // This row is shown whenever the order has a tonnage charge, whatever the
                    // price permission, and a null value falls back to 'S'.
                    sb.AppendLine(string.Format("<tr><td>Tonnage Buy/Sell</td><td>{0:C}</td></tr>", order.TonnageBuySell ?? 'S'));
                    
                }

                // Closes the right-hand table, and the clearing div makes whatever follows start
                // below both floated columns.
                sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");                
                sb.AppendLine("</table></div><div style='clear:both;'></div>");                            
            }

            return sb.ToString();
        }

        /// <summary>
        /// Always returns a new ReportFileParams. Its fields keep their defaults when the order is
        /// deleted or missing, or has no outlet or company.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForOrder(long orderId, ZalroniaDataContext dc)
        {
            ReportFileParams result = new ReportFileParams();

            // Unlike the details lookup, this query skips orders marked deleted.
            SkipOrder order = dc.SkipOrders.Where(a=>a.Deleted == false && a.Id == orderId).FirstOrDefault();
            if (order != null)
            {
                if (order.Outlet != null)
                    result.Outlet = order.Outlet.Code;

                // GetCompanyForOrder may give null, in which case only the outlet code is filled.
                Company company = GetCompanyForOrder(order, dc);
                if (company != null)
                {
                    result.CompanyId = company.Id;
                    result.CompanyCode = company.CompanyCode;
                }
            }
            return result;
        }

        /// <summary>
        /// Flat row of display strings for a skip on site, plus its date.
        /// </summary>
        public class SkipOnSite
        {
            public DateTime Date { get; set; }
            public string TicketNo { get; set; }
            public string OrderNo { get; set; }
            public string Product { get; set; }
            public string OrderedCode { get; set; }
            public string CompletedCode { get; set; }
            public string AccountName { get; set; }
            public string Delivery1 { get; set; }
            public string Delivery2 { get; set; }
            public string OrderedName { get; set; }
            public string OrderedEmail { get; set; }
            public string OrderedPhone { get; set; }            
        }

        /// <summary>
        /// Describes one calendar day; every property except Day, Status and Buffer is computed
        /// from Date.
        /// </summary>
        public class DayInfo
        {
            public DateTime Date { get; set; }
            public string DateStr { get { return string.Format("{0:dd/MM/yyyy}", Date); } }
            public string Day { get; set; }
            /// <summary>
            /// Follows the DayOfWeek enum, so Sunday is 0 and Saturday is 6.
            /// </summary>
            public int DayOfWeekNo { get { return Convert.ToInt32(Date.DayOfWeek); } }
            public int DayOfMonthNo { get { return Convert.ToInt32(Date.Day); } }
            public int MonthNo { get { return Date.Month; } }
            public string MonthName { get { return Date.NameOfMonth(); } }
            public ScheduleStatus Status { get; set; }
            public bool Buffer { get; set; }
        }

        /// <summary>
        /// Flat carrier for job, account and delivery-address fields, with the order date kept as a
        /// preformatted string.
        /// </summary>
        public class SkipJobDetailsOut
        {
            public long Id { get; set; }
            public Nullable<long> OrderId { get; set; }
            public Nullable<int> AccountId { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string AccountAddress1 { get; set; }
            public string AccountAddress2 { get; set; }
            public string AccountAddress3 { get; set; }
            public string AccountAddress4 { get; set; }
            public string AccountAddressPostcode { get; set; }
            public Nullable<int> DeliveryAddressId { get; set; }
            public string DeliveryAddressCode { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddress1 { get; set; }
            public string DeliveryAddress2 { get; set; }
            public string DeliveryAddress3 { get; set; }
            public string DeliveryAddress4 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public string OrderDate { get; set; }
            public string CreatedBy { get; set; }
            public string OutletCode { get; set; }
            public string OrderNo { get; set; }
            public string OrderedBy { get; set; }
            public string CustOrderNo { get; set; }
            public string Area { get; set; }
            public string Zone { get; set; }
            public string Rep { get; set; }
            public string Notes { get; set; }
            public string ShortNotes { get; set; }
            public string Directions { get; set; }
            public string ContactTel { get; set; }
            public string ContactName { get; set; }
            public string ContactEmail { get; set; }
        }

        /// <summary>
        /// Row model for an extra charge on an order. Its string properties such as ShowPermit,
        /// EnableEdit and EnableDelete hold CSS display values, "block" or "none".
        /// </summary>
        public class ExtraCharge
        {
            /// <summary>
            /// Must be set before PermitId is assigned, because the PermitId setter queries it; if
            /// an object initializer sets PermitId first, edit and delete stay hidden.
            /// </summary>
            public ZalroniaDataContext wdc = null;
            private int? _permitId = null;

            public long Id { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string Outlet { get; set; }
            public string Lookup { get; set; }
            public string Ref { get; set; }
            public decimal? Qty { get; set; }
            public string PPU { get; set; }
            public string CHPPU { get; set; }            
            public char? BuyOrSell { get; set; }
            public decimal? TotalValue { get; set; }
            /// <summary>
            /// string.Format turns a null TotalValue into an empty string rather than a currency
            /// zero.
            /// </summary>
            public string Total { get { return string.Format("{0:C}", TotalValue); } }
            public string EnableDelete { get; set; }
            public string EnableEdit { get; set; }
            public DateTime? DateValue { get; set; }
            public string Date
            {
                get
                {
                    // Uses the current culture's short date pattern, and gives "" when no date is
                    // set.
                    if (DateValue != null) return ((DateTime)DateValue).ToShortDateString();
                    else return "";
                }
            }
            /// <summary>
            /// True only for a product named "permit" in any letter case that also has a permit id;
            /// for example, Product "PERMIT" with PermitId 12 gives "block".
            /// </summary>
            public string ShowPermit { get { return (Product != null && Product.ToLower() == "permit") && PermitId != null ? "block" : "none"; } }
            public int? PermitId
            {
                get
                {
                    return _permitId;
                }
                // Storing the id recalculates EnableDelete and EnableEdit, so they reflect the id
                // as of the last assignment.
                set
                {
                    _permitId = value;
                    if (wdc != null)
                    {
                        // A match means a live permit names this permit as its extension, where
                        // any linked charge is also not deleted. Such a permit is locked against
                        // edit and delete.
                        if (wdc.Permits.Any(x => x.ExtensionPermitId == _permitId && x.Deleted == false && (x.SkipJobChargeId != null ? x.SkipJobCharge.Deleted == false : true)))
                        {
                            EnableDelete = "none";
                            EnableEdit = "none";
                        }
                        else
                        {
                            EnableDelete = "block";
                            EnableEdit = "block";
                        }
                    }
                    else
                    {
                        // Without a data context the check cannot run, so both actions stay
                        // hidden.
                        EnableDelete = "none";
                        EnableEdit = "none";
                    }
                }
            }
            public long OrderId { get; set; }
            public bool CopyMode { get; set; }
            public string IsCopyPermitMode
            {
                get
                {
                    // The copy-permit control shows only for a visible permit while CopyMode is
                    // on.
                    if (ShowPermit == "block" && CopyMode)
                        return "block";
                    else
                        return "none";
                }
            }
            public Nullable<short> PeriodicChargeType { get; set; }
            /// <summary>
            /// Settable only from within this assembly.
            /// </summary>
            public Nullable<bool> PermitDeleted { get; internal set; }
        }

        /// <summary>
        /// Lists each live, uncancelled ticket on the order whose charge exceeds the sum of its
        /// successful, non-deleted payments, with the shortfall formatted as currency.
        /// </summary>
        public static List<SkipOrderOutstandingTicketPayment> GetOutstandingTicketPaymentsForOrder(SkipOrder _order, ZalroniaDataContext dc)
        {
            // Divisor that treats VATRate as a percentage.
            var ex = 100;
            // The VAT rate is taken from the first rate row for the job product's VAT code, with 0
            // used when that rate is null.
            var unpaidJobsTicket = dc.SkipJobs.Where(sj => sj.Deleted == false && sj.Cancelled == false && sj.OrderId == _order.Id)
                .Select(sj => new SkipJobInfo
                {
                    TicketNo = sj.TicketNo,
                    PaymentsSum = sj.Payments.Where(t => t.Deleted == false && t.Success == true).Select(t => t.Value ?? 0).Sum(),
                    //for payment overdue charge, we use value from surcharge nett, if not, get payment total
                    PaymentTotal = sj.SurchargeNett ?? sj.PaymentTotal,
                    SurchargeNett = sj.SurchargeNett,
                    VATRate = dc.VATRates.Where(a => a.VATCodeId == sj.Product.VATCodeId).FirstOrDefault().Rate ?? 0
                })
                .ToList();


            List<SkipOrderOutstandingTicketPayment> result = new List<SkipOrderOutstandingTicketPayment>();

            // For example, SurchargeNett 50 at VATRate 20 gives 50 + (50 × 20) / 100 = 60. With 45
            // paid, 15 is outstanding and listed.
            foreach (SkipJobInfo job in unpaidJobsTicket)
            {
                //if surchart nett not null we calc surchage nett with vat
                var chargeWithVat = job.SurchargeNett != null ?
                        job.SurchargeNett + ((job.SurchargeNett * job.VATRate) / ex) :
                        job.PaymentTotal;


                // If the charge is null, the lifted comparison is false, so the ticket is left
                // out; fully paid or overpaid tickets are also skipped.
                if (chargeWithVat > job.PaymentsSum)
                {
                    var outstanding = chargeWithVat - job.PaymentsSum;
                    result.Add(new SkipOrderOutstandingTicketPayment(job.TicketNo, string.Format("{0:C}", outstanding)));                    
                }
            }
            return result;
        }

        /// <summary>
        /// companyViaOutlet picks which input is used, and the other one is ignored.
        /// </summary>
        public static int? GetCompanyIdForOrderDetails(string accNo, string outlet, bool companyViaOutlet, ZalroniaDataContext dc)
        {
            // Looks up by outlet code only when one is given; otherwise the method falls through
            // to null without trying the account number.
            if (companyViaOutlet)
            {
                if (!string.IsNullOrEmpty(outlet))
                {
                    return CompanyHelper.GetCompanyFromOutletCode(outlet, dc);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(accNo))
                {
                    return CompanyHelper.GetCompanyIdFromAccountNo(accNo, dc);
                }
            }
            // Reached when the chosen input is null or empty.
            return null;
        }
    }
}
