// Stands for LumenWorks.Framework.IO.Csv.CsvReader (LumenWorks CSV reader, not served on NuGet):
// the members the imports call, reading through CsvHelper's parser. As LumenWorks does by default,
// it skips blank lines and lines starting with '#', trims unquoted values, and takes the field
// count from the first record.
using System;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private readonly CsvParser _parser;
        private readonly bool _hasHeaders;
        private string[] _headers;
        private string[] _record;
        private int _fieldCount = -1;

        public CsvReader(TextReader reader, bool hasHeaders)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = ",",
                Quote = '"',
                AllowComments = true,
                Comment = '#',
                IgnoreBlankLines = true,
                TrimOptions = TrimOptions.Trim,
                BadDataFound = null
            };
            _parser = new CsvParser(reader, configuration);
            _hasHeaders = hasHeaders;
        }

        /// <summary>
        /// Reads the next record. The first call reads past the header record when the reader was
        /// opened with hasHeaders. Returns false at the end of the data.
        /// </summary>
        public bool ReadNextRecord()
        {
            if (_hasHeaders && _headers == null)
            {
                _headers = _parser.Read();
                if (_headers == null)
                {
                    return false;
                }
                _fieldCount = _headers.Length;
            }

            _record = _parser.Read();
            if (_record == null)
            {
                return false;
            }
            if (_fieldCount < 0)
            {
                _fieldCount = _record.Length;
            }
            return true;
        }

        /// <summary>
        /// The value of the field at the given index in the current record. An index past the
        /// field count throws; a record shorter than the first one throws for its missing fields.
        /// </summary>
        public string this[int field]
        {
            get
            {
                if (_record == null)
                {
                    throw new InvalidOperationException("No current record: call ReadNextRecord first.");
                }
                if (field < 0 || field >= _fieldCount)
                {
                    throw new ArgumentOutOfRangeException("field", field, "The field index must be less than the field count.");
                }
                if (field >= _record.Length)
                {
                    throw new InvalidDataException(string.Format("Record {0} has no field {1}.", _parser.Context.RawRow, field));
                }
                return _record[field];
            }
        }

        public void Dispose()
        {
            _parser.Dispose();
        }
    }
}
