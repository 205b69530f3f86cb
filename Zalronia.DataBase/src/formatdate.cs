using Zalronia.Core;
using System;

namespace Zalronia.DataBase
{
    public static class FormatDate
    {
        // Changes format of date.
        // dateTime is the datetime to convert
        // format is output format, use DD, MM and YYYY for the date part, and hh and mm for the time part
        // if input is null DBNULL will be used instead
        public static object ToDB(DateTime? dateTime, string format = "DD/MM/YYYY hh:mm")
        {
            // Null becomes DBNull.Value here, whereas ToDisplay returns an empty string.
            if (dateTime == null)
                return DBNull.Value;
            else return ToDB(dateTime.Value, format);
        }
        // Changes format of date.
        // dateTime is the datetime to convert
        // format is output format, use DD, MM and YYYY for the date part, and hh and mm for the time part
        // if input is null an empty string is used
        public static string ToDisplay(DateTime? dateTime, string format = "DD/MM/YYYY hh:mm")
        {
            if (dateTime == null)
                return "";
            else return ToDB(dateTime.Value, format).ToString();
        }
        // Changes format of date.
        // dateTime is the datetime to convert
        // format is output format, use DD, MM and YYYY for the date part, and hh and mm for the time part
        public static object ToDB(DateTime dateTime, string format = "DD/MM/YYYY hh:mm")
        {
            // Replacements are case-sensitive, so MM is the month and mm the minute. Each value is
            // digits only, so no replacement can create a token for a later one. Example: 3 March
            // 2024 14:05 with the default format gives "03/03/2024 14:05".
            var ret = format.Replace("DD", dateTime.Day.ToString("0#"));
            ret = ret.Replace("MM", dateTime.Month.ToString("0#"));
            // "####" writes no leading zeros, so year 5 gives "5", not "0005", while "0#" pads to
            // two digits.
            ret = ret.Replace("YYYY", dateTime.Year.ToString("####"));
            // Hour is 24-hour, 0 to 23.
            ret = ret.Replace("hh", dateTime.Hour.ToString("0#"));
            ret = ret.Replace("mm", dateTime.Minute.ToString("0#"));

            return ret;
        }
        // Changes format of date.
        // dateTime is the datetime to convert
        // format is output format, use DD, MM and YYYY for the date part, and hh and mm for the time part
        public static string ToDisplay(DateTime dateTime, string format = "DD/MM/YYYY hh:mm")
        {
            return ToDB(dateTime, format).ToString();
        }
    }
}
