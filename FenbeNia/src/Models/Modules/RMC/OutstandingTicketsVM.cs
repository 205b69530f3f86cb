/*
 * Holds the rows for an outstanding-tickets list. OutstandingTicketsVM owns a list of RMCJob,
 * which the constructor creates empty. Each RMCJob carries plain stored values. It also works out
 * display strings on every read: date and time from the nullable DateTime, product, slump and
 * batch code from FirstItem, status text from StatusId, and currency text from the total and
 * payment amounts. Nothing is cached, so changing a source value changes what the matching getter
 * returns.
 */
using System;
using System.Collections.Generic;
using Zalronia.Core;
using LanbeZo;

namespace FenbeNia.Models.Modules.RMC
{
    public class OutstandingTicketsVM : BaseVM
    {

      public OutstandingTicketsVM()
        {
            Jobs = new List<RMCJob>();
        }
        public List<RMCJob> Jobs { get; set; }

        public class RMCJob
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public DateTime? DateTime { get; set; }
            /// <summary>
            /// Gives the short date in the current culture, or an empty string when DateTime is
            /// null. The anonymous object only carries the conditional's result, which is read
            /// straight back through its Date member.
            /// </summary>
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
            /// <summary>
            /// Works like Date but uses the short time format, e.g. 14:05 under a 24-hour culture.
            /// The anonymous member is named Date yet holds the time.
            /// </summary>
            public string Time
            {
                get
                {
                    return new
                    {
                        Date = this.DateTime.HasValue ? this.DateTime.Value.ToShortTimeString() : ""
                    }.Date;
                }
            }
            public string AccountCode { get; set; }
            public string DeliveryName { get; set; }
            public string DeliveryLine1 { get; set; }
            public string DeliveryPostcode { get; set; }
            public string OrderNo { get; set; }
            public long OrderId { get; set; }
            public string Outlet { get; set; }
            /// <summary>
            /// Empty when FirstItem or its Product code is null. Otherwise it returns
            /// ProductDescription, not Product, so a set code with no description gives null.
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
            public string AggregateType { get; set; }
            public string AggregateSize { get; set; }
            public string MixType { get; set; }
            public string MinCementContent { get; set; }
            public string WaterCemenetContent { get; set; }
            /// <summary>
            /// Empty when FirstItem or SlumpValue is null, otherwise the number as text, e.g. 75
            /// gives "75".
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
            /// Empty only when FirstItem is null; a FirstItem whose BatchCode is null passes that
            /// null through.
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
           public bool HasWarning { get; set; }
            public decimal? Total { get; set; }
            /// <summary>
            /// Currency in the current culture, e.g. 12.5 gives £12.50 under en-GB; a null Total
            /// formats to an empty string.
            /// </summary>
            public string TotalString { get { return String.Format("{0:C}", Total); } }
            public bool IsCashJobValue { get; set; }
            public string IsCashJob { get; set; }
            public string PaymentType { get; set; }
            /// <summary>
            /// When both amounts are set, the net is shown, e.g. 100 in and 20 refunded gives the
            /// currency form of 80. With no refunds value, the full TotalPaymentIn is shown. When
            /// TotalPaymentIn is null the result is empty, even if refunds are set.
            /// </summary>
            public string TotalPayment
            {
                get
                {
                    if (TotalPaymentIn.HasValue == true && TotalPaymentRefundsIn.HasValue == true)
                    {
                        return String.Format("{0:C}", TotalPaymentIn - TotalPaymentRefundsIn);
                    }
                    else
                    {
                        if (TotalPaymentIn.HasValue == true)
                        {
                            return String.Format("{0:C}", TotalPaymentIn);
                        }
                        else
                        {
                            return "";
                        }
                    }
                }
            }
            public decimal? TotalPaymentIn { get; set; }
            public decimal? TotalPaymentRefundsIn { get; set; }
            
            public string CustomerOrderNo { get; set; }
            public bool? ShowInQuery { get; set; }
            public RMCJobFirstItem FirstItem { get; set; }
            public class RMCJobFirstItem
            {
                public string Product { get; set; }
                public string ProductDescription { get; set; }
                public string BatchCode { get; set; }
                public int? SlumpValue { get; set; }
            }
        }
    }
}
