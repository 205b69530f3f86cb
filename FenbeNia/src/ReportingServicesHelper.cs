/*
 * Runs SQL Server Reporting Services reports through the ReportExecution2005 SOAP service and
 * returns the rendered bytes. The small helpers build endpoint URLs and credentials from raw
 * setting values. RunSSRSReport reads the server URL, report folder, user and password with
 * SettingsHelper. It then loads the report, fills its parameters from the date range and caller
 * key/value pairs, and renders it. The calls must run in this order: set the execution header,
 * load the report, set parameters, render. That order lets the execution created by LoadReport
 * carry through the later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.Reporting.WebForms.Internal.Soap.ReportingServices2005.Execution;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class ReportingServicesHelper
    {

        /// <summary>
        /// A caller-supplied parameter. Value may hold a comma-separated list, which is sent as
        /// several values under the same report parameter name.
        /// </summary>
        public class JobParamater
        { 
            public string Key { get; set; }
            public string Value { get; set; } 
        }

        public static string GetReportServerUrl(string sQLReoportServerUrl)
        {
            string strSQlReportServer = sQLReoportServerUrl;
            if (string.IsNullOrEmpty(strSQlReportServer))
                strSQlReportServer = "http://localhost";
            return strSQlReportServer;
        }

        public static string GetReportServiceUrl(string sQLReoportServerUrl)
        {
            return GetReportServerUrl(sQLReoportServerUrl) + "/ReportService2005.asmx";
        }

        public static string GetReportExecutionServiceUrl(string sQLReoportServerUrl)
        {
            return GetReportServerUrl(sQLReoportServerUrl) + "/ReportExecution2005.asmx";
        }

        public static System.Net.NetworkCredential GetReportServiceCredentials(string user, string pass)
        {
            return new System.Net.NetworkCredential(user, pass);
        }

        /// <summary>
        /// Strips only one trailing slash, so "/Reports/" becomes "/Reports" but "/Reports//"
        /// becomes "/Reports/".
        /// </summary>
        public static string GetReportRoot(string path)
        {
            string strReportRoot = path;
            if (strReportRoot.EndsWith("/"))
                strReportRoot = strReportRoot.Remove(strReportRoot.Length - 1);
            return strReportRoot;
        }

        public static byte[] RunSSRSReport(string reportFilePath, string outputType, DateTime? fromDate, DateTime? toDate, List<JobParamater> jobParams, ZalroniaDataContext dc)
        {

            ReportExecutionService reportService = new ReportExecutionService();
            string sQlReportServerUrl = SettingsHelper.LoadSetting("reportsqlreportserviceurl", dc);
            string sQlReportServicePath = SettingsHelper.LoadSetting("reportsqlreportservicepath", dc);

            reportService.Url = GetReportExecutionServiceUrl(sQlReportServerUrl);
            reportService.Credentials = GetReportServiceCredentials(SettingsHelper.LoadSetting("reportsqlreportserviceuser", dc), SettingsHelper.LoadSetting("reportsqlreportservicepass", dc));

            if (reportService != null)
            {
                byte[] bRunReport = null;
                // For example, folder "/Reports/" and file "/Sales" give "/Reports/Sales".
                string strReportPath = GetReportRoot(sQlReportServicePath) + reportFilePath;

                string strEncoding, strMimeType, strExtension;
                string outputFormat = null;
                string deviceInfo = "<DeviceInfo><Toolbar>False</Toolbar></DeviceInfo>";
                Warning[] warnings = null;
                string[] streamIDs = null;

                // The header must be set before LoadReport so the proxy keeps the execution ID
                // returned and sends it with SetExecutionParameters and Render.
                reportService.ExecutionHeaderValue = new ExecutionHeader();

                ExecutionInfo info = reportService.LoadReport(strReportPath, outputFormat);

                // Parameters are set only when the report says it needs them. Otherwise the report
                // renders with its defaults.
                if (info.ParametersRequired)
                {
                    List<ParameterValue> list = new List<ParameterValue>();
                    foreach (ReportParameter rptParam in info.Parameters)
                    {
                        // Report parameter names are compared in lower case. Dates are sent as
                        // yyyy-MM-dd, and fromDate or toDate must be non-null when the report has
                        // a matching parameter, since .Value is read.
                        switch (rptParam.Name.ToLower())
                        {
                            case "from":
                            case "datefrom":
                            case "fromdate":
                                list.Add(new ParameterValue { Name = rptParam.Name, Value = fromDate.Value.ToString("yyyy-MM-dd") });
                                break;
                            case "to":
                            case "todate":
                            case "dateto":
                                list.Add(new ParameterValue { Name = rptParam.Name, Value = toDate.Value.ToString("yyyy-MM-dd") });
                                break;
                            case "outlet":
                            case "outletcode":
                            case "outlets":
                            case "vehicles":
                                // Takes the first job parameter under any of the four keys,
                                // compared case-sensitively. So a report parameter "outlets" may
                                // draw from a job parameter keyed "vehicles". "A1, B2" becomes two
                                // values, "A1" and "B2", and an empty value adds none.
                                JobParamater outlets = jobParams.FirstOrDefault(a => a.Key == "outlet" || a.Key == "outlets" || a.Key == "outletcode" || a.Key == "vehicles");
                                if (outlets != null && !string.IsNullOrEmpty(outlets.Value))
                                {
                                    string[] multipleValues = outlets.Value.Split(',');
                                    foreach (string strParm in multipleValues)
                                    {
                                        list.Add(new ParameterValue { Name = rptParam.Name, Value = strParm.Trim() });
                                    }
                                }
                                break;
                            default:
                                // Every job parameter whose key matches, ignoring case, adds its
                                // values, so duplicate keys add more values.
                                foreach (JobParamater jobParam in jobParams)
                                {
                                    if (jobParam.Key.ToLower() == rptParam.Name.ToLower())
                                    {
                                        string[] multipleValues = jobParam.Value.Split(',');
                                        foreach (string strParm in multipleValues)
                                        {
                                            list.Add(new ParameterValue { Name = rptParam.Name, Value = strParm.Trim() });
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    // Values are submitted under the en-us culture.
                    reportService.SetExecutionParameters(list.ToArray(), "en-us");

                }

                string executionId = reportService.ExecutionHeaderValue.ExecutionID;

                try
                {
                    // outputType is the render format name. The extension, encoding, MIME type,
                    // warnings and stream IDs are not used.
                    bRunReport = reportService.Render(outputType, deviceInfo, out strExtension, out strEncoding, out strMimeType, out warnings, out streamIDs);
                }
                catch (System.Web.Services.Protocols.SoapException ex)
                {
                    // The SOAP fault detail text is moved into Source of a plain Exception, so
                    // callers must read Source rather than Message for the server's reason.
                    string msg = ex.Detail.InnerText;
                    throw new Exception { Source = msg };
                }
                return bRunReport;
            }

            return null;
        }

    }
}
