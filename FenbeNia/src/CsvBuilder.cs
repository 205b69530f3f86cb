using System;
using System.Linq;
using System.Xml.Serialization;
using System.Text;
using Newtonsoft.Json;
using System.Data.Linq;
using CsvHelper;
using Zalronia.DataBase;
using FenbeNia;

namespace FenbeNia
{
    /// <summary>
    /// Builds CSV text in memory. A null field becomes an empty field.
    /// </summary>
    public class CsvBuilder
    {
        StringBuilder sbCsv = new StringBuilder();

        public void AppendRecord(params Object[] fields)
        {
            for (var i = 0; i < fields.Length; i++)
            {
                if (fields[i] != null)
                {
                    var fld = fields[i].ToString();
                    // Line breaks are stripped instead of quoted, so a field never spans lines.
                    fld = fld.Replace("\n", ""); //remove newline chars
                    fld = fld.Replace("\r", ""); //remove carriage return

                    // Quotes are never doubled. Inner quotes are dropped, e.g. ab"c becomes abc,
                    // and "10"x" becomes "10x".
                    if (fld.Contains("\""))
                    {
                        //Don't want to convert "10082017" to "10082017"""
                        if (fld.StartsWith("\"") && fld.EndsWith("\""))
                        {
                            fld = "\"" + fld.Replace("\"", "") + "\"";
                        }
                        //If start with = the preserve the quotes as needed for the work order number
                        else if (fld.StartsWith("="))
                        {
                        }
                        else
                        {
                            fld = fld.Replace("\"", "");
                        }
                    }
                    // A comma forces the field into quotes. A field starting with = keeps its
                    // quotes, e.g. ="123" stays ="123".
                    if (fld.Contains(',') && !(fld.StartsWith("\"") && fld.EndsWith("\"")))
                    {
                        sbCsv.Append("\"" + fld + "\"");
                    }
                    else
                    {
                        sbCsv.Append(fld);
                    }
                }
                // A separator follows every field but the last, including null ones, so the column
                // count stays fixed.
                if (i < fields.Length - 1) sbCsv.Append(',');
            }
            // AppendRecord always ends records with CRLF, whatever the platform newline.
            sbCsv.Append("\r\n");
        }

        public override string ToString()
        {
            return sbCsv.ToString();
        }

        internal void InsertRecord(int position, params object[] fields)
        {
            // Each piece is inserted at an advancing position, so the fields keep their order.
            // This newline, inserted first, ends up after the record's text. Position must lie
            // within the current text or StringBuilder.Insert throws.
            sbCsv.Insert(position, Environment.NewLine);


            for (var i = 0; i < fields.Length; i++)
            {
                if (fields[i] != null)
                {
                    var fld = fields[i].ToString();
                    fld = fld.Replace("\n", ""); //remove newline chars
                    fld = fld.Replace("\r", ""); //remove carriage return

                    if (fld.Contains("\""))
                    {
                        //Don't want to convert "10082017" to "10082017"""
                        if (fld.StartsWith("\"") && fld.EndsWith("\""))
                        {
                            fld = "\"" + fld.Replace("\"", "") + "\"";
                        }
                        //If start with = the preserve the quotes as needed for the work order number
                        else if (fld.StartsWith("="))
                        {
                        }
                        else
                        {
                            fld = fld.Replace("\"", "");
                        }
                    }
                    if (fld.Contains(',') && !(fld.StartsWith("\"") && fld.EndsWith("\"")))
                    {
                        sbCsv.Insert(position,"\"" + fld + "\"");
                        position += fld.Length + 2;
                    }
                    else
                    {
                        sbCsv.Insert(position,fld);
                        position += fld.Length;
                    }
                }
                if (i < fields.Length - 1) { sbCsv.Insert(position,","); position++; }
            }
        }
    } 
}
