/*
 * Kinds of bin schedule change, valued 0 to 2 by position.
 */
namespace Zalronia.Core.Modules.Trade
{
    public enum BinScheduleChangeType
    {
        Added,
        Removed,
        UnassignedFromSchedule
    }
}
