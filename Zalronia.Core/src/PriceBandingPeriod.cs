/*
 * Banding periods with Description text; Monthly is 0, the value an unset field holds, and
 * FixedJob is 3.
 */
namespace Zalronia.Core
{
    public enum PriceBandingPeriod
    {
        [System.ComponentModel.Description("Monthly")]      Monthly = 0,
        [System.ComponentModel.Description("Annually")]     Annually = 1,
        [System.ComponentModel.Description("Cumulative Job")] CumulativeJob=2,
        [System.ComponentModel.Description("Fixed Job")] FixedJob=3,
    }
}
