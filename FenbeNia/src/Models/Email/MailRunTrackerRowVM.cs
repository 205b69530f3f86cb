/*
 * A view-model row for one mail run, holding raw counts and dates plus read-only properties that
 * turn them into display text. OpenRate, Complete and FailedDirect work from the counts, and
 * StartDateTimeOut from the start time.
 */
using System;

namespace FenbeNia.Models.Email
{
    public class MailRunTrackerRowVM
    {
        public long Id { get; set; }
        public int? InvoiceId { get; set; }
        public DateTime? Created { get; set; }
        public string UserStarted { get; set; }
        public DateTime? StartDateTime { get; set; }
        public string OpenRate
        {
            get
            {
                // The helper is called only when OpenRateSent is positive, so it never receives a
                // zero OpenRateSent. Zero or negative shows "0%".
                if (this.OpenRateSent > 0)
                {
                    return MailRunTrackerHelper.CalculatePercentage(this.OpenRateSent, this.Opened);
                }
                else
                {
                    return "0%";
                }
            }
        }
        public string StartDateTimeOut
        {
            get
            {
                if (this.StartDateTime.HasValue)
                {
                    // DateTime.ToString with no format uses the current culture's default date and
                    // time pattern.
                    return "Starting: " + this.StartDateTime.Value.ToString();
                }
                else
                {
                    return "No start date time specified";
                }
            }
        }
        public string TemplateName { get; set; }
        public long ItemCount { get; set; }
        public long SentCount { get; set; }
        public long FailedCount { get; set; }
        public string FailedDirect
        {
            get
            {
                // A positive count becomes an HTML anchor to the mail queue page for this run's Id
                // with failed=true. Otherwise the bare number is shown.
                if (this.FailedCount > 0)
                {
                    return "<a href=\"/Finance/Invoicing/Email/MailQue.aspx?id=" + Id.ToString() + "&failed=true\">" + this.FailedCount.ToString() + "</a>";
                }
                else
                {
                    return this.FailedCount.ToString();
                }
            }
        }

        public string Complete
        {
            get
            {
                // A zero ItemCount returns an empty string, which also avoids dividing by zero.
                if (this.ItemCount > 0)
                {
                    var result = this.SentCount + this.FailedCount;

                    // Converting to decimal keeps the fraction that long division would drop. For
                    // example, ItemCount 3, SentCount 1 and FailedCount 1 give 2/3*100 = 66.666…,
                    // which rounds to "66.67%".
                    var percentage = (Convert.ToDecimal(result) / Convert.ToDecimal(this.ItemCount)) * 100;
                    // Math.Round on a decimal rounds midpoints to even by default, so 12.345
                    // becomes 12.34.
                    return Math.Round(percentage, 2).ToString() + "%";
                }
                else return "";
            }
        }
        public int OpenRateSent { get; set; }
        public int Opened { get; set; }
        public string Type { get; set; }
    }
}
