namespace Zalronia.Core.External
{
    /// <summary>
    /// Action of a skip job send held back in ScheduledExternalMsg.Type. Create is 2, the code the
    /// held-back material job send stores for the same action.
    /// </summary>
    public enum SkipJobQueAction
    {
        Create = 2
    }
}
