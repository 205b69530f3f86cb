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
            DataDefinition = new DataDefinition();
            FormatEngine = new FormatEngine(this);
            Name = "";
        }

        public string Name { get; set; }
        public string FileName { get; private set; }
        public ParameterFields ParameterFields { get; private set; }
        public Database Database { get; private set; }
        public Subreports Subreports { get; private set; }
        public DataDefinition DataDefinition { get; private set; }
        public FormatEngine FormatEngine { get; private set; }

        /// <summary>
        /// The data the report is filled from instead of its own database query (a DataSet).
        /// </summary>
        public object DataSource { get; private set; }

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

        public void SetDataSource(object dataSet)
        {
            DataSource = dataSet;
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

        internal Exception EngineMissing()
        {
            return new NotSupportedException(string.Format(
                "The Crystal Reports runtime is not installed: report '{0}' cannot be rendered.", FileName));
        }
    }

    public class FormatEngine
    {
        private readonly ReportDocument _report;

        internal FormatEngine(ReportDocument report)
        {
            _report = report;
        }

        public Stream ExportToStream(ExportRequestContext reqContext)
        {
            throw _report.EngineMissing();
        }
    }

    public class DataDefinition
    {
        public DataDefinition()
        {
            FormulaFields = new FormulaFieldDefinitions();
        }

        public FormulaFieldDefinitions FormulaFields { get; private set; }
    }

    public class FormulaFieldDefinition
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class FormulaFieldDefinitions : IEnumerable
    {
        private readonly List<FormulaFieldDefinition> _fields = new List<FormulaFieldDefinition>();

        /// <summary>
        /// The formula of that name; a name the report does not define throws.
        /// </summary>
        public FormulaFieldDefinition this[string fieldName]
        {
            get
            {
                FormulaFieldDefinition field = _fields.Find(f => f.Name == fieldName);
                if (field == null)
                {
                    throw new ArgumentException("Invalid field name: " + fieldName, "fieldName");
                }
                return field;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _fields.GetEnumerator();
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
