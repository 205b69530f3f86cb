/*
 * Charge periods; the Order arguments follow listing order, while Quarterly stores 4 and Year
 * stores 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core
{
    public enum PeriodicChargeType
    {
        [Order(0)]
        Day = 0,

        [Order(1)]
        Week = 1,

        [Order(2)]
        Month = 2,

        [Order(3)]
        Quarterly = 4,

        [Order(4)]
        Year = 3
    }
}
