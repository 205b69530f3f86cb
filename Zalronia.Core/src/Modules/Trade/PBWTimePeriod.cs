/*
 * Three periods, each with an alias; Daily shares Day's value, so the two compare equal.
 */
namespace Zalronia.Core.Modules.Trade
{
    public enum PBWTimePeriod
    {
        Day,
        Week,
        Month,

        Daily = Day,
        Weekly = Week,
        Monthly = Month
    }
}
