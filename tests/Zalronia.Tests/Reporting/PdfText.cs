using System.Collections.Generic;
using System.Text;
using iTextSharp.text.pdf;

namespace Zalronia.Tests.Reporting
{
    /// <summary>
    /// Reads a generated PDF back with the reader of the same package: the page count, and the
    /// text that the pages show (the string operands of Tj, TJ, ' and ").
    /// </summary>
    internal static class PdfText
    {
        public static int PageCount(byte[] pdf)
        {
            var reader = new PdfReader(pdf);
            return reader.NumberOfPages;
        }

        public static List<string> Lines(byte[] pdf)
        {
            return Lines(pdf, 0);
        }

        // The text of one page (numbered from 1), or of every page when page is 0.
        public static List<string> Lines(byte[] pdf, int onlyPage)
        {
            var reader = new PdfReader(pdf);
            var lines = new List<string>();
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                if (onlyPage != 0 && page != onlyPage)
                {
                    continue;
                }
                var parser = new PdfContentParser(new PrTokeniser(reader.GetPageContent(page)));
                var operands = new List<PdfObject>();
                while (parser.Parse(operands).Count > 0)
                {
                    var op = operands[operands.Count - 1].ToString();
                    if (op != "Tj" && op != "TJ" && op != "'" && op != "\"")
                    {
                        continue;
                    }
                    var text = new StringBuilder();
                    foreach (var operand in operands)
                    {
                        Append(operand, text);
                    }
                    lines.Add(text.ToString());
                }
            }
            return lines;
        }

        private static void Append(PdfObject operand, StringBuilder text)
        {
            if (operand is PdfString s)
            {
                text.Append(Encoding.GetEncoding(1252).GetString(s.GetBytes()));
            }
            else if (operand is PdfArray array)
            {
                foreach (var item in array.ArrayList)
                {
                    Append(item, text);
                }
            }
        }
    }
}
