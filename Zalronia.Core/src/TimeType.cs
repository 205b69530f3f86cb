/*
 * Lists time choices with explicit values zero to three, so AM is the default.
 */
namespace Zalronia.Core
{
    public enum TimeType
    {
        AM = 0,
        PM = 1,
        Custom = 2,
        Slot = 3
    }
}
