/*
 * Lists export formats, each tagged with a title and a description attribute; values follow
 * declaration order, from A at zero to S at five.
 */
namespace Zalronia.Core.Enums.Reports
{
    public enum AdvancedWasteReportFormat
    {
        [TitleStringValue("Standard Export")]
        [DescriptionStringValue("Contains summary and transaction data")]
        A,
        [TitleStringValue("Standard Export with Components")]
        [DescriptionStringValue("Contains summary and transaction data with component breakdown")]
        B,
        [TitleStringValue("Standard Export with Comps One Line")]
        [DescriptionStringValue("Contains summary and transaction data with component breakdown in one row")]
        C,
        [TitleStringValue("Transaction Data Export")]
        [DescriptionStringValue("Contains transaction and component data only")]
        D,
        /// <summary>
        /// Its title is the bare letter, and its description refers back to format A.
        /// </summary>
        [TitleStringValue("E")]
        [DescriptionStringValue("Same as option a but includes customer order no")]
        E,
        /// <summary>
        /// S is five, not a value taken from its letter, because members are numbered by position
        /// only.
        /// </summary>
        [TitleStringValue("BRE SmartWaste Export")]
        [DescriptionStringValue("Export of transaction data for import into BRE SmartWaste")]
        S
    }
}
