/*
 * Report formats PDF 0, CSV 1 and TSV 2, which differ from FileOutputType's numbers.
 */
namespace Zalronia.Core
{
    public enum ScheduledReportFormat
    {
        PDF = 0,
        CSV = 1,
        TSV = 2,
    }
}
