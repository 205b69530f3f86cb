/*
 * Lists RMC product components; only AddMix and ProductionCost carry a StringValue label with a
 * space.
 */
namespace Zalronia.Core.Modules.RMC
{
    public enum RMCProductType
    {
        Aggregate,
        Cement,
        Water,
        [StringValue("Add Mix")]
        AddMix,
        [StringValue("Production Cost")]
        ProductionCost,
        Materials,
    }
}
