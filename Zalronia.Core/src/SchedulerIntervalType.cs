namespace Zalronia.Core
{
    /// <summary>
    /// The period a scheduled report covers, counted back from the day it runs. Stored as a
    /// number, so never renumber; 0 is unset.
    /// </summary>
    public enum SchedulerIntervalType
    {
        TODAY = 1,
        YESTERDAY = 2,
        PREVIOUS_WEEK = 3,
        PREVIOUS_2_WEEKS = 4,
        PREVIOUS_30_DAYS = 5,
        CUSTOM = 6,
        NO_INTERVAL = 7,
        PREVIOUS_MONTH = 8,
        PREVIOUS_CALENDAR_MONTH = 9
    }
}
