/*
 * Lists price bands; None is zero, and Band1 to Band3 have the values one to three, matching their
 * names.
 */
namespace Zalronia.Core.Modules.Material
{
    public enum MaterialPriceBand
    {
        None,
        Band1,
        Band2,
        Band3
    }
}
