/*
 * Lists consistency types, from Dry at zero through Standard at three.
 */
namespace Zalronia.Core.Modules.RMC
{
    public enum PolinomialConsistancyType
    {
        Dry,
        Wet,
        Basic,
        Standard
    }
}
