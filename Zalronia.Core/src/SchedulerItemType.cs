namespace Zalronia.Core
{
    /// <summary>
    /// What a recurrence schedules: a report (by generator template or report name) or an
    /// order's repeat jobs. Stored as Recurrence.ScheduleItemTypeId, so never renumber.
    /// </summary>
    public enum SchedulerItemType
    {
        Report = 1,
        Order = 2
    }
}
