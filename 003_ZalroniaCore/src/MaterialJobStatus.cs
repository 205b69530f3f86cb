namespace Zalronia.Core
{
    /// <summary>
    /// Status of a material job as stored in MaterialJob.Status: the codes of JobStatusType, and
    /// Invoiced as FenbeNia.MaterialJobHelper.Statuses has it.
    /// </summary>
    public enum MaterialJobStatus
    {
        Complete = JobStatusType.Complete,
        Completed = JobStatusType.Complete,
        Deleted = JobStatusType.Deleted,
        Cancelled = JobStatusType.Cancelled,
        Invoiced = 16
    }
}
