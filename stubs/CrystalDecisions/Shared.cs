// Stands for CrystalDecisions.Shared of the SAP Crystal Reports runtime (a Windows host, not
// served): the connection, parameter and export option classes that PDFBase fills in. They hold
// what they are given; the report engine that would use them is not here (see ReportDocument).
using System.Collections;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    public class ConnectionInfo
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public bool IntegratedSecurity { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
    }

    public class TableLogOnInfo
    {
        public TableLogOnInfo()
        {
            ConnectionInfo = new ConnectionInfo();
        }

        public string TableName { get; set; }
        public ConnectionInfo ConnectionInfo { get; set; }
    }

    public abstract class ParameterValue
    {
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }
    }

    public class ParameterValues : IEnumerable
    {
        private readonly List<ParameterValue> _values = new List<ParameterValue>();

        public int Count
        {
            get { return _values.Count; }
        }

        /// <summary>
        /// A ParameterValue is added as it is; any other value is added as a discrete value.
        /// </summary>
        public void Add(object value)
        {
            var parameterValue = value as ParameterValue;
            _values.Add(parameterValue ?? new ParameterDiscreteValue { Value = value });
        }

        public void Clear()
        {
            _values.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    public class ParameterField
    {
        public ParameterField()
        {
            CurrentValues = new ParameterValues();
            ReportName = "";
        }

        public string Name { get; set; }

        /// <summary>
        /// Empty for a parameter of the main report, else the name of its subreport.
        /// </summary>
        public string ReportName { get; set; }
        public ParameterValues CurrentValues { get; set; }
    }

    public class ParameterFields : IEnumerable
    {
        private readonly List<ParameterField> _fields = new List<ParameterField>();

        /// <summary>
        /// The main report's parameter of that name; null when the report has none.
        /// </summary>
        public ParameterField this[string fieldName]
        {
            get { return _fields.Find(f => f.Name == fieldName && (f.ReportName ?? "") == ""); }
        }

        public int Count
        {
            get { return _fields.Count; }
        }

        public void Add(ParameterField field)
        {
            _fields.Add(field);
        }

        public IEnumerator GetEnumerator()
        {
            return _fields.GetEnumerator();
        }
    }

    public enum ExportFormatType
    {
        NoFormat = 0,
        CrystalReport = 1,
        RichText = 2,
        WordForWindows = 3,
        Excel = 4,
        PortableDocFormat = 5,
        HTML32 = 6,
        HTML40 = 7,
        ExcelRecord = 8,
        Text = 9,
        CharacterSeparatedValues = 10,
        TabSeperatedText = 11,
        EditableRTF = 12,
        Xml = 13,
        RPTR = 14,
        ExcelWorkbook = 15
    }

    public enum ExportDestinationType
    {
        NoDestination = 0,
        DiskFile = 1,
        ExchangeFolder = 2,
        MicrosoftMail = 3
    }

    public interface IFormatOptions
    {
    }

    public interface IDestinationOptions
    {
    }

    public class TextFormatOptions : IFormatOptions
    {
        public int LinesPerPage { get; set; }
        public float CharactersPerInch { get; set; }
    }

    public class DiskFileDestinationOptions : IDestinationOptions
    {
        public string DiskFileName { get; set; }
    }

    public class ExportRequestContext
    {
        public ExportOptions ExportInfo { get; set; }
    }

    public class ExportOptions
    {
        public ExportFormatType ExportFormatType { get; set; }
        public ExportDestinationType ExportDestinationType { get; set; }
        public IFormatOptions ExportFormatOptions { get; set; }
        public IDestinationOptions DestinationOptions { get; set; }

        public static TextFormatOptions CreateTextFormatOptions()
        {
            return new TextFormatOptions();
        }

        public static DiskFileDestinationOptions CreateDiskFileDestinationOptions()
        {
            return new DiskFileDestinationOptions();
        }
    }
}
