/*
 * Sync error kinds; None is 0 and so the default value.
 */
namespace Zalronia.Core.SmartWaste
{
    public enum SyncErrorType
    {
        None,
        CompanyIsBusinessUnit,
        UNAUTHORISED,
    }
}
