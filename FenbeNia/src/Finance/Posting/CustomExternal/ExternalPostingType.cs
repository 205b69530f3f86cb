/*
 * Lists the kinds of custom external posting; only XmlFeed is defined.
 */
namespace FenbeNia.Finance.Posting.CustomExternal
{
    public enum ExternalPostingType
    {
        XmlFeed
    }
}
