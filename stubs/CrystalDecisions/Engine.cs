// Stands for CrystalDecisions.CrystalReports.Engine of the SAP Crystal Reports runtime (a Windows
// host, not served). ReportDocument loads a report file by name and takes parameters and table
// logons; rendering a .rpt template needs the Crystal engine, which this machine does not have, so
// every export throws NotSupportedException (the callers' catch blocks report it). Reports use
// Crystal only where the setting "reportsusecrystallreports" chooses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        public ReportDocument()
        {
            ParameterFields = new ParameterFields();
            Database = new Database();
            Subreports = new Subreports();
            Name = "";
        }

        public string Name { get; set; }
        public string FileName { get; private set; }
        public ParameterFields ParameterFields { get; private set; }
        public Database Database { get; private set; }
        public Subreports Subreports { get; private set; }

        /// <summary>
        /// The Report Application Server document behind this report (used to repoint tables).
        /// </summary>
        public ISCDReportClientDocument ReportClientDocument
        {
            get { throw EngineMissing(); }
        }

        public void Load(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("Report file not found.", filename);
            }
            FileName = filename;
        }

        public void VerifyDatabase()
        {
            throw EngineMissing();
        }

        public Stream ExportToStream(ExportFormatType formatType)
        {
            throw EngineMissing();
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            throw EngineMissing();
        }

        public void Export(ExportOptions options)
        {
            throw EngineMissing();
        }

        public void Close()
        {
            FileName = null;
        }

        public void Dispose()
        {
            Close();
        }

        private Exception EngineMissing()
        {
            return new NotSupportedException(string.Format(
                "The Crystal Reports runtime is not installed: report '{0}' cannot be rendered.", FileName));
        }
    }

    public class Subreports : IEnumerable
    {
        private readonly List<ReportDocument> _reports = new List<ReportDocument>();

        public IEnumerator GetEnumerator()
        {
            return _reports.GetEnumerator();
        }
    }

    public class Database
    {
        public Database()
        {
            Tables = new Tables();
        }

        public Tables Tables { get; private set; }
    }

    public class Tables : IEnumerable
    {
        private readonly List<Table> _tables = new List<Table>();

        public IEnumerator GetEnumerator()
        {
            return _tables.GetEnumerator();
        }
    }

    public class Table
    {
        public Table()
        {
            LogOnInfo = new TableLogOnInfo();
        }

        public string Name { get; set; }
        public TableLogOnInfo LogOnInfo { get; private set; }

        public void ApplyLogOnInfo(TableLogOnInfo logOnInfo)
        {
            LogOnInfo = logOnInfo;
        }
    }
}
