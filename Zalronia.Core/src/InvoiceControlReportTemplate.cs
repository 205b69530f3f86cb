/*
 * Invoice control report template choices; Default is 0.
 */
namespace Zalronia.Core
{
    public enum InvoiceControlReportTemplate
    {
        Default = 0,
        Zalronia4 = 1
    }
}
