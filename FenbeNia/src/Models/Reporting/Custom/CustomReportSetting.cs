/*
 * Describes one custom report by id, name, description, group and file name, with its parameters
 * and their default values.
 */
using System.Collections.Generic;

namespace FenbeNia.Models.Reporting.Custom
{
    public class CustomReportSetting
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ReportGroup { get; set; }

        public string Filename { get; set; }

        public List<CustomReportParameter> Parameters { get; set; }
    }
}
