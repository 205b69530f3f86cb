namespace Zalronia.Core
{
    /// <summary>
    /// Job types of a skip order as kept in SkipJob.Type. NOTONSITE has no code in
    /// Modules.Skip.JobType and takes the next free one after EndOfService.
    /// </summary>
    public enum SkipOrderType
    {
        NOTONSITE = Modules.Skip.JobType.EndOfService + 1
    }
}
