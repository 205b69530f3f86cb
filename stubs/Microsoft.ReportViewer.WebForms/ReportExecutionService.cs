// Stands for the SQL Server Reporting Services (SSRS) execution client that ships inside
// Microsoft.ReportViewer.WebForms (Microsoft.Reporting.WebForms.Internal.Soap.
// ReportingServices2005.Execution; not served). It is the SOAP proxy of the report server's
// ReportExecution2005.asmx, holding the three calls ReportingServicesHelper makes: LoadReport,
// SetExecutionParameters and Render. The report server itself is a host reached at the URL that
// the settings give.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Microsoft.Reporting.WebForms.Internal.Soap.ReportingServices2005.Execution
{
    [WebServiceBinding(Name = "ReportExecutionServiceSoap", Namespace = ReportExecutionService.Ns)]
    public class ReportExecutionService : SoapHttpClientProtocol
    {
        internal const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";

        public ExecutionHeader ExecutionHeaderValue { get; set; }

        [SoapHeader("ExecutionHeaderValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod(Ns + "/LoadReport", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("executionInfo")]
        public ExecutionInfo LoadReport(string Report, string HistoryID)
        {
            object[] results = Invoke("LoadReport", new object[] { Report, HistoryID });
            return (ExecutionInfo)results[0];
        }

        [SoapHeader("ExecutionHeaderValue")]
        [SoapDocumentMethod(Ns + "/SetExecutionParameters", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("executionInfo")]
        public ExecutionInfo SetExecutionParameters(ParameterValue[] Parameters, string ParameterLanguage)
        {
            object[] results = Invoke("SetExecutionParameters", new object[] { Parameters, ParameterLanguage });
            return (ExecutionInfo)results[0];
        }

        [SoapHeader("ExecutionHeaderValue")]
        [SoapDocumentMethod(Ns + "/Render", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Result", DataType = "base64Binary")]
        public byte[] Render(string Format, string DeviceInfo, out string Extension, out string MimeType, out string Encoding, out Warning[] Warnings, out string[] StreamIds)
        {
            object[] results = Invoke("Render", new object[] { Format, DeviceInfo });
            Extension = (string)results[1];
            MimeType = (string)results[2];
            Encoding = (string)results[3];
            Warnings = (Warning[])results[4];
            StreamIds = (string[])results[5];
            return (byte[])results[0];
        }
    }

    [XmlType(Namespace = ReportExecutionService.Ns)]
    [XmlRoot(Namespace = ReportExecutionService.Ns, IsNullable = false)]
    public class ExecutionHeader : SoapHeader
    {
        public string ExecutionID { get; set; }
    }

    /// <summary>
    /// Holds only part of the members of the real ExecutionInfo, which also has others such as
    /// HasDocumentMap and DataSourcePrompts. The XmlSerializer skips response elements that have no
    /// member here, so those values are lost.
    /// </summary>
    [XmlType(Namespace = ReportExecutionService.Ns)]
    public class ExecutionInfo
    {
        public bool HasSnapshot { get; set; }
        public bool NeedsProcessing { get; set; }
        public bool AllowQueryExecution { get; set; }
        public bool CredentialsRequired { get; set; }
        public bool ParametersRequired { get; set; }
        public System.DateTime ExpirationDateTime { get; set; }
        public System.DateTime ExecutionDateTime { get; set; }
        public int NumPages { get; set; }
        public ReportParameter[] Parameters { get; set; }
        public string ExecutionID { get; set; }
        public string ReportPath { get; set; }
    }

    /// <summary>
    /// Likewise holds only part of the real ReportParameter, which also carries Type, State and
    /// ValidValues, among others.
    /// </summary>
    [XmlType(Namespace = ReportExecutionService.Ns)]
    public class ReportParameter
    {
        public string Name { get; set; }
        public bool Nullable { get; set; }
        public bool AllowBlank { get; set; }
        public bool MultiValue { get; set; }
        public string Prompt { get; set; }
        [XmlArrayItem("Value")]
        public string[] DefaultValues { get; set; }
    }

    [XmlType(Namespace = ReportExecutionService.Ns)]
    public class ParameterValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Label { get; set; }
    }

    [XmlType(Namespace = ReportExecutionService.Ns)]
    public class Warning
    {
        public string Code { get; set; }
        public string Severity { get; set; }
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string Message { get; set; }
    }
}
