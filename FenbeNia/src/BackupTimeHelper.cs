/*
 * Decides whether a time falls inside a backup window read from the "systembacktimerange" setting,
 * a comma-separated list of "low-high" hour ranges.
 */
using Zalronia.DataBase;
using System;

namespace FenbeNia
{
    public class BackupTimeHelper
    {
        public static bool IsWithinBackupTime(DateTime timeToCheck, ZalroniaDataContext dc)
        {
            var range = SettingsHelper.LoadSetting("systembacktimerange", dc);

            if (string.IsNullOrEmpty(range))
                return false;

            var times = range.Split(',');

            foreach (var m in times)
            {
                var t = m.Split('-');
                if (t.Length == 2)
                {
                    var low = Convert.ToInt32(t[0]);
                    var high = Convert.ToInt32(t[1]);

                    var r = timeToCheck.Hour;

                    // Only the hour is compared and the upper bound is exclusive: with
                    // "1-3,22-24", 02:59 matches but 03:00 does not.
                    if (r >= low && r < high)
                        return true;
                }
                else
                {
                    // An entry without exactly one dash ends the check with false, even if a later
                    // entry would match.
                    return false;
                }
            }

            return false;
        }
    }
}
