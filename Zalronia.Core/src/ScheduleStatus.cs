/*
 * Schedule states from None (0) to BOOKED (6), including the conflict states.
 */
namespace Zalronia.Core
{
    public enum ScheduleStatus
    {
        None = 0,
        ScheduledMovement = 1,
        DriverEventConflict = 2,
        Holiday = 3,
        HolidayConflict = 4,
        Serviced = 5,
        BOOKED = 6
    }
}
