/*
 * Records one email open event: browser details, the user agent string, a mobile flag and a
 * creation time.
 */
using System;

namespace LanbeZo
{
    public class EmailOpenRate
    {
        public EmailOpenRate()
        {
        }
        
        public long EmailOpenRateId { get; set; }
        /// <summary>
        /// InvoiceId is a string here, whereas the invoice classes use long ids.
        /// </summary>
        public string InvoiceId { get; set; }
        public string Browser { get; set; }
        public string Version { get; set; }
        public string UserAgent { get; set; }
        public bool IsMobile { get; set; }
        public DateTime Created { get; set; }
    }
}
