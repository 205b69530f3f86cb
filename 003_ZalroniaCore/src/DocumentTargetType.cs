namespace Zalronia.Core
{
    /// <summary>
    /// Members have implicit values from zero; inserting one shifts every later code.
    /// </summary>
    public enum DocumentTargetType
    {
        None,
        Address,
        Account,
        EmailJobCreation,
        Order,
        Job = EmailJobCreation,
        Skip = Order,
        SkipRequest = Order,
        Default = None,
        Save = None,
        SourceExpress = None,
        TIFF = None,
        Web = None,
    }
}
