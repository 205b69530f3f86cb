namespace Zalronia.Core
{
    /// <summary>
    /// What a log entry records; True and False log flag changes.
    /// </summary>
    public enum LogAction
    {
        Created = 0,
        Updated = 1,
        Delete = 2,
        True = 3,
        False = 4,
        Note = 5,
        Sent = 6,
        Received = 7,
        Failed = 8,
        Added = 9,
        Removed = 10
    }
}
