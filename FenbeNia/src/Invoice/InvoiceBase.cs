/*
 * Translates invoice frequency types between enum values, the integers that carry them and display
 * labels, and sorts those values into groups. The two GetInvoiceFrequencyType overloads are near
 * inverses: a label made from an integer maps back to the same integer. The exceptions are the
 * Consolidated, Consolidated Weekly, Consolidated Monthly and Rebate labels, which the string
 * overload does not list and so turns into Monthly. IsFullPeriod checks whether a date range spans
 * exactly one billing period for a frequency. The Is... predicates group frequencies into
 * contract, scheduled and direct debit sets. The class holds no state, and every method is static.
 */
namespace FenbeNia.Invoice
{
    #region Using directives
    using System;
    #endregion

    /// <summary>
    /// Handles the invoice making procedures
    /// </summary>
    public class InvoiceBase
    {
        /// <summary>
        /// Gets the invoice frequency type.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public static string GetInvoiceFrequencyType(int id)
        {
            // Each case casts an enum member to int so the switch can compare it with the raw
            // identifier. C# requires distinct case constants, so this compiles only if the listed
            // members all have distinct values. Any identifier not listed, including negative or
            // out-of-range numbers, drops out of the switch.
            switch (id)
            {
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyAdvanceDD:
                    return "Monthly Advance DD";
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyAdvance:
                    return "Monthly Advance";
                case (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvance:
                    return "Quarterly Advance";
                case (int)Zalronia.Core.Invoice.FrequencyType.SixMonthAdvance:
                    return "6 Month Advance";
                case (int)Zalronia.Core.Invoice.FrequencyType.SixMonthArrears:
                    return "6 Month Arrears";
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyArrearsDD:
                    return "Monthly Arrears DD";
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyArrears:
                    return "Monthly Arrears";
                case (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyArrears:
                    return "Quarterly Arrears";
                case (int)Zalronia.Core.Invoice.FrequencyType.TwelveMonthArrears:
                    return "12 Month Arrears";
                case (int)Zalronia.Core.Invoice.FrequencyType.Daily:
                    return "Daily";
                case (int)Zalronia.Core.Invoice.FrequencyType.Weekly:
                    return "Weekly";
                case (int)Zalronia.Core.Invoice.FrequencyType.Monthly:
                    return "Monthly";
                case (int)Zalronia.Core.Invoice.FrequencyType.Individual:
                    return "Individual";
                case (int)Zalronia.Core.Invoice.FrequencyType.AnnualAdvance:
                    return "Annual Advance";
                case (int)Zalronia.Core.Invoice.FrequencyType.Consolidated:
                    return "Consolidated";
                case (int)Zalronia.Core.Invoice.FrequencyType.ConsolidatedWeekly:
                    return "Consolidated Weekly";
                case (int)Zalronia.Core.Invoice.FrequencyType.ConsolidatedMonthly:
                    return "Consolidated Monthly";
                // Scheduled labels spell out "Six Month", while the non-scheduled ones use "6
                // Month". The string overload below expects each spelling exactly as written here,
                // so a label edited in one method must be edited in the other.
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvance:
                    return "Monthly Scheduled Advance";
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrears:
                    return "Monthly Scheduled Arrears";
				case (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvance:
					return "Quarterly Scheduled Advance";
				case (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrears:
					return "Quarterly Scheduled Arrears";
				case (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvance:
					return "Six Month Scheduled Advance";
				case (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrears:
					return "Six Month Scheduled Arrears";
				case (int)Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvance:
					return "Annual Scheduled Advance";
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvanceDD:
                    return "Monthly Scheduled Advance DD";
                case (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrearsDD:
                    return "Monthly Scheduled Arrears DD";
				case (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvanceDD:
					return "Quarterly Scheduled Advance DD";
				case (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrearsDD:
					return "Quarterly Scheduled Arrears DD";
				case (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvanceDD:
					return "Six Month Scheduled Advance DD";
				case (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrearsDD:
					return "Six Month Scheduled Arrears DD";
				case (int)Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvanceDD:
					return "Annual Scheduled Advance DD";
                case (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvanceDD:
                    return "Quarterly Advance DD";
                // Rebate, like the three Consolidated types above it, has a label here but no
                // matching case in the string overload. A round trip through both methods
                // therefore yields Monthly rather than Rebate.
                case (int)Zalronia.Core.Invoice.FrequencyType.Rebate:
                    return "Rebate";
            }

            // An unknown identifier gets an empty label instead of an exception, and passing that
            // empty label to the string overload returns Monthly.
            return string.Empty;
        }

        /// <summary>
        /// Gets the invoice frequency type.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public static int GetInvoiceFrequencyType(string id)
        {
            // Matching is exact and case-sensitive with no trimming, so " Monthly" or "monthly"
            // miss every case. A null id matches no case and also reaches the Monthly default
            // below.
            switch (id)
            {
                case "Monthly Advance DD":
                    return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyAdvanceDD;
                case "Monthly Advance":
                    return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyAdvance;
                case "Quarterly Advance":
                    return (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvance;
                // Two spellings map to SixMonthAdvance: the label this class produces and the
                // shorter "6 Months" alias, which the int overload never emits.
                case "6 Months":
                case "6 Month Advance":
                    return (int)Zalronia.Core.Invoice.FrequencyType.SixMonthAdvance;
                case "6 Month Arrears":
                    return (int)Zalronia.Core.Invoice.FrequencyType.SixMonthArrears;
                case "Monthly Arrears DD":
                    return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyArrearsDD;
                case "Monthly Arrears":
                    return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyArrears;
                case "Quarterly Arrears":
                    return (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyArrears;
                case "12 Month Arrears":
                    return (int)Zalronia.Core.Invoice.FrequencyType.TwelveMonthArrears;
                case "Daily":
                    return (int)Zalronia.Core.Invoice.FrequencyType.Daily;
                case "Weekly":
                    return (int)Zalronia.Core.Invoice.FrequencyType.Weekly;
                // "Arrears" on its own is an alias for Monthly, not for MonthlyArrears, so it
                // returns the same value as "Monthly".
                case "Arrears":
                case "Monthly":
                    return (int)Zalronia.Core.Invoice.FrequencyType.Monthly;
                case "Individual":
                    return (int)Zalronia.Core.Invoice.FrequencyType.Individual;
                // "12 Months" is an alias for AnnualAdvance. TwelveMonthArrears is reached only
                // through its own "12 Month Arrears" label.
                case "12 Months":
                case "Annual Advance":
                    return (int)Zalronia.Core.Invoice.FrequencyType.AnnualAdvance;
				// From here to the end of the switch, each case is the exact label the int
				// overload emits for the same member, so these types survive a round trip
				// unchanged.
				case "Monthly Scheduled Advance":
					return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvance;
				case "Monthly Scheduled Arrears":
					return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrears;
				case "Quarterly Scheduled Advance":
					return (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvance;
				case "Quarterly Scheduled Arrears":
					return (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrears;
				case "Six Month Scheduled Advance":
					return (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvance;
				case "Six Month Scheduled Arrears":
					return (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrears;
				case "Annual Scheduled Advance":
					return (int)Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvance;
				case "Monthly Scheduled Advance DD":
					return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvanceDD;
				case "Monthly Scheduled Arrears DD":
					return (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrearsDD;
				case "Quarterly Scheduled Advance DD":
					return (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvanceDD;
				case "Quarterly Scheduled Arrears DD":
					return (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrearsDD;
				case "Six Month Scheduled Advance DD":
					return (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvanceDD;
				case "Six Month Scheduled Arrears DD":
					return (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrearsDD;
				case "Annual Scheduled Advance DD":
					return (int)Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvanceDD;
				case "Quarterly Advance DD":
                    return (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvanceDD;
            }

            // Any text not listed becomes Monthly, including the empty string from the int
            // overload and the Consolidated and Rebate labels. Callers therefore cannot tell an
            // unrecognised label from a real Monthly one by the return value.
            return (int)Zalronia.Core.Invoice.FrequencyType.Monthly;
        }

        /// <summary>
        /// Determines whether [is full period] [the specified from].
        /// </summary>
        /// <param name="from">The from.</param>
        /// <param name="to">To.</param>
        /// <param name="days">The days.</param>
        /// <param name="frequncyRun">The frequncy run.</param>
        /// <returns>
        ///   <c>true</c> if [is full period] [the specified from]; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsFullPeriod(DateTime from, DateTime to, int days, Zalronia.Core.Invoice.FrequencyType frequncyRun)
        {
            // Strips the time of day from to by formatting it as a short date and parsing it back,
            // both under the current culture. from keeps its time of day, so a match below needs
            // from to be at midnight as well.
            to = Convert.ToDateTime(to.ToShortDateString());
            // Each period group checks whether to is the day before from moved forward by the
            // period length, so that the inclusive range covers exactly one period.
            switch (frequncyRun)
            {
                case Zalronia.Core.Invoice.FrequencyType.MonthlyAdvance:
                case Zalronia.Core.Invoice.FrequencyType.MonthlyAdvanceDD:
                case Zalronia.Core.Invoice.FrequencyType.MonthlyArrears:
                case Zalronia.Core.Invoice.FrequencyType.MonthlyArrearsDD:
                case Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvance:
                case Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrears:
                case Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvanceDD:
                case Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrearsDD:
                    // From the 15th of a month, AddMonths(1) lands on the 15th of the next month
                    // and AddDays(-1) gives the 14th, so only a to on that 14th counts. From the
                    // 31st, when the next month has 30 days, AddMonths clamps to the 30th and the
                    // expected end becomes the 29th.
                    return from.AddMonths(1).AddDays(-1) == to;
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvance:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyArrears:
				case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvance:
				case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvanceDD:
				case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrears:
				case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrearsDD:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvanceDD:
                    // Quarterly types use a three-month span, whether advance or arrears,
                    // scheduled or not, with or without DD. From the 1st of a month, the expected
                    // to is the last day of the second month after it.
                    return from.AddMonths(3).AddDays(-1) == to;
                case Zalronia.Core.Invoice.FrequencyType.SixMonthAdvance:
                case Zalronia.Core.Invoice.FrequencyType.SixMonthArrears:
                case Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvance:
				case Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrears:
				case Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvanceDD:
					case Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrearsDD:
					// Six-month types use a six-month span, measured the same way.
					return from.AddMonths(6).AddDays(-1) == to;
                // TwelveMonthArrears uses the same twelve-month comparison as the annual types
                // further down, even though it sits in a separate group.
                case Zalronia.Core.Invoice.FrequencyType.TwelveMonthArrears:
                    return from.AddMonths(12).AddDays(-1) == to;
                // Daily, Weekly, Monthly and Individual never count as a full period, whatever the
                // dates.
                case Zalronia.Core.Invoice.FrequencyType.Daily:
                    return false;
                case Zalronia.Core.Invoice.FrequencyType.Weekly:
                    return false;
                case Zalronia.Core.Invoice.FrequencyType.Monthly:
                    return false;
                case Zalronia.Core.Invoice.FrequencyType.Individual:
                    return false;
				// The annual group covers AnnualAdvance and both AnnualScheduledAdvance variants.
				// No annual arrears member besides TwelveMonthArrears appears in this switch.
				case Zalronia.Core.Invoice.FrequencyType.AnnualAdvance:
				case Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvance:
				case Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvanceDD:
                    return from.AddMonths(12).AddDays(-1) == to;
                // The default catches every type not listed, including the three Consolidated
                // types and Rebate, so they never count as a full period either.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether [is contract invoice] [the specified invoice frequency identifier].
        /// </summary>
        /// <param name="invoiceFrequencyId">The invoice frequency identifier.</param>
        /// <returns>
        ///   <c>true</c> if [is contract invoice] [the specified invoice frequency identifier]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsContractInvoice(int? invoiceFrequencyId)
        {
            // The result depends on the numeric order of the FrequencyType members. Every value
            // below Daily counts, plus AnnualAdvance, SixMonthArrears and the inclusive run from
            // MonthlyScheduledAdvance to QuarterlyAdvanceDD, so inserting or renumbering enum
            // members changes which types qualify. A null argument makes every lifted comparison
            // false, so it returns false.
            if (invoiceFrequencyId < (int)Zalronia.Core.Invoice.FrequencyType.Daily
                || invoiceFrequencyId == (int)Zalronia.Core.Invoice.FrequencyType.AnnualAdvance
                || invoiceFrequencyId == (int)Zalronia.Core.Invoice.FrequencyType.SixMonthArrears
                || (invoiceFrequencyId >= (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvance
                    && invoiceFrequencyId <= (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvanceDD)
    			)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is scheduled type] [the specified frequency ID].
        /// </summary>
        /// <param name="identifier">The frequency ID.</param>
        /// <returns>
        ///   <c>true</c> if [is scheduled type] [the specified frequency ID]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsScheduledType(int identifier)
        {
			// Lists all fourteen types whose label from GetInvoiceFrequencyType(int) contains
			// "Scheduled": advance and arrears, with and without DD. No range is used, so a new
			// scheduled type must be added here by name.
			if (identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvance
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrears
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvanceDD
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrearsDD
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvance
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvanceDD
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrears
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrearsDD
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvance
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvanceDD
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrears
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrearsDD
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvance
				|| identifier == (int)Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvanceDD
				)
			{
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is direct debit type] [the specified FrequencyType identifier].
        /// </summary>
        /// <param name="identifier">The FrequencyType identifier.</param>
        /// <returns>
        ///   <c>true</c> if [is direct debit type] [the specified FrequencyType identifier]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDirectDebitType(int identifier)
        {
            // Accepts exactly the ten types whose label from GetInvoiceFrequencyType(int) ends in
            // " DD". Unlike IsContractInvoice, it names each member, so renumbering the enum does
            // not change the result.
            if (identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyAdvanceDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyArrearsDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledAdvanceDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.MonthlyScheduledArrearsDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvanceDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrearsDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledAdvanceDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.SixMonthScheduledArrearsDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.AnnualScheduledAdvanceDD
                || identifier == (int)Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvanceDD)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
