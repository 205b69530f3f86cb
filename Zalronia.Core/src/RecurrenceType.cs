namespace Zalronia.Core
{
    /// <summary>
    /// How a recurrence repeats. The values are the SQL Server Agent freq_type codes of
    /// SQLSchedulerFrequencyType, as the scheduled job that runs the recurrence stores them.
    /// </summary>
    public enum RecurrenceType
    {
        DAILY = 4,
        WEEKLY = 8,
        MONTHLY = 16,
        MONTHLY_RELATIVE = 32
    }
}
