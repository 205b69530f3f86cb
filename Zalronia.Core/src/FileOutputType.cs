/*
 * Output file formats, from CSV (0) through DUMP (6).
 */
namespace Zalronia.Core
{
    public enum FileOutputType
    {
        CSV = 0,
        TSV = 1,
        Pivot = 2,
        PDF = 3,
        DOCX = 4,
        XLSX = 5,
        DUMP = 6,
    }
}
