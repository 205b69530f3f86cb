/*
 * Frequency units run from UNKNOWN (0) to Manual (5); the readable names below alias KG, QTY, DAYS
 * and MONTHS.
 */
namespace Zalronia.Core
{
    public enum HazFrequencyType
    {
        UNKNOWN = 0,
        KG = 1,
        QTY = 2,
        DAYS = 3,
        MONTHS = 4,
        Manual = 5,

        KiloGrams = KG,
        NewLift = QTY,
        Daily = DAYS,
        Monthly = MONTHS
    }
}
