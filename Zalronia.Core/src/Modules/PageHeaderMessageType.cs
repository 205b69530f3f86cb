/*
 * Lists page header message kinds, with Info at zero as the default.
 */
namespace Zalronia.Core.Modules
{
    public enum PageHeaderMessageType
    {
        Info,
        Alert,
        Validation,
        Success,
        Warning,
        Error,
        Danger
    }
}
