/*
 * Resolves the file path of a Crystal report template for a report type, trying the most specific
 * company, outlet and affix variant first and falling back step by step to more general files.
 */
using System.IO;
using System.Linq;
using System.Web;
using FenbeNia;
using Zalronia.Core;
using Zalronia.DataBase;

namespace Zalronia.Reporting
{
    public class ReportFileHelper
    {
        /// <summary>
        /// The name is built as base, then affix, outlet and company, each after a hyphen:
        /// SkipTicket with outlet O2 and company C1 tries SkipTicket-O2-C1.rpt, then
        /// SkipTicket-O2.rpt, then SkipTicket-C1.rpt, and finally SkipTicket.rpt.
        /// </summary>
        public static string GetReportRPT(ReportType type, string company, string outlet, ZalroniaDataContext dc, string customFilename = "", string customAffix = "")
        {
            var rptSuffix = ".rpt";
            var fullRptSuffix = rptSuffix;
            if (!string.IsNullOrEmpty(company))
            {
                fullRptSuffix = "-" + company + rptSuffix;
            }
            if (!string.IsNullOrEmpty(outlet))
            {
                fullRptSuffix = "-" + outlet + fullRptSuffix;
            }
            if (!string.IsNullOrWhiteSpace(customAffix))
            {
                fullRptSuffix = "-" + customAffix + fullRptSuffix;
            }

            var path = "";
            var rptFile = type.ToString();
            if (!string.IsNullOrWhiteSpace(customFilename))
            {
                rptFile = customFilename;
            }

            // In a web request the template folder is mapped from the site root; otherwise it
            // comes from a stored setting, and an empty setting leaves a bare file name that
            // File.Exists resolves against the process's current directory.
            if (HttpContext.Current != null)
            {
                path = HttpContext.Current.Server.MapPath("\\Reporting\\StaticRPTs\\" + rptFile);
            }
            else
            {
                var weightAppDir = SettingsHelper.LoadSetting("extappservicedstaticreportpath", dc);
                if (!string.IsNullOrEmpty(weightAppDir))
                {
                    // Appends a separator so the file name does not run into the folder name.
                    if (weightAppDir.Last() != '\\') weightAppDir += "\\";
                }
                else
                    weightAppDir = "";
                path = weightAppDir + rptFile;
            }
            if (File.Exists(path + fullRptSuffix))
            {
                return path + fullRptSuffix;
            }
            else
            {
                if (!string.IsNullOrEmpty(outlet))
                {
                    if (File.Exists(path + "-" + outlet + rptSuffix))
                    {
                        return path + "-" + outlet + rptSuffix;
                    }
                }
                if (!string.IsNullOrEmpty(company))
                {
                    if (File.Exists(path + "-" + company + rptSuffix))
                    {
                        return path + "-" + company + rptSuffix;
                    }
                }

                //use the non Landscape report as fallback for landscape reports
                if (type == ReportType.LanescapeSkipTicket)
                {
                    // Landscape types try their own base file, then recurse with the matching
                    // portrait type, which does not recurse again; that call drops customFilename
                    // and customAffix, so it searches under the portrait type's own name.
                    if (File.Exists(path + rptSuffix))
                    {
                        return path + rptSuffix;
                    }
                    else
                    {
                        return GetReportRPT(ReportType.SkipTicket, company, outlet, dc);
                    }
                }

                //use the non Landscape report as fallback for landscape reports
                if (type == ReportType.LanescapeScheduleTicket)
                {
                    if (File.Exists(path + rptSuffix))
                    {
                        return path + rptSuffix;
                    }
                    else
                    {
                        return GetReportRPT(ReportType.ScheduleTicket, company, outlet, dc);
                    }
                }

                //use the non Landscape report as fallback for landscape reports
                if (type == ReportType.LanescapeWeighBridgeTicket)
                {
                    if (File.Exists(path + rptSuffix))
                    {
                        return path + rptSuffix;
                    }
                    else
                    {
                        return GetReportRPT(ReportType.WeighBridgeTicket, company, outlet, dc);
                    }
                }

                // Final fallback, equal to path plus rptSuffix; it is returned even when no such
                // file exists, so the caller may get a path that is missing.
                return path + ".rpt";
            }
        }
    }
}
