/*
 * Carries a template's id, name, URL, posting type and feed type as plain settable values, with no
 * logic.
 */
using System;
using FenbeNia.Finance.Posting;

namespace FenbeNia.Finance.Posting.CustomExternal
{
    public class TemplateSummary
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public ExternalPostingType Type { get; set; }
        public string FeedType { get; set; }
    }
}
