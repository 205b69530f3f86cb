/*
 * Holds one lookup entry as a numeric identifier, a code and a description.
 */
namespace Zalronia.Core
{
    public class GenericLookupResult
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
