// Stands for Novacode DocX (the DocX library for .docx files, not served): the members that the
// Word template filler calls. A .docx is a zip package; this reads its main document, headers and
// footers as XML, replaces text across the runs of each paragraph, copies and removes table rows,
// and writes the package back out.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Novacode
{
    internal static class WordXml
    {
        internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Start positions of every occurrence of the text in the paragraphs under the element;
        /// each paragraph is searched on its own, as Word keeps text within paragraphs.
        /// </summary>
        internal static List<int> FindAll(XElement container, string text)
        {
            var result = new List<int>();
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }
            foreach (XElement paragraph in container.DescendantsAndSelf(W + "p"))
            {
                string paragraphText = string.Concat(TextNodes(paragraph).Select(t => t.Value));
                int index = paragraphText.IndexOf(text, StringComparison.Ordinal);
                while (index >= 0)
                {
                    result.Add(index);
                    index = paragraphText.IndexOf(text, index + text.Length, StringComparison.Ordinal);
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces every occurrence of the text in the paragraphs under the element, also where
        /// Word has split it over several runs: the new text goes into the run where the match
        /// starts, keeping that run's formatting.
        /// </summary>
        internal static void ReplaceText(XElement container, string searchValue, string newValue)
        {
            if (string.IsNullOrEmpty(searchValue))
            {
                return;
            }
            newValue = newValue ?? "";
            foreach (XElement paragraph in container.DescendantsAndSelf(W + "p").ToList())
            {
                ReplaceInParagraph(paragraph, searchValue, newValue);
            }
        }

        private static List<XElement> TextNodes(XElement paragraph)
        {
            // Text of this paragraph only, not of paragraphs nested in it (text boxes).
            return paragraph.Descendants(W + "t")
                .Where(t => t.Ancestors(W + "p").First() == paragraph)
                .ToList();
        }

        private static void ReplaceInParagraph(XElement paragraph, string searchValue, string newValue)
        {
            int searchFrom = 0;
            while (true)
            {
                List<XElement> nodes = TextNodes(paragraph);
                string text = string.Concat(nodes.Select(t => t.Value));
                int start = text.IndexOf(searchValue, searchFrom, StringComparison.Ordinal);
                if (start < 0)
                {
                    return;
                }
                int end = start + searchValue.Length;

                int offset = 0;
                bool inserted = false;
                foreach (XElement node in nodes)
                {
                    string value = node.Value;
                    int nodeStart = offset;
                    int nodeEnd = offset + value.Length;
                    offset = nodeEnd;
                    if (nodeEnd <= start || nodeStart >= end)
                    {
                        continue;
                    }
                    int cutFrom = Math.Max(start, nodeStart) - nodeStart;
                    int cutTo = Math.Min(end, nodeEnd) - nodeStart;
                    var sb = new StringBuilder(value.Substring(0, cutFrom));
                    if (!inserted)
                    {
                        sb.Append(newValue);
                        inserted = true;
                    }
                    sb.Append(value.Substring(cutTo));
                    node.Value = sb.ToString();
                    node.SetAttributeValue(XNamespace.Xml + "space", "preserve");
                }
                searchFrom = start + newValue.Length;
            }
        }
    }

    public class DocX : IDisposable
    {
        private readonly MemoryStream _package;
        private readonly Dictionary<string, XDocument> _parts = new Dictionary<string, XDocument>();
        private readonly XDocument _mainDocument;

        private DocX(MemoryStream package)
        {
            _package = package;
            using (var zip = new ZipArchive(_package, ZipArchiveMode.Read, true))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string name = entry.FullName;
                    if (name == "word/document.xml"
                        || (name.StartsWith("word/header", StringComparison.Ordinal) && name.EndsWith(".xml", StringComparison.Ordinal))
                        || (name.StartsWith("word/footer", StringComparison.Ordinal) && name.EndsWith(".xml", StringComparison.Ordinal)))
                    {
                        using (Stream s = entry.Open())
                        {
                            _parts[name] = XDocument.Load(s);
                        }
                    }
                }
            }
            if (!_parts.TryGetValue("word/document.xml", out _mainDocument))
            {
                throw new InvalidDataException("The stream is not a .docx document: it has no word/document.xml.");
            }
        }

        public static DocX Load(Stream stream)
        {
            var package = new MemoryStream();
            stream.CopyTo(package);
            return new DocX(package);
        }

        public static DocX Load(string filename)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                return Load(fs);
            }
        }

        /// <summary>
        /// The tables of the main document, nested tables included.
        /// </summary>
        public List<Table> Tables
        {
            get { return _mainDocument.Root.Descendants(WordXml.W + "tbl").Select(t => new Table(t)).ToList(); }
        }

        /// <summary>
        /// Replaces the text in the main document, its headers and its footers.
        /// </summary>
        public void ReplaceText(string searchValue, string newValue)
        {
            foreach (XDocument part in _parts.Values)
            {
                WordXml.ReplaceText(part.Root, searchValue, newValue);
            }
        }

        public void SaveAs(Stream stream)
        {
            using (var zip = new ZipArchive(_package, ZipArchiveMode.Update, true))
            {
                foreach (KeyValuePair<string, XDocument> part in _parts)
                {
                    zip.GetEntry(part.Key).Delete();
                    ZipArchiveEntry entry = zip.CreateEntry(part.Key);
                    using (Stream s = entry.Open())
                    {
                        part.Value.Save(s, SaveOptions.DisableFormatting);
                    }
                }
            }
            _package.Position = 0;
            _package.CopyTo(stream);
        }

        public void SaveAs(string filename)
        {
            using (FileStream fs = File.Create(filename))
            {
                SaveAs(fs);
            }
        }

        public void Dispose()
        {
            _package.Dispose();
        }
    }

    public class Table
    {
        internal Table(XElement xml)
        {
            Xml = xml;
        }

        internal XElement Xml { get; private set; }

        public List<Row> Rows
        {
            get { return Xml.Elements(WordXml.W + "tr").Select(r => new Row(r)).ToList(); }
        }

        /// <summary>
        /// Adds a copy of the row at the end of the table and returns the copy.
        /// </summary>
        public Row InsertRow(Row row)
        {
            var copy = new XElement(row.Xml);
            XElement last = Xml.Elements(WordXml.W + "tr").LastOrDefault();
            if (last != null)
            {
                last.AddAfterSelf(copy);
            }
            else
            {
                Xml.Add(copy);
            }
            return new Row(copy);
        }

        public void RemoveRow(int index)
        {
            List<XElement> rows = Xml.Elements(WordXml.W + "tr").ToList();
            if (index < 0 || index >= rows.Count)
            {
                throw new IndexOutOfRangeException();
            }
            rows[index].Remove();
        }
    }

    public class Row
    {
        internal Row(XElement xml)
        {
            Xml = xml;
        }

        internal XElement Xml { get; private set; }

        public List<int> FindAll(string str)
        {
            return WordXml.FindAll(Xml, str);
        }

        public void ReplaceText(string searchValue, string newValue)
        {
            WordXml.ReplaceText(Xml, searchValue, newValue);
        }
    }
}
