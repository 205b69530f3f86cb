/*
 * Pairs a custom report parameter's name with its default value.
 */
namespace FenbeNia.Models.Reporting.Custom
{
    public class CustomReportParameter
    {
        public string Name { get; set; }

        public string DefaultValue { get; set; }
    }
}
