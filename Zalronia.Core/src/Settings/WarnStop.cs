/*
 * Three-level setting: Off is 0 and so the default, then Warn and Stop.
 */
namespace Zalronia.Core.Settings
{
    public enum WarnStop
    {
        Off,
        Warn,
        Stop
    }
}
