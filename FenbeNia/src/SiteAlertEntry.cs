namespace FenbeNia
{
    /// <summary>
    /// One line of a site alert list: the record it is about and its markup. OverrideText, where
    /// set, is shown in place of the list's own line.
    /// </summary>
    public class SiteAlertEntry
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public string OverrideText { get; set; }
    }
}
