/*
 * Holds a lookup setup result: untyped search and create/update parameters and a delete flag.
 */
namespace FenbeNia
{
    public class BasicLookupHelper
    {
        public class SetupOut
        {
            public object SearchParams { get; set; }
            public object CreateUpdateParams { get; set; }
            public bool AllowDelete { get; set; }
        }
    }
}
