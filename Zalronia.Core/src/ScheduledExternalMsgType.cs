/*
 * Scheduled external message kinds: Trade (0), Skip (1) and Material (2).
 */
namespace Zalronia.Core
{
    public enum ScheduledExternalMsgType
    {
        Trade = 0,
        Skip = 1,
        Material = 2,
    }
}
