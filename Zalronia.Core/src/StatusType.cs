namespace Zalronia.Core
{
    /// <summary>
    /// Skip job statuses as kept in SkipJob.Status. Delivered and OnSite are the JobStatusType codes;
    /// Collected has no code there and takes the next free one.
    /// </summary>
    public enum StatusType
    {
        Delivered = JobStatusType.Delivered,
        OnSite = JobStatusType.OnSite,
        Collected = 159
    }
}
