/*
 * Lists waste states valued one to five, each with a one-letter StringValue code.
 */
namespace Zalronia.Core
{
    public enum WasteState
    {
        [StringValue("S")]
        Solid = 1,
        [StringValue("L")]
        Liquid = 2,
        [StringValue("G")]
        Gas = 3,
        [StringValue("P")]
        Sludge = 4,
        [StringValue("S")]
        Powder = 5
    }
}
