/*
 * Holds one prohibited URL or URL group record, with defaults so that a new instance has Id 0,
 * type Root and empty strings rather than nulls.
 */
namespace FenbeNia.Models.UserUrlManagement {
    public class ProhibitedUrlUrlGroupAttributes {
        public int Id { get; set; } = 0;
        public ProhibitedUrlUrlGroupTypes ProhibitedType { get; set; } = ProhibitedUrlUrlGroupTypes.Root;
        public string Name { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public string UserAttachedTo { get; set; } = string.Empty;
    }
}
