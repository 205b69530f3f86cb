/*
 * Declares a class that has only an empty constructor and holds no state.
 */
using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;


namespace Zalronia.Reporting.Modules.Haz.Jobs
{
    public class PDFConsignment
    {
        public PDFConsignment()
        {
        }
    }
}
