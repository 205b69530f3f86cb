/*
 * Declares a public class whose only member is an empty constructor.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.DataBase;


namespace FenbeNia.Modules.Haz
{
    public class HazWasteGeneratePDF
    {
		public HazWasteGeneratePDF ()
		{


        }
    }
}
