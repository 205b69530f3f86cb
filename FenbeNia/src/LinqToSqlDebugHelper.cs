using System.IO;
using System.Diagnostics;
using System.Text;

namespace FenbeNia
{
    /// <summary>
    /// Simple helper class for LINQ to SQL debugging.
    /// Attach a new instance of the class to the Log property of DataContext.
    /// The underlying write method will recieve text for each chunk of generated SQL.
    /// </summary>
    public class LinqToSqlDebugHelper : TextWriter
    {
        /// <summary>
        /// Both Write overloads go to Debug.Write, which is omitted from builds without DEBUG
        /// defined.
        /// </summary>
        public override void Write(char[] buffer, int index, int count)
        {
            Debug.Write(new string(buffer, index, count));
        }

        public override void Write(string value)
        {
            Debug.Write(value);
        }

        public override Encoding Encoding
        {
            get { return Encoding.Default; }
        }
    }
}
