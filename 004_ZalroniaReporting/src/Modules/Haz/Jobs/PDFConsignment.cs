using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;

using LanbeZo.Viewmodels;
using LanbeZo.Viewmodels.Haz; 
using FenbeNia.RoadHaulage;

namespace Zalronia.Reporting.Modules.Haz.Jobs
{
    /// <summary>
    /// Has only an empty constructor; it produces nothing yet.
    /// </summary>
    public class PDFConsignment
    {
        public PDFConsignment()
        {
        }
    }
}
