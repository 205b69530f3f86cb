/*
 * Pairs an outlet's numeric identifier with an activity code string.
 */
namespace Zalronia.Core
{
    public class OutletActivityCode
    {
        public int OutletId { get; set; }

        public string ActivityCode { get; set; }
        
    }
}
