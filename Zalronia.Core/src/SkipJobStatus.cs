namespace Zalronia.Core
{
    /// <summary>
    /// Status of a skip job as stored in SkipJob.Status. The codes are those of JobStatusType, which
    /// the skip job screens read from the same column; Invoiced is the code the material jobs use,
    /// and the statuses after it share their codes with MaterialJobStatus.
    /// </summary>
    public enum SkipJobStatus
    {
        Active = JobStatusType.Active,
        Complete = JobStatusType.Complete,
        Completed = JobStatusType.Complete,
        Cancelled = JobStatusType.Cancelled,
        Invoiced = 16,
        JustCreated = JobStatusType.Active,
        SentToApp = 18,
        AwaitingQty = 20,
        HOLDINGAREA = 21,
        SkipReturned = 22,
        Created = JobStatusType.Created,
        Pending = JobStatusType.Pending
    }
}
