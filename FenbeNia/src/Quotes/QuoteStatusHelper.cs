namespace FenbeNia.Quotes
{
    /// <summary>
    /// Quote statuses by the codes held in QuoteStatus.Code.
    /// </summary>
    public static class QuoteStatusHelper
    {
        /// <summary>
        /// The codes of the statuses a quote takes once it has been invoiced or charged.
        /// </summary>
        public static class QuoteStatusCode
        {
            public const string INVOICED = "INVOICED";
            public const string CHARGED = "CHARGED";
        }
    }
}
