/*
 * Holds a skip job's details: job type, date, time slot text, notes, customer order number,
 * payment method and net, VAT and total amounts.
 */
using System;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;

namespace FenbeNia.Models.External.ThirdPartyPortal
{
    public class SkipJob
    {
        public JobType JobType { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Maps Time to a number regardless of case. "am" gives 0, "pm" gives 1, any other
        /// non-blank text gives 2, and a null or blank Time gives 0, the same as am.
        /// </summary>
        public int TimeType 
        { 
            get 
            {
                if (!string.IsNullOrWhiteSpace(Time)) 
                { 
                    switch(Time.ToLower())
                    {
                        case "am": return 0;
                        case "pm": return 1;
                        default: return 2;
                    }  
                }
                return 0;
            } 
        }
        public string Time { get; set; }
        public string Notes { get; set; }
        public string ShortNotes { get; set; }
        public string CustomerOrderNo { get; set; }
        public PaymentMethodType PaymentMethod { get; set; }
        public decimal PaymentNet { get; set; }
        public decimal PaymentVAT { get; set; }
        public decimal PaymentTotal { get; set; }
    }
}
