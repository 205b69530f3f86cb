/*
 * Lists invoice frequencies across advance, arrears, scheduled and direct-debit variants, valued
 * zero to thirty-two by position.
 */
namespace Zalronia.Core.Invoice
{
    public enum FrequencyType
    {
        /// <summary>
        /// As the first member, this is the value that default(FrequencyType) gives.
        /// </summary>
        MonthlyAdvanceDD,
        MonthlyAdvance,
        QuarterlyAdvance,
        SixMonthAdvance,
        MonthlyArrearsDD,
        MonthlyArrears,
        QuarterlyArrears,
        TwelveMonthArrears,
        Daily,
        Weekly,
        Monthly,
        Individual,
        AnnualAdvance,
        Consolidated,
        ConsolidatedWeekly,
        ConsolidatedMonthly,
        SixMonthArrears,
        MonthlyScheduledAdvance,
        MonthlyScheduledArrears,
        QuarterlyScheduledAdvance,
        QuarterlyScheduledArrears,
        SixMonthScheduledAdvance,
        SixMonthScheduledArrears,
        AnnualScheduledAdvance,
        MonthlyScheduledAdvanceDD,
        MonthlyScheduledArrearsDD,
        QuarterlyScheduledAdvanceDD,
        QuarterlyScheduledArrearsDD,
        SixMonthScheduledAdvanceDD,
        SixMonthScheduledArrearsDD,
        AnnualScheduledAdvanceDD,
        QuarterlyAdvanceDD,
        /// <summary>
        /// Rebate is thirty-two; QuarterlyAdvanceDD sits just before it at thirty-one, away from
        /// the other DD members, so value ranges do not group the DD kinds.
        /// </summary>
        Rebate
    }
}
