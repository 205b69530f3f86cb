/*
 * Report scheduler choices: SQLAgent is 0 and so the default, AppService is 1.
 */
namespace Zalronia.Core.Settings
{
    public enum ReportScheduler
    {
        SQLAgent,
        AppService
    }
}
