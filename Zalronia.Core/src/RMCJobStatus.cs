namespace Zalronia.Core
{
    /// <summary>
    /// Status of a concrete (RMC) job as stored in RMCJob.Status: the codes of JobStatusType, and
    /// the codes after Invoiced for a job handed to the weighbridge or to the driver's app.
    /// </summary>
    public enum RMCJobStatus
    {
        Active = JobStatusType.Active,
        Complete = JobStatusType.Complete,
        Cancelled = JobStatusType.Cancelled,
        SentToWeighbridge = 17,
        SentToApp = 18
    }
}
