namespace Zalronia.Core.External
{
    /// <summary>
    /// Normal is 0, so an unset value is treated as a normal submission.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Default, invoked when a row is submitted to Zalronia Live via the Handheld
        /// </summary>
        Normal,
        /// <summary>
        /// Typically reserved for updating portions of data within Zalronia Live
        /// </summary>
        Update,
        /// <summary>
        /// Used to de-active/delete accounts within Zalronia Live
        /// </summary>
        Delete,
        /// <summary>
        /// Used to update the zalroniaStatus for a ticket.
        /// </summary>
        UpdateStatus
    }
}
