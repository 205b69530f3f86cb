namespace Zalronia.Core
{
    /// <summary>
    /// Status of a weighbridge job as stored in WeighbridgeJob.Status: the codes of JobStatusType.
    /// </summary>
    public enum WeighbridgeJobStatus
    {
        Active = JobStatusType.Active,
        Complete = JobStatusType.Complete,
        Deleted = JobStatusType.Deleted,
        MobileComplete = JobStatusType.MobileComplete
    }
}
