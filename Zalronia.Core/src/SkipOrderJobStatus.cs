namespace Zalronia.Core
{
    /// <summary>
    /// Status codes of the jobs of a skip order as kept in SkipJob.Status. COMPLETED and PENDING are
    /// the SkipJobStatus codes; CLEANED and VOID have no code there and take the next free ones.
    /// </summary>
    public enum SkipOrderJobStatus
    {
        COMPLETED = SkipJobStatus.Completed,
        PENDING = SkipJobStatus.Pending,
        CLEANED = 160,
        VOID = 161
    }
}
