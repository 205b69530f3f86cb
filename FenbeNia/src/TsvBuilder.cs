/*
 * Collects tab-separated rows in one shared buffer: each AppendRecord call adds one line, and
 * ToString returns every line appended so far.
 */
using System;
using System.Linq;
using System.Text;

namespace FenbeNia
{
    public class TsvBuilder
    {
        public void AppendRecord(params object[] fields)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i] != null)
                {
                    string fieldStr = fields[i].ToString();
                    // Tabs inside a value become spaces so that the value cannot split into extra
                    // columns. A null field is left empty but still gets its separator, which
                    // keeps the column count fixed.
                    string fieldStrReplaced = fieldStr.Replace(tab.ToString(), " ");
                    sbTsv.Append(fieldStrReplaced);
                }

                if (i < fields.Length - 1)
                    sbTsv.Append(tab);
            }
            sbTsv.Append("\r\n");
        }

        public override string ToString()
        {
            return sbTsv.ToString();
        }

        StringBuilder sbTsv = new StringBuilder();
        char tab = '\t';
    }
}
