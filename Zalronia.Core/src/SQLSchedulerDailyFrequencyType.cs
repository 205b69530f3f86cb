/*
 * Daily frequency units as powers of two: Once 1, Seconds 2, Minutes 4 and Hours 8.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core
{
    public enum SQLSchedulerDailyFrequencyType
    {
        Once = 1,

        Seconds = 2,

        Minutes = 4,

        Hours = 8,
    }
}
