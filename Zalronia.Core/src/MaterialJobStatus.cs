namespace Zalronia.Core
{
    /// <summary>
    /// Status of a material job as stored in MaterialJob.Status: the codes of JobStatusType, and
    /// Invoiced as FenbeNia.MaterialJobHelper.Statuses has it. The statuses JobStatusType lacks
    /// take the codes after Invoiced, shared with SkipJobStatus and RMCJobStatus.
    /// </summary>
    public enum MaterialJobStatus
    {
        Complete = JobStatusType.Complete,
        Completed = JobStatusType.Complete,
        Deleted = JobStatusType.Deleted,
        Cancelled = JobStatusType.Cancelled,
        Invoiced = 16,
        OnDeliveryRoute = JobStatusType.EnRoute,
        SentToWeighbridge = 17,
        SentToApp = 18,
        Waiting = 19,
        Paid = 23,
        Incomplete = JobStatusType.NotComplete
    }
}
