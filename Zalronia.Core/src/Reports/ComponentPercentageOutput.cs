/*
 * Choices for showing component percentages in reports, each carrying a display title and a
 * description through attributes.
 */
namespace Zalronia.Core.Reports
{
    public enum ComponentPercentageOutput
    {
        [TitleStringValue("Value Of")]
        [DescriptionStringValue("Component percentage will be the Component Value Of")]
        ValueOf,
        [TitleStringValue("Weight Percentage")]
        [DescriptionStringValue("Component percentage will be calculated from the net weight of the transaction item")]
        WeightPercentage,
        /// <summary>
        /// Off is value 2, so a default value of 0 selects ValueOf, not Off.
        /// </summary>
        [TitleStringValue("Off")]
        [DescriptionStringValue("Component percentage will not be shown")]
        Off
    }
}
