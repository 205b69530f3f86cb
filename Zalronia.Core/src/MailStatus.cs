/*
 * Mail states numbered 0 to 9; Active is 0, the value an unset field holds.
 */
namespace Zalronia.Core
{
    public enum MailStatus
    {
        Active = 0,
        Sent = 1,
        Delete = 2,
        Failed = 3,
        Unknown = 4,
        Cancelled = 5,
        Processing = 6,
        Pending = 7,
        Error = 8,
        Uploaded = 9,
    }
}
