/*
 * Price run schedule states, from NotScheduled (0) through CheckQueued (5).
 */
namespace Zalronia.Core
{
    public enum PriceRunScheduleStatusType
    {
        NotScheduled = 0,
        Scheduled = 1,
        InProgress = 2,
        Completed = 3,
        Failed = 4,
        CheckQueued = 5,
    }
}
