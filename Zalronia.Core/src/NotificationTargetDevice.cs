/*
 * Notification targets: Website is 0 and Mobile is 1.
 */
namespace Zalronia.Core
{
    public enum NotificationTargetDevice
    {
        Website = 0,
        Mobile = 1,
    }
}
