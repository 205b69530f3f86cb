/*
 * Derives a four-digit supervisor PIN from a date's day alone. It squares the whole days since the
 * Unix epoch and keeps the last four digits, left-padding with zeros: day 30 gives 900, returned
 * as "0900".
 */
namespace FenbeNia
{
    using System;

    public class SupervisorPINHelper
    {
        public static string GenerateSupervisorPIN(DateTime date)
        {
            DateTime UNIX = new DateTime(1970, 1, 1);

            Int32 diff = Convert.ToInt32((date.Date - UNIX).TotalDays);

            long sPin = diff * diff;

            string pinStr = sPin.ToString();

            if (pinStr.Length > 4)
            {
                return pinStr.Substring(pinStr.Length - 4, 4);
            }
            else
            {
                return pinStr.PadLeft(4, '0');
            }
        }
    }
}
