// Stands for the Report Application Server COM interfaces of the SAP Crystal Reports runtime
// (CrystalDecisions.ReportAppServer.*, a Windows host, not served) that LanbeZo's
// CrystalReportHelper uses to repoint tables. The COM classes are created by class id, which only
// the installed runtime can serve.
using System.Collections;
using System.Collections.Generic;

namespace CrystalDecisions.ReportAppServer.DataDefModel
{
    public enum CrConnectionInfoKindEnum
    {
        crConnectionInfoKindCRQE = 5,
        crConnectionInfoKindSQL = 1,
        crConnectionInfoKindDiscovered = 2,
        crConnectionInfoKindEnterprise = 4,
        crConnectionInfoKindUnknown = 0
    }

    public interface PropertyBag
    {
        void Add(object key, object value);
        object this[object key] { get; set; }
    }

    public interface ConnectionInfo
    {
        PropertyBag Attributes { get; set; }
        CrConnectionInfoKindEnum Kind { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
    }

    public interface Table
    {
        string Name { get; set; }
        string QualifiedName { get; set; }
        string Alias { get; set; }
        ConnectionInfo ConnectionInfo { get; set; }
    }

    public interface Tables : IEnumerable
    {
        int Count { get; }
    }

    public interface Database
    {
        Tables Tables { get; }
    }
}

namespace CrystalDecisions.ReportAppServer.Controllers
{
    using CrystalDecisions.ReportAppServer.DataDefModel;

    public interface DatabaseController
    {
        Database Database { get; }
        void SetTableLocation(Table curTable, Table newTable);
    }

    public interface SubreportController
    {
        Database GetSubreportDatabase(string subreportName);
        void SetTableLocation(string subreportName, Table curTable, Table newTable);
    }
}

namespace CrystalDecisions.ReportAppServer.ClientDoc
{
    using CrystalDecisions.ReportAppServer.Controllers;

    public interface ISCDReportClientDocument
    {
        DatabaseController DatabaseController { get; }
        SubreportController SubreportController { get; }
    }
}
