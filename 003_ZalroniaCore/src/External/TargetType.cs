namespace Zalronia.Core.External
{
    /// <summary>
    /// The platform a message is sent to.
    /// </summary>
    public enum TargetType
    {
        Mobile,
        Website,
        WebPortal = Website,
        Webhook
    }
}
