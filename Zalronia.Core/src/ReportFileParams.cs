namespace Zalronia.Core
{
    /// <summary>
    /// The company and outlet a ticket, order or payment belongs to, which pick its .rpt file and
    /// the report's @companyid.
    /// </summary>
    public class ReportFileParams
    {
        public int? CompanyId { get; set; }
        public string CompanyCode { get; set; }
        public string Outlet { get; set; }
    }
}
